/*
 * Asset, created from the editor, that holds session loot configuration. It stores the box ids
 * behind the letter codes N, S, R, E and L used in loot strings, per-level box groups,
 * per-difficulty drop strings, point-specific predefined cards, probability arrays per difficulty
 * and for league mode, reroll pricing, and the three choose-a-card ids.
 * SessionLootSettingsExt.Init must parse it before drops are queried.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Settings
{
    [CreateAssetMenu]
    public class SessionLootSettings : ScriptableObject
    {
        [Header("Const")]
        public string lootBoxN;

        public string lootBoxS;
        public string lootBoxR;
        public string lootBoxE;
        public string lootBoxL;

        [Header("Drop")]
        [SerializeField]
        public SessionLootSettingsItem[] levelGroups;

        [SerializeField]
        public List<SessionLootDropDifficultyGroup> difficultyGroups;

        [SerializeField]
        public SessionLootPredefinedItem[] predefined;

        [Header("Probabilities")]
        [SerializeField]
        public float[] easyDifficultyProbabilities;

        [SerializeField]
        public float[] normalDifficultyProbabilities;

        [SerializeField]
        public float[] hardDifficultyProbabilities;

        [SerializeField]
        public float[] leagueDifficultyProbabilities;

        [Header("Reroll")]
        [SerializeField]
        public int rerollMinLevel;

        /// <summary>
        /// Offset added to the reroll count on non-easy, non-hard difficulties before indexing
        /// rerollPrices; Easy adds no offset.
        /// </summary>
        [SerializeField]
        public int rerollIndexNormal;

        [SerializeField]
        public int rerollIndexHard;

        /// <summary>
        /// Any index past the end is clamped to the last price.
        /// </summary>
        [SerializeField]
        public int[] rerollPrices;

        [SerializeField]
        public List<string> chooseThreeCards;
    }
}
