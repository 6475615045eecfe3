/*
 * Toggles the sort menu for runes and feeds the generic sort panel the modes, their labels and the
 * active mode from the shared RunesCollectionSort.
 */
namespace PWD.UserInterface
{
    using System;
    using System.Collections.Generic;

    public class RunesCollectionSortPanel : SortPanel<RunesCollectionSort, RunesCollectionSort.SortMode>
    {
        public override void Show(Action sortChanged)
        {
            if (this.gameObject.activeSelf)
            {
                // A second Show while the panel is open hides it instead of reopening it.
                StartHide();
            }
            else
            {
                base.Show(sortChanged);
            }
        }

        protected override IList<RunesCollectionSort.SortMode> GetModes()
        {
            // This list fixes the order of the menu entries, which differs from the enum order.
            return new List<RunesCollectionSort.SortMode>
                   {
                       RunesCollectionSort.SortMode.Bonus,
                       RunesCollectionSort.SortMode.Rarity,
                       RunesCollectionSort.SortMode.Slot,
                   };
        }

        protected override RunesCollectionSort.SortMode GetActiveMode()
        {
            return this._sorter.GetActiveSortMode();
        }

        protected override string GetCategoryName(RunesCollectionSort.SortMode mode)
        {
            return this._sorter._categotyNames[mode];
        }

        protected override void OnElementClick(RunesCollectionSort.SortMode mode)
        {
            // The mode is set and saved before the base click handling runs.
            this._sorter.SetSortMode(mode);
            base.OnElementClick(mode);
        }
    }
}
