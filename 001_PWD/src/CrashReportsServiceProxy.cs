/*
 * Uploads a crash report to the CrashReportsService endpoint through the shared RemoteWebService.
 * The URL is built from the config base URL at call time. Nine arguments are written as
 * length-prefixed Spark-serialized fields in a fixed order. Only a status code comes back: the
 * reply is not deserialized into any object.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using static SharedConsts;
using SharedTypes;

public class CrashReportsServiceProxy
{
	private RemoteWebService _remoteWebService;

	public CrashReportsServiceProxy(RemoteWebService remoteWebService)
    {
    	_remoteWebService = remoteWebService;
    }

    private string BASE_URL
    {
        get
        {
            return _remoteWebService.Config.BaseUrl + "CrashReportsService/";
        }
    }

    public void ProcessCrashData(string deviceName, string deviceModel, string devUdid, string fullLog, string crashCallStack, string gameState, byte[] data, bool justDebug, string client_ver, Action<ServerResponseCodes> callback)
    {
        string url = BASE_URL + "ProcessCrashData";
        BinaryWriter requestStream = new BinaryWriter(new MemoryStream());
        // Field order: deviceName, deviceModel, devUdid, fullLog, crashCallStack, gameState, data,
        // justDebug, client_ver. Each field is a 4-byte length followed by its bytes.
        byte[] serialized = Spark.Serialize(deviceName, true);
        requestStream.Write(serialized.Length);
        requestStream.Write(serialized);
        serialized = Spark.Serialize(deviceModel, true);
        requestStream.Write(serialized.Length);
        requestStream.Write(serialized);
        serialized = Spark.Serialize(devUdid, true);
        requestStream.Write(serialized.Length);
        requestStream.Write(serialized);
        serialized = Spark.Serialize(fullLog, true);
        requestStream.Write(serialized.Length);
        requestStream.Write(serialized);
        serialized = Spark.Serialize(crashCallStack, true);
        requestStream.Write(serialized.Length);
        requestStream.Write(serialized);
        serialized = Spark.Serialize(gameState, true);
        requestStream.Write(serialized.Length);
        requestStream.Write(serialized);
        // The raw byte array is serialized like the other arguments rather than written directly,
        // so its prefix is the serialized length.
        serialized = Spark.Serialize(data, true);
        requestStream.Write(serialized.Length);
        requestStream.Write(serialized);
        serialized = Spark.Serialize(justDebug, true);
        requestStream.Write(serialized.Length);
        requestStream.Write(serialized);
        serialized = Spark.Serialize(client_ver, true);
        requestStream.Write(serialized.Length);
        requestStream.Write(serialized);
        // The caller's callback is handed straight to CreateAsyncRequest, so it receives only the
        // status, with no null check or deserialization here. The final flag is false.
        _remoteWebService.CreateAsyncRequest(url, requestStream, callback, false);
    }
}
