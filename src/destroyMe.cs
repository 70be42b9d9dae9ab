using UnityEngine;

public class destroyMe : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public float deathtimer = 10;
    private float timer;

    // Update is called once per frame
    void Update()
    {
        // Uses scaled time, so the countdown pauses when Time.timeScale is 0.
        timer += Time.deltaTime;
        if(timer >= deathtimer)
        {
            Destroy(gameObject);
        }
    }
}
