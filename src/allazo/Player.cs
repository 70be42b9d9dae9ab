/*
 * Turns keyboard and mouse input into movement for the PlayerController on the same object. Update
 * reads input and toggles the armed state with G. FixedUpdate, when the animator allows movement,
 * feeds movement and aim to the controller and steps the camera. Trigger callbacks pick up items,
 * lift the baby on a right click and run Interactables the player faces, while Kill only plays the
 * death animation.
 */
using UnityEngine;

namespace allazo
{
    [RequireComponent(typeof(PlayerController))]
    public class Player : MonoBehaviour, Killable
    {
        private float horizontal;
        private float vertical;
        private bool runInput;
        // A right click is latched in Update and handed to the next physics step, which sees it once.
        private bool interactInput;
        /// <summary>
        /// Public so WallSegment can read it. Trigger callbacks run in the same physics step after
        /// FixedUpdate sets it, so each click reaches them within one step.
        /// </summary>
        public bool interactStep;

        private Camera viewCamera;
        PlayerController controller;
        CameraManager camManager;

        float delta;


        void Start()
        {
            controller = GetComponent<PlayerController>();
            controller.Init();

            viewCamera = Camera.main;

            camManager = CameraManager.singleton;
            camManager.Init(this.transform);
        }

        void FixedUpdate()
        {
            delta = Time.fixedDeltaTime;
            interactStep = interactInput;
            interactInput = false;

            if(controller.anim.GetBool(StaticVariables.canMove))
            {
                UpdateControllerMovement();
                UpdateControllerDirection();
                controller.FixedTick(delta);
                camManager.FixedTick(delta);
            }
        }

        private void Update()
        {
            GetInput();

            bool carryingBaby = controller.anim.GetBool("holdBaby");
            // G flips the animator's armed flag and controller.armed together, and is ignored
            // while the baby is held.
            if (Input.GetKeyDown(KeyCode.G) && !carryingBaby)
            {
                if (controller.anim.GetBool(StaticVariables.animArmed))
                {
                    controller.anim.SetBool(StaticVariables.animArmed, false);
                    controller.armed = false;
                }
                else
                {
                    controller.anim.SetBool(StaticVariables.animArmed, true);
                    controller.armed = true;
                }
            }

            delta = Time.deltaTime;
            controller.Tick(delta);
        }

        void GetInput()
        {
            horizontal = Input.GetAxis(StaticVariables.horizontal);
            vertical = Input.GetAxis(StaticVariables.vertical);
            runInput = Input.GetKey(KeyCode.LeftShift);
            // The |= keeps a click seen on a frame with no physics step until the next FixedUpdate
            // consumes it.
            interactInput |= Input.GetMouseButtonDown(1);
        }

        void UpdateControllerMovement()
        {

            Vector2 movement = new Vector2(horizontal, vertical);

            // Input is rotated by the body's yaw for the animator: facing 90° and pressing forward
            // (0, 1) gives (-1, 0), a move to the body's left.
            float angle = transform.rotation.eulerAngles.y;

            Vector2 rotMovement = RotateVector(movement, angle);

            controller.horizontal = rotMovement.x;
            controller.vertical = rotMovement.y;

            // run reads moveAmount before it is updated below, so it uses the last step's value.
            controller.run = runInput && controller.moveAmount > 0;

            Vector3 v = vertical * Vector3.forward;
            Vector3 h = horizontal * Vector3.right;

            // moveDir stays on world axes. moveAmount is |h| + |v| capped at 1, so a diagonal (1,
            // 1) gives 1 and (0.3, 0.2) gives 0.5.
            controller.moveDir = (v + h).normalized;
            float m = Mathf.Abs(horizontal) + Mathf.Abs(vertical);
            controller.moveAmount = Mathf.Clamp01(m);
        }

        void UpdateControllerDirection()
        {
            Ray ray = viewCamera.ScreenPointToRay(Input.mousePosition);
            Plane plane = new Plane(Vector3.up, Vector3.zero);

            // Running faces the move direction. Otherwise the mouse ray is cut with the y = 0
            // plane, and if it misses, the facing is left unchanged.
            if (runInput)
            {
                controller.LookAt(transform.position + new Vector3(horizontal, 0, vertical));
            }
            else
            {
                float dist;
                if (plane.Raycast(ray, out dist))
                {
                    Vector3 point = ray.GetPoint(dist);
                    controller.LookAt(point);
                }
            }
        }

        void OnTriggerStay(Collider other)
        {
            Kid_Script kid = other.GetComponentInParent<Kid_Script>();
            bool carryingBaby = controller.anim.GetBool("holdBaby");

            if (kid != null)
            {
                // A right click lifts the baby only when none is held: the baby's animator, the
                // player's holdBaby flag and the baby's state all switch to carried.
                if (interactStep&&!carryingBaby)
                {
                    Animator childAnim = kid.GetComponentInChildren<Animator>();
                    childAnim.SetBool("beingCarried", true);
                    controller.anim.SetBool("holdBaby", true);
                    kid.MomDragFn();
                }
            }

            if (other.GetComponent<Interactable>() != null)
            {
                // A dot product above 0.7 means the Interactable lies within about 45 degrees of
                // the facing direction.
                if (Vector3.Dot((other.transform.position - this.transform.position).normalized, transform.forward) > 0.7)
                {

                    if (interactStep)
                    {
                        other.GetComponent<Interactable>().InteractionAction(transform.gameObject);
                    }

                }
            }
        }

        void OnTriggerEnter(Collider other)
        {
            PickableItem item = other.GetComponent<PickableItem>();

            if (item != null)
            {
                item.PickUpItem();
            }
        }

        public Vector2 RotateVector(Vector2 v, float angle)
        {
            float cs = Mathf.Cos(angle * Mathf.Deg2Rad);
            float sn = Mathf.Sin(angle * Mathf.Deg2Rad);

            float x = v.x * cs - v.y * sn;
            float y = v.x * sn + v.y * cs;

            return new Vector2(x, y);
        }

        public void Kill()
        {
            controller.anim.Play(StaticVariables.flyDeath);
        }
    }
}
