/*
 * Spawns the waves of waveSystem one after another. Each wave waits its own secondsUntilNextWave,
 * then its enemies are instantiated at their set positions and rotations, and only then may the
 * next wave's wait begin. ReturnMenuFn loads the scene at build index 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace allazo
{
    public class WaveSpawner : MonoBehaviour
    {
        bool spawn = true;
        public WaveSystem waveSystem;
        public int currentWaveNumber;
        // Update is called once per frame
        void Update()
        {
            if (spawn)
            {
                spawn = false;
                if (currentWaveNumber < waveSystem.waves.Length)
                {
                    StartCoroutine(DelayWaveSpawn(currentWaveNumber));
                }
                // The index grows past the last wave too; then no coroutine starts, spawn stays
                // false and spawning ends.
                currentWaveNumber += 1;
            }
        }

        void SpawnWave(int waveNumber)
        {
            for (int i = 0; i < waveSystem.waves[waveNumber].enemies.Length; i++)
            {
                Enemy enemyInfo = waveSystem.waves[waveNumber].enemies[i];
                Instantiate(enemyInfo.enemyPrefab, enemyInfo.position, Quaternion.Euler(enemyInfo.rotation));
            }
        }

        IEnumerator DelayWaveSpawn(int waveNum)
        {
            spawn = false;
            // The wait comes before the wave, so even the first wave is delayed.
            yield return new WaitForSeconds(waveSystem.waves[waveNum].secondsUntilNextWave);
            if (waveNum < waveSystem.waves.Length)
            {
                SpawnWave(waveNum);
                spawn = true;
            }
        }


        public void ReturnMenuFn()
        {
            SceneManager.LoadScene(0);

        }
    }
}
