/*
 * On trigger entry, turns the entering collider's object to face against this collider's forward
 * and kills any Killable above it.
 */
using UnityEngine;

namespace allazo
{
    public class DamageCollider : MonoBehaviour
    {
        private void OnTriggerEnter(Collider other)
        {
            Killable k = other.GetComponentInParent<Killable>();
            if (k != null)
            {
                other.gameObject.transform.rotation = Quaternion.LookRotation(transform.forward * -1);

                k.Kill();
            }
        }
    }
}
