/*
 * Drops a fruit at a random spawn point after a random whole-second wait, then restarts the timer,
 * so fruit keeps appearing for as long as this object lives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Garden_Script : MonoBehaviour
{
    public GameObject[] SpawnPts;
    public GameObject FruitObj;
    [Space(20)]
    public int Strt_Intraval;
    public int End_Intraval;
    
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(FruitTimer());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator FruitTimer()
    {
        // End_Intraval itself is never picked, so 3 and 6 give waits of 3, 4 or 5 seconds.
        int selWait = Random.Range(Strt_Intraval, End_Intraval);
        yield return new WaitForSeconds(selWait);
        int selSp = Random.Range(0, SpawnPts.Length);
        print("++++++++++FRUIT+++++++++");
        Instantiate(FruitObj, SpawnPts[selSp].transform.position, Quaternion.identity);
        StartCoroutine(FruitTimer());
    }

}
