/*
 * Passed to OfferEvent, so shop purchases and context-offer purchases are reported apart.
 */
namespace PWD
{
    /// <summary>
    /// Different player purchase actions could have different statistic requirements.
    /// </summary>
    public enum PurchaseSource
    {
        Shop,
        ContextOffer
    }
}
