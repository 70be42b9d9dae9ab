/*
 * Declares an interaction contract that receives the acting GameObject, plus three kinds of
 * pickable item.
 */
using UnityEngine;

namespace allazo
{
    public interface Interactable
    {
        void InteractionAction(GameObject go);
    }

    [System.Serializable]
    public enum PickableItemTypes {
        scraps,
        bullets,
        food
    }
}
