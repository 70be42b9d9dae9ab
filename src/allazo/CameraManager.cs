/*
 * Camera follower kept as a static singleton: a newer instance destroys the older one's object.
 * Init sets the target, and FixedTick eases toward the target plus offset.
 */
using UnityEngine;

namespace allazo
{
    public class CameraManager : MonoBehaviour
    {
        public Transform target;
        public Vector3 offset;
        public float followSpeed = 9f;

        public static CameraManager singleton;

        private void Awake()
        {
            if (singleton != null)
            {
                Destroy(singleton.gameObject);
            }

            singleton = this;
        }

        public void Init(Transform t)
        {
            target = t;
        }

        public void FixedTick(float d)
        {
            FollowTarget(d);
        }

        void FollowTarget(float d)
        {
            // Lerp fraction per step: d 0.02 with followSpeed 9 closes 18% of the gap each call,
            // and Lerp clamps the fraction at 1.
            float speed = d * followSpeed;
            Vector3 targetPosition = Vector3.Lerp(transform.position, target.position + offset, speed);
            transform.position = targetPosition;
        }
    }
}
