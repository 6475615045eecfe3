/*
 * Store stub for platforms without receipt checks. It tells callers to skip validation, reports no
 * Unity IAP payload, and names itself "Unknown".
 */
using System;
using UnityEngine.Purchasing;

namespace Platforms.Default
{
    public class DefaultStore : IPlatformStore
    {
        public DefaultStore()
        {
        }

        public virtual bool SkipValidation
        {
            get { return true; }
        }

        public virtual bool HasUnityIAPPayload
        {
            get { return false; }
        }

        public virtual string UnityIAPName
        {
            get { return "Unknown"; }
        }

        public void Init()
        {
        }

        /// <summary>
        /// Ignores the extension provider and reports success at once. A null callback is allowed.
        /// </summary>
        public virtual void RestoreTransactions(IExtensionProvider extensionProvider, Action<bool> onComplete)
        {
            if (onComplete != null)
            {
                onComplete(true);
            }
        }

        /// <summary>
        /// No-op here; there is no pending transaction state to confirm.
        /// </summary>
        public virtual void ConfirmPendingTransaction(string transactionId)
        {
        }
    }
}
