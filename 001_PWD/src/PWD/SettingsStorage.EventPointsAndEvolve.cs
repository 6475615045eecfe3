/*
 * Builds two static lookup tables for the partial SettingsStorage class: one event-point map
 * template stored under "zone51session", and evolve recipes keyed by card id joined with a rarity.
 * InitializeEvents creates the template dictionary before filling it, so it has to run before any
 * template lookup. Each evolve-recipe initializer resolves the card's EntityCardType, picks a cost
 * table from its BaseRarity, and registers recipes through AddEvolveRecipe. GetEvolveRecipeForCard
 * builds its key the same way and falls back to a fixed Fire recipe when nothing was registered.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PWD
{
    public static partial class SettingsStorage
    {
        static void InitializeEvents()
        {
            // A new dictionary replaces any earlier one, so calling InitializeEvents again
            // discards previously stored templates before they are re-added.
            _eventPointTemplates = new Dictionary<string, MapLevelSettings>();
            InitializeEventPointTemplates();
        }
        static void InitializeEventPointTemplates()
        {
            // The indexer assignment overwrites an existing "zone51session" entry instead of
            // throwing as Add would. The nobuild entries use the two-argument TopologySetting
            // constructor, while the build group passes 2 and the freebuild group passes 3 as a
            // third argument.
            _eventPointTemplates["zone51session"] = new MapLevelSettings
            {
                MapName = "Map11New",
                PrefabName = "level11_pwd3_eventZone51",
                Default = new GeneratorSettings
                {
                    SettingsPool = new TopologySetting[]
                    {
                        new TopologySetting("hunt_12_nobuild_n12", 100),
                        new TopologySetting("hunt_12_nobuild_ll14", 100),
                        new TopologySetting("hunt_12_nobuild_r143", 100),
                        new TopologySetting("hunt_12_nobuild_r234", 100),

                        new TopologySetting("hunt_43_nobuild_n34", 100),
                        new TopologySetting("hunt_43_nobuild_ll14", 100),
                        new TopologySetting("hunt_43_nobuild_r123", 100),
                        new TopologySetting("hunt_43_nobuild_r214", 100),

						new TopologySetting("hunt_14_nobuild_n14", 100),
                        new TopologySetting("hunt_14_nobuild_ll12", 100),
                        new TopologySetting("hunt_14_nobuild_r123", 100),
                        new TopologySetting("hunt_14_nobuild_r234", 100),

                        new TopologySetting("hunt_13_nobuild_ll", 200),
                        new TopologySetting("hunt_42_nobuild_ll", 200),




                        new TopologySetting("hunt_12_build_n12", 400, 2),
                        new TopologySetting("hunt_12_build_ll14", 200, 2),
                        new TopologySetting("hunt_12_build_r143", 100, 2),
                        new TopologySetting("hunt_12_build_r234", 100, 2),

                        new TopologySetting("hunt_43_build_n34", 400, 2),
                        new TopologySetting("hunt_43_build_ll14", 200, 2),
                        new TopologySetting("hunt_43_build_r123", 100, 2),
                        new TopologySetting("hunt_43_build_r214", 100, 2),

						new TopologySetting("hunt_14_build_n14", 400, 2),
                        new TopologySetting("hunt_14_build_ll12", 200, 2),
                        new TopologySetting("hunt_14_build_r123", 100, 2),
                        new TopologySetting("hunt_14_build_r234", 100, 2),

                        new TopologySetting("hunt_13_build_ll", 400, 2),
                        new TopologySetting("hunt_13_build_n14", 400, 2),
                        new TopologySetting("hunt_13_build_n23", 400, 2),

                        new TopologySetting("hunt_42_build_ll", 400, 2),
                        new TopologySetting("hunt_42_build_n14", 400, 2),
                        new TopologySetting("hunt_42_build_n23", 400, 2),




                        new TopologySetting("hunt_12_freebuild_n12", 200, 3),
                        new TopologySetting("hunt_12_freebuild_ll14", 50, 3),
                        new TopologySetting("hunt_12_freebuild_r143", 75, 3),
                        new TopologySetting("hunt_12_freebuild_r234", 75, 3),
                        new TopologySetting("hunt_12_freebuild_o", 400, 3),

                        new TopologySetting("hunt_43_freebuild_n34", 200, 3),
                        new TopologySetting("hunt_43_freebuild_ll14", 50, 3),
                        new TopologySetting("hunt_43_freebuild_r123", 75, 3),
                        new TopologySetting("hunt_43_freebuild_r214", 75, 3),
                        new TopologySetting("hunt_43_freebuild_o", 400, 3),

						new TopologySetting("hunt_14_freebuild_n14", 200, 3),
                        new TopologySetting("hunt_14_freebuild_ll12", 50, 3),
                        new TopologySetting("hunt_14_freebuild_r123", 75, 3),
                        new TopologySetting("hunt_14_freebuild_r234", 75, 3),
                        new TopologySetting("hunt_14_freebuild_o", 400, 3),

                        new TopologySetting("hunt_13_freebuild_ll", 75, 3),
                        new TopologySetting("hunt_13_freebuild_n14", 150, 3),
                        new TopologySetting("hunt_13_freebuild_n23", 150, 3),
                        new TopologySetting("hunt_13_freebuild_o", 300, 3),

                        new TopologySetting("hunt_42_freebuild_ll", 75, 3),
                        new TopologySetting("hunt_42_freebuild_n14", 150, 3),
                        new TopologySetting("hunt_42_freebuild_n23", 150, 3),
                        new TopologySetting("hunt_42_freebuild_o", 300, 3),
                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        MaxAnomaliesCount = 5,
                        MaxTotemsCount = 8,
                    },
                }
            };
        }

        /// <summary>
        /// Builds the lookup key from the card's type Id and its current upgrade rarity, so the
        /// same card type gets a different recipe at each rarity.
        /// </summary>
        static string GetEvolveRecipeKey(ICardInstance card)
        {
            return card.CardType.Id + card.Upgrades.Rarity;
        }

        /// <summary>
        /// Concatenates the id and the rarity with no separator, so id "a" with rarity 3 gives the
        /// key "a3".
        /// </summary>
        static string GetEvolveRecipeKey(string id, int rarity)
        {
            return id + rarity;
        }

        /// <summary>
        /// On a hit, returns the array stored in the dictionary itself rather than a copy, so a
        /// caller that edits its elements changes the registered recipe.
        /// </summary>
        public static EvolveRecipe[] GetEvolveRecipeForCard(ICardInstance card)
        {
            EvolveRecipe[] ret;
            var key = GetEvolveRecipeKey(card);
            if (!_evolveRecipes.TryGetValue(key, out ret))
                return new EvolveRecipe[2] { er(EssenceTypes.Fire, 5), er(EssenceTypes.Fire, 5) };
            return ret;
        }

        /// <summary>
        /// Registers four-essence recipes from the card's base rarity up to rarity 5. A base-0 card
        /// gets six recipes (0–5) and a base-4 card gets two (4 and 5). Within a row, t1 costs
        /// about half of t0, and t2 and t3 about a quarter; for example, base 1 at rarity 5 costs
        /// 11000/5500/2750/2750.
        /// </summary>
        static void InitializeEvolveRecipeForCard(string cardName, EssenceTypes t0, EssenceTypes t1, EssenceTypes t2, EssenceTypes t3)
        {
            var entityType = GetCardType(cardName) as EntityCardType;
            // A name that does not resolve to an EntityCardType is skipped silently and registers
            // no recipes.
            if (entityType == null)
                return;

            var base_rarity = entityType.BaseRarity;
            // Base rarities outside 0–4 match no case, so they register nothing and later lookups
            // get the Fire fallback.
            switch (base_rarity)
            {
                // Only base rarity 0 has a rarity-0 recipe, and it uses just the first essence
                // (35). Further essences join as rarity rises: t1 at rarity 1, t2 at rarity 2, and
                // t3 at rarity 3.
                case 0:
                    AddEvolveRecipe(cardName, 0, er(t0, 35));
                    AddEvolveRecipe(cardName, 1, er(t0, 235), er(t1, 115));
                    AddEvolveRecipe(cardName, 2, er(t0, 550), er(t1, 275), er(t2, 140));
                    AddEvolveRecipe(cardName, 3, er(t0, 1325), er(t1, 660), er(t2, 330), er(t3, 330));
                    AddEvolveRecipe(cardName, 4, er(t0, 3340), er(t1, 1815), er(t2, 910), er(t3, 910));
                    AddEvolveRecipe(cardName, 5, er(t0, 10000), er(t1, 5000), er(t2, 2500), er(t3, 2500));
                    break;
                // Each higher base rarity starts its table at that rarity with larger costs than a
                // lower base at the same rarity; at rarity 5, t0 goes 10000, 11000, 12000, 13000,
                // 14000 for bases 0 through 4.
                case 1:
                    AddEvolveRecipe(cardName, 1, er(t0, 255), er(t1, 125));
                    AddEvolveRecipe(cardName, 2, er(t0, 605), er(t1, 300), er(t2, 150));
                    AddEvolveRecipe(cardName, 3, er(t0, 1455), er(t1, 725), er(t2, 365), er(t3, 365));
                    AddEvolveRecipe(cardName, 4, er(t0, 4000), er(t1, 2000), er(t2, 1000), er(t3, 1000));
                    AddEvolveRecipe(cardName, 5, er(t0, 11000), er(t1, 5500), er(t2, 2750), er(t3, 2750));
                    break;
                case 2:
                    AddEvolveRecipe(cardName, 2, er(t0, 660), er(t1, 330), er(t2, 135));
                    AddEvolveRecipe(cardName, 3, er(t0, 1585), er(t1, 795), er(t2, 395), er(t3, 395));
                    AddEvolveRecipe(cardName, 4, er(t0, 4365), er(t1, 2185), er(t2, 1090), er(t3, 1090));
                    AddEvolveRecipe(cardName, 5, er(t0, 12000), er(t1, 6000), er(t2, 3000), er(t3, 3000));
                    break;
                case 3:
                    AddEvolveRecipe(cardName, 3, er(t0, 1720), er(t1, 860), er(t2, 430), er(t3, 430));
                    AddEvolveRecipe(cardName, 4, er(t0, 4730), er(t1, 2365), er(t2, 1180), er(t3, 1180));
                    AddEvolveRecipe(cardName, 5, er(t0, 13000), er(t1, 6500), er(t2, 3250), er(t3, 3250));
                    break;
                case 4:
                    AddEvolveRecipe(cardName, 4, er(t0, 5095), er(t1, 2546), er(t2, 1275), er(t3, 1275));
                    AddEvolveRecipe(cardName, 5, er(t0, 14000), er(t1, 7000), er(t2, 3500), er(t3, 3500));
                    break;
            }
        }
        /// <summary>
        /// Three-essence variant with the same rarity ranges and the same silent skip for
        /// non-entity or out-of-range cards.
        /// </summary>
        static void InitializeEvolveRecipeForCard(string cardName,EssenceTypes t0, EssenceTypes t1, EssenceTypes t2)
        {
            var entityType = GetCardType(cardName) as EntityCardType;
            if (entityType == null)
            {
                return;
            }

            var base_rarity = entityType.BaseRarity;
            switch (base_rarity)
            {
                // For base 0 the t0–t2 costs equal the four-essence table, with the t3 term
                // dropped.
                case 0:
                    AddEvolveRecipe(cardName, 0, er(t0, 35));
                    AddEvolveRecipe(cardName, 1, er(t0, 235), er(t1, 115));
                    AddEvolveRecipe(cardName, 2, er(t0, 550), er(t1, 275), er(t2, 140));
                    AddEvolveRecipe(cardName, 3, er(t0, 1325), er(t1, 660), er(t2, 330));
                    AddEvolveRecipe(cardName, 4, er(t0, 3340), er(t1, 1815), er(t2, 910));
                    AddEvolveRecipe(cardName, 5, er(t0, 10000), er(t1, 5000), er(t2, 2500));
                    break;
                // For bases 1–4 the costs are roughly half of the four-essence table. For example,
                // base 1 at rarity 5 costs 5500/2750/1375 here against 11000/5500/2750 there.
                case 1:
                    AddEvolveRecipe(cardName, 1, er(t0, 128), er(t1, 63));
                    AddEvolveRecipe(cardName, 2, er(t0, 303), er(t1, 150), er(t2, 75));
                    AddEvolveRecipe(cardName, 3, er(t0, 728), er(t1, 363), er(t2, 183));
                    AddEvolveRecipe(cardName, 4, er(t0, 2000), er(t1, 1000), er(t2, 500));
                    AddEvolveRecipe(cardName, 5, er(t0, 5500), er(t1, 2750), er(t2, 1375));
                    break;
                case 2:
                    AddEvolveRecipe(cardName, 2, er(t0, 330), er(t1, 165), er(t2, 68));
                    AddEvolveRecipe(cardName, 3, er(t0, 793), er(t1, 398), er(t2, 198));
                    AddEvolveRecipe(cardName, 4, er(t0, 2183), er(t1, 1093), er(t2, 545));
                    AddEvolveRecipe(cardName, 5, er(t0, 6000), er(t1, 3000), er(t2, 1500));
                    break;
                case 3:
                    AddEvolveRecipe(cardName, 3, er(t0, 860), er(t1, 430), er(t2, 215));
                    AddEvolveRecipe(cardName, 4, er(t0, 2365), er(t1, 1183), er(t2, 590));
                    AddEvolveRecipe(cardName, 5, er(t0, 6500), er(t1, 3250), er(t2, 1625));
                    break;
                case 4:
                    AddEvolveRecipe(cardName, 4, er(t0, 2548), er(t1, 1273), er(t2, 638));
                    AddEvolveRecipe(cardName, 5, er(t0, 7000), er(t1, 3500), er(t2, 1750));
                    break;
            }
        }
        /// <summary>
        /// Registers a single recipe at rarity 5 costing 50 of one essence type, and never consults
        /// BaseRarity.
        /// </summary>
        static void InitializeEvolveRecipeForRedCard(string cardName, EssenceTypes t0)
        {
            var entityType = GetCardType(cardName) as EntityCardType;
            if (entityType == null)
            {
                return;
            }
            // Because only rarity 5 gets an entry, these cards at lower rarities fall back to the
            // default Fire recipe in GetEvolveRecipeForCard.
            AddEvolveRecipe(cardName, 5, er(t0, 50));
        }
    }
}
