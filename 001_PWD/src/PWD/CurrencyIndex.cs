/*
 * Indexes are explicit: ShopItemPrice is 0, then USD, EUR, RUB, GBP and Other are 1 to 5.
 */
namespace PWD
{
  public enum CurrencyIndex
  {
    ShopItemPrice = 0,
    USD = 1,
    EUR = 2,
    RUB = 3,
    GBP = 4,
    Other = 5,
  }
}
