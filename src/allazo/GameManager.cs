/*
 * Publishes this object's PickableItemsManager in a static field, set in Awake before other
 * scripts' Start runs.
 */
using UnityEngine;
using TMPro;


namespace allazo
{
    public class GameManager : MonoBehaviour
    {



        public static PickableItemsManager pickableItems;


        private void Awake()
        {
            pickableItems = gameObject.GetComponent<PickableItemsManager>();

        }
    }
}
