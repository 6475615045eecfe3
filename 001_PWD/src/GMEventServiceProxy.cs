/*
 * Requests GM event data from the GMEventService endpoint through the shared RemoteWebService.
 * Three int arguments are written as length-prefixed Spark-serialized fields. The asynchronous
 * reply is deserialized into a GetGMEventsResult for the callback.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using static SharedConsts;
using SharedTypes;

public class GMEventServiceProxy
{
	private RemoteWebService _remoteWebService;

	public GMEventServiceProxy(RemoteWebService remoteWebService)
    {
    	_remoteWebService = remoteWebService;
    }

    private string BASE_URL
    {
        get
        {
            return _remoteWebService.Config.BaseUrl + "GMEventService/";
        }
    }

    public void GetGMEvents(int datasetVersion, int level, int platform, Action<GetGMEventsResult, ServerResponseCodes> callback)
    {
        string url = BASE_URL + "GetGMEvents";
        BinaryWriter requestStream = new BinaryWriter(new MemoryStream());
        // Field order is datasetVersion, level, platform, each as a 4-byte length followed by its
        // bytes.
        byte[] serialized = Spark.Serialize(datasetVersion, true);
        requestStream.Write(serialized.Length);
        requestStream.Write(serialized);
        serialized = Spark.Serialize(level, true);
        requestStream.Write(serialized.Length);
        requestStream.Write(serialized);
        serialized = Spark.Serialize(platform, true);
        requestStream.Write(serialized.Length);
        requestStream.Write(serialized);
        // Passes false as the final flag. A null callback skips deserialization, and a null body
        // yields a null result with the status.
        _remoteWebService.CreateAsyncRequest(url, requestStream, (bytes, status) =>
        {
            if (callback == null) return;
            GetGMEventsResult getGMEventsResult = null;
            if (bytes != null)
                getGMEventsResult = Spark.Deserialize<GetGMEventsResult>(bytes);
            callback(getGMEventsResult, status);
        }, false);
    }
}
