/*
 * Client-side wrappers for the SteamService endpoints. Each method frames its arguments as
 * length-prefixed Spark blocks in an in-memory BinaryWriter and sends them to BASE_URL plus the
 * method name through RemoteWebService. A non-null reply is decoded into its PWD response type
 * before the callback is invoked with the status. PurchaseItem and CompletePurchase both decode
 * into PWD.SteamPurchaseResponse.
 */
using System;
using System.IO;
using SharedTypes;
using static SharedConsts;

public class SteamServiceProxy
{
    #region REMOTE SERVER

	private RemoteWebService _remoteWebService;
    #endregion // REMOTE SERVER

    #region CTOR

	public SteamServiceProxy(RemoteWebService remoteWebService)
    {
        _remoteWebService = remoteWebService;
    }
    #endregion // CTOR

    #region PROPERTIES

    /// <summary>
    /// Read on every call; "SteamService/" is appended directly to Config.BaseUrl, so the base must
    /// end with a separator.
    /// </summary>
    private string BASE_URL
    {
        get { return _remoteWebService.Config.BaseUrl + "SteamService/"; }
    }
    #endregion // PROPERTIES

    #region METHODS

	public void GetUserInfo(ulong steamId, Action<PWD.SteamUserInfoResponse, ServerResponseCodes> callback)
    {
       string actionUrl = BASE_URL + "GetUserInfo";

        BinaryWriter binaryWriter = new BinaryWriter(new MemoryStream());
        // steamId is a ulong serialized by Spark like the other arguments, and its block is
        // prefixed with its byte count.
        byte[] steamId_bytes = Spark.Serialize(steamId, true);
        binaryWriter.Write(steamId_bytes.Length);
        binaryWriter.Write(steamId_bytes);

        _remoteWebService.CreateAsyncRequest(actionUrl, binaryWriter, delegate(byte[] bytes, ServerResponseCodes status)
        {
            if (callback != null)
            {
                PWD.SteamUserInfoResponse returnedData = null;
                if (bytes != null)
                {
                    returnedData = Spark.Deserialize<PWD.SteamUserInfoResponse>(bytes);
                }
                callback(returnedData, status);
            }
        }, false);
    }

	public void PurchaseItem(ulong steamId, PWD.SteamItemInfo product, string currencyCode, Action<PWD.SteamPurchaseResponse, ServerResponseCodes> callback)
    {
       string actionUrl = BASE_URL + "PurchaseItem";

        BinaryWriter binaryWriter = new BinaryWriter(new MemoryStream());
        // Writes steamId, then product, then currencyCode; reordering these statements reorders
        // the request body.
        byte[] steamId_bytes = Spark.Serialize(steamId, true);
        binaryWriter.Write(steamId_bytes.Length);
        binaryWriter.Write(steamId_bytes);
        // The whole PWD.SteamItemInfo object is one Spark block under a single length prefix.
        byte[] product_bytes = Spark.Serialize(product, true);
        binaryWriter.Write(product_bytes.Length);
        binaryWriter.Write(product_bytes);
        byte[] currencyCode_bytes = Spark.Serialize(currencyCode, true);
        binaryWriter.Write(currencyCode_bytes.Length);
        binaryWriter.Write(currencyCode_bytes);

        _remoteWebService.CreateAsyncRequest(actionUrl, binaryWriter, delegate(byte[] bytes, ServerResponseCodes status)
        {
            if (callback != null)
            {
                PWD.SteamPurchaseResponse returnedData = null;
                if (bytes != null)
                {
                    returnedData = Spark.Deserialize<PWD.SteamPurchaseResponse>(bytes);
                }
                callback(returnedData, status);
            }
        }, false);
    }

	public void CompletePurchase(ulong orderId, Action<PWD.SteamPurchaseResponse, ServerResponseCodes> callback)
    {
       string actionUrl = BASE_URL + "CompletePurchase";

        BinaryWriter binaryWriter = new BinaryWriter(new MemoryStream());
        // Only orderId is sent. The reply reuses PWD.SteamPurchaseResponse and stays null when no
        // body arrives.
        byte[] orderId_bytes = Spark.Serialize(orderId, true);
        binaryWriter.Write(orderId_bytes.Length);
        binaryWriter.Write(orderId_bytes);

        _remoteWebService.CreateAsyncRequest(actionUrl, binaryWriter, delegate(byte[] bytes, ServerResponseCodes status)
        {
            if (callback != null)
            {
                PWD.SteamPurchaseResponse returnedData = null;
                if (bytes != null)
                {
                    returnedData = Spark.Deserialize<PWD.SteamPurchaseResponse>(bytes);
                }
                callback(returnedData, status);
            }
        }, false);
    }
    #endregion // METHODS

}
