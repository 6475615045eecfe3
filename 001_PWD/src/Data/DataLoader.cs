/*
 * Builds data keepers and returns them by type; Load creates, loads and registers the loot box
 * keeper.
 */
using System;
using System.Collections.Generic;
using Data.LootBox;

namespace Data
{
    public static class DataLoader
    {
        private static readonly Dictionary<Type, object> _keepers = new Dictionary<Type, object>();

        public static void Load()
        {
            var lootBoxes = new LootBoxStorageKeeper();
            lootBoxes.Load();
            _keepers[typeof(LootBoxStorageKeeper)] = lootBoxes;
        }

        /// <summary>
        /// Matches on the exact type T and gives null before Load or for an unregistered type.
        /// </summary>
        public static T Get<T>() where T : class
        {
            object keeper;
            return _keepers.TryGetValue(typeof(T), out keeper) ? (T)keeper : null;
        }
    }
}
