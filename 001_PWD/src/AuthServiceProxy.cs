/*
 * Builds binary requests for the AuthService endpoints and passes them to the shared
 * RemoteWebService, which calls back asynchronously. Each method forms its URL from the current
 * config base URL. It writes every argument as an int length followed by the Spark-serialized
 * bytes. It then deserializes the reply into a typed result and hands that result and the status
 * to the caller's callback.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using static SharedConsts;
using SharedTypes;

public class AuthServiceProxy
{
	private RemoteWebService _remoteWebService;

	public AuthServiceProxy(RemoteWebService remoteWebService)
    {
    	_remoteWebService = remoteWebService;
    }

    private string BASE_URL
    {
        get
        {
            return _remoteWebService.Config.BaseUrl + "AuthService/";
        }
    }

    public void FetchBundleDownloadInfo(Action<BundleDownloadInfo, ServerResponseCodes> callback)
    {
        string url = BASE_URL + "FetchBundleDownloadInfo";
        // No fields are written, so this request carries an empty stream.
        BinaryWriter requestStream = new BinaryWriter(new MemoryStream());
        _remoteWebService.CreateAsyncRequest(url, requestStream, (bytes, status) =>
        {
            // A null callback returns before any deserialization. A null body gives a null result,
            // which is still passed along with the status.
            if (callback == null) return;
            BundleDownloadInfo bundleDownloadInfo = null;
            if (bytes != null)
                bundleDownloadInfo = Spark.Deserialize<BundleDownloadInfo>(bytes);
            callback(bundleDownloadInfo, status);
        }, true);
    }

    public void Auth(string hashedDeviceId, int platform, string deviceName, string deviceModel, string deviceOs, string unityDeviceId, bool forceCapture, Action<AuthResponse2, ServerResponseCodes> callback)
    {
        string url = BASE_URL + "Auth";
        BinaryWriter requestStream = new BinaryWriter(new MemoryStream());
        // Each field is a 4-byte length from BinaryWriter.Write(int) followed by its serialized
        // bytes. The seven fields go in this fixed order, so reordering or inserting one changes
        // the body layout.
        byte[] serialized = Spark.Serialize(hashedDeviceId, true);
        requestStream.Write(serialized.Length);
        requestStream.Write(serialized);
        serialized = Spark.Serialize(platform, true);
        requestStream.Write(serialized.Length);
        requestStream.Write(serialized);
        serialized = Spark.Serialize(deviceName, true);
        requestStream.Write(serialized.Length);
        requestStream.Write(serialized);
        serialized = Spark.Serialize(deviceModel, true);
        requestStream.Write(serialized.Length);
        requestStream.Write(serialized);
        serialized = Spark.Serialize(deviceOs, true);
        requestStream.Write(serialized.Length);
        requestStream.Write(serialized);
        serialized = Spark.Serialize(unityDeviceId, true);
        requestStream.Write(serialized.Length);
        requestStream.Write(serialized);
        serialized = Spark.Serialize(forceCapture, true);
        requestStream.Write(serialized.Length);
        requestStream.Write(serialized);
        // Passes true as the final flag, as FetchBundleDownloadInfo does; the other service
        // proxies pass false.
        _remoteWebService.CreateAsyncRequest(url, requestStream, (bytes, status) =>
        {
            if (callback == null) return;
            AuthResponse2 authResponse = null;
            if (bytes != null)
                authResponse = Spark.Deserialize<AuthResponse2>(bytes);
            callback(authResponse, status);
        }, true);
    }
}
