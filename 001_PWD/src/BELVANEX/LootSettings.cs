/*
 * Serializable loot table with an id, ranges, display elements and a SaveState flag. Validate
 * passes the callback to each range in turn, so duplicate bucket ids are caught only inside one
 * range, not across ranges.
 */
using System;
using PWD;

namespace BELVANEX
{
    [Serializable]
    public class LootSettings
    {
        #region Register/Load

        #endregion

        #region Props
        #endregion

        #region Init

        public LootSettings()
        {
        }

        #endregion

        #region Methods

        public void Validate(Action<string> onInvalid)
        {
            foreach (var range in Ranges)
            {
                range.Validate(onInvalid);
            }
        }

        #endregion

        #region Fields  

        public string Id;
        public LootRange[] Ranges;
        public LootElement[] DisplayElements;

        public bool SaveState;
        #endregion

        #region Bindings
        #endregion
    }
}
