/*
 * Sale modes for shop items and the states a purchase transaction can be in. Only the transaction
 * states start from an explicit None = 0, and the rest count up from it.
 */
namespace PWD
{
    public enum PremiumShopSaleMode
    {
        Always,   // Always 
        ForSale,
        NoSale
    }

    /// <summary>
    /// Defines states that can be associated with transactions.
    /// </summary>
    public enum PremiumShopTransactionState
    {
        None = 0,
        New,
        Failed,
        Deferred,
        Cancelled,
        Successful,
        ValidationFailed,
        OnValidation,
        LimitReached
    }
}
