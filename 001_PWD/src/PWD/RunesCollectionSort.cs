/*
 * Sorts rune item transforms for a runes panel under one of three modes and remembers the chosen
 * mode and direction per panel category. The panel's caller fills a transform-to-view cache, then
 * fetches the active Comparison and uses it to order transforms. Each comparison first ranks by
 * availability from the panel, then applies three tie-broken keys in a mode-specific order.
 * Changing the mode saves it to PlayerPrefs at once, and the constructor loads the stored choice.
 */
using BELVANEX.UserInterface;
namespace PWD
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using PWD.UserInterface;
    using UnityEngine;

    public class RunesCollectionSort
    {
        /// <summary>
        /// Maps each mode to its comparison; filled in the constructor because the entries are
        /// instance methods.
        /// </summary>
        public Dictionary<SortMode, Comparison<Transform>> _categotyDelegates;
        /// <summary>
        /// Starts at Slot, the enum's zero value, until Load finds a stored mode.
        /// </summary>
        private SortMode _activeSortMode;
        private RunesPanel _runesPanel;

        /// <summary>
        /// Localization-style keys shown for each mode; GetNames returns them in this dictionary's
        /// enumeration order.
        /// </summary>
        public Dictionary<SortMode, string> _categotyNames = new Dictionary<SortMode, string>
        {
            { SortMode.Slot, "rune_sort_by_slot" },
            { SortMode.Rarity, "rune_sort_by_rarity" },
            { SortMode.Bonus, "rune_sort_by_bonus" }
        };

        /// <summary>
        /// Comparisons look views up here rather than on the transforms, so entries must be added
        /// before sorting.
        /// </summary>
        private Dictionary<Transform, RuneItemViewSelectable> _cache = new Dictionary<Transform, RuneItemViewSelectable>();

        /// <summary>
        /// When true, slot and category sort ascending and rarity sorts highest first; false flips
        /// all three, but not the availability ranking.
        /// </summary>
        public bool IsIncrement = true;

        public RunesCollectionSort(RunesPanel panel)
        {
            this._runesPanel = panel;

            this._categotyDelegates = new Dictionary<SortMode, Comparison<Transform>>
                                      {
                                          { SortMode.Slot, this.ComparisonBySlot },
                                          { SortMode.Rarity, this.ComparisonByRarity },
                                          { SortMode.Bonus, this.ComparisonByBonus },
                                      };

            // Runs after _runesPanel is set because the PlayerPrefs keys include the panel's
            // category.
            Load();
        }

        public enum SortMode
        {
            Slot,
            Rarity,
            Bonus
        }

        public void AddToCache(Transform trans, RuneItemViewSelectable view)
        {
            // Dictionary.Add throws if the transform is already present, so ClearCache is needed
            // before refilling.
            this._cache.Add(trans, view);
        }

        public void ClearCache()
        {
            this._cache.Clear();
        }

        public string[] GetNames()
        {
            return this._categotyNames.Select(pair => pair.Value).ToArray();
        }

        public string GetActiveSortModeName()
        {
            return this._categotyNames[this._activeSortMode];
        }

        public SortMode GetActiveSortMode()
        {
            return this._activeSortMode;
        }

        public Comparison<Transform> GetActiveSortModeDelegate()
        {
            return this._categotyDelegates[this._activeSortMode];
        }

        public void Save()
        {
            // The mode is stored by its enum name, which is what Load's Enum.Parse reads back.
            PlayerPrefs.SetString("RunesSortMode_" + this._runesPanel.GetCategory(), this._activeSortMode + "");
            PlayerPrefs.SetInt("RunesSortModeIncriment_" + this._runesPanel.GetCategory(), this.IsIncrement ? 1 : 0);
        }

        public void Load()
        {
            if (PlayerPrefs.HasKey("RunesSortMode_" + this._runesPanel.GetCategory()))
            {
                string value = PlayerPrefs.GetString("RunesSortMode_" + this._runesPanel.GetCategory());
                var mode = (SortMode) Enum.Parse(typeof (SortMode), value);
                this._activeSortMode = mode;
                // The direction is read only when a mode was saved; its fallback is the current
                // IsIncrement value.
                this.IsIncrement = PlayerPrefs.GetInt("RunesSortModeIncriment_" + this._runesPanel.GetCategory(), this.IsIncrement ? 1 : 0) != 0;
            }
        }

        public void SetSortMode(SortMode sortMode)
        {
            this._activeSortMode = sortMode;
            // Every mode change is persisted straight away; a change to IsIncrement alone is kept
            // only on the next Save.
            this.Save();
        }

        private bool TryGetComponents(Transform a, Transform b, out RuneItemViewSelectable cA, out RuneItemViewSelectable cB)
        {
            cA = null;
            cB = null;
            // A null or uncached transform makes every caller return 0, so such items compare
            // equal to all others.
            if (a == null || b == null)
            {
                return false;
            }

            if (!this._cache.ContainsKey(a) || !this._cache.ContainsKey(b))
            {
                return false;
            }

            cA = this._cache[a];
            cB = this._cache[b];
            return true;
        }

        private int ComparisonBySlot(Transform a, Transform b)
        {
            RuneItemViewSelectable cA, cB;
            if (!TryGetComponents(a, b, out cA, out cB))
            {
                return 0;
            }

            // Availability outranks the chosen key, so runes usable on this panel stay ahead in
            // every mode.
            int comprasionByAvailable = this.ComprasionByAvailable(cA, cB);
            if (comprasionByAvailable != 0)
            {
                return comprasionByAvailable;
            }

            // Slot mode ties break by category, then rarity.
            int bySlot = this.BySlot(cA, cB);
            if (bySlot == 0)
            {
                int byCategory = this.ByCategory(cA, cB);
                return byCategory == 0 ? this.ByRarity(cA, cB) : byCategory;
            }

            return bySlot;
        }

        private int ByRarity(RuneItemViewSelectable a, RuneItemViewSelectable b)
        {
            SecureInt aRarity = a.RuneItem.CardInstance.Upgrades.Rarity;
            SecureInt bRarity = b.RuneItem.CardInstance.Upgrades.Rarity;
            if (aRarity == bRarity)
            {
                return 0;
            }

            // Example with IsIncrement true: rarities 3 and 5 give 3 < 5, so 1 is returned and the
            // rarity 5 rune sorts first.
            return (this.IsIncrement ? aRarity < bRarity : aRarity > bRarity) ? 1 : -1;
        }

        private int ByCategory(RuneItemViewSelectable a, RuneItemViewSelectable b)
        {
            UseCategories aUseCategories = a.RuneItem.RuneCardType.Category;
            UseCategories bUseCategories = b.RuneItem.RuneCardType.Category;
            if (aUseCategories == bUseCategories)
            {
                return 0;
            }

            // With IsIncrement true, the lower category value returns -1 and sorts first.
            return (this.IsIncrement ? aUseCategories > bUseCategories : aUseCategories < bUseCategories) ? 1 : -1;
        }

        private int BySlot(RuneItemViewSelectable a, RuneItemViewSelectable b)
        {
            RuneSlots runeSlotA = a.RuneItem.RuneCardType.Slot;
            RuneSlots runeSlotB = b.RuneItem.RuneCardType.Slot;
            if (runeSlotA == runeSlotB)
            {
                return 0;
            }

            // Same ascending rule as ByCategory, applied to the slot value.
            return (this.IsIncrement ? runeSlotA > runeSlotB : runeSlotA < runeSlotB) ? 1 : -1;
        }

        private int ComparisonByRarity(Transform a, Transform b)
        {
            RuneItemViewSelectable cA, cB;
            if (!TryGetComponents(a, b, out cA, out cB))
            {
                return 0;
            }

            int comprasionByAvailable = this.ComprasionByAvailable(cA, cB);
            if (comprasionByAvailable != 0)
            {
                return comprasionByAvailable;
            }

            // Rarity mode ties break by category, then slot.
            int byRarity = this.ByRarity(cA, cB);
            if (byRarity == 0)
            {
                int byCategory = this.ByCategory(cA, cB);
                return byCategory == 0 ? this.BySlot(cA, cB) : byCategory;
            }

            return byRarity;
        }

        private int ComparisonByBonus(Transform a, Transform b)
        {
            RuneItemViewSelectable cA, cB;
            if (!TryGetComponents(a, b, out cA, out cB))
            {
                return 0;
            }

            int comprasionByAvailable = this.ComprasionByAvailable(cA, cB);
            if (comprasionByAvailable != 0)
            {
                return comprasionByAvailable;
            }

            // Bonus mode keys on category first, then slot, then rarity.
            int byCategory = this.ByCategory(cA, cB);
            if (byCategory == 0)
            {
                int bySlot = this.BySlot(cA, cB);
                return bySlot == 0 ? this.ByRarity(cA, cB) : bySlot;
            }

            return byCategory;
        }

        private int ComprasionByAvailable(RuneItemViewSelectable a, RuneItemViewSelectable b)
        {
            // Runes whose category matches the panel sort ahead: a positive result means b comes
            // first.
            bool statsCardA = this._runesPanel.IsRuneForThisCategory(a.RuneItem.RuneCardType.Category);
            bool statsCardB = this._runesPanel.IsRuneForThisCategory(b.RuneItem.RuneCardType.Category);
            if (statsCardA == statsCardB)
            {
                // Only when both runes match or both do not, a rune with a free slot on the panel
                // sorts ahead of one without.
                bool freeSlotA = this._runesPanel.HasFreeSlotForRune(a.RuneItem.RuneCardType.Slot, false);
                bool freeSlotB = this._runesPanel.HasFreeSlotForRune(b.RuneItem.RuneCardType.Slot, false);
                if (freeSlotA == freeSlotB)
                {
                    return 0;
                }
                if (freeSlotB)
                {
                    return 1;
                }

                return -1;
            }
            if (statsCardB)
            {
                return 1;
            }

            return -1;
        }
    }
}
