/*
 * Premium shop categories, including a Hidden one.
 */
namespace PWD
{
    public enum PremiumShopCategory
    {
        Offers,
        Rates,
        Cash,
        Hidden,
        Subscription
    }
}
