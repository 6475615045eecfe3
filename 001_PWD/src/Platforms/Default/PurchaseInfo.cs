/*
 * Read-only record of a store purchase attempt: item id, transaction state, receipt, transaction
 * id and the Unity Purchasing failure reason, all set once in the constructor.
 */
using UnityEngine.Purchasing;

namespace Platforms.Default
{
    public struct PurchaseInfo
    {
        public readonly string ItemId;
        public readonly PWD.PremiumShopTransactionState TransactionState;
        public readonly string Receipt;
        public readonly string TransactionId;
        public readonly PurchaseFailureReason Reason;

        public PurchaseInfo(string itemId,
            PWD.PremiumShopTransactionState transactionState,
            string receiptId,
            string transactionId,
            PurchaseFailureReason reason)
        {
            ItemId = itemId;
            TransactionState = transactionState;
            // The receiptId argument is kept in the Receipt field.
            Receipt = receiptId;
            TransactionId = transactionId;
            Reason = reason;
        }
    }
}
