/*
 * Moves a Rigidbody-driven character from inputs that Player writes into its public fields. Init
 * must run first, since it finds the Animator and Rigidbody and sets the ground-ray mask. After
 * that, Tick refreshes onGround each frame and FixedTick sets velocity and animator parameters
 * each physics step. Update also shows the lose panel once Health drops to zero or below.
 */
using UnityEngine;

namespace allazo
{
    [RequireComponent(typeof(Rigidbody))]
    public class PlayerController : MonoBehaviour
    {

        public GameObject LoosePanel;



        #region HIDE
        [HideInInspector]
        public float delta;

        [HideInInspector]
        public Animator anim;

        [HideInInspector]
        public Rigidbody rigid;

        [HideInInspector]
        public LayerMask ignoreLayers;
        #endregion
        [Header("Init")]
        public GameObject activeModel;

        [Header("Stats")]
        public float moveSpeed = 5;
        public float toGround = 0.5f;

        [Header("Inputs")]

        public float vertical;
        public float horizontal;
        public float moveAmount;
        public Vector3 moveDir;
        public float runSpeed;
        public float armedWalkSpeed;

        [Header("States")]
        public bool onGround;
        public bool run;
        public bool armed;

        private void Update()
        {
            if(GetComponent<Health>().currentHealth<=0)
            {
                LoosePanel.SetActive(true);
            }
        }
        public void Init()
        {
            SetupAnimator();
            rigid = GetComponent<Rigidbody>();
            this.gameObject.layer = 8;
            // This object goes on layer 8, and the ground ray hits every layer except 9.
            ignoreLayers =~ (1 << 9);
        }

        void SetupAnimator()
        {
            // Without an assigned model, the first Animator in children (this object included) is
            // used and its object becomes activeModel; with one, that model's own Animator is
            // used. Root motion is off, so only the velocity set in FixedTick moves the body.
            if (activeModel == null)
            {
                anim = GetComponentInChildren<Animator>();
                if (anim == null)
                {
                    Debug.Log("No model found");
                }
                else
                {
                    activeModel = anim.gameObject;
                }
            }

            if (anim == null)
            {
                anim = activeModel.GetComponent<Animator>();
            }

            anim.applyRootMotion = false;
        }
        public void LookAt(Vector3 lookPoint)
        {
            // Keeping its own height turns the body only around the vertical axis.
            Vector3 steerTarget = new Vector3(lookPoint.x, transform.position.y, lookPoint.z);

            transform.LookAt(steerTarget);
        }
        public void FixedTick(float d)
        {
            delta = d;

            if (anim.GetBool(StaticVariables.canMove))
            {
                float speed = moveSpeed;

                // Run speed takes priority, then armed walk speed, then plain walk speed.
                if (run)
                {
                    speed = runSpeed;
                }
                else if (armed)
                {
                    speed = armedWalkSpeed;
                }

                if (onGround)
                {
                    // Velocity, including its vertical part, is replaced: moveSpeed 5, moveAmount
                    // 1 and d 0.02 give 5 × 1 × 0.02 × 20 = 2 units per second. Off the ground the
                    // velocity is left as it was.
                    rigid.velocity = moveDir * (speed * moveAmount * d * 20);
                }

            HandleMovementAnimations();
            }
        }
        public void Tick(float d)
        {
            delta = d;
            onGround = OnGround();
        }

        void HandleMovementAnimations()
        {
            anim.SetBool(StaticVariables.animRun, run);
            anim.SetFloat(StaticVariables.animHorizontal, horizontal);
            anim.SetFloat(StaticVariables.animVertical, vertical);
        }

        public bool OnGround()
        {
            bool r = false;
            Vector3 origin = transform.position + (Vector3.up * toGround);
            Vector3 dir = -Vector3.up;
            float dis = toGround + 0.3f;

            RaycastHit hit;
            if (Physics.Raycast(origin, dir, out hit, dis, ignoreLayers))
            {
                r = true;
                // As in Baby.OnGround, a hit snaps the body down to the hit point.
                transform.position = hit.point;
            }

            return r;
        }

    
    }
}
