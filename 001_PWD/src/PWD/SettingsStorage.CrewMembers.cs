/*
 * Fills the shared _entitySettings collection with one EntitySettings entry per crew member, keyed
 * by a string id ending in "_crew". Each entry's Modifiers array holds CrewMemberModifierSettings
 * that all share one CrewMemberTalentType. Most arrays open with a base entry that sets Value and
 * ValuePerLevel but neither Rarity nor Counter, then list Rarity-tagged Values, then
 * Counter-tagged Values. The use_enchant_crew and fuse_enchant_crew entries instead hold a single
 * modifier with CrewMemberTalentType.None and no numbers. Only the first modifier of
 * plaguedoctor_crew sets CustomEventId, to "plaguedoctor_crew_event".
 */
namespace PWD
{
    public static partial class SettingsStorage
    {
        /// <summary>
        /// Runs straight through a fixed series of _entitySettings.Add calls, with no branches and
        /// no reads, so every key is written in the order listed. Each call adds, so a second call
        /// would add every key again. Within each array, the base modifier leaves Rarity and
        /// Counter at their default values, which sets it apart from the tagged rows after it. Most
        /// tables follow a linear pattern. For witch_crew the base Value is 6, rarities 4 to 6 add
        /// 0.3 each (6.3, 6.6, 6.9), and each Counter step from 2 to 7 adds 0.6, so Counter 7 gives
        /// 3.6.
        /// </summary>
        private static void InitializeCrewMembersEntitySettings()
        {
            //witch_crew

            _entitySettings.Add(
                "witch_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseMagicRange, ValuePerLevel = 0.01f, Value = 6f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseMagicRange, Rarity = 4, Value = 6.3f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseMagicRange, Rarity = 5, Value = 6.6f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseMagicRange, Rarity = 6, Value = 6.9f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseMagicRange, Counter = 2, Value = 0.6f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseMagicRange, Counter = 3, Value = 1.2f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseMagicRange, Counter = 4, Value = 1.8f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseMagicRange, Counter = 5, Value = 2.4f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseMagicRange, Counter = 6, Value = 3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseMagicRange, Counter = 7, Value = 3.6f},
                    }
                });

            //warlord_crew

            _entitySettings.Add(
                "warlord_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.XPChanceX2, ValuePerLevel = 0.04f, Value = 33f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.XPChanceX2, Rarity = 2, Value = 34.65f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.XPChanceX2, Rarity = 3, Value = 36.3f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.XPChanceX2, Rarity = 4, Value = 37.95f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.XPChanceX2, Rarity = 5, Value = 39.6f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.XPChanceX2, Rarity = 6, Value = 41.25f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.XPChanceX2, Counter = 2, Value = 3.3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.XPChanceX2, Counter = 3, Value = 6.6f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.XPChanceX2, Counter = 4, Value = 9.9f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.XPChanceX2, Counter = 5, Value = 13.2f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.XPChanceX2, Counter = 6, Value = 16.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.XPChanceX2, Counter = 7, Value = 19.8f},

                    }
                });

            // The daka_crew entry has no marker comment above it, unlike its neighbours. It has
            // only two rarity rows. Counting from base 6, rarity 5 gives 6.72 (6 × 1.12) and
            // rarity 6 gives 7.44 (6 × 1.24). Counter rows climb by 0.72 per step, which is 12% of
            // the base, so Counter 4 gives 2.16 and Counter 7 gives 4.32. The mage_crew entry
            // repeats the same numbers under IncreaseMagicDamage. Several other entries also reuse
            // a talent type: rockman_crew uses the FireFox type, zealot_crew the Healer type,
            // ghostlord_crew the Faceless type, and fluffy_crew the PinkGirl type.
            _entitySettings.Add(
                "daka_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseTowerDamage, ValuePerLevel = 0.04f, Value = 6f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseTowerDamage, Rarity = 5, Value = 6.72f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseTowerDamage, Rarity = 6, Value = 7.44f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseTowerDamage, Counter = 2, Value = 0.72f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseTowerDamage, Counter = 3, Value = 1.44f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseTowerDamage, Counter = 4, Value = 2.16f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseTowerDamage, Counter = 5, Value = 2.88f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseTowerDamage, Counter = 6, Value = 3.6f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseTowerDamage, Counter = 7, Value = 4.32f},
                    }
                });

            //demonologist_crew

            _entitySettings.Add(
                "demonologist_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AddPositiveAnomaly, ValuePerLevel = 0.0035f, Value = 2.1f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AddPositiveAnomaly, Rarity = 3, Value = 2.205f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AddPositiveAnomaly, Rarity = 4, Value = 2.31f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AddPositiveAnomaly, Rarity = 5, Value = 2.415f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AddPositiveAnomaly, Rarity = 6, Value = 2.52f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AddPositiveAnomaly, Counter = 2, Value = 0.21f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AddPositiveAnomaly, Counter = 3, Value = 0.42f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AddPositiveAnomaly, Counter = 4, Value = 0.63f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AddPositiveAnomaly, Counter = 5, Value = 0.84f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AddPositiveAnomaly, Counter = 6, Value = 1.05f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AddPositiveAnomaly, Counter = 7, Value = 1.26f},
                    }
                });

            //doctrine_crew

            _entitySettings.Add(
                "doctrine_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseMagicDuration, ValuePerLevel = 0.03f, Value = 15f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseMagicDuration, Rarity = 4, Value = 15.75f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseMagicDuration, Rarity = 5, Value = 16.5f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseMagicDuration, Rarity = 6, Value = 17.25f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseMagicDuration, Counter = 2, Value = 1.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseMagicDuration, Counter = 3, Value = 3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseMagicDuration, Counter = 4, Value = 4.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseMagicDuration, Counter = 5, Value = 6f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseMagicDuration, Counter = 6, Value = 7.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseMagicDuration, Counter = 7, Value = 9f},
                    }
                });

            //duelist_crew

            _entitySettings.Add(
                "duelist_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AddFarmPoint, ValuePerLevel = 0.0023f, Value = 2.1f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AddFarmPoint, Rarity = 2,  Value = 2.205f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AddFarmPoint, Rarity = 3,  Value = 2.31f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AddFarmPoint, Rarity = 4,  Value = 2.415f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AddFarmPoint, Rarity = 5,  Value = 2.52f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AddFarmPoint, Rarity = 6,  Value = 2.625f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AddFarmPoint, Counter = 2, Value = 0.21f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AddFarmPoint, Counter = 3, Value = 0.42f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AddFarmPoint, Counter = 4, Value = 0.63f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AddFarmPoint, Counter = 5, Value = 0.84f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AddFarmPoint, Counter = 6, Value = 1.05f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AddFarmPoint, Counter = 7, Value = 1.26f},
                    }
                });

            //jaeger_crew

            _entitySettings.Add(
                "jaeger_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapDamage, ValuePerLevel = 0.02f, Value = 10f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapDamage, Rarity = 3, Value = 10.5f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapDamage, Rarity = 4, Value = 11f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapDamage, Rarity = 5, Value = 11.5f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapDamage, Rarity = 6, Value = 12f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapDamage, Counter = 2, Value = 1f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapDamage, Counter = 3, Value = 2f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapDamage, Counter = 4, Value = 3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapDamage, Counter = 5, Value = 4f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapDamage, Counter = 6, Value = 5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapDamage, Counter = 7, Value = 6f},
                    }
                });

            //defender_crew

            _entitySettings.Add(
                "defender_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ValuePerLevel = 0.03f, Value = 10f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, Rarity = 5, Value = 10.5f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, Rarity = 6, Value = 11f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, Counter = 2, Value = 1f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, Counter = 3, Value = 2f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, Counter = 4, Value = 3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, Counter = 5, Value = 4f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, Counter = 6, Value = 5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, Counter = 7, Value = 6f},
                    }
                });

            //ranger_crew

            _entitySettings.Add(
                "ranger_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseUnlockPrice, ValuePerLevel = 0.0004f, Value = 0.4f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseUnlockPrice, Rarity = 2, Value = 0.42f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseUnlockPrice, Rarity = 3, Value = 0.44f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseUnlockPrice, Rarity = 4, Value = 0.46f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseUnlockPrice, Rarity = 5, Value = 0.48f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseUnlockPrice, Rarity = 6, Value = 0.5f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseUnlockPrice, Counter = 2, Value = 0.04f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseUnlockPrice, Counter = 3, Value = 0.08f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseUnlockPrice, Counter = 4, Value = 0.12f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseUnlockPrice, Counter = 5, Value = 0.16f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseUnlockPrice, Counter = 6, Value = 0.2f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseUnlockPrice, Counter = 7, Value = 0.24f},
                    }
                });

            //imir_crew

            _entitySettings.Add(
                "imir_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SimplifyingChestGethering, ValuePerLevel = 0.06f, Value = 50f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SimplifyingChestGethering, Rarity = 2, Value = 52.5f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SimplifyingChestGethering, Rarity = 3, Value = 55f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SimplifyingChestGethering, Rarity = 4, Value = 57.5f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SimplifyingChestGethering, Rarity = 5, Value = 60f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SimplifyingChestGethering, Rarity = 6, Value = 62.5f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SimplifyingChestGethering, Counter = 2, Value = 5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SimplifyingChestGethering, Counter = 3, Value = 10f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SimplifyingChestGethering, Counter = 4, Value = 15f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SimplifyingChestGethering, Counter = 5, Value = 20f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SimplifyingChestGethering, Counter = 6, Value = 25f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SimplifyingChestGethering, Counter = 7, Value = 30f},
                    }
                });

            //firefox_crew

            _entitySettings.Add(
                "firefox_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseTowerHP, ValuePerLevel = 0.03f, Value = 15f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseTowerHP, Rarity = 3, Value = 15.75f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseTowerHP, Rarity = 4, Value = 16.5f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseTowerHP, Rarity = 5, Value = 17.25f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseTowerHP, Rarity = 6, Value = 18f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseTowerHP, Counter = 2, Value = 1.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseTowerHP, Counter = 3, Value = 3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseTowerHP, Counter = 4, Value = 4.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseTowerHP, Counter = 5, Value = 6f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseTowerHP, Counter = 6, Value = 7.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseTowerHP, Counter = 7, Value = 9f},
                    }
                });

            //piedpiper_crew

            _entitySettings.Add(
                "piedpiper_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AdditionalXPAfterBattle, ValuePerLevel = 0.08f, Value = 50f },

                        new CrewMemberModifierSettings() { Rarity = 3, CrewMemberTalentType = CrewMemberTalentType.AdditionalXPAfterBattle, Value = 52.5f },
                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.AdditionalXPAfterBattle, Value = 55f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.AdditionalXPAfterBattle, Value = 57.5f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.AdditionalXPAfterBattle, Value = 60f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AdditionalXPAfterBattle, Counter = 2, Value = 5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AdditionalXPAfterBattle, Counter = 3, Value = 10f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AdditionalXPAfterBattle, Counter = 4, Value = 15f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AdditionalXPAfterBattle, Counter = 5, Value = 20f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AdditionalXPAfterBattle, Counter = 6, Value = 25f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AdditionalXPAfterBattle, Counter = 7, Value = 30f},
                    }
                });

            //lightningmaster_crew

            _entitySettings.Add(
                "lightningmaster_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.LightningMasterIncreaseDamage, ValuePerLevel = 0.14f, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.LightningMasterIncreaseDamage, Value = 10.5f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.LightningMasterIncreaseDamage, Value = 11f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.LightningMasterIncreaseDamage, Value = 11.5f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.LightningMasterIncreaseDamage, Counter = 2, Value = 1f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.LightningMasterIncreaseDamage, Counter = 3, Value = 2f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.LightningMasterIncreaseDamage, Counter = 4, Value = 3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.LightningMasterIncreaseDamage, Counter = 5, Value = 4f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.LightningMasterIncreaseDamage, Counter = 6, Value = 5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.LightningMasterIncreaseDamage, Counter = 7, Value = 6f},
                    }
                });

            // audrey_crew

            _entitySettings.Add(
                "audrey_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.InreasePrimeReward, ValuePerLevel = 0.08f, Value = 50f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.InreasePrimeReward, Rarity = 3, Value = 52.5f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.InreasePrimeReward, Rarity = 4, Value = 55f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.InreasePrimeReward, Rarity = 5, Value = 57.5f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.InreasePrimeReward, Rarity = 6, Value = 60f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.InreasePrimeReward, Counter = 2, Value = 5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.InreasePrimeReward, Counter = 3, Value = 10f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.InreasePrimeReward, Counter = 4, Value = 15f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.InreasePrimeReward, Counter = 5, Value = 20f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.InreasePrimeReward, Counter = 6, Value = 25f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.InreasePrimeReward, Counter = 7, Value = 30f},

                    }
                });

            //fay_crew

            _entitySettings.Add(
                "fay_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SlowdownFlyCreaps, ValuePerLevel = DEFAULT_REPIAR_MAXHP_COEF, Value = 30f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SlowdownFlyCreaps, Rarity = 3, Value = 31.5f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SlowdownFlyCreaps, Rarity= 4, Value = 33f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SlowdownFlyCreaps, Rarity = 5, Value = 34.5f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SlowdownFlyCreaps, Rarity = 6, Value = 36f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SlowdownFlyCreaps, Counter = 2, Value = 3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SlowdownFlyCreaps, Counter = 3, Value = 6f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SlowdownFlyCreaps, Counter = 4, Value = 9f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SlowdownFlyCreaps, Counter = 5, Value = 12f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SlowdownFlyCreaps, Counter = 6, Value = 15f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SlowdownFlyCreaps, Counter = 7, Value = 18f},
                    }
                });

            //freeze_crew

            _entitySettings.Add(
                "freeze_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapSpeed, ValuePerLevel = 0.02f, Value = 10f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapSpeed, Rarity = 3, Value = 10.5f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapSpeed, Rarity = 4, Value = 11f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapSpeed, Rarity = 5, Value = 11.5f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapSpeed, Rarity = 6, Value = 12f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapSpeed, Counter = 2, Value = 1f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapSpeed, Counter = 3, Value = 2f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapSpeed, Counter = 4, Value = 3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapSpeed, Counter = 5, Value = 4f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapSpeed, Counter = 6, Value = 5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapSpeed, Counter = 7, Value = 6f},
                    }
                });

            //nightqueen_crew

            _entitySettings.Add(
                "nightqueen_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DestroyNegativeAnomaly, ValuePerLevel = 0.0035f, Value = 2.1f },

                        new CrewMemberModifierSettings() {Rarity = 3, CrewMemberTalentType = CrewMemberTalentType.DestroyNegativeAnomaly, Value = 2.205f },
                        new CrewMemberModifierSettings() {Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.DestroyNegativeAnomaly, Value = 2.31f },
                        new CrewMemberModifierSettings() {Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.DestroyNegativeAnomaly, Value = 2.415f },
                        new CrewMemberModifierSettings() {Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.DestroyNegativeAnomaly, Value = 2.52f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DestroyNegativeAnomaly, Counter = 2, Value = 0.21f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DestroyNegativeAnomaly, Counter = 3, Value = 0.42f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DestroyNegativeAnomaly, Counter = 4, Value = 0.63f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DestroyNegativeAnomaly, Counter = 5, Value = 0.84f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DestroyNegativeAnomaly, Counter = 6, Value = 1.05f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DestroyNegativeAnomaly, Counter = 7, Value = 1.26f},
                    }
                });

            //plane_crew

            _entitySettings.Add(
                "plane_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PlaneIncreaseDamage, ValuePerLevel = 0.14f, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.PlaneIncreaseDamage, Value = 10.5f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.PlaneIncreaseDamage, Value = 11f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.PlaneIncreaseDamage, Value = 11.5f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PlaneIncreaseDamage, Counter = 2, Value = 1f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PlaneIncreaseDamage, Counter = 3, Value = 2f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PlaneIncreaseDamage, Counter = 4, Value = 3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PlaneIncreaseDamage, Counter = 5, Value = 4f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PlaneIncreaseDamage, Counter = 6, Value = 5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PlaneIncreaseDamage, Counter = 7, Value = 6f},
                    }
                });

            //faceless_crew

            _entitySettings.Add(
                "faceless_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.FacelessIncreaseDmgAndEffectiveness, ValuePerLevel = 0.07f, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 2, CrewMemberTalentType = CrewMemberTalentType.FacelessIncreaseDmgAndEffectiveness, Value = 10.5f },
                        new CrewMemberModifierSettings() { Rarity = 3, CrewMemberTalentType = CrewMemberTalentType.FacelessIncreaseDmgAndEffectiveness, Value = 11f },
                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.FacelessIncreaseDmgAndEffectiveness, Value = 11.5f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.FacelessIncreaseDmgAndEffectiveness, Value = 12f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.FacelessIncreaseDmgAndEffectiveness, Value = 12.5f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.FacelessIncreaseDmgAndEffectiveness, Counter = 2, Value = 1f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.FacelessIncreaseDmgAndEffectiveness, Counter = 3, Value = 2f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.FacelessIncreaseDmgAndEffectiveness, Counter = 4, Value = 3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.FacelessIncreaseDmgAndEffectiveness, Counter = 5, Value = 4f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.FacelessIncreaseDmgAndEffectiveness, Counter = 6, Value = 5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.FacelessIncreaseDmgAndEffectiveness, Counter = 7, Value = 6f},
                    }
                });

            //monster_crew

            _entitySettings.Add(
                "monster_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.MonsterIncreaseDamage, ValuePerLevel = 0.07f, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 2, CrewMemberTalentType = CrewMemberTalentType.MonsterIncreaseDamage, Value = 10.5f },
                        new CrewMemberModifierSettings() { Rarity = 3, CrewMemberTalentType = CrewMemberTalentType.MonsterIncreaseDamage, Value = 11f },
                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.MonsterIncreaseDamage, Value = 11.5f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.MonsterIncreaseDamage, Value = 12f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.MonsterIncreaseDamage, Value = 12.5f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.MonsterIncreaseDamage, Counter = 2, Value = 1f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.MonsterIncreaseDamage, Counter = 3, Value = 2f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.MonsterIncreaseDamage, Counter = 4, Value = 3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.MonsterIncreaseDamage, Counter = 5, Value = 4f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.MonsterIncreaseDamage, Counter = 6, Value = 5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.MonsterIncreaseDamage, Counter = 7, Value = 6f},
                    }
                });

            //dryad_crew

            _entitySettings.Add(
                "dryad_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DryadIncreaseDamage, ValuePerLevel = 0.11f, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 3, CrewMemberTalentType = CrewMemberTalentType.DryadIncreaseDamage, Value = 10.5f },
                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.DryadIncreaseDamage, Value = 11f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.DryadIncreaseDamage, Value = 11.5f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.DryadIncreaseDamage, Value = 12f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DryadIncreaseDamage, Counter = 2, Value = 1f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DryadIncreaseDamage, Counter = 3, Value = 2f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DryadIncreaseDamage, Counter = 4, Value = 3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DryadIncreaseDamage, Counter = 5, Value = 4f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DryadIncreaseDamage, Counter = 6, Value = 5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DryadIncreaseDamage, Counter = 7, Value = 6f},
                    }
                });

            //inventor_crew

            _entitySettings.Add(
                "inventor_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.InventorIncreaseDamage, ValuePerLevel = 0.11f, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 3, CrewMemberTalentType = CrewMemberTalentType.InventorIncreaseDamage, Value = 10.5f },
                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.InventorIncreaseDamage, Value = 11f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.InventorIncreaseDamage, Value = 11.5f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.InventorIncreaseDamage, Value = 12f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.InventorIncreaseDamage, Counter = 2, Value = 1f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.InventorIncreaseDamage, Counter = 3, Value = 2f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.InventorIncreaseDamage, Counter = 4, Value = 3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.InventorIncreaseDamage, Counter = 5, Value = 4f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.InventorIncreaseDamage, Counter = 6, Value = 5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.InventorIncreaseDamage, Counter = 7, Value = 6f},
                    }
                });

            //gunner_crew

            _entitySettings.Add(
                "gunner_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.GunnerIncreaseDamage, ValuePerLevel = 0.07f, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 2, CrewMemberTalentType = CrewMemberTalentType.GunnerIncreaseDamage, Value = 10.5f },
                        new CrewMemberModifierSettings() { Rarity = 3, CrewMemberTalentType = CrewMemberTalentType.GunnerIncreaseDamage, Value = 11f },
                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.GunnerIncreaseDamage, Value = 11.5f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.GunnerIncreaseDamage, Value = 12f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.GunnerIncreaseDamage, Value = 12.5f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.GunnerIncreaseDamage, Counter = 2, Value = 1f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.GunnerIncreaseDamage, Counter = 3, Value = 2f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.GunnerIncreaseDamage, Counter = 4, Value = 3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.GunnerIncreaseDamage, Counter = 5, Value = 4f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.GunnerIncreaseDamage, Counter = 6, Value = 5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.GunnerIncreaseDamage, Counter = 7, Value = 6f},
                    }
                });

            //snowqueen_crew

            _entitySettings.Add(
                "snowqueen_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SnowQueenIncreaseDamage, ValuePerLevel = 0.11f, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 3, CrewMemberTalentType = CrewMemberTalentType.SnowQueenIncreaseDamage, Value = 10.5f },
                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.SnowQueenIncreaseDamage, Value = 11f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.SnowQueenIncreaseDamage, Value = 11.5f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.SnowQueenIncreaseDamage, Value = 12f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SnowQueenIncreaseDamage, Counter = 2, Value = 1f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SnowQueenIncreaseDamage, Counter = 3, Value = 2f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SnowQueenIncreaseDamage, Counter = 4, Value = 3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SnowQueenIncreaseDamage, Counter = 5, Value = 4f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SnowQueenIncreaseDamage, Counter = 6, Value = 5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SnowQueenIncreaseDamage, Counter = 7, Value = 6f},
                    }
                });

            //archeress_crew

            _entitySettings.Add(
                "archeress_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.ArcheressIncreaseDamage, ValuePerLevel = 0.07f, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 2, CrewMemberTalentType = CrewMemberTalentType.ArcheressIncreaseDamage, Value = 10.5f },
                        new CrewMemberModifierSettings() { Rarity = 3, CrewMemberTalentType = CrewMemberTalentType.ArcheressIncreaseDamage, Value = 11f },
                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.ArcheressIncreaseDamage, Value = 11.5f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.ArcheressIncreaseDamage, Value = 12f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.ArcheressIncreaseDamage, Value = 12.5f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.ArcheressIncreaseDamage, Counter = 2, Value = 1f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.ArcheressIncreaseDamage, Counter = 3, Value = 2f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.ArcheressIncreaseDamage, Counter = 4, Value = 3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.ArcheressIncreaseDamage, Counter = 5, Value = 4f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.ArcheressIncreaseDamage, Counter = 6, Value = 5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.ArcheressIncreaseDamage, Counter = 7, Value = 6f},
                    }
                });

            //mage_crew

            _entitySettings.Add(
                "mage_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseMagicDamage, ValuePerLevel = 0.04f, Value = 6f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseMagicDamage, Rarity = 5, Value = 6.72f },
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseMagicDamage, Rarity = 6, Value = 7.44f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseMagicDamage, Counter = 2, Value = 0.72f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseMagicDamage, Counter = 3, Value = 1.44f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseMagicDamage, Counter = 4, Value = 2.16f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseMagicDamage, Counter = 5, Value = 2.88f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseMagicDamage, Counter = 6, Value = 3.6f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.IncreaseMagicDamage, Counter = 7, Value = 4.32f},
                    }
                });

            // invisible_crew

            _entitySettings.Add(
                "invisible_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.InvisibleIncreaseDamage, ValuePerLevel = 0.11f, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 3, CrewMemberTalentType = CrewMemberTalentType.InvisibleIncreaseDamage, Value = 10.5f },
                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.InvisibleIncreaseDamage, Value = 11f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.InvisibleIncreaseDamage, Value = 11.5f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.InvisibleIncreaseDamage, Value = 12f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.InvisibleIncreaseDamage, Counter = 2, Value = 1f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.InvisibleIncreaseDamage, Counter = 3, Value = 2f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.InvisibleIncreaseDamage, Counter = 4, Value = 3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.InvisibleIncreaseDamage, Counter = 5, Value = 4f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.InvisibleIncreaseDamage, Counter = 6, Value = 5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.InvisibleIncreaseDamage, Counter = 7, Value = 6f},
                    }
                });

            //rifleman_crew

            _entitySettings.Add(
                "rifleman_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.RiflemanIncreaseDamage, ValuePerLevel = 0.07f, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 2, CrewMemberTalentType = CrewMemberTalentType.RiflemanIncreaseDamage, Value = 10.5f },
                        new CrewMemberModifierSettings() { Rarity = 3, CrewMemberTalentType = CrewMemberTalentType.RiflemanIncreaseDamage, Value = 11f },
                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.RiflemanIncreaseDamage, Value = 11.5f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.RiflemanIncreaseDamage, Value = 12f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.RiflemanIncreaseDamage, Value = 12.5f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.RiflemanIncreaseDamage, Counter = 2, Value = 1f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.RiflemanIncreaseDamage, Counter = 3, Value = 2f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.RiflemanIncreaseDamage, Counter = 4, Value = 3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.RiflemanIncreaseDamage, Counter = 5, Value = 4f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.RiflemanIncreaseDamage, Counter = 6, Value = 5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.RiflemanIncreaseDamage, Counter = 7, Value = 6f},
                    }
                });

            //pinkgirl_crew

            _entitySettings.Add(
                "pinkgirl_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PinkGirlIncreaseDamage, ValuePerLevel = 0.11f, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 3, CrewMemberTalentType = CrewMemberTalentType.PinkGirlIncreaseDamage, Value = 10.5f },
                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.PinkGirlIncreaseDamage, Value = 11f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.PinkGirlIncreaseDamage, Value = 11.5f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.PinkGirlIncreaseDamage, Value = 12f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PinkGirlIncreaseDamage, Counter = 2, Value = 1f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PinkGirlIncreaseDamage, Counter = 3, Value = 2f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PinkGirlIncreaseDamage, Counter = 4, Value = 3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PinkGirlIncreaseDamage, Counter = 5, Value = 4f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PinkGirlIncreaseDamage, Counter = 6, Value = 5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PinkGirlIncreaseDamage, Counter = 7, Value = 6f},
                    }
                });

            //rockman_crew

            _entitySettings.Add(
                "rockman_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.FireFoxIncreaseDmgAndEffectiveness, ValuePerLevel = 0.11f, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 3, CrewMemberTalentType = CrewMemberTalentType.FireFoxIncreaseDmgAndEffectiveness, Value = 10.5f },
                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.FireFoxIncreaseDmgAndEffectiveness, Value = 11f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.FireFoxIncreaseDmgAndEffectiveness, Value = 11.5f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.FireFoxIncreaseDmgAndEffectiveness, Value = 12f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.FireFoxIncreaseDmgAndEffectiveness, Counter = 2, Value = 1f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.FireFoxIncreaseDmgAndEffectiveness, Counter = 3, Value = 2f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.FireFoxIncreaseDmgAndEffectiveness, Counter = 4, Value = 3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.FireFoxIncreaseDmgAndEffectiveness, Counter = 5, Value = 4f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.FireFoxIncreaseDmgAndEffectiveness, Counter = 6, Value = 5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.FireFoxIncreaseDmgAndEffectiveness, Counter = 7, Value = 6f},
                    }
                });

            //plaguedoctor_crew

            _entitySettings.Add(
                "plaguedoctor_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PlagueDoctorIncreaseDamage, ValuePerLevel = 0.11f, Value = 10f, CustomEventId = "plaguedoctor_crew_event" },

                        new CrewMemberModifierSettings() { Rarity = 3, CrewMemberTalentType = CrewMemberTalentType.PlagueDoctorIncreaseDamage, Value = 10.5f },
                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.PlagueDoctorIncreaseDamage, Value = 11f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.PlagueDoctorIncreaseDamage, Value = 11.5f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.PlagueDoctorIncreaseDamage, Value = 12f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PlagueDoctorIncreaseDamage, Counter = 2, Value = 1f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PlagueDoctorIncreaseDamage, Counter = 3, Value = 2f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PlagueDoctorIncreaseDamage, Counter = 4, Value = 3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PlagueDoctorIncreaseDamage, Counter = 5, Value = 4f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PlagueDoctorIncreaseDamage, Counter = 6, Value = 5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PlagueDoctorIncreaseDamage, Counter = 7, Value = 6f},
                    }
                });


            //use_enchant_crew

            _entitySettings.Add(
                "use_enchant_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[]
                    {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.None }
                    }
                }
            );

            //fuse_enchant_crew

            _entitySettings.Add(
                "fuse_enchant_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[]
                    {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.None }
                    }
                }
            );

            //fallenangel_crew
            _entitySettings.Add(
                "fallenangel_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.FallenangelIncreaseDamage, ValuePerLevel = 0.07f, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.FallenangelIncreaseDamage, Value = 11.6f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.FallenangelIncreaseDamage, Value = 13.2f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.FallenangelIncreaseDamage, Value = 14.8f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.FallenangelIncreaseDamage, Counter = 2, Value = 1.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.FallenangelIncreaseDamage, Counter = 3, Value = 3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.FallenangelIncreaseDamage, Counter = 4, Value = 4.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.FallenangelIncreaseDamage, Counter = 5, Value = 6f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.FallenangelIncreaseDamage, Counter = 6, Value = 7.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.FallenangelIncreaseDamage, Counter = 7, Value = 9f},
                    }
                });

            //assassin_crew
            _entitySettings.Add(
                "assassin_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AssassinIncreaseDamage, ValuePerLevel = 0.06f, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 3, CrewMemberTalentType = CrewMemberTalentType.AssassinIncreaseDamage, Value = 11.5f },
                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.AssassinIncreaseDamage, Value = 13f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.AssassinIncreaseDamage, Value = 14.5f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.AssassinIncreaseDamage, Value = 16f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AssassinIncreaseDamage, Counter = 2, Value = 1.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AssassinIncreaseDamage, Counter = 3, Value = 3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AssassinIncreaseDamage, Counter = 4, Value = 4.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AssassinIncreaseDamage, Counter = 5, Value = 6f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AssassinIncreaseDamage, Counter = 6, Value = 7.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AssassinIncreaseDamage, Counter = 7, Value = 9f},
                    }
                });

            //witchdoctor_crew
            _entitySettings.Add(
                "witchdoctor_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WitchdoctorIncreaseDamage, ValuePerLevel = 0.06f, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 3, CrewMemberTalentType = CrewMemberTalentType.WitchdoctorIncreaseDamage, Value = 11.6f },
                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.WitchdoctorIncreaseDamage, Value = 13.2f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.WitchdoctorIncreaseDamage, Value = 14.8f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.WitchdoctorIncreaseDamage, Value = 16.4f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WitchdoctorIncreaseDamage, Counter = 2, Value = 1.4f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WitchdoctorIncreaseDamage, Counter = 3, Value = 2.8f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WitchdoctorIncreaseDamage, Counter = 4, Value = 4.2f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WitchdoctorIncreaseDamage, Counter = 5, Value = 5.6f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WitchdoctorIncreaseDamage, Counter = 6, Value = 7f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WitchdoctorIncreaseDamage, Counter = 7, Value = 8.4f},
                    }
                });

            //witcher_crew
            _entitySettings.Add(
                "witcher_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WitcherIncreaseDamage, ValuePerLevel = 0.06f, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 3, CrewMemberTalentType = CrewMemberTalentType.WitcherIncreaseDamage, Value = 11.6f },
                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.WitcherIncreaseDamage, Value = 13.2f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.WitcherIncreaseDamage, Value = 14.8f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.WitcherIncreaseDamage, Value = 16.4f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WitcherIncreaseDamage, Counter = 2, Value = 1.4f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WitcherIncreaseDamage, Counter = 3, Value = 2.8f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WitcherIncreaseDamage, Counter = 4, Value = 4.2f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WitcherIncreaseDamage, Counter = 5, Value = 5.6f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WitcherIncreaseDamage, Counter = 6, Value = 7f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WitcherIncreaseDamage, Counter = 7, Value = 8.4f},
                    }
                });

            //gunslinger_crew
            _entitySettings.Add(
                "gunslinger_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.GunslingerIncreaseDamage, ValuePerLevel = 0.04f, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 2, CrewMemberTalentType = CrewMemberTalentType.GunslingerIncreaseDamage, Value = 11.5f },
                        new CrewMemberModifierSettings() { Rarity = 3, CrewMemberTalentType = CrewMemberTalentType.GunslingerIncreaseDamage, Value = 13f },
                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.GunslingerIncreaseDamage, Value = 14.5f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.GunslingerIncreaseDamage, Value = 16f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.GunslingerIncreaseDamage, Value = 17.5f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.GunslingerIncreaseDamage, Counter = 2, Value = 1.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.GunslingerIncreaseDamage, Counter = 3, Value = 3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.GunslingerIncreaseDamage, Counter = 4, Value = 4.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.GunslingerIncreaseDamage, Counter = 5, Value = 6f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.GunslingerIncreaseDamage, Counter = 6, Value = 7.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.GunslingerIncreaseDamage, Counter = 7, Value = 9f},
                    }
                });

            //ent_crew
            _entitySettings.Add(
                "ent_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.EntDecreaseUndeground, ValuePerLevel = 0.06f, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 3, CrewMemberTalentType = CrewMemberTalentType.EntDecreaseUndeground, Value = 11.5f },
                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.EntDecreaseUndeground, Value = 13f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.EntDecreaseUndeground, Value = 14.5f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.EntDecreaseUndeground, Value = 16f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.EntDecreaseUndeground, Counter = 2, Value = 1.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.EntDecreaseUndeground, Counter = 3, Value = 3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.EntDecreaseUndeground, Counter = 4, Value = 4.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.EntDecreaseUndeground, Counter = 5, Value = 6f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.EntDecreaseUndeground, Counter = 6, Value = 7.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.EntDecreaseUndeground, Counter = 7, Value = 9f},
                    }
                });

            //magicgirl_crew
            _entitySettings.Add(
                "magicgirl_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.MagicgirlIncreaseDamage, ValuePerLevel = 0.09f, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.MagicgirlIncreaseDamage, Value = 11.5f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.MagicgirlIncreaseDamage, Value = 13f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.MagicgirlIncreaseDamage, Counter = 2, Value = 1.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.MagicgirlIncreaseDamage, Counter = 3, Value = 3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.MagicgirlIncreaseDamage, Counter = 4, Value = 4.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.MagicgirlIncreaseDamage, Counter = 5, Value = 6f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.MagicgirlIncreaseDamage, Counter = 6, Value = 7.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.MagicgirlIncreaseDamage, Counter = 7, Value = 9f},
                    }
                });

            //highlander_crew
            _entitySettings.Add(
                "highlander_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.HighlanderIncreaseTowerFireRate, ValuePerLevel = 0.07f, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.HighlanderIncreaseTowerFireRate, Value = 11.2f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.HighlanderIncreaseTowerFireRate, Value = 12.4f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.HighlanderIncreaseTowerFireRate, Counter = 2, Value = 1f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.HighlanderIncreaseTowerFireRate, Counter = 3, Value = 2f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.HighlanderIncreaseTowerFireRate, Counter = 4, Value = 3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.HighlanderIncreaseTowerFireRate, Counter = 5, Value = 4f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.HighlanderIncreaseTowerFireRate, Counter = 6, Value = 5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.HighlanderIncreaseTowerFireRate, Counter = 7, Value = 6f},
                    }
                });

            //healer_crew
            _entitySettings.Add(
                "healer_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.HealerIncreaseDuration, ValuePerLevel = 0.07f, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.HealerIncreaseDuration, Value = 11.6f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.HealerIncreaseDuration, Value = 13.2f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.HealerIncreaseDuration, Value = 14.8f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.HealerIncreaseDuration, Counter = 2, Value = 1.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.HealerIncreaseDuration, Counter = 3, Value = 3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.HealerIncreaseDuration, Counter = 4, Value = 4.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.HealerIncreaseDuration, Counter = 5, Value = 6f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.HealerIncreaseDuration, Counter = 6, Value = 7.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.HealerIncreaseDuration, Counter = 7, Value = 9f},
                    }
                });

            //manawyrm_crew
            _entitySettings.Add(
                "manawyrm_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.ManawyrmIncreaseDmgAndDuration, ValuePerLevel = 0.06f, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 3, CrewMemberTalentType = CrewMemberTalentType.ManawyrmIncreaseDmgAndDuration, Value = 11.6f },
                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.ManawyrmIncreaseDmgAndDuration, Value = 13.2f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.ManawyrmIncreaseDmgAndDuration, Value = 14.8f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.ManawyrmIncreaseDmgAndDuration, Value = 16.4f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.ManawyrmIncreaseDmgAndDuration, Counter = 2, Value = 1.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.ManawyrmIncreaseDmgAndDuration, Counter = 3, Value = 3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.ManawyrmIncreaseDmgAndDuration, Counter = 4, Value = 4.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.ManawyrmIncreaseDmgAndDuration, Counter = 5, Value = 6f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.ManawyrmIncreaseDmgAndDuration, Counter = 6, Value = 7.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.ManawyrmIncreaseDmgAndDuration, Counter = 7, Value = 9f},
                    }
                });

            //alien_mechanic_crew
            _entitySettings.Add(
                "alien_mechanic_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AlienMechanic, ValuePerLevel = 0.07f, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 2, CrewMemberTalentType = CrewMemberTalentType.AlienMechanic, Value = 11.2f },
                        new CrewMemberModifierSettings() { Rarity = 3, CrewMemberTalentType = CrewMemberTalentType.AlienMechanic, Value = 12.4f },
                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.AlienMechanic, Value = 13.6f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.AlienMechanic, Value = 14.8f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.AlienMechanic, Value = 16f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AlienMechanic, Counter = 2, Value = 0.927f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AlienMechanic, Counter = 3, Value = 1.854f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AlienMechanic, Counter = 4, Value = 2.78f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AlienMechanic, Counter = 5, Value = 3.71f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AlienMechanic, Counter = 6, Value = 4.63f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AlienMechanic, Counter = 7, Value = 5.56f},
                    }
                });

            //alien_operator_crew
            _entitySettings.Add(
                "alien_operator_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AlienOperator, ValuePerLevel = DEFAULT_REPIAR_MAXHP_COEF, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 3, CrewMemberTalentType = CrewMemberTalentType.AlienOperator, Value = 11.2f },
                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.AlienOperator, Value = 12.4f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.AlienOperator, Value = 13.6f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.AlienOperator, Value = 14.8f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AlienOperator, Counter = 2, Value = 0.91f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AlienOperator, Counter = 3, Value = 1.827f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AlienOperator, Counter = 4, Value = 2.74f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AlienOperator, Counter = 5, Value = 3.65f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AlienOperator, Counter = 6, Value = 4.57f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AlienOperator, Counter = 7, Value = 5.48f},
                    }
                });

            //alien_dispatcher_crew
            _entitySettings.Add(
                "alien_dispatcher_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AlienDispatcher, ValuePerLevel = 0.06f, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.AlienDispatcher, Value = 11.2f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.AlienDispatcher, Value = 12.4f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.AlienDispatcher, Value = 13.6f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AlienDispatcher, Counter = 2, Value = 1.475f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AlienDispatcher, Counter = 3, Value = 2.95f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AlienDispatcher, Counter = 4, Value = 4.425f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AlienDispatcher, Counter = 5, Value = 5.9f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AlienDispatcher, Counter = 6, Value = 7.375f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AlienDispatcher, Counter = 7, Value = 8.85f},
                    }
                });

            //alien_pilot_crew
            _entitySettings.Add(
                "alien_pilot_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AlienPilot, ValuePerLevel = 0.07f, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.AlienPilot, Value = 11.2f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.AlienPilot, Value = 12.4f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AlienPilot, Counter = 2, Value = 1.895f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AlienPilot, Counter = 3, Value = 3.79f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AlienPilot, Counter = 4, Value = 5.685f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AlienPilot, Counter = 5, Value = 7.58f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AlienPilot, Counter = 6, Value = 9.475f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.AlienPilot, Counter = 7, Value = 11.37f},
                    }
                });

            //unicorn_crew
            _entitySettings.Add(
                "unicorn_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.UnicornIncreaseDamage, ValuePerLevel = 0.06f, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.UnicornIncreaseDamage, Value = 11.2f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.UnicornIncreaseDamage, Value = 12.4f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.UnicornIncreaseDamage, Value = 13.6f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.UnicornIncreaseDamage, Counter = 2, Value = 1.9f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.UnicornIncreaseDamage, Counter = 3, Value = 3.8f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.UnicornIncreaseDamage, Counter = 4, Value = 5.7f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.UnicornIncreaseDamage, Counter = 5, Value = 7.6f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.UnicornIncreaseDamage, Counter = 6, Value = 9.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.UnicornIncreaseDamage, Counter = 7, Value = 11.4f},
                    }
                });

            //naga_crew
            _entitySettings.Add(
                "naga_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.NagaIncreaseDamage, ValuePerLevel = 0.03f, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 2, CrewMemberTalentType = CrewMemberTalentType.NagaIncreaseDamage, Value = 11.2f },
                        new CrewMemberModifierSettings() { Rarity = 3, CrewMemberTalentType = CrewMemberTalentType.NagaIncreaseDamage, Value = 12.4f },
                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.NagaIncreaseDamage, Value = 13.6f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.NagaIncreaseDamage, Value = 14.8f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.NagaIncreaseDamage, Value = 16f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.NagaIncreaseDamage, Counter = 2, Value = 1.9f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.NagaIncreaseDamage, Counter = 3, Value = 3.8f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.NagaIncreaseDamage, Counter = 4, Value = 5.7f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.NagaIncreaseDamage, Counter = 5, Value = 7.6f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.NagaIncreaseDamage, Counter = 6, Value = 9.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.NagaIncreaseDamage, Counter = 7, Value = 11.4f},
                    }
                });

            //stalker_crew
            _entitySettings.Add(
                "stalker_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.StalkerIncreaseDamage, ValuePerLevel = 0.03f, Value = 10f },

                        new CrewMemberModifierSettings() { Rarity = 2, CrewMemberTalentType = CrewMemberTalentType.StalkerIncreaseDamage, Value = 11.2f },
                        new CrewMemberModifierSettings() { Rarity = 3, CrewMemberTalentType = CrewMemberTalentType.StalkerIncreaseDamage, Value = 12.4f },
                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.StalkerIncreaseDamage, Value = 13.6f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.StalkerIncreaseDamage, Value = 14.8f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.StalkerIncreaseDamage, Value = 16f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.StalkerIncreaseDamage, Counter = 2, Value = 1.9f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.StalkerIncreaseDamage, Counter = 3, Value = 3.8f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.StalkerIncreaseDamage, Counter = 4, Value = 5.7f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.StalkerIncreaseDamage, Counter = 5, Value = 7.6f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.StalkerIncreaseDamage, Counter = 6, Value = 9.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.StalkerIncreaseDamage, Counter = 7, Value = 11.4f},
                    }
                });

            //zealot_crew
            _entitySettings.Add(
                "zealot_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.HealerIncreaseDuration, ValuePerLevel = 0.13f, Value = 20f },

                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.HealerIncreaseDuration, Value = 22.2f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.HealerIncreaseDuration, Value = 24.4f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.HealerIncreaseDuration, Counter = 2, Value = 2.4f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.HealerIncreaseDuration, Counter = 3, Value = 4.8f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.HealerIncreaseDuration, Counter = 4, Value = 7.2f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.HealerIncreaseDuration, Counter = 5, Value = 9.6f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.HealerIncreaseDuration, Counter = 6, Value = 12f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.HealerIncreaseDuration, Counter = 7, Value = 14.4f},
                    }
                });

            //ghostlord_crew
            _entitySettings.Add(
                "ghostlord_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.FacelessIncreaseDmgAndEffectiveness, ValuePerLevel = 0.09f, Value = 15f },

                        new CrewMemberModifierSettings() { Rarity = 3, CrewMemberTalentType = CrewMemberTalentType.FacelessIncreaseDmgAndEffectiveness, Value = 16.65f },
                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.FacelessIncreaseDmgAndEffectiveness, Value = 18.3f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.FacelessIncreaseDmgAndEffectiveness, Value = 19.95f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.FacelessIncreaseDmgAndEffectiveness, Value = 21.6f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.FacelessIncreaseDmgAndEffectiveness, Counter = 2, Value = 1.8f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.FacelessIncreaseDmgAndEffectiveness, Counter = 3, Value = 3.6f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.FacelessIncreaseDmgAndEffectiveness, Counter = 4, Value = 5.4f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.FacelessIncreaseDmgAndEffectiveness, Counter = 5, Value = 7.2f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.FacelessIncreaseDmgAndEffectiveness, Counter = 6, Value = 9f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.FacelessIncreaseDmgAndEffectiveness, Counter = 7, Value = 10.8f},
                    }
                });

            //fluffy_crew
            _entitySettings.Add(
                "fluffy_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PinkGirlIncreaseDamage, ValuePerLevel = 0.11f, Value = 15f },

                        new CrewMemberModifierSettings() { Rarity = 4, CrewMemberTalentType = CrewMemberTalentType.PinkGirlIncreaseDamage, Value = 16.8f },
                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.PinkGirlIncreaseDamage, Value = 18.6f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.PinkGirlIncreaseDamage, Value = 20.4f },

                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PinkGirlIncreaseDamage, Counter = 2, Value = 1.65f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PinkGirlIncreaseDamage, Counter = 3, Value = 3.3f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PinkGirlIncreaseDamage, Counter = 4, Value = 4.95f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PinkGirlIncreaseDamage, Counter = 5, Value = 6.6f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PinkGirlIncreaseDamage, Counter = 6, Value = 8.25f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PinkGirlIncreaseDamage, Counter = 7, Value = 9.9f},
                    }
                });

            //wendigo_crew
            _entitySettings.Add(
                "wendigo_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WendigoIncreaseDamage, ValuePerLevel = 0.21f, Value = 25f },

                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.WendigoIncreaseDamage, Value = 25f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.WendigoIncreaseDamage, Value = 28f },


                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WendigoIncreaseDamage, Counter = 2, Value = 2.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WendigoIncreaseDamage, Counter = 3, Value = 5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WendigoIncreaseDamage, Counter = 4, Value = 7.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WendigoIncreaseDamage, Counter = 5, Value = 10f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WendigoIncreaseDamage, Counter = 6, Value = 12.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WendigoIncreaseDamage, Counter = 7, Value = 15f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WendigoIncreaseDamage, Counter = 8, Value = 17.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WendigoIncreaseDamage, Counter = 9, Value = 20f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WendigoIncreaseDamage, Counter = DEFAULT_TOWER_BASE_MAX_USE_COUNT, Value = 22.5f},
                    }
                });

            //plaguedoctor_s2_crew
            _entitySettings.Add(
                "plaguedoctor_s2_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PlagueDoctorS2FireRate, ValuePerLevel = 0.14f, Value = 20f },

                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.PlagueDoctorS2FireRate, Value = 22f },


                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PlagueDoctorS2FireRate, Counter = 2, Value = 2f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PlagueDoctorS2FireRate, Counter = 3, Value = 4f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PlagueDoctorS2FireRate, Counter = 4, Value = 6f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PlagueDoctorS2FireRate, Counter = 5, Value = 8f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PlagueDoctorS2FireRate, Counter = 6, Value = 10f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PlagueDoctorS2FireRate, Counter = 7, Value = 12f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PlagueDoctorS2FireRate, Counter = 8, Value = 14f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PlagueDoctorS2FireRate, Counter = 9, Value = 16f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.PlagueDoctorS2FireRate, Counter = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                            Value = 18f},
                    }
                });

            //vampire_s1_b_crew
            _entitySettings.Add(
                "vampire_s1_b_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.VampireS1IncreaseMaxHP, ValuePerLevel = 0.25f, Value = 25f },

                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.VampireS1IncreaseMaxHP, Value = 25f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.VampireS1IncreaseMaxHP, Value = 28.75f },


                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.VampireS1IncreaseMaxHP, Counter = 2, Value = 2.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.VampireS1IncreaseMaxHP, Counter = 3, Value = 5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.VampireS1IncreaseMaxHP, Counter = 4, Value = 7.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.VampireS1IncreaseMaxHP, Counter = 5, Value = 10f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.VampireS1IncreaseMaxHP, Counter = 6, Value = 12.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.VampireS1IncreaseMaxHP, Counter = 7, Value = 15f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.VampireS1IncreaseMaxHP, Counter = 8, Value = 17.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.VampireS1IncreaseMaxHP, Counter = 9, Value = 20f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.VampireS1IncreaseMaxHP, Counter = DEFAULT_TOWER_BASE_MAX_USE_COUNT, Value = 22.5f},
                    }
                });

            //witch_s1_a_crew
            _entitySettings.Add(
                "witch_s1_a_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WitchS1IncreaseEffectiveness, ValuePerLevel = 0.21f, Value = 25f },

                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.WitchS1IncreaseEffectiveness, Value = 25f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.WitchS1IncreaseEffectiveness, Value = 28.75f },


                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WitchS1IncreaseEffectiveness, Counter = 2, Value = 2.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WitchS1IncreaseEffectiveness, Counter = 3, Value = 5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WitchS1IncreaseEffectiveness, Counter = 4, Value = 7.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WitchS1IncreaseEffectiveness, Counter = 5, Value = 10f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WitchS1IncreaseEffectiveness, Counter = 6, Value = 12.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WitchS1IncreaseEffectiveness, Counter = 7, Value = 15f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WitchS1IncreaseEffectiveness, Counter = 8, Value = 17.5f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WitchS1IncreaseEffectiveness, Counter = 9, Value = 20f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.WitchS1IncreaseEffectiveness, Counter = DEFAULT_TOWER_BASE_MAX_USE_COUNT, Value = 22.5f},
                    }
                });

            // Like wendigo_crew, vampire_s1_b_crew and witch_s1_a_crew, chronicle_crew gives its
            // rarity 5 row the same Value as the base, 20. Rarity 6 raises that by 15%, to 23. Its
            // Counter rows run from 2 to 9 in steps of 2 (2, 4, …, 16). The last row is keyed by
            // DEFAULT_TOWER_BASE_MAX_USE_COUNT rather than a literal, with Value 18. Changing that
            // constant therefore moves the final Counter key in each table that uses it, from
            // wendigo_crew through snowdeer_crew.
            _entitySettings.Add(
                "chronicle_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.ChronicleIncreaseDuration, ValuePerLevel = 0.17f, Value = 20f },

                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.ChronicleIncreaseDuration, Value = 20f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.ChronicleIncreaseDuration, Value = 23f },


                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.ChronicleIncreaseDuration, Counter = 2, Value = 2f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.ChronicleIncreaseDuration, Counter = 3, Value = 4f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.ChronicleIncreaseDuration, Counter = 4, Value = 6f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.ChronicleIncreaseDuration, Counter = 5, Value = 8f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.ChronicleIncreaseDuration, Counter = 6, Value = 10f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.ChronicleIncreaseDuration, Counter = 7, Value = 12f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.ChronicleIncreaseDuration, Counter = 8, Value = 14f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.ChronicleIncreaseDuration, Counter = 9, Value = 16f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.ChronicleIncreaseDuration, Counter = DEFAULT_TOWER_BASE_MAX_USE_COUNT, Value = 18f},
                    }
                });

            // The snowdeer_crew values sit near 1 rather than tens: base 1 with ValuePerLevel
            // 0.008. Rarity 5 equals the base, and rarity 6 is 1.06. Counter rows rise by 0.18 per
            // step: Counter 2 gives 0.18, Counter 9 gives 1.44 (8 × 0.18), and the row keyed by
            // DEFAULT_TOWER_BASE_MAX_USE_COUNT gives 1.62, one more step. A tenth step only
            // matches if that constant equals 10. Editing one Counter row on its own breaks the
            // even spacing that every other row here keeps.
            _entitySettings.Add(
                "snowdeer_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SnowdeerUpgradeLvl, ValuePerLevel = 0.008f, Value = 1f },

                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.SnowdeerUpgradeLvl, Value = 1f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.SnowdeerUpgradeLvl, Value = 1.06f },


                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SnowdeerUpgradeLvl, Counter = 2, Value = 0.18f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SnowdeerUpgradeLvl, Counter = 3, Value = 0.36f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SnowdeerUpgradeLvl, Counter = 4, Value = 0.54f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SnowdeerUpgradeLvl, Counter = 5, Value = 0.72f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SnowdeerUpgradeLvl, Counter = 6, Value = 0.9f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SnowdeerUpgradeLvl, Counter = 7, Value = 1.08f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SnowdeerUpgradeLvl, Counter = 8, Value = 1.26f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SnowdeerUpgradeLvl, Counter = 9, Value = 1.44f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SnowdeerUpgradeLvl, Counter = DEFAULT_TOWER_BASE_MAX_USE_COUNT, Value = 1.62f},
                    }
                });

            // The snowmaiden_crew entry is the last one added. Unlike the six tables before it,
            // its Counter rows stop at 7 and use no DEFAULT_TOWER_BASE_MAX_USE_COUNT row. Its
            // numbers match zealot_crew exactly: base 20 with ValuePerLevel 0.13, rarity 5 at 22.2
            // and rarity 6 at 24.4 (2.2 apart, 11% of 20). Counter steps are 2.4, so Counter 7
            // gives 14.4 (6 × 2.4). It uses its own SnowmaidenReduceCost talent type, so the two
            // tables can be changed apart.
            _entitySettings.Add(
                "snowmaiden_crew",
                new EntitySettings
                {
                    Modifiers = new ModifierSettings[] {
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SnowmaidenReduceCost, ValuePerLevel = 0.13f, Value = 20f },

                        new CrewMemberModifierSettings() { Rarity = 5, CrewMemberTalentType = CrewMemberTalentType.SnowmaidenReduceCost, Value = 22.2f },
                        new CrewMemberModifierSettings() { Rarity = 6, CrewMemberTalentType = CrewMemberTalentType.SnowmaidenReduceCost, Value = 24.4f },


                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SnowmaidenReduceCost, Counter = 2, Value = 2.4f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SnowmaidenReduceCost, Counter = 3, Value = 4.8f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SnowmaidenReduceCost, Counter = 4, Value = 7.2f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SnowmaidenReduceCost, Counter = 5, Value = 9.6f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SnowmaidenReduceCost, Counter = 6, Value = 12f},
                        new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.SnowmaidenReduceCost, Counter = 7, Value = 14.4f},
                    }
                });
        }
    }
}
