/*
 * Puts the baby's object on layer 8 and offers a ground check that casts a ray down against every
 * layer except 9, snapping the object onto whatever it hits.
 */
using UnityEngine;

namespace allazo
{
    public class Baby : MonoBehaviour
    {
        public float toGround = 0.5f;
        public bool onGround;

        [HideInInspector]
        public LayerMask ignoreLayers;

        // Start is called before the first frame update
        void Start()
        {
            this.gameObject.layer = 8;
            ignoreLayers =~ (1 << 9);
        }

        // Update is called once per frame
        void Update()
        {

        }


        /// <summary>
        /// The ray starts toGround above the pivot and runs toGround + 0.3: with 0.5 it starts 0.5
        /// up and reaches 0.3 below the pivot.
        /// </summary>
        public bool OnGround()
        {
            bool r = false;
            Vector3 origin = this.transform.position + (Vector3.up * toGround);
            Vector3 dir = -Vector3.up;
            float dis = toGround + 0.3f;

            Debug.DrawRay(origin, dir, Color.red);

            RaycastHit hit;
            if (Physics.Raycast(origin, dir, out hit, dis, ignoreLayers))
            {
                r = true;
                this.transform.position = hit.point;
            }

            return r;
        }
    }
}
