using UnityEngine;


namespace allazo
{
    public class GunController : MonoBehaviour
    {
        public int ammo = 20;

        public int maxAmmo = 20;
        public float rechargeTime = 2f;
        public int rechargeAmount = 2;

        [Range(0, 5)]
        public float timeBetweenBullets = 0.5f;
        public Transform bulletSpawn;
        public GameObject bulletPrefab;
        public float bulletSpeed = 5;

        private PlayerController controller;
        private bool playerArmed;

        [SerializeField] private float shootTimer = 0;
        private float rechargeInterval;

        [Header("Sounds")]
        public AudioSource SGunshot;
        public GameObject FlareExp;
        // Start is called before the first frame update
        void Start()
        {
            shootTimer = timeBetweenBullets;
            rechargeInterval = rechargeTime;
            controller = GetComponent<PlayerController>();
        }

        // Update is called once per frame
        void Update()
        {
            // Firing follows the animator's armed flag, not PlayerController.armed.
            playerArmed = controller.anim.GetBool(StaticVariables.animArmed);

            if (shootTimer <= 0)
            {
                // The timer is reset only when a shot is fired, so it stays at zero or below until
                // the trigger is held with ammo left.
                if (Input.GetKey(KeyCode.Mouse0) && playerArmed && ammo > 0)
                {
                    shootTimer = timeBetweenBullets;
                    GameObject bullet = Instantiate(bulletPrefab, bulletSpawn.position, Quaternion.identity);
                    Instantiate(FlareExp, bulletSpawn.position, Quaternion.identity);

                    SGunshot.Play();
                    bullet.GetComponent<Rigidbody>().velocity = bulletSpawn.forward * bulletSpeed;
                    ammo--;
                }
            }
            else
            {
                shootTimer -= Time.deltaTime;
            }

            // rechargeTime counts down; rechargeInterval holds its starting value, stored in Start.
            if (rechargeTime <= 0)
            {
                // For example, with ammo 19, rechargeAmount 2 and maxAmmo 20, the result is capped
                // at 20.
                ammo = Mathf.Min(ammo + rechargeAmount, maxAmmo);
                rechargeTime = rechargeInterval;
            }
            else
            {
                // The countdown pauses while ammo is full.
                if (ammo < maxAmmo)
                {
                    rechargeTime -= Time.deltaTime;
                }
            }
        }
    }
}
