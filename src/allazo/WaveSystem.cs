/*
 * Holds serializable enemy-wave data: an asset with a start delay and waves, each listing enemy
 * prefabs with position, rotation and a delay before the next one.
 */
using System;
using UnityEngine;

namespace allazo
{

    public class WaveSystem : ScriptableObject
    {
        public int timeUntilWaves;

        public Wave[] waves;
    }

    [Serializable]
    public class Wave
    {
        public int waveNumber;

        public Enemy[] enemies;

        public int secondsUntilNextWave;


    }

    [Serializable]
    public class Enemy
    {
        public GameObject enemyPrefab;

        public Vector3 position;

        public Vector3 rotation;

        public int secondsUntilNextEnemy;

    }

    /// <summary>
    /// Only this empty subclass appears in the editor's create-asset menu.
    /// </summary>
    [CreateAssetMenu(fileName = "New Wave System", menuName = "Enemy Waves/New Wave System")]
    public class WaveData : WaveSystem { }
}
