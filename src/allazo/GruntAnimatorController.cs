/*
 * Switches the damage collider object on and off through two parameterless methods.
 */
using UnityEngine;

namespace allazo
{
    public class GruntAnimatorController : MonoBehaviour
    {
        public GameObject damageColliders;

        void OpenDamageColliders()
        {
            damageColliders.SetActive(true);
        }

        void CloseDamageColliders()
        {
            damageColliders.SetActive(false);
        }
    }
}
