/*
 * Runs two endless enemy spawners side by side. Start launches one coroutine for grunts and one
 * for tanks. Each waits its own interval in seconds, places its prefab at a random spawn point,
 * then starts a fresh copy of itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AshWaveSpawn_Script : MonoBehaviour
{
    public GameObject[] SpPts;
    public int GruntIntra;
    public int TankIntra;
    public GameObject grunt;
    public GameObject tank;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(GruntSpawnFn());
        StartCoroutine(TankSpawnFn());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator GruntSpawnFn() {
        yield return new WaitForSeconds(GruntIntra);
        // The int overload of Random.Range excludes the upper bound, so with 4 spawn points selSp
        // is 0 to 3.
        int selSp = Random.Range(0, SpPts.Length);
        Instantiate(grunt, SpPts[selSp].transform.position, Quaternion.identity);
        StartCoroutine(GruntSpawnFn());
    }
    IEnumerator TankSpawnFn() {
        yield return new WaitForSeconds(TankIntra);
        int selSp = Random.Range(0, SpPts.Length);
        Instantiate(tank, SpPts[selSp].transform.position, Quaternion.identity);
        StartCoroutine(TankSpawnFn());
        //loop function
    }
}
