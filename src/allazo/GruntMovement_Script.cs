using UnityEngine;
using UnityEngine.AI;

namespace allazo
{
public class GruntMovement_Script : MonoBehaviour,Killable
{


    //Prefabs Below
    [Header("PREFABS")]
    public NavMeshAgent agent;
    public GameObject target;

    public GameObject ScrapObj;

    public GameObject ExpObj;

    //Prefabs Above


    //Variables below

    [Header("VARIABLES")]
    public int GState;  //0 is patrol, 1 Kid Found, 2 Mom's Car Found.
    public int AnimStates; //0 For Patrol, 1 for Headbutt
    public float GSpeed; //Grunt Speed
    public float AttackDist;  //Distance to init attack.
    

    //Variables Above



    public Animator anim;   //Controls the Animations
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        target = GameObject.FindGameObjectWithTag("Center");   //gets the center object via tag.
    }

    // Update is called once per frame
    void Update()
    {


        if (target != null)
        {
            if (!target.activeInHierarchy)          //if target not active, grunt targets center instead
            {
                target = null;                      //sets target to null
            }
        }

       
        // Runs after the inactive check above, so a disabled target falls back to the
        // "Center"-tagged car and the state resets to patrol in the same frame.
        if (target == null)                         //if target null, grunt defaults to center car
        {
            target = GameObject.FindGameObjectWithTag("Center");
            GState = 0;
        }
        
        if (GetComponent<Health>().currentHealth <= 0)
        {                      
            // 69 marks the grunt as dead and stops the animation switch below from playing any
            // clip.
            AnimStates = 69;                                                                  
            Instantiate(ScrapObj, gameObject.transform.position, Quaternion.identity);        
            Instantiate(ExpObj, gameObject.transform.position, Quaternion.identity);           
                        
            agent.isStopped = true;
                    
        }
        
        else
        {
            if (GState == 0)                                                //State 0 - Patrol, searching for kid or mom
            {
                agent.isStopped = false;
                agent.SetDestination(target.transform.position);            //runs towards the target
                AnimStates = 0;                                             //Walk Anim
                // The trigger sphere is what OnTriggerEnter senses with. It is wide while
                // patrolling and shrinks once a target is chosen.
                GetComponent<SphereCollider>().radius = 80f;                //Sphere Collider can see 80m - test values

                // Near the center car the grunt only switches to idle, and the agent keeps moving.
                if (Vector3.Distance(transform.position, target.transform.position) <= AttackDist)  //Idles if within distance
                {
                    AnimStates = 3;
                }

            }
            if (GState == 1)                                      //state if Kid found - targets mom
            {
                agent.isStopped = false;
                agent.SetDestination(target.transform.position);  //Targets the detected kid or mom
                AnimStates = 0;                                   //Walk Anim
                GetComponent<SphereCollider>().radius = 11f;

                if (Vector3.Distance(transform.position, target.transform.position) <= AttackDist)  //Headbutt attack in distance
                {
                    AnimStates = 1;
                    agent.isStopped = true;    
                }
            }
            if (GState == 2)                                      //State when mom found or no target
            {
                
                agent.isStopped = false;
                agent.SetDestination(target.transform.position);  //runs to nearest target(stills moves towards mom)

                GetComponent<SphereCollider>().radius = 10f;      //Shrinks to test accuracy                        


                if (Vector3.Distance(transform.position, target.transform.position) <= AttackDist)  //Attack if close to target, switch anim to attack
                {
                    agent.isStopped = true;
                    AnimStates = 1;
                }

                // In state 2 the target must carry a Health component, so obstacles need one.
                if (target.GetComponent<Health>().currentHealth <= 0)       //if target is dead, remove from map  
                {
                    target.SetActive(false);
                }
                // A target disabled here is cleared at the top of the next Update, which then
                // returns the grunt to the center car.
                if (!target.gameObject.activeInHierarchy)                   //if target not active in scene envo, target defaults to center car
                {
                    GState = 0;
                }
            }

        }
                // Any other value leaves the current clip playing.
                if (AnimStates != 69)
                {
                    if (AnimStates == 0)
                    {
                        anim.Play(StaticVariables.gruntWalking);                            //Play grunt walking anim
                    }

                    if (AnimStates == 1)
                    {
                        anim.Play(StaticVariables.gruntHeadbutt);                           //Play grunt headbutt anim
                    }

                    if (AnimStates == 3)
                    {
                        anim.Play(StaticVariables.gruntIdle);                               //Play grunt Idle anim
                    }
                }


    }

    //if bullet hits the grunt, does 5 damage; also triggers when grunt gets within range of target asset
    private void OnTriggerEnter(Collider other)
    {
        // Bullets deal damage in every state, including after health has reached zero.
        if (other.gameObject.tag == "Bullet")
        {
            GetComponent<Health>().doDamage(5,0);                                        //does 5 damage
        }

        //state 0 is when grunt can either detect Kid or Mom, or center object
        if (GState == 0)
        {
            if(other.gameObject.tag == "Mom")              
            {
                print("Mom detect");                      //debug text
                target = other.gameObject;                //sets target as mom 
                GState = 1;                               //sets the state to detection, engages mom
            }
            
            if (other.gameObject.tag == "Kid")
            {
                print("Kid detect");                      //debug text
                target = other.gameObject;                //sets target as kid 
                GState = 1;                               //sets the state to detection
            }

        }
        // This check comes after the state 0 block, so it sees a state change made there in the
        // same call.
        if (GState == 1)
        {
            if (other.gameObject.tag == "Obstacle")              //when grunt gets near an obstacle, grunt targets it instead
            {
                print("Mom detect");                             //debug text
                target = other.gameObject;                       //target assigned to obstacle                      
                GState = 2;                                      //Gstate 2 - Headbutt car mode
                print("Obs detect");                             //debug text
            }
        }

    }

    public void Kill()
    {
        // Destroys the parent object, so the grunt must sit under a parent. The 0.1 second delay
        // lets the current frame finish first.
        Destroy(transform.parent.gameObject, 0.1f);

    }
}
}
