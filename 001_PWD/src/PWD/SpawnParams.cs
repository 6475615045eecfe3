/*
 * Carries the parameters of one spawn request and resolves entity settings from the key on first
 * use; Create copies a spawn entry and halves both of its delays.
 */
using UnityEngine;
using System;

namespace PWD
{
    public class SpawnParams
    {
        public String EntityKey;
        public EntitySettings EntitySettings;
        public Boolean CheckDead;
        public float DelayWave;
        public float DelayBetween;
        public int Count;
        public ModifierSettings[] AdditionalModifiers;
        public int Swarm;

        public SpawnParams()
        {
            
        }

        /// <summary>
        /// Returns cached settings first, otherwise looks up EntityKey and caches the result; with
        /// neither set it returns null.
        /// </summary>
        public EntitySettings GetEntitySettings()
        {
            if (this.EntitySettings != null)
            {
                return this.EntitySettings;
            }
            if (!String.IsNullOrEmpty(this.EntityKey))
            {
                this.EntitySettings = SettingsStorage.GetEntitySettings(this.EntityKey);
                return this.EntitySettings;
            }
            return null;
        }
        
        /// <summary>
        /// Example: DelayWave 4 and DelayBetween 2 become 2 and 1. EntityKey stays unset because
        /// the settings are resolved here.
        /// </summary>
        public static SpawnParams Create(SpawnEntitySettings spawnEntitySettings)
        {
            return new SpawnParams(){
                EntitySettings = SettingsStorage.GetEntitySettings(spawnEntitySettings.EntityName),
                CheckDead = spawnEntitySettings.CheckDead,
                DelayWave = spawnEntitySettings.DelayWave/2, 
                DelayBetween = spawnEntitySettings.DelayBetween/2,
                Count = (int)spawnEntitySettings.Count,
                Swarm = (int)spawnEntitySettings.Swarm, 
                AdditionalModifiers = spawnEntitySettings.AdditionalModifiers
            };
        }        
    }
}
