/*
 * Builds a fixed, in-memory table of tutorial helper settings and serves it by string key or as a
 * whole collection. InitializeTutorialSettings fills a private dictionary, and both accessors read
 * that same dictionary, so they return entries only after the initializer has run. Each entry ties
 * a screen to an activation trigger, a deactivation trigger, a priority, a title, and three
 * parallel arrays of description, image and duration data. After every entry is inserted, a final
 * pass writes each dictionary key into its settings object, so an entry reached through
 * TutorialHelpers still knows the key it is stored under.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace PWD
{
    public static partial class SettingsStorage
    {
        /// <summary>
        /// Returns the dictionary's own value collection, not a snapshot, so callers see the
        /// entries the initializer stored. Enumeration follows Dictionary order, which does not
        /// promise insertion order, so any ordering by Priority or Screen has to be done by the
        /// caller.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<TutorialHelperSettings> TutorialHelpers
        {
            // The collection belongs to whichever dictionary instance exists at the time of the
            // call. Because InitializeTutorialSettings creates a new dictionary, a collection
            // obtained before a re-initialization keeps pointing at the old table.
            get { return _tutorialHelpers.Values; }
        }

        /// <summary>
        /// Looks up one entry by its exact key, using the default string comparison, which is
        /// case-sensitive, so "startcampaign" does not find "StartCampaign". An unknown key yields
        /// null instead of an exception, so callers must null-check the result. A null key still
        /// throws ArgumentNullException from TryGetValue.
        /// </summary>
        public static TutorialHelperSettings GetTutorialHelperSettings(string key)
        {
            TutorialHelperSettings helperSettings;
            // A single TryGetValue call avoids a separate ContainsKey check and avoids the
            // KeyNotFoundException the indexer would throw for a missing key.
            if (!_tutorialHelpers.TryGetValue(key, out helperSettings))
            {
                // Absence is reported to the caller as null rather than as a failure.
                helperSettings = null;
            }

            return helperSettings;
        }

        /// <summary>
        /// Rebuilds the whole table from scratch, so it must run before TutorialHelpers or
        /// GetTutorialHelperSettings are used. Entries are grouped by Screen: WorldMap, then
        /// SessionPreview, then SessionBattle. Within each screen the Priority values are distinct:
        /// WorldMap uses numbers from 0 to 15 with some unused, SessionPreview uses 0 to 2, and
        /// SessionBattle uses 0 to 6. In every entry, Descriptions, Images and TimeSpans have the
        /// same length, so index i in one array lines up with index i in the others.
        /// </summary>
        private static void InitializeTutorialSettings()
        {
            // A fresh dictionary replaces any previous one, so repeated calls do not accumulate
            // entries. The indexer assignments below overwrite a repeated key instead of throwing
            // as Add would, so a duplicated key silently keeps only the later entry.
            _tutorialHelpers = new Dictionary<string, TutorialHelperSettings>();
            // Start is also the activation trigger of StartBattle and BuildTower, each on a
            // different screen, so entries sharing a trigger are told apart by Screen. The four
            // durations add up to 6 + 8 + 5 + 7 = 26.
            _tutorialHelpers["StartCampaign"] = new TutorialHelperSettings
            {
                Screen = TutorialScreens.WorldMap,
                ActivationTrigger = TutorialHelperTriggers.Start,
                DeactivationTrigger = TutorialHelperTriggers.CompletedStoryLevel,
                Priority = 0,
                Title = "tutorial_W0_title",
                Descriptions = new[]
                {
                    "tutorial_W0_description0",
                    "tutorial_W0_description1",
                    "tutorial_W0_description2",
                    "tutorial_W0_description3",
                },
                Images = new[]
                {
                    "TutorialImage_W0_0",
                    "TutorialImage_W0_1",
                    "TutorialImage_W0_2",
                    "TutorialImage_W0_3",
                },
                TimeSpans = new[]{6f, 8f, 5f, 7f},
            };

            // ActivationMinValue is not a literal here. It is the Price of the shop item found
            // under the header "RareBooster", read once when this initializer runs. That lookup
            // therefore has to succeed at this point, and a later price change is not reflected
            // until the table is rebuilt.
            _tutorialHelpers["StartBuyingCards"] = new TutorialHelperSettings
            {
                Screen = TutorialScreens.WorldMap,
                ActivationTrigger = TutorialHelperTriggers.AvailableAmountOfPrime,
                ActivationMinValue = GetShopItemSettingByHeader("RareBooster").Price,
                DeactivationTrigger = TutorialHelperTriggers.BoughtBooster,
                Priority = 2,
                Title = "tutorial_W2_title",
                Descriptions = new[]
                {
                    "tutorial_W2_description0",
                    "tutorial_W2_description1",
                    "tutorial_W2_description2",
                },
                Images = new[]
                {
                    "TutorialImage_W2_0",
                    "TutorialImage_W2_1",
                    "TutorialImage_W2_2",
                },
                TimeSpans = new[]{6f, 8f, 7f},
            };

            // This entry sets no ActivationMinValue, unlike StartBuyingCards and Exploring. Its
            // six durations are 5, 5, 5, 8, 11 and 6, which total 40.
            _tutorialHelpers["StartFusion"] = new TutorialHelperSettings
            {
                Screen = TutorialScreens.WorldMap,
                ActivationTrigger = TutorialHelperTriggers.AvailableTwoIdenticalCards,
                DeactivationTrigger = TutorialHelperTriggers.FusedCard,
                Priority = 3,
                Title = "tutorial_W3_title",
                Descriptions = new[]
                {
                    "tutorial_W3_description0",
                    "tutorial_W3_description1",
                    "tutorial_W3_description2",
                    "tutorial_W3_description3",
                    "tutorial_W3_description4",
                    "tutorial_W3_description5",
                },
                Images = new[]
                {
                    "TutorialImage_W3_0",
                    "TutorialImage_W3_1",
                    "TutorialImage_W3_2",
                    "TutorialImage_W3_3",
                    "TutorialImage_W3_4",
                    "TutorialImage_W3_5",
                },
                TimeSpans = new[]{5f, 5f, 5f, 8f, 11f, 6f},
            };

            // Pairs the LevelUp trigger with an ActivationMinValue of 2. Among WorldMap entries,
            // only this one and StartBuyingCards set a minimum; CastMagic sets one on
            // SessionBattle.
            _tutorialHelpers["Exploring"] = new TutorialHelperSettings
            {
                Screen = TutorialScreens.WorldMap,
                ActivationTrigger = TutorialHelperTriggers.LevelUp,
                ActivationMinValue = 2,
                DeactivationTrigger = TutorialHelperTriggers.UnlockZone,
                Priority = 4,
                Title = "tutorial_W4_title",
                Descriptions = new[]
                {
                    "tutorial_W4_description0",
                    "tutorial_W4_description1",
                    "tutorial_W4_description2",
                },
                Images = new[]
                {
                    "TutorialImage_W4_0",
                    "TutorialImage_W4_1",
                    "TutorialImage_W4_2",
                },
                TimeSpans = new[]{10f, 11f, 9f},
            };

            // Five steps with durations 8, 8, 7, 9 and 9, for 41 in total. When adding or removing
            // a step, keep all three arrays the same length so the indices stay aligned.
            _tutorialHelpers["Treasures"] = new TutorialHelperSettings
            {
                Screen = TutorialScreens.WorldMap,
                ActivationTrigger = TutorialHelperTriggers.AvailableBonusOnMap,
                DeactivationTrigger = TutorialHelperTriggers.TakeBonusOnMap,
                Priority = 5,
                Title = "tutorial_W5_title",
                Descriptions = new[]
                {
                    "tutorial_W5_description0",
                    "tutorial_W5_description1",
                    "tutorial_W5_description2",
                    "tutorial_W5_description3",
                    "tutorial_W5_description4",
                },
                Images = new[]
                {
                    "TutorialImage_W5_0",
                    "TutorialImage_W5_1",
                    "TutorialImage_W5_2",
                    "TutorialImage_W5_3",
                    "TutorialImage_W5_4",
                },
                TimeSpans = new[]{8f, 8f, 7f, 9f, 9f},
            };

            // One of the two seven-step WorldMap entries, alongside Evolution. Its last step
            // carries the entry's largest duration, 12.
            _tutorialHelpers["Runes"] = new TutorialHelperSettings
            {
                Screen = TutorialScreens.WorldMap,
                ActivationTrigger = TutorialHelperTriggers.AvailableRune,
                DeactivationTrigger = TutorialHelperTriggers.InsertedRune,
                Priority = 6,
                Title = "tutorial_W6_title",
                Descriptions = new[]
                {
                    "tutorial_W6_description0",
                    "tutorial_W6_description1",
                    "tutorial_W6_description2",
                    "tutorial_W6_description3",
                    "tutorial_W6_description4",
                    "tutorial_W6_description5",
                    "tutorial_W6_description6",
                },
                Images = new[]
                {
                    "TutorialImage_W6_0",
                    "TutorialImage_W6_1",
                    "TutorialImage_W6_2",
                    "TutorialImage_W6_3",
                    "TutorialImage_W6_4",
                    "TutorialImage_W6_5",
                    "TutorialImage_W6_6",
                },
                TimeSpans = new[]{6f, 4f, 4f, 7f, 5f, 5f, 12f},
            };

            // Its deactivation trigger, CompletePVPLevel, also deactivates the SessionBattle entry
            // PVPRules and activates Capturing. One such event can therefore end two helpers and
            // start another.
            _tutorialHelpers["StartPVP"] = new TutorialHelperSettings
            {
                Screen = TutorialScreens.WorldMap,
                ActivationTrigger = TutorialHelperTriggers.AvailablePVPLevel,
                DeactivationTrigger = TutorialHelperTriggers.CompletePVPLevel,
                Priority = 7,
                Title = "tutorial_W7_title",
                Descriptions = new[]
                {
                    "tutorial_W7_description0",
                    "tutorial_W7_description1",
                    "tutorial_W7_description2",
                },
                Images = new[]
                {
                    "TutorialImage_W7_0",
                    "TutorialImage_W7_1",
                    "TutorialImage_W7_2",
                },
                TimeSpans = new[]{8f, 7f, 12f},
            };

            // Activated by the same CompletePVPLevel trigger that ends StartPVP and PVPRules.
            // Durations may be fractional, such as 7.5, because TimeSpans is a float array; here
            // they sum to 26.5.
            _tutorialHelpers["Capturing"] = new TutorialHelperSettings
            {
                Screen = TutorialScreens.WorldMap,
                ActivationTrigger = TutorialHelperTriggers.CompletePVPLevel,
                DeactivationTrigger = TutorialHelperTriggers.BossAssignedToMine,
                Priority = 8,
                Title = "tutorial_W8_title",
                Descriptions = new[]
                {
                    "tutorial_W8_description0",
                    "tutorial_W8_description1",
                    "tutorial_W8_description2",
                },
                Images = new[]
                {
                    "TutorialImage_W8_0",
                    "TutorialImage_W8_1",
                    "TutorialImage_W8_1",
                },
                TimeSpans = new[]{10f, 9f, 7.5f},
            };

            // Durations 8.5, 10 and 12 sum to 30.5.
            _tutorialHelpers["Quests"] = new TutorialHelperSettings
            {
                Screen = TutorialScreens.WorldMap,
                ActivationTrigger = TutorialHelperTriggers.CompletedQuest,
                DeactivationTrigger = TutorialHelperTriggers.TookRewardForQuest,
                Priority = 9,
                Title = "tutorial_W9_title",
                Descriptions = new[]
                {
                    "tutorial_W9_description0",
                    "tutorial_W9_description1",
                    "tutorial_W9_description2",
                },
                Images = new[]
                {
                    "TutorialImage_W9_0",
                    "TutorialImage_W9_1",
                    "TutorialImage_W9_2",
                },
                TimeSpans = new[]{8.5f, 10f, 12f},
            };

            // The first description and first image use the same W9 identifiers as the first step
            // of Quests, while the title and later steps use W10 identifiers.
            _tutorialHelpers["Jobs"] = new TutorialHelperSettings
            {
                Screen = TutorialScreens.WorldMap,
                ActivationTrigger = TutorialHelperTriggers.CompletedJob,
                DeactivationTrigger = TutorialHelperTriggers.TookRewardForJob,
                Priority = 10,
                Title = "tutorial_W10_title",
                Descriptions = new[]
                {
                    "tutorial_W9_description0",
                    "tutorial_W10_description1",
                    "tutorial_W10_description2",
                    "tutorial_W10_description3",
                },
                Images = new[]
                {
                    "TutorialImage_W9_0",
                    "TutorialImage_W10_1",
                    "TutorialImage_W10_2",
                    "TutorialImage_W10_3",
                },
                TimeSpans = new[]{9f, 4f, 10f, 15f},
            };

            // The title uses a W12 identifier, while the first description and image use W11
            // identifiers. Priority 12 follows Jobs at 10, and 11 is not used by any entry.
            _tutorialHelpers["SeizedMine"] = new TutorialHelperSettings
            {
                Screen = TutorialScreens.WorldMap,
                ActivationTrigger = TutorialHelperTriggers.CaptureMine,
                DeactivationTrigger = TutorialHelperTriggers.LetterAboutCaptureMine,
                Priority = 12,
                Title = "tutorial_W12_title",
                Descriptions = new[]
                {
                    "tutorial_W11_description0",
                    "tutorial_W12_description1",
                    "tutorial_W12_description2",
                    "tutorial_W12_description3",
                },
                Images = new[]
                {
                    "TutorialImage_W11_0",
                    "TutorialImage_W12_1",
                    "TutorialImage_W12_2",
                    "TutorialImage_W12_3",
                },
                TimeSpans = new[]{7f, 7f, 10f, 12f},
            };

            // The final step's duration of 17 is the longest in this entry, which totals 8.5 + 7.5
            // + 17 = 33.
            _tutorialHelpers["StartEPVE"] = new TutorialHelperSettings
            {
                Screen = TutorialScreens.WorldMap,
                ActivationTrigger = TutorialHelperTriggers.AvailableEPVELevel,
                DeactivationTrigger = TutorialHelperTriggers.CompletedEPVELevel,
                Priority = 13,
                Title = "tutorial_W13_title",
                Descriptions = new[]
                {
                    "tutorial_W13_description0",
                    "tutorial_W13_description1",
                    "tutorial_W13_description2",
                },
                Images = new[]
                {
                    "TutorialImage_W13_0",
                    "TutorialImage_W13_1",
                    "TutorialImage_W13_2",
                },
                TimeSpans = new[]{8.5f, 7.5f, 17f},
            };

            // Holds the highest WorldMap priority, 15. Its seven steps total 8.5 + 4 + 10 + 5 +
            // 7.5 + 10 + 8 = 53.
            _tutorialHelpers["Evolution"] = new TutorialHelperSettings
            {
                Screen = TutorialScreens.WorldMap,
                ActivationTrigger = TutorialHelperTriggers.CanEvolveCard,
                DeactivationTrigger = TutorialHelperTriggers.EvolvedCard,
                Priority = 15,
                Title = "tutorial_W15_title",
                Descriptions = new[]
                {
                    "tutorial_W15_description0",
                    "tutorial_W15_description1",
                    "tutorial_W15_description2",
                    "tutorial_W15_description3",
                    "tutorial_W15_description4",
                    "tutorial_W15_description5",
                    "tutorial_W15_description6",
                },
                Images = new[]
                {
                    "TutorialImage_W15_0",
                    "TutorialImage_W15_1",
                    "TutorialImage_W15_2",
                    "TutorialImage_W15_3",
                    "TutorialImage_W15_4",
                    "TutorialImage_W15_5",
                    "TutorialImage_W15_6",
                },
                TimeSpans = new[]{8.5f, 4f, 10f, 5f, 7.5f, 10f, 8f},
            };


            // First SessionPreview entry. Its identifiers run 0, 1, 2, 4, 5, 6, so from the fourth
            // step on the array index (3 to 5) differs from the number inside the identifier.
            _tutorialHelpers["StartBattle"] = new TutorialHelperSettings
            {
                Screen = TutorialScreens.SessionPreview,
                ActivationTrigger = TutorialHelperTriggers.Start,
                DeactivationTrigger = TutorialHelperTriggers.StartBattle,
                Priority = 0,
                Title = "tutorial_P0_title",
                Descriptions = new[]
                {
                    "tutorial_P0_description0",
                    "tutorial_P0_description1",
                    "tutorial_P0_description2",
                    "tutorial_P0_description4",
                    "tutorial_P0_description5",
                    "tutorial_P0_description6",
                },
                Images = new[]
                {
                    "TutorialImage_P0_0",
                    "TutorialImage_P0_1",
                    "TutorialImage_P0_2",
                    "TutorialImage_P0_4",
                    "TutorialImage_P0_5",
                    "TutorialImage_P0_6",
                },
                TimeSpans = new[]{9f, 5f, 3f, 5f, 3f, 7f},
            };

            // Only two steps, lasting 11 and 10. Priority numbering restarts on each screen, so
            // this value of 1 also appears on SessionBattle.
            _tutorialHelpers["NewContent"] = new TutorialHelperSettings
            {
                Screen = TutorialScreens.SessionPreview,
                ActivationTrigger = TutorialHelperTriggers.InfoInBattle,
                DeactivationTrigger = TutorialHelperTriggers.CompletedInfoInBattle,
                Priority = 1,
                Title = "tutorial_P1_title",
                Descriptions = new[]
                {
                    "tutorial_P1_description0",
                    "tutorial_P1_description1",
                },
                Images = new[]
                {
                    "TutorialImage_P1_0",
                    "TutorialImage_P1_1",
                },
                TimeSpans = new[]{11f, 10f},
            };

            // Six steps totalling 11 + 4 + 3 + 3 + 10 + 9 = 40.
            _tutorialHelpers["SpecialEnemies"] = new TutorialHelperSettings
            {
                Screen = TutorialScreens.SessionPreview,
                ActivationTrigger = TutorialHelperTriggers.ContainsSpecialEnemies,
                DeactivationTrigger = TutorialHelperTriggers.EquipDeckForSpecialEnemies,
                Priority = 2,
                Title = "tutorial_P2_title",
                Descriptions = new[]
                {
                    "tutorial_P2_description0",
                    "tutorial_P2_description1",
                    "tutorial_P2_description2",
                    "tutorial_P2_description3",
                    "tutorial_P2_description4",
                    "tutorial_P2_description5"
                },
                Images = new[]
                {
                    "TutorialImage_P2_0",
                    "TutorialImage_P2_1",
                    "TutorialImage_P2_2",
                    "TutorialImage_P2_3",
                    "TutorialImage_P2_4",
                    "TutorialImage_P2_5",
                },
                TimeSpans = new[]{11f, 4f, 3f, 3f, 10f, 9f},
            };


            // BuildTower is both this entry's key and its deactivation trigger. The same trigger
            // also ends UseCount, so one event can close both helpers.
            _tutorialHelpers["BuildTower"] = new TutorialHelperSettings
            {
                Screen = TutorialScreens.SessionBattle,
                ActivationTrigger = TutorialHelperTriggers.Start,
                DeactivationTrigger = TutorialHelperTriggers.BuildTower,
                Priority = 0,
                Title = "tutorial_B0_title",
                Descriptions = new[]
                {
                    "tutorial_B0_description0",
                    "tutorial_B0_description1",
                    "tutorial_B0_description2",
                    "tutorial_B0_description3",
                    "tutorial_B0_description4",
                },
                Images = new[]
                {
                    "TutorialImage_B0_0",
                    "TutorialImage_B0_1",
                    "TutorialImage_B0_2",
                    "TutorialImage_B0_3",
                    "TutorialImage_B0_4",
                },
                TimeSpans = new[]{10f, 5f, 3f, 3f, 10f},
            };

            // AfterWaves is paired with an ActivationMinValue of 5, the only threshold set on a
            // SessionBattle entry. Durations are 11, 4 and 10.
            _tutorialHelpers["CastMagic"] = new TutorialHelperSettings
            {
                Screen = TutorialScreens.SessionBattle,
                ActivationTrigger = TutorialHelperTriggers.AfterWaves,
                ActivationMinValue = 5,
                DeactivationTrigger = TutorialHelperTriggers.CastMagic,
                Priority = 1,
                Title = "tutorial_B1_title",
                Descriptions = new[]
                {
                    "tutorial_B1_description0",
                    "tutorial_B1_description1",
                    "tutorial_B1_description2",
                },
                Images = new[]
                {
                    "TutorialImage_B1_0",
                    "TutorialImage_B1_1",
                    "TutorialImage_B1_2",
                },
                TimeSpans = new[]{11f, 4f, 10f},
            };

            // Shares its deactivation trigger, BuildTower, with the BuildTower entry. Its last
            // step's 20 ties with the first step of PVPRules as the largest duration in the table.
            _tutorialHelpers["UseCount"] = new TutorialHelperSettings
            {
                Screen = TutorialScreens.SessionBattle,
                ActivationTrigger = TutorialHelperTriggers.UseCountZero,
                DeactivationTrigger = TutorialHelperTriggers.BuildTower,
                Priority = 2,
                Title = "tutorial_B2_title",
                Descriptions = new[]
                {
                    "tutorial_B2_description0",
                    "tutorial_B2_description1",
                    "tutorial_B2_description2",
                    "tutorial_B2_description3",
                },
                Images = new[]
                {
                    "TutorialImage_B2_0",
                    "TutorialImage_B2_1",
                    "TutorialImage_B2_2",
                    "TutorialImage_B2_3",
                },
                TimeSpans = new[]{4f, 12f, 5f, 20f},
            };

            // Ends on CompletePVPLevel like StartPVP, though the two entries sit on different
            // screens. The first step lasts 20 and is followed by three steps of 3, for 41 in
            // total.
            _tutorialHelpers["PVPRules"] = new TutorialHelperSettings
            {
                Screen = TutorialScreens.SessionBattle,
                ActivationTrigger = TutorialHelperTriggers.StartPVPLevel,
                DeactivationTrigger = TutorialHelperTriggers.CompletePVPLevel,
                Priority = 3,
                Title = "tutorial_B3_title",
                Descriptions = new[]
                {
                    "tutorial_B3_description0",
                    "tutorial_B3_description1",
                    "tutorial_B3_description2",
                    "tutorial_B3_description3",
                    "tutorial_B3_description4",
                },
                Images = new[]
                {
                    "TutorialImage_B3_0",
                    "TutorialImage_B3_1",
                    "TutorialImage_B3_2",
                    "TutorialImage_B3_3",
                    "TutorialImage_B3_4",
                },
                TimeSpans = new[]{20f, 3f, 3f, 3f, 12f},
            };

            // Durations 8, 3, 5, 3 and 18 give 37.
            _tutorialHelpers["Upgrading"] = new TutorialHelperSettings
            {
                Screen = TutorialScreens.SessionBattle,
                ActivationTrigger = TutorialHelperTriggers.CanUpgradeTower,
                DeactivationTrigger = TutorialHelperTriggers.UpgradedTower,
                Priority = 4,
                Title = "tutorial_B4_title",
                Descriptions = new[]
                {
                    "tutorial_B4_description0",
                    "tutorial_B4_description1",
                    "tutorial_B4_description2",
                    "tutorial_B4_description3",
                    "tutorial_B4_description4",
                },
                Images = new[]
                {
                    "TutorialImage_B4_0",
                    "TutorialImage_B4_1",
                    "TutorialImage_B4_2",
                    "TutorialImage_B4_3",
                    "TutorialImage_B4_4",
                },
                TimeSpans = new[]{8f, 3f, 5f, 3f, 18f},
            };

            // Three steps lasting 4, 12 and 3, for 19 in total.
            _tutorialHelpers["AirOccupier"] = new TutorialHelperSettings
            {
                Screen = TutorialScreens.SessionBattle,
                ActivationTrigger = TutorialHelperTriggers.ContainsFlyEnemies,
                DeactivationTrigger = TutorialHelperTriggers.BuildAirOccupierTower,
                Priority = 5,
                Title = "tutorial_B5_title",
                Descriptions = new[]
                {
                    "tutorial_B5_description0",
                    "tutorial_B5_description1",
                    "tutorial_B5_description2",
                },
                Images = new[]
                {
                    "TutorialImage_B5_0",
                    "TutorialImage_B5_1",
                    "TutorialImage_B5_2",
                },
                TimeSpans = new[]{4f, 12f, 3f},
            };

            // Deactivates on CompletedEPVEStageLevel, a different trigger from the
            // CompletedEPVELevel that ends StartEPVE on WorldMap. Like any new entry, it must be
            // inserted before the key-copy loop below.
            _tutorialHelpers["EPVERules"] = new TutorialHelperSettings
            {
                Screen = TutorialScreens.SessionBattle,
                ActivationTrigger = TutorialHelperTriggers.StartEPVELevel,
                DeactivationTrigger = TutorialHelperTriggers.CompletedEPVEStageLevel,
                Priority = 6,
                Title = "tutorial_B6_title",
                Descriptions = new[]
                {
                    "tutorial_B6_description0",
                    "tutorial_B6_description1",
                    "tutorial_B6_description2",
                    "tutorial_B6_description3",
                    "tutorial_B6_description4",
                    "tutorial_B6_description5",
                },
                Images = new[]
                {
                    "TutorialImage_B6_0",
                    "TutorialImage_B6_1",
                    "TutorialImage_B6_2",
                    "TutorialImage_B6_3",
                    "TutorialImage_B6_4",
                    "TutorialImage_B6_5",
                },
                TimeSpans = new[]{9f, 7f, 3f, 7f, 3f, 7f},
            };

            // Runs after every insertion so that each settings object receives its Key. An entry
            // added after this loop would keep whatever Key it was created with. The loop changes
            // only the values' properties, not the dictionary, so it does not raise the
            // collection-modified exception that adding or removing keys during iteration would.
            foreach (var pair in _tutorialHelpers)
            {
                // Keeps Key identical to the dictionary key; for example, the entry stored under
                // "Runes" gets Key "Runes". Renaming a key in an assignment above therefore
                // renames the entry's Key as well.
                pair.Value.Key = pair.Key;
            }
        }
    }
}
