using System.Collections.Generic;
using System.Linq;
using SharedTypes;

namespace PWD
{
    /// <summary>
    /// GM event progression kept in a GMEventProgression: LootRandom counts each item's drops in IntParams,
    /// LootTask keeps two flags per task in BoolParams (ready, then taken).
    /// </summary>
    public static partial class GMEventsExt
    {
        public static bool PremiumRollAvailable(this RollGMEvent rollEvent)
        {
            return rollEvent.LootRandom != null && rollEvent.LootRandom.PremiumPrice > 0;
        }

        public static bool CurrencyBuyPackAvailable(this BaseGMEvent gmEvent)
        {
            return gmEvent.CurrencyBuyPack > 0 && gmEvent.CurrencyBuyPackPrice > 0;
        }

        public static int ProgressionLength(this LootRandom lootRandom)
        {
            return lootRandom.Items.Count;
        }

        public static int ProgressionLength(this LootTask lootTask)
        {
            return lootTask.Items.Count * 2;
        }

        /// <summary>
        /// The item that must drop at this roll number and has not dropped yet, or -1.
        /// </summary>
        public static int FindRequiredItem(this LootRandom lootRandom, int[] dropCounts, int rollNumber)
        {
            for (int i = 0; i < lootRandom.Items.Count; i++)
            {
                var item = lootRandom.Items[i];
                if (item.Enabled && item.RequiredDrop == rollNumber && dropCounts[i] == 0)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Picks an item by probability (r in [0, 1)) among the enabled items whose limit is not reached.
        /// </summary>
        public static int FindItem(this LootRandom lootRandom, int[] dropCounts, float r)
        {
            var available = new List<int>();
            for (int i = 0; i < lootRandom.Items.Count; i++)
            {
                var item = lootRandom.Items[i];
                if (item.Enabled && (item.Limit <= 0 || dropCounts[i] < item.Limit))
                    available.Add(i);
            }
            if (available.Count == 0)
                return -1;

            float total = available.Sum(i => lootRandom.Items[i].Probability);
            float roll = r * total;
            foreach (var i in available)
            {
                roll -= lootRandom.Items[i].Probability;
                if (roll < 0)
                    return i;
            }
            return available[available.Count - 1];
        }

        public static bool IsReady(this bool[] progression, int taskIndex)
        {
            return progression[taskIndex * 2];
        }

        public static bool IsTaken(this bool[] progression, int taskIndex)
        {
            return progression[taskIndex * 2 + 1];
        }

        public static void StoreProgression(this bool[] progression, int taskIndex, bool ready, bool taken)
        {
            progression[taskIndex * 2] = ready;
            progression[taskIndex * 2 + 1] = taken;
        }

        /// <summary>
        /// The first task not yet ready whose condition the roll counter or the dropped item meets, or -1.
        /// </summary>
        public static int NextOpens(this LootTask lootTask, bool[] progression, int counter, string itemKey)
        {
            for (int i = 0; i < lootTask.Items.Count; i++)
            {
                if (progression.IsReady(i))
                    continue;
                var task = lootTask.Items[i];
                if (task.ItemRequired)
                {
                    if (itemKey != null && task.ItemKey.Equals(itemKey, System.StringComparison.InvariantCultureIgnoreCase))
                        return i;
                }
                else if (task.CountRequired > 0 && counter >= task.CountRequired)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Fills the visible places with the tasks not yet taken, in order, then with the taken ones.
        /// </summary>
        public static void FillPlaces(this LootTask lootTask, bool[] progression, ref int[] places)
        {
            var order = Enumerable.Range(0, lootTask.Items.Count).Where(i => !progression.IsTaken(i))
                .Concat(Enumerable.Range(0, lootTask.Items.Count).Where(i => progression.IsTaken(i))).ToArray();
            if (order.Length == 0)
                return;
            for (int i = 0; i < places.Length; i++)
                places[i] = order[i % order.Length];
        }
    }
}
