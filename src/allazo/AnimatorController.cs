/*
 * Hands the gun object to the Animator's GunDespawner behaviour at start. Die shows the lose panel
 * and destroys this object and its parent; SpawnGun and DespawnGun show or hide the gun.
 */
using UnityEngine;

namespace allazo
{
    public class AnimatorController : MonoBehaviour
    {
        public GameObject gun;
        public Animator anim;
        public GameObject LoosePanel;

        private void Start()
        {
            anim = GetComponent<Animator>();

            anim.GetBehaviour<GunDespawner>().gun = gun;
        }

        void Die()
        {
            LoosePanel.SetActive(true);
            Destroy(this.gameObject);
            Destroy(this.transform.parent.gameObject);

        }

        void SpawnGun()
        {
            gun.gameObject.SetActive(true);
        }

        void DespawnGun()
        {
            gun.gameObject.SetActive(false);
        }
    }
}
