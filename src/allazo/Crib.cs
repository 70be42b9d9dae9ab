using UnityEngine;

namespace allazo
{
    /// <summary>
    /// The mother lays the baby she carries down here; Kid_Script waits out CribTimerInterval in
    /// state 4 before wandering again.
    /// </summary>
    public class Crib : MonoBehaviour, Interactable
    {
        public void InteractionAction(GameObject go)
        {
            Kid_Script kid = go.GetComponentInChildren<Kid_Script>();
            if (kid != null && kid.Carried)
            {
                kid.transform.parent = kid.OGParent;
                kid.transform.position = this.transform.position;
                kid.Carried = false;
                go.GetComponent<PlayerController>().anim.SetBool("holdBaby", false);
                kid.KState = 4;
            }
        }
    }
}
