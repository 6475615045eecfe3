/*
 * Client-side wrappers for the ShopService endpoints, built on the same scheme as the other
 * proxies. The endpoint URL is BASE_URL plus the method name, arguments are written as an Int32
 * length plus Spark bytes into an in-memory BinaryWriter, and RemoteWebService carries the
 * request. Each reply is decoded with Spark.Deserialize when bytes arrive and passed, with the
 * status code, to the callback. The callback is skipped entirely when it is null.
 */
using System;
using System.IO;
using SharedTypes;
using static SharedConsts;

public class ShopServiceProxy
{
    #region REMOTE SERVER

	/// <summary>
	/// Injected transport, assigned only in the constructor and read through BASE_URL and
	/// CreateAsyncRequest.
	/// </summary>
	private RemoteWebService _remoteWebService;
    #endregion // REMOTE SERVER

    #region CTOR

	public ShopServiceProxy(RemoteWebService remoteWebService)
    {
        _remoteWebService = remoteWebService;
    }
    #endregion // CTOR

    #region PROPERTIES

    /// <summary>
    /// Recomputed on each call from Config.BaseUrl, which must end with a separator; for example,
    /// BaseUrl "api/" gives "api/ShopService/ValidatePurchase".
    /// </summary>
    private string BASE_URL
    {
        get { return _remoteWebService.Config.BaseUrl + "ShopService/"; }
    }
    #endregion // PROPERTIES

    #region METHODS

	/// <summary>
	/// No arguments, so the body is empty; a missing reply body yields a null
	/// PWD.PremiumShopSettings.
	/// </summary>
	public void FetchShopSettings(Action<PWD.PremiumShopSettings, ServerResponseCodes> callback)
    {
       string actionUrl = BASE_URL + "FetchShopSettings";

        BinaryWriter binaryWriter = new BinaryWriter(new MemoryStream());

        _remoteWebService.CreateAsyncRequest(actionUrl, binaryWriter, delegate(byte[] bytes, ServerResponseCodes status)
        {
            if (callback != null)
            {
                PWD.PremiumShopSettings returnedData = null;
                if (bytes != null)
                {
                    returnedData = Spark.Deserialize<PWD.PremiumShopSettings>(bytes);
                }
                callback(returnedData, status);
            }
        }, false);
    }

	/// <summary>
	/// Empty-body request; the TimeOffersUpdate result stays null when no body arrives.
	/// </summary>
	public void FetchTimeOffersSettings(Action<TimeOffersUpdate, ServerResponseCodes> callback)
    {
       string actionUrl = BASE_URL + "FetchTimeOffersSettings";

        BinaryWriter binaryWriter = new BinaryWriter(new MemoryStream());

        _remoteWebService.CreateAsyncRequest(actionUrl, binaryWriter, delegate(byte[] bytes, ServerResponseCodes status)
        {
            if (callback != null)
            {
                TimeOffersUpdate returnedData = null;
                if (bytes != null)
                {
                    returnedData = Spark.Deserialize<TimeOffersUpdate>(bytes);
                }
                callback(returnedData, status);
            }
        }, false);
    }

	public void ValidateLimitedItem(string productId, Action<PWD.PremiumShopTransactionState, ServerResponseCodes> callback)
    {
       string actionUrl = BASE_URL + "ValidateLimitedItem";

        BinaryWriter binaryWriter = new BinaryWriter(new MemoryStream());
        byte[] productId_bytes = Spark.Serialize(productId, true);
        binaryWriter.Write(productId_bytes.Length);
        binaryWriter.Write(productId_bytes);

        _remoteWebService.CreateAsyncRequest(actionUrl, binaryWriter, delegate(byte[] bytes, ServerResponseCodes status)
        {
            if (callback != null)
            {
                // The enum fallback is the explicit None member, so a missing body reads as None.
                // Callers should check the status before treating None as a real answer.
                PWD.PremiumShopTransactionState returnedData = PWD.PremiumShopTransactionState.None;
                if (bytes != null)
                {
                    returnedData = Spark.Deserialize<PWD.PremiumShopTransactionState>(bytes);
                }
                callback(returnedData, status);
            }
        }, false);
    }

	/// <summary>
	/// Sends productId as the sole field; false is returned both for a missing body and for a real
	/// false reply.
	/// </summary>
	public void UpdateLimitedItem(string productId, Action<bool, ServerResponseCodes> callback)
    {
       string actionUrl = BASE_URL + "UpdateLimitedItem";

        BinaryWriter binaryWriter = new BinaryWriter(new MemoryStream());
        byte[] productId_bytes = Spark.Serialize(productId, true);
        binaryWriter.Write(productId_bytes.Length);
        binaryWriter.Write(productId_bytes);

        _remoteWebService.CreateAsyncRequest(actionUrl, binaryWriter, delegate(byte[] bytes, ServerResponseCodes status)
        {
            if (callback != null)
            {
                bool returnedData = false;
                if (bytes != null)
                {
                    returnedData = Spark.Deserialize<bool>(bytes);
                }
                callback(returnedData, status);
            }
        }, false);
    }

	public void ValidatePurchase(string productId, bool isSubscription, string receipt, string store, Action<ValidatePurchaseResponse, ServerResponseCodes> callback)
    {
       string actionUrl = BASE_URL + "ValidatePurchase";

        BinaryWriter binaryWriter = new BinaryWriter(new MemoryStream());
        // Writes four fields in parameter order (productId, isSubscription, receipt, store), each
        // as a 4-byte length followed by its Spark bytes. A receipt of any size fits because its
        // byte count travels in the prefix.
        byte[] productId_bytes = Spark.Serialize(productId, true);
        binaryWriter.Write(productId_bytes.Length);
        binaryWriter.Write(productId_bytes);
        byte[] isSubscription_bytes = Spark.Serialize(isSubscription, true);
        binaryWriter.Write(isSubscription_bytes.Length);
        binaryWriter.Write(isSubscription_bytes);
        byte[] receipt_bytes = Spark.Serialize(receipt, true);
        binaryWriter.Write(receipt_bytes.Length);
        binaryWriter.Write(receipt_bytes);
        byte[] store_bytes = Spark.Serialize(store, true);
        binaryWriter.Write(store_bytes.Length);
        binaryWriter.Write(store_bytes);

        _remoteWebService.CreateAsyncRequest(actionUrl, binaryWriter, delegate(byte[] bytes, ServerResponseCodes status)
        {
            if (callback != null)
            {
                // Stays null when no body arrives, so the status is the only signal that
                // validation produced no response object.
                ValidatePurchaseResponse returnedData = null;
                if (bytes != null)
                {
                    returnedData = Spark.Deserialize<ValidatePurchaseResponse>(bytes);
                }
                callback(returnedData, status);
            }
        }, false);
    }
    #endregion // METHODS

}
