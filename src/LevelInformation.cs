/*
 * Holds the inspector-edited settings of every level. On Awake it publishes the one whose LvlNum
 * matches the saved level selection to LevelStats.Current; Find yields null when none matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelInformation : MonoBehaviour
{
    [System.Serializable]
    public enum GameType { Regular, Time, BranchFalling};
    [System.Serializable]
    public enum GameSceneType { Forest, Factory};

    public List<LevelInfo> LevelsInfo = new List<LevelInfo>();

    void Awake()
    {
        // Runs in Awake, so Current is set before LevelStats.Start reads it.
        LevelStats.Current = LevelsInfo.Find(item => item.LvlNum == Database.GetLevelSelect());
    }

    [System.Serializable]
    public class LevelInfo
    {
        public GameType GameType;
        public int Timer;
        public float BranchSpeed;
        public float BranchDelay;
        public string Name;
        public int LvlNum;
        public int Goal1Star;
        public int Goal2Star;
        public int Goal3Star;
        public int MaxSpawn;

        public List<int> UnlockLevels = new List<int>();

        public GameSceneType SceneType;

        [System.Serializable]
        public struct Spawners
        {
            public FruitType SpawnType;
            public float SpawnDelay;
            public float FruitSpeed;
        }

        /// <summary>
        /// Fruit spawner settings that LevelStats passes to Spawn.StartDrop.
        /// </summary>
        public Spawners SpawnBot;
    }
}
