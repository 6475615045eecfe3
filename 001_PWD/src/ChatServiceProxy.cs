/*
 * Sends chat requests to the ChatService endpoints through the shared RemoteWebService and returns
 * typed results asynchronously. Every method builds the URL from the config base URL at call time.
 * It writes each argument as a 4-byte length followed by its Spark-serialized bytes, in a fixed
 * order. The reply bytes are then deserialized into a result object for the callback. SendText and
 * SendAnnounce both yield a ChatSendRequestResult, while Get yields a ChatGetRequestResult.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using static SharedConsts;
using SharedTypes;
using PWD;

public class ChatServiceProxy
{
	private RemoteWebService _remoteWebService;

	public ChatServiceProxy(RemoteWebService remoteWebService)
    {
    	_remoteWebService = remoteWebService;
    }

    private string BASE_URL
    {
        get
        {
            // Computed per call from the config, so each request uses the base URL current at that
            // moment.
            return _remoteWebService.Config.BaseUrl + "ChatService/";
        }
    }

    public void SendText(string channel, string name, string message, Action<ChatSendRequestResult, ServerResponseCodes> callback)
    {
        string url = BASE_URL + "SendText";
        BinaryWriter requestStream = new BinaryWriter(new MemoryStream());
        // Body layout is channel, name, message, each preceded by its serialized length. The field
        // order is the wire format.
        byte[] serialized = Spark.Serialize(channel, true);
        requestStream.Write(serialized.Length);
        requestStream.Write(serialized);
        serialized = Spark.Serialize(name, true);
        requestStream.Write(serialized.Length);
        requestStream.Write(serialized);
        serialized = Spark.Serialize(message, true);
        requestStream.Write(serialized.Length);
        requestStream.Write(serialized);
        // All chat requests pass false as the final flag, unlike the auth requests.
        _remoteWebService.CreateAsyncRequest(url, requestStream, (bytes, status) =>
        {
            // Skips deserialization when nobody listens. A missing body gives a null result
            // alongside the status, so callers must check for null.
            if (callback == null) return;
            ChatSendRequestResult chatSendRequestResult = null;
            if (bytes != null)
                chatSendRequestResult = Spark.Deserialize<ChatSendRequestResult>(bytes);
            callback(chatSendRequestResult, status);
        }, false);
    }

    public void SendAnnounce(string channel, string name, string operation, string strParam, int intParam, Action<ChatSendRequestResult, ServerResponseCodes> callback)
    {
        string url = BASE_URL + "SendAnnounce";
        BinaryWriter requestStream = new BinaryWriter(new MemoryStream());
        // Five length-prefixed fields in this order: channel, name, operation, strParam, intParam.
        byte[] serialized = Spark.Serialize(channel, true);
        requestStream.Write(serialized.Length);
        requestStream.Write(serialized);
        serialized = Spark.Serialize(name, true);
        requestStream.Write(serialized.Length);
        requestStream.Write(serialized);
        serialized = Spark.Serialize(operation, true);
        requestStream.Write(serialized.Length);
        requestStream.Write(serialized);
        serialized = Spark.Serialize(strParam, true);
        requestStream.Write(serialized.Length);
        requestStream.Write(serialized);
        // The int argument goes through the same serialize-then-prefix path as the strings, so its
        // on-wire size is whatever Spark produces plus the 4-byte length.
        serialized = Spark.Serialize(intParam, true);
        requestStream.Write(serialized.Length);
        requestStream.Write(serialized);
        // Shares the result type and null handling with SendText.
        _remoteWebService.CreateAsyncRequest(url, requestStream, (bytes, status) =>
        {
            if (callback == null) return;
            ChatSendRequestResult chatSendRequestResult = null;
            if (bytes != null)
                chatSendRequestResult = Spark.Deserialize<ChatSendRequestResult>(bytes);
            callback(chatSendRequestResult, status);
        }, false);
    }

    public void Get(string channel, int lastMessageId, Action<ChatGetRequestResult, ServerResponseCodes> callback)
    {
        string url = BASE_URL + "Get";
        BinaryWriter requestStream = new BinaryWriter(new MemoryStream());
        // Two length-prefixed fields: channel first, then lastMessageId.
        byte[] serialized = Spark.Serialize(channel, true);
        requestStream.Write(serialized.Length);
        requestStream.Write(serialized);
        serialized = Spark.Serialize(lastMessageId, true);
        requestStream.Write(serialized.Length);
        requestStream.Write(serialized);
        _remoteWebService.CreateAsyncRequest(url, requestStream, (bytes, status) =>
        {
            if (callback == null) return;
            ChatGetRequestResult chatGetRequestResult = null;
            if (bytes != null)
                chatGetRequestResult = Spark.Deserialize<ChatGetRequestResult>(bytes);
            callback(chatGetRequestResult, status);
        }, false);
    }
}
