/*
 * Trigger projectile that lives for timeToLive seconds and damages any Health found under what it
 * enters. On walls or enemies it turns invisible and non-colliding while its hit sound and
 * explosion play.
 */
using UnityEngine;


namespace allazo
{
    [RequireComponent(typeof(SphereCollider))]
    [RequireComponent(typeof(Rigidbody))]
    public class Bullet : MonoBehaviour
    {
        public int damage = 5;
        public float timeToLive = 5;
        public GameObject ExplosionObj;

        [Header("SOUNDS")]
        public AudioSource SBullHit;

        void Start()
        {
            Destroy(gameObject, timeToLive);
        }

        void OnTriggerEnter(Collider other)
        {
            Health h = other.gameObject.GetComponentInChildren<Health>();

            if (h != null)
            {
                h.doDamage(damage, 1);
            }

            if (other.tag == "Wall Segment"||other.tag == "Enemies")
            {
                // The object is hidden rather than destroyed so the AudioSource on it can finish;
                // the timed Destroy from Start still removes it.
                GetComponent<MeshRenderer>().enabled = false;
                GetComponent<TrailRenderer>().enabled = false;
                GetComponent<SphereCollider>().enabled = false;

                SBullHit.Play();
                Instantiate(ExplosionObj, transform.position, Quaternion.identity);

            }
        }
    }
}
