/*
 * Describes an entity type through its identity, flags, modifiers, abilities, components and
 * optional per-behaviour tuning. GetPathType maps the flags to a path kind, and
 * GetModifiersForRarity filters modifiers by rarity. CalcGenerationPrimeReward totals the
 * PrimeReward of the entity and of everything its spawner and group components produce, and caches
 * that total on the first call. FuseSettings groups fuse-level thresholds and percentages for max
 * HP, damage and effectiveness.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PWD
{
    public class FuseSettings
    {
        public int FuseMaxHpKind;
        public int FullHpFuseLevel;
        public int LowHpFuseLevel;
        public float HpPercentAtLowFuseLevel;

        public int FuseDamageKind;
        public int FullDamageFuseLevel;
        public int LowDamageFuseLevel;
        public float DamagePercentAtStartFuseLevel;

        public int FuseEffectivenessKind;
        public int FullEffectivenessFuseLevel;
        public int LowEffectivenessFuseLevel;
        public float EffectivenessPercentAtStartFuseLevel;

        /// <summary>
        /// A single shared instance that EntityModifiers uses when no fuse settings are given;
        /// changing its fields affects every entity that uses it.
        /// </summary>
        public static FuseSettings Default = new FuseSettings();
    }

    public class EntitySettings
    {
        public string Key;
        public string PrefabName;
        public string Icon;
        public EntityActiveModes ActiveModes;
        public bool AlreadyKnown;

        public EntityFlags Flags;
        public EntityGroups Groups;

        public FuseSettings FuseSettings;

        public NodeFilterSettings PlaceNodeFilter;

        public ModifierSettings[] ModifiersFromSource;
        public ModifierSettings[] Modifiers;
        public AbilitySettings[] Abilities;
        public EntityComponentSettings[] Components;

        public TornadoSettings TornadoSettings;
        public EntityGenerationSettings GenerationSettings;
        public WindSettings WindSettings;
        public CarrierSettings CarrierSettings;

        /// <summary>
        /// -1 marks the total as not yet computed. Once cached, the total does not reflect later
        /// changes to Modifiers or Components.
        /// </summary>
        private int _generationPrimeReward = -1;

        /// <summary>
        /// Checked in priority order: UndergroundPath, then Ground (GroundAgro only when Adventurer
        /// is set and includeGroundAgro is true), then Fly. No matching flag falls back to Ground.
        /// Example: Ground with Fly gives Ground.
        /// </summary>
        public PathTypes GetPathType(bool includeGroundAgro = true)
        {
            if ((Flags & EntityFlags.UndergroundPath) == EntityFlags.UndergroundPath)
                return PathTypes.Underground;
            if ((Flags & EntityFlags.Ground) == EntityFlags.Ground)
                if (includeGroundAgro && (Flags & EntityFlags.Adventurer) == EntityFlags.Adventurer)
                    return PathTypes.GroundAgro;
                else
                    return PathTypes.Ground;
            if ((Flags & EntityFlags.Fly) == EntityFlags.Fly)
                return PathTypes.Air;
            return PathTypes.Ground;
        }

        /// <summary>
        /// Plain modifiers always pass; RarityModifierSettings pass only when their Rarity matches.
        /// A null Modifiers array yields nothing.
        /// </summary>
        public IEnumerable<ModifierSettings> GetModifiersForRarity(int rarity)
        {
            if (Modifiers != null)
            foreach(var modSettings in Modifiers)
                if (modSettings is RarityModifierSettings)
                {
                    if ((modSettings as RarityModifierSettings).Rarity == rarity)
                        yield return modSettings;
                }
                else
                {
                    yield return modSettings;
                }
        }

        /// <summary>
        /// Nested rewards are multiplied by their counts. Example: a spawner with Count 3 of a
        /// child worth 10 adds 30, and a spawner Count of 0 counts as one spawn. Each nested
        /// settings object caches its own total.
        /// </summary>
        public int CalcGenerationPrimeReward()
        {
            // A computed total of 0 is cached as 0 and not recomputed, because only negative
            // values trigger the calculation.
            if (_generationPrimeReward <0)
            {
                var sum = 0;

                var primeRewardModifier = Modifiers.FirstOrDefault(m => m.ModType == ModifierTypes.PrimeReward);
                if (primeRewardModifier != null)
                    sum += (int) (float)primeRewardModifier.Value;

                if (Components != null)
                    for (var i = 0; i < Components.Length; i++)
                    {
                        if (Components[i] is SpawnerComponentSettings)
                        {
                            var spawner = Components[i] as SpawnerComponentSettings;
                            sum += spawner.SpawnParams.GetEntitySettings().CalcGenerationPrimeReward() *
                                   (spawner.SpawnParams.Count == 0 ? 1 : spawner.SpawnParams.Count);
                        }
                        else
                            if (Components[i] is GroupComponentSettings)
                            {
                                var groupComponentSettings = Components[i] as GroupComponentSettings;
                                sum += groupComponentSettings.EntitySettings.CalcGenerationPrimeReward()*
                                       groupComponentSettings.Count;
                            }
                    }
                

                _generationPrimeReward = sum;

            }
            
            return _generationPrimeReward;
        }
    }
}
