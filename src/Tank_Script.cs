/*
 * Drives a tank enemy through three navmesh states and turns it into an explosion and scrap on
 * death. State 0 heads for the object tagged Center with a 15 trigger radius. Touching a Wall
 * Segment makes that wall the target in state 1, where the tank stops within AttackDist to punch
 * until the wall's renderer is disabled. State 2 widens the trigger to 50 to pick up objects
 * tagged Mom or Kid. AnimStates then selects the walking or punching animator bools each frame.
 */
using UnityEngine;
using UnityEngine.AI;

public class Tank_Script : MonoBehaviour
{
    [Header("PREFABS")]
    public NavMeshAgent agent;
    public GameObject target;
    public GameObject ExpObj;
    public GameObject ScrapObj;

    [Header("VARIABLES")]
    public int GState;
    public bool Death;
    public float GSpeed;
    public float AttackDist;
    public int AnimStates;
    public float ActSpeed;
    
    private Animator anim;

    // Start is called before the first frame update
    void Start()
    {     
        anim = GetComponent<Animator>(); //  define animator during the first frame
        target = GameObject.FindGameObjectWithTag("Center");
        // Keeps the inspector speed so it can be restored after attacks set agent.speed to 0.
        ActSpeed = agent.speed;
    }

    // Update is called once per frame
    void Update()
    {
        if (GetComponent<Health>().currentHealth<=0)
        {
            Death = true;
        }
        // Dropping a deactivated target sends the tank back to state 0 toward Center on the same
        // frame.
        if (target != null && !target.activeInHierarchy)
        {
            target = null;
        }
        if (target == null)
        {
            target = GameObject.FindGameObjectWithTag("Center");
            GState = 0;
        }
        if (!Death)
        {
            if (GState == 0)
            {
                // EXPLORE STATE
                AnimStates = 0;
                agent.speed = ActSpeed;
                agent.SetDestination(target.transform.position);
                // The trigger radius decides how far away OnTriggerEnter can notice walls or tanks
                // in each state.
                GetComponent<SphereCollider>().radius = 15f;
            }
            if (GState == 1)
            {
                agent.speed = ActSpeed;
                agent.SetDestination(target.transform.position);
                GetComponent<SphereCollider>().radius = 1f;

                if (Vector3.Distance(transform.position, target.transform.position) <= AttackDist)
                {
                    AnimStates = 1;
                    agent.speed = 0;
                    // The wall counts as destroyed once its MeshRenderer is disabled. The tank
                    // then hunts in state 2 but keeps the wall as target until a Mom or Kid enters
                    // range.
                    if (target.GetComponent<MeshRenderer>().enabled==false)
                    {
                        GState = 2;
                    }
                }
            }
            if (GState == 2)
            {
                GetComponent<SphereCollider>().radius = 50f;
                agent.SetDestination(target.transform.position);
                AnimStates = 0;
                agent.speed = ActSpeed;
                if (Vector3.Distance(transform.position, target.transform.position) <= AttackDist)
                {
                    AnimStates = 1;
                    agent.speed = 0;
                }
            }
        }
        else
        {
            // Death comes either from zero health or from touching a Damage Colliders trigger.
            agent.isStopped = true;
            Instantiate(ExpObj, transform.position, Quaternion.identity);
            Instantiate(ScrapObj, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }

        if (AnimStates == 0)
        {
            anim.SetBool("walking", true);
            anim.SetBool("punching", false);
        }
        if (AnimStates == 1)
        {
            anim.SetBool("walking", false);
            anim.SetBool("punching", true);
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Damage Colliders")
        {
            Death = true;
        }
        // Only an exploring tank switches to a wall, so walls touched while attacking or hunting
        // are ignored.
        if (GState == 0)
        {
            if (other.gameObject.tag == "Wall Segment")
            {
                print("Wall detect");
                target = other.gameObject;
                GState = 1;
            }
        }

        if (GState == 2)
        {
            if (other.gameObject.tag == "Mom")
            {
                print("Mom Tank detect");
                target = other.gameObject;
                // Update sets the radius back to 50 on the next frame while state 2 lasts, so a
                // later Mom or Kid contact can replace this target.
                GetComponent<SphereCollider>().radius = 0.5f;
            }
            if (other.gameObject.tag == "Kid")
            {
                print("Kid tank detect");
                target = other.gameObject;
                GetComponent<SphereCollider>().radius = 0.5f;
            }
        }
    }
}
