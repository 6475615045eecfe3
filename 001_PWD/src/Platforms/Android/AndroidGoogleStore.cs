using UnityEngine.Purchasing;

namespace Platforms.Android
{
    /// <summary>
    /// Google Play billing through Unity IAP: the receipt carries the store's payload, which the
    /// server validates under the Google Play store name.
    /// </summary>
    public class AndroidGoogleStore : Default.DefaultStore
    {
        public override bool SkipValidation
        {
            get { return false; }
        }

        public override bool HasUnityIAPPayload
        {
            get { return true; }
        }

        public override string UnityIAPName
        {
            get { return GooglePlay.Name; }
        }
    }
}
