/*
 * Holds one loot generation outcome: the card instance given at construction, plus a MinigameValue
 * that stays 0 until a caller assigns it.
 */
using PWD;
using Random = UnityEngine.Random;

namespace BELVANEX
{
    public class LootGenerationResult
    {
        #region Register/Load
        #endregion

        #region Props

        #endregion
        #region Init
        public LootGenerationResult(ICardInstance cardInstance)
        {
            CardInstance = cardInstance;
        }
        #endregion

        #region Methods
        #endregion

        #region Fields  
        public ICardInstance CardInstance;
        public float MinigameValue;
        #endregion

        #region Bindings
        #endregion

    }
}
