/*
 * Steam requests, each answering through a callback. GetUserInfo and PurchaseItem take a 64-bit
 * Steam id, and CompletePurchase takes an order id and returns the same SteamPurchaseResponse type
 * as PurchaseItem.
 */
using SharedTypes;
using System;

namespace PWD
{
  public interface IClientSteamMethods
  {
    void GetUserInfo(ulong steamId, Action<SteamUserInfoResponse> callback);

    void PurchaseItem(
      ulong steamId,
      SteamItemInfo product,
      string currency,
      Action<SteamPurchaseResponse> callback);

    void CompletePurchase(ulong orderId, Action<SteamPurchaseResponse> callback);
  }
}
