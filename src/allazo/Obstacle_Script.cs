using UnityEngine;

namespace allazo
{
    public class Obstacle_Script : MonoBehaviour
    {
        private void Start()
        {

        }

        private void Update()
        {

        }

        /// <summary>
        /// Each contact with a "Damage Colliders" trigger deals one point of damage through Health.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "Damage Colliders")
            {
                this.gameObject.GetComponent<Health>().doDamage(1, 1);
            }
        }

    }
}
