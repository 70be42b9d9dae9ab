/*
 * Runs a baby whose hunger falls one point every HungerDropInterval. Each frame Update redraws the
 * hunger bar, face and danger icon and shows the lose panel on starvation or death. It then drives
 * KState: 0 and 2 walk to a ContentPts or StarvePts point and go idle on arrival, 1 walks to an
 * UnrestPts point and starts a danger countdown, 3 is carried by Mom, 4 waits in the crib and 5 is
 * idle. IdleTimer picks the next walking state from hunger, and Player calls MomDragFn to pick the
 * baby up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;


namespace allazo
{
    public class Kid_Script : MonoBehaviour
    {
        [Header("PREFABS")]
        public NavMeshAgent agent;
        public GameObject Mom;
        public GameObject BBPos;
        public Transform OGParent;
        public GameObject LoosePanel;

        [Header("VARIABLES")]
        public bool Death = false;

        /// <summary>
        /// Starts at MaxHungerCnt and is capped to it in Update, but the colour bands and feeding
        /// cap use the fixed values 30, 60 and 100.
        /// </summary>
        public float HungerMeter = 0f;
        public float HungerDropInterval = 0f;
        [Space(10)]

        public int KState = 0;
        /// <summary>
        /// Picked in IdleTimer from 0 to 3 and used to index whichever waypoint array the next
        /// state walks to, so each array needs at least four entries.
        /// </summary>
        public int RandPt;
        public int DistSwitch;
        public bool Carried;

        [Header("TIMERS")]
        public float IdleWaitTime = 0f;
        public float St_WaitTime = 0f, En_WaitTime = 0f;
        public bool IdleActive = false;

        [Space(10)]
        public float DangTimerInterval;
        public bool DangActive = false;
        /// <summary>
        /// Set when the danger countdown starts and cleared by MomDragFn; if it is still true when
        /// the countdown ends, the baby dies. It also drives DangerImg.
        /// </summary>
        public bool BBDead = false;

        [Space(10)]
        public float CribTimerInterval;
        public bool CribActive = false;

        [Header("WAYPOINTS")]
        public GameObject[] ContentPts;
        [Space(10)]
        public GameObject[] UnrestPts;
        [Space(10)]
        public GameObject[] StarvePts;

        [Header("UI")]
        public Image HungerBar;
        public float MaxHungerCnt;
        public GameObject[] BFaces;
        [Space(20)]
        public GameObject DangerImg;

        [Header("ANIMATOR")]
        public Animator anim;


        private void Start()
        {
            HungerMeter = MaxHungerCnt;
            OGParent = this.transform.parent;
            anim = this.GetComponent<Animator>();
            Mom = GameObject.FindGameObjectWithTag("Mom");
            StartCoroutine(HungerTimer());
        }

        private void Update()
        {
            #region ERROR DISPLAYS
            if (BBDead) { DangerImg.SetActive(true); } else { DangerImg.SetActive(false); }

            // Hunger is capped before the bar reads it, so the fill never exceeds 1: 45 of 100
            // fills 0.45.
            if(HungerMeter > MaxHungerCnt)
            {
                HungerMeter = MaxHungerCnt;
            }

            HungerBar.fillAmount = HungerMeter / MaxHungerCnt;

            // Up to 30 gives red and face 2, above 30 up to 60 yellow and face 1, up to 100 cyan
            // and face 0. Above 100 the bar and faces keep their last look.
            if (HungerMeter <= 30)
            {
                HungerBar.color = Color.red;
                foreach (GameObject face in BFaces)
                {
                    face.SetActive(false);
                }
                BFaces[2].SetActive(true);
            }else if(HungerMeter<=60 )
            {
                HungerBar.color = Color.yellow;
                foreach (GameObject face in BFaces)
                {
                    face.SetActive(false);
                }
                BFaces[1].SetActive(true);
            }
            else if (HungerMeter <= 100)
            {
                HungerBar.color = Color.cyan;
                foreach (GameObject face in BFaces)
                {
                    face.SetActive(false);
                }
                BFaces[0].SetActive(true);
            }

            if (HungerMeter <= 0)
            {
                LoosePanel.SetActive(true);
            }
            #endregion ERROR DISPLAYS

            #region AI-LOGIC


            // A dead baby stops its agent and is destroyed at the end of the frame, so none of the
            // state logic runs.
            if (Death)
            {
                LoosePanel.SetActive(true);
                agent.isStopped = true;
                Destroy(this.gameObject);

            }
            else
            {
                #region KIDSTATES
                if (Carried)
                {
                    KState = 3;
                    agent.enabled = false;

                    // Each carried frame below 100 with food in stock eats one food for 10 hunger:
                    // 75 with 5 food becomes 85, 95, then 105 capped to 100, leaving 2 food.
                    if(HungerMeter < 100 && GameManager.pickableItems.foodCount>0)
                    {
                        HungerMeter = HungerMeter + 10; GameManager.pickableItems.foodCount--;

                        if (HungerMeter > 100)
                        {
                            HungerMeter = 100;
                        }
                    }
                }
                else
                {
                    agent.enabled = true;

                }

                // While carried, the baby is reparented to Mom and pinned to BBPos's position and
                // rotation every frame.
                if (KState == 3)
                {
                    print("Carried");

                    this.transform.parent = Mom.transform;
                    this.transform.position = BBPos.transform.position;
                    this.transform.rotation = BBPos.transform.rotation;

                    #region DROP
                    // A left click puts the baby down and sets the idle state. Because Carried is
                    // now false, the rest of Update runs this same frame and starts the IdleTimer.
                    if (Input.GetMouseButtonDown(0))
                    {
                        this.transform.parent = OGParent;
                        Mom.GetComponent<PlayerController>().anim.SetBool("holdBaby", false);

                        KState = 5;

                        if (Carried)
                        {
                            print("Drop Child");
                            Carried = false;
                        }
                    }
                    #endregion

                }

                if (!Carried)
                {
                    if (KState == 5)
                    {
                        if (!IdleActive)
                        {
                            StartCoroutine(IdleTimer());
                        }

                    }


                    // The destination is set every frame. Once within DistSwitch the agent stops
                    // and the baby goes idle, so a new IdleTimer picks the next state.
                    if (KState == 0)
                    {
                        agent.isStopped = false;
                        agent.SetDestination(ContentPts[RandPt].transform.position);
                        if (agent.remainingDistance <= DistSwitch)
                        {
                            agent.isStopped = true;
                        }


                        if (agent.isStopped == true)
                        {
                            print("go to 5");
                            KState = 5;
                        }
                    }

                    if (KState == 1)
                    {
                        agent.isStopped = false;
                        agent.SetDestination(UnrestPts[RandPt].transform.position);
                        // On arrival the baby stops and starts the danger countdown once. It stays
                        // in state 1 until it is picked up or dies.
                        if (agent.remainingDistance <= DistSwitch && agent.remainingDistance != Mathf.Infinity)
                        {
                            agent.isStopped = true;
                            if (!DangActive)
                            {
                                StartCoroutine(DangerTimer());
                            }
                        }
                    }

                    if (KState == 2)
                    {
                        agent.isStopped = false;
                        agent.SetDestination(StarvePts[RandPt].transform.position);
                        if (agent.remainingDistance <= DistSwitch)
                        {
                            agent.isStopped = true;
                        }


                        if (agent.isStopped == true)
                        {
                            print("go to 5");
                            KState = 5;
                        }
                    }

                    if (KState == 4)
                    {
                        // No flag guards this, so each frame in state 4 starts another CribTimer;
                        // each one sets state 5 after CribTimerInterval.
                        StartCoroutine(CribTimer());
                    }



                #endregion
                    #region Anims
                    // Hunger below 60 always plays frantic, then idle plays while either timer
                    // runs, else crawling; carried babies skip this block.
                    if (HungerMeter < 60)
                    {
                        anim.Play(StaticVariables.babyFrantic);
                    }
                    else if (IdleActive || DangActive)
                    {
                        anim.Play(StaticVariables.babyIdle);
                    }
                    else
                    {
                        anim.Play(StaticVariables.babyCrawling);
                    }
                    #endregion Anims
                }

            }
            #endregion AI-LOGIC
        }

        /// <summary>
        /// Called by Player when Mom picks the baby up; clearing BBDead makes a running DangerTimer
        /// end without death.
        /// </summary>
        public void MomDragFn()
        {
            print("carry activated");

            BBDead = false;
            Carried = true;
            KState = 3;
        }

        /// <summary>
        /// Each pass waits one interval, drops one point and starts a new copy of itself, so the
        /// drop continues while the object lives.
        /// </summary>
        IEnumerator HungerTimer()
        {
            yield return new WaitForSeconds(HungerDropInterval);
            HungerMeter--;
            StartCoroutine(HungerTimer());
        }

        IEnumerator IdleTimer()
        {
            IdleActive = true;
            IdleWaitTime = Random.Range(St_WaitTime, En_WaitTime);
            RandPt = Random.Range(0, 4);
            print("Idle Start");

            // After the wait, hunger up to 30 gives state 2, up to 60 gives 1, and up to 100 gives
            // 0. Above 100 the state stays 5, and a new wait starts next frame.
            yield return new WaitForSeconds(IdleWaitTime);

            // If the baby is carried when the wait ends, it keeps its state; IdleActive is cleared
            // either way, so the drop (state 5) starts a new timer.
            if (HungerMeter <= 30)
            {
                print("2 check");
                if (!Carried)
                {
                    KState = 2;
                }
            }
            else if (HungerMeter <= 60)
            {
                print("1 check");
                if (!Carried)
                {
                    KState = 1;
                }
            }
            else if (HungerMeter <= 100)
            {
                print("0 check");
                if (!Carried)
                {
                    KState = 0;
                }
            }

            IdleActive = false;
            print("Idle End");
        }

        /// <summary>
        /// Marks the baby in danger, then after DangTimerInterval kills it unless MomDragFn cleared
        /// BBDead meanwhile; DangActive stays true for the whole wait.
        /// </summary>
        IEnumerator DangerTimer()
        {

            print("DangTimer Ini");
            DangActive = true;
            BBDead = true;
            yield return new WaitForSeconds(DangTimerInterval);

            if (BBDead)
            {
                print("BB DEAD");
                Death = true;
            }
            DangActive = false;

        }

        IEnumerator CribTimer()
        {

            print("CribTimer Ini");
            yield return new WaitForSeconds(CribTimerInterval);
            KState = 5;

        }

        /// <summary>
        /// Touching an object tagged Damage Colliders marks death; Update then shows the lose panel
        /// and destroys the baby.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "Damage Colliders")
            {
                Death = true;
            }
        }
    }
}
