/*
 * Holds one difficulty's loot-drop settings for Unity serialization: the difficulty and its
 * lootParams strings. The per-level groups in levels are marked NonSerialized, so they are not
 * saved with those two fields.
 */
using System;
using System.Collections.Generic;
using PWD;

namespace Settings
{
    [Serializable]
    public class SessionLootDropDifficultyGroup
    {
        [UnityEngine.SerializeField]
        public DifficultyMode difficulty;

        [UnityEngine.SerializeField]
        public string[] lootParams;

        [NonSerialized]
        public List<SessionLootDropLevelGroup> levels = new List<SessionLootDropLevelGroup>();
    }
}
