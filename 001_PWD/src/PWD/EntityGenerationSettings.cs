/*
 * Holds the wave spawn rules for one entity: earliest wave, count limits, timing bounds and
 * grouping. RandTimeDistance samples a spawn gap from the timing bounds. IsBoss classifies the
 * entity by its generation group.
 */
using System;
using UnityEngine;

namespace PWD
{
    public class EntityGenerationSettings
    {
        public int MinWaveIndex;
        public int Swarm;
        public int MaxCount;
        public EntityGenerationGroups Group;
        public int BeforLastWave;
        public float HpsCoef;
        public int MinCountInWave = 0;
        public int MaxCountInWave = 0;
        public int IncCountInWave = 0;
        public float MinTimeDistance = 0;
        public float MaxTimeDistance = 0;
        public bool NeedPathName = false;
        public int DpsPrime;
        public int Periodicity;
        public float DifficaltyInc;
        public bool SpawnNearPath;
        
        /// <summary>
        /// Unity's float Random.Range includes both ends, so equal bounds (both default 0) always
        /// return that value.
        /// </summary>
        public float RandTimeDistance()
        {
            return UnityEngine.Random.Range(MinTimeDistance, MaxTimeDistance);
        }

        /// <summary>
        /// True for either boss group, major or minor.
        /// </summary>
        public bool IsBoss { get { return Group == EntityGenerationGroups.BossMajor || Group == EntityGenerationGroups.BossMinor;  } }
    }
}
