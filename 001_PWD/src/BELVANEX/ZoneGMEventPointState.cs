/*
 * Map point state whose level and battle difficulty are plain settable properties.
 */
using PWD;
namespace BELVANEX
{
    public class ZoneGMEventPointState : MapPointState
    {
        #region Props

        public override MapLevel MapLevel { get; set; }
        public override int BattleDifficulty { get; set; }

        #endregion
    }
}
