/*
 * Shared UI sizing constants read by other UI code.
 */
using UnityEngine;

namespace BELVANEX.UserInterface
{
    public static class UIConst
    {
        /// <summary>
        /// Ui uses this value as both the root's manual height and its maximum height.
        /// </summary>
        public const int PageProofsHeight = 2048;

        public const int SdThreshold = 1280;

        public static readonly Vector2 SmallSilverSize = new Vector2(50, 56);
        public static readonly Vector2 SmallPremiumSize = new Vector2(56, 55);
        public static readonly Vector2 SmallKeySize = new Vector2();
        public static readonly Vector2 BigSilverSize = new Vector2(80, 90);
        public static readonly Vector2 BigPremiumSize = new Vector2(85, 83);
        public static readonly Vector2 BigKeySize = new Vector2(60, 87);
    }
}
