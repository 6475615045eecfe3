/*
 * Shop calls that report through callbacks instead of return values. Purchase validation yields a
 * response code with purchase details, the fetches yield settings, and the limited-item calls
 * yield a transaction state or a bool.
 */
using static SharedConsts;
using SharedTypes;
using System;

namespace PWD
{
  public interface IClientShopMethods
  {
    void ValidatePurchaseAsync(
      string productId,
      string receipt,
      string store,
      Action<ServerResponseCodes, PurchaseDetails> callback);

    void FetchShopSettings(Action<PremiumShopSettings> callback);

    void FetchTimeOffersSettings(Action<SharedTypes.TimeOffersUpdate> callback);

    void ValidateLimitedItem(
      string productId,
      Action<PremiumShopTransactionState> callback);

    void UpdateLimitedItem(string productId, Action<bool> callback);
  }
}
