/*
 * Client-side wrappers for the ProfileService endpoints. Each public method builds the endpoint
 * URL from BASE_URL, writes its arguments into a fresh in-memory BinaryWriter as length-prefixed
 * Spark-serialized blocks, and hands the URL, writer and a response handler to the shared
 * RemoteWebService. Most handlers decode the returned bytes with Spark.Deserialize into the
 * method's result type and pass that, with the status code, to the caller's callback. SendLog and
 * ResetProfile pass their status-only callback through unchanged. The class holds no state of its
 * own beyond the injected service.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SharedTypes;
using static SharedConsts;

public class ProfileServiceProxy
{
    #region REMOTE SERVER

	/// <summary>
	/// Shared transport that sends every request and supplies Config.BaseUrl; it is assigned only
	/// in the constructor.
	/// </summary>
	private RemoteWebService _remoteWebService;
    #endregion // REMOTE SERVER

    #region CTOR

	/// <summary>
	/// The service is stored without a null check, so a null here only surfaces later, when
	/// BASE_URL dereferences it on the first call.
	/// </summary>
	public ProfileServiceProxy(RemoteWebService remoteWebService)
    {
        _remoteWebService = remoteWebService;
    }
    #endregion // CTOR

    #region PROPERTIES

    /// <summary>
    /// Rebuilt on every read from Config.BaseUrl, so a changed base URL takes effect on the next
    /// call. BaseUrl must already end with a separator because the service name is appended
    /// directly; for example, a BaseUrl of "api/" makes GetRank target
    /// "api/ProfileService/GetRank".
    /// </summary>
    private string BASE_URL
    {
        get { return _remoteWebService.Config.BaseUrl + "ProfileService/"; }
    }
    #endregion // PROPERTIES

    #region METHODS



	/// <summary>
	/// Takes no arguments, so the writer stays empty and the request body carries no fields.
	/// </summary>
	public void GetServerData(Action<ServerData, ServerResponseCodes> callback)
    {
       string actionUrl = BASE_URL + "GetServerData";

        BinaryWriter binaryWriter = new BinaryWriter(new MemoryStream());

        // The handler runs when the request completes; with a null callback the response is
        // dropped without being deserialized.
        _remoteWebService.CreateAsyncRequest(actionUrl, binaryWriter, delegate(byte[] bytes, ServerResponseCodes status)
        {
            if (callback != null)
            {
                ServerData returnedData = null;
                // A null body leaves returnedData null, so the caller still gets the status code
                // and must check it before using the data; a non-null but empty array is still
                // passed to Deserialize.
                if (bytes != null)
                {
                    returnedData = Spark.Deserialize<ServerData>(bytes);
                }
                callback(returnedData, status);
            }
        }, false);
    }

	/// <summary>
	/// Same empty-body, decode-or-null pattern as GetServerData, returning a
	/// PWD.FetchMessagesResult.
	/// </summary>
	public void FetchMessages(Action<PWD.FetchMessagesResult, ServerResponseCodes> callback)
    {
       string actionUrl = BASE_URL + "FetchMessages";

        BinaryWriter binaryWriter = new BinaryWriter(new MemoryStream());

        _remoteWebService.CreateAsyncRequest(actionUrl, binaryWriter, delegate(byte[] bytes, ServerResponseCodes status)
        {
            if (callback != null)
            {
                PWD.FetchMessagesResult returnedData = null;
                if (bytes != null)
                {
                    returnedData = Spark.Deserialize<PWD.FetchMessagesResult>(bytes);
                }
                callback(returnedData, status);
            }
        }, false);
    }

	/// <summary>
	/// Empty body; the PWD.FetchPvpDataResult stays null when no reply body arrives.
	/// </summary>
	public void FetchPvpData(Action<PWD.FetchPvpDataResult, ServerResponseCodes> callback)
    {
       string actionUrl = BASE_URL + "FetchPvpData";

        BinaryWriter binaryWriter = new BinaryWriter(new MemoryStream());

        _remoteWebService.CreateAsyncRequest(actionUrl, binaryWriter, delegate(byte[] bytes, ServerResponseCodes status)
        {
            if (callback != null)
            {
                PWD.FetchPvpDataResult returnedData = null;
                if (bytes != null)
                {
                    returnedData = Spark.Deserialize<PWD.FetchPvpDataResult>(bytes);
                }
                callback(returnedData, status);
            }
        }, false);
    }

	public void GetActualPlayerInfo(uint playerId, Action<PWD.PlayerInfoUpdate, ServerResponseCodes> callback)
    {
       string actionUrl = BASE_URL + "GetActualPlayerInfo";

        BinaryWriter binaryWriter = new BinaryWriter(new MemoryStream());
        // Each argument is framed as a 4-byte little-endian Int32 length from
        // BinaryWriter.Write(int), followed by the Spark bytes, which lets fields be split without
        // knowing their encoded sizes in advance.
        byte[] playerId_bytes = Spark.Serialize(playerId, true);
        binaryWriter.Write(playerId_bytes.Length);
        binaryWriter.Write(playerId_bytes);

        _remoteWebService.CreateAsyncRequest(actionUrl, binaryWriter, delegate(byte[] bytes, ServerResponseCodes status)
        {
            if (callback != null)
            {
                PWD.PlayerInfoUpdate returnedData = null;
                if (bytes != null)
                {
                    returnedData = Spark.Deserialize<PWD.PlayerInfoUpdate>(bytes);
                }
                callback(returnedData, status);
            }
        }, false);
    }

	/// <summary>
	/// Sends the log text as a single length-prefixed field. The status-only callback is handed to
	/// CreateAsyncRequest as is, so nothing is deserialized and no null check on the callback
	/// happens here.
	/// </summary>
	public void SendLog(string log, Action<ServerResponseCodes> callback)
    {
       string actionUrl = BASE_URL + "SendLog";

        BinaryWriter binaryWriter = new BinaryWriter(new MemoryStream());
        byte[] log_bytes = Spark.Serialize(log, true);
        binaryWriter.Write(log_bytes.Length);
        binaryWriter.Write(log_bytes);

        _remoteWebService.CreateAsyncRequest(actionUrl, binaryWriter, callback, false);
    }

	/// <summary>
	/// The whole report goes out as one Spark-serialized block under a single length prefix.
	/// </summary>
	public void SessionEnd(PWD.SessionEndReport report, Action<PWD.SessionEndServerResult, ServerResponseCodes> callback)
    {
       string actionUrl = BASE_URL + "SessionEnd";

        BinaryWriter binaryWriter = new BinaryWriter(new MemoryStream());
        byte[] report_bytes = Spark.Serialize(report, true);
        binaryWriter.Write(report_bytes.Length);
        binaryWriter.Write(report_bytes);

        _remoteWebService.CreateAsyncRequest(actionUrl, binaryWriter, delegate(byte[] bytes, ServerResponseCodes status)
        {
            if (callback != null)
            {
                PWD.SessionEndServerResult returnedData = null;
                if (bytes != null)
                {
                    returnedData = Spark.Deserialize<PWD.SessionEndServerResult>(bytes);
                }
                callback(returnedData, status);
            }
        }, false);
    }

	public void UpdatePlayerProfile(byte[] binaryData, bool forceUpdate, Action<PWD.UpdatePlayerProfileResponse, ServerResponseCodes> callback)
    {
       string actionUrl = BASE_URL + "UpdatePlayerProfile";

        BinaryWriter binaryWriter = new BinaryWriter(new MemoryStream());
        // binaryData is already a byte array, but it is passed through Spark.Serialize like any
        // other argument rather than written raw. The framed block is therefore whatever Spark
        // produces for a byte array.
        byte[] binaryData_bytes = Spark.Serialize(binaryData, true);
        binaryWriter.Write(binaryData_bytes.Length);
        binaryWriter.Write(binaryData_bytes);
        // forceUpdate follows the profile data. The blocks are written in parameter order, so
        // swapping these statements would change the body layout.
        byte[] forceUpdate_bytes = Spark.Serialize(forceUpdate, true);
        binaryWriter.Write(forceUpdate_bytes.Length);
        binaryWriter.Write(forceUpdate_bytes);

        _remoteWebService.CreateAsyncRequest(actionUrl, binaryWriter, delegate(byte[] bytes, ServerResponseCodes status)
        {
            if (callback != null)
            {
                PWD.UpdatePlayerProfileResponse returnedData = null;
                if (bytes != null)
                {
                    returnedData = Spark.Deserialize<PWD.UpdatePlayerProfileResponse>(bytes);
                }
                callback(returnedData, status);
            }
        }, false);
    }

	/// <summary>
	/// Status-only endpoint with an empty body; like SendLog, the callback is passed through
	/// without a decoding wrapper.
	/// </summary>
	public void ResetProfile(Action<ServerResponseCodes> callback)
    {
       string actionUrl = BASE_URL + "ResetProfile";

        BinaryWriter binaryWriter = new BinaryWriter(new MemoryStream());

        _remoteWebService.CreateAsyncRequest(actionUrl, binaryWriter, callback, false);
    }

	public void GetUTCTime(Action<DateTime, ServerResponseCodes> callback)
    {
       string actionUrl = BASE_URL + "GetUTCTime";

        BinaryWriter binaryWriter = new BinaryWriter(new MemoryStream());

        _remoteWebService.CreateAsyncRequest(actionUrl, binaryWriter, delegate(byte[] bytes, ServerResponseCodes status)
        {
            if (callback != null)
            {
                // DateTime is a value type, so a missing body yields default(DateTime), which
                // equals DateTime.MinValue. The caller can tell that apart from a real reply only
                // by the status.
                DateTime returnedData = default(DateTime);
                if (bytes != null)
                {
                    returnedData = Spark.Deserialize<DateTime>(bytes);
                }
                callback(returnedData, status);
            }
        }, false);
    }

	/// <summary>
	/// Request and response are each a single Spark-serialized object; the request goes under one
	/// length prefix.
	/// </summary>
	public void PayloadTest(PWD.PayloadTestRequest req, Action<PWD.PayloadTestResponse, ServerResponseCodes> callback)
    {
       string actionUrl = BASE_URL + "PayloadTest";

        BinaryWriter binaryWriter = new BinaryWriter(new MemoryStream());
        byte[] req_bytes = Spark.Serialize(req, true);
        binaryWriter.Write(req_bytes.Length);
        binaryWriter.Write(req_bytes);

        _remoteWebService.CreateAsyncRequest(actionUrl, binaryWriter, delegate(byte[] bytes, ServerResponseCodes status)
        {
            if (callback != null)
            {
                PWD.PayloadTestResponse returnedData = null;
                if (bytes != null)
                {
                    returnedData = Spark.Deserialize<PWD.PayloadTestResponse>(bytes);
                }
                callback(returnedData, status);
            }
        }, false);
    }

	public void GetRank(bool global, Action<int, ServerResponseCodes> callback)
    {
       string actionUrl = BASE_URL + "GetRank";

        BinaryWriter binaryWriter = new BinaryWriter(new MemoryStream());
        byte[] global_bytes = Spark.Serialize(global, true);
        binaryWriter.Write(global_bytes.Length);
        binaryWriter.Write(global_bytes);

        _remoteWebService.CreateAsyncRequest(actionUrl, binaryWriter, delegate(byte[] bytes, ServerResponseCodes status)
        {
            if (callback != null)
            {
                // With no body the rank comes back as 0, which can be told apart from a real rank
                // of 0 only through the status.
                int returnedData = 0;
                if (bytes != null)
                {
                    returnedData = Spark.Deserialize<int>(bytes);
                }
                callback(returnedData, status);
            }
        }, false);
    }

	/// <summary>
	/// Decodes straight into a List&lt;SharedTypes.ScoreData&gt;. A missing body gives null rather
	/// than an empty list, so callers must handle both.
	/// </summary>
	public void GetFriendsScoreData(Action<List<SharedTypes.ScoreData>, ServerResponseCodes> callback)
    {
       string actionUrl = BASE_URL + "GetFriendsScoreData";

        BinaryWriter binaryWriter = new BinaryWriter(new MemoryStream());

        _remoteWebService.CreateAsyncRequest(actionUrl, binaryWriter, delegate(byte[] bytes, ServerResponseCodes status)
        {
            if (callback != null)
            {
                List<SharedTypes.ScoreData> returnedData = null;
                if (bytes != null)
                {
                    returnedData = Spark.Deserialize<List<SharedTypes.ScoreData>>(bytes);
                }
                callback(returnedData, status);
            }
        }, false);
    }

	/// <summary>
	/// Writes three fields in the order fromRank, toRank, global, as [4-byte length][fromRank
	/// bytes][4-byte length][toRank bytes][4-byte length][global bytes]. There is no check that
	/// fromRank is at most toRank; the values go out as given.
	/// </summary>
	public void GetPlayersScoreData(int fromRank, int toRank, bool global, Action<SharedTypes.ScoresDataResponse, ServerResponseCodes> callback)
    {
       string actionUrl = BASE_URL + "GetPlayersScoreData";

        BinaryWriter binaryWriter = new BinaryWriter(new MemoryStream());
        byte[] fromRank_bytes = Spark.Serialize(fromRank, true);
        binaryWriter.Write(fromRank_bytes.Length);
        binaryWriter.Write(fromRank_bytes);
        byte[] toRank_bytes = Spark.Serialize(toRank, true);
        binaryWriter.Write(toRank_bytes.Length);
        binaryWriter.Write(toRank_bytes);
        byte[] global_bytes = Spark.Serialize(global, true);
        binaryWriter.Write(global_bytes.Length);
        binaryWriter.Write(global_bytes);

        _remoteWebService.CreateAsyncRequest(actionUrl, binaryWriter, delegate(byte[] bytes, ServerResponseCodes status)
        {
            if (callback != null)
            {
                SharedTypes.ScoresDataResponse returnedData = null;
                if (bytes != null)
                {
                    returnedData = Spark.Deserialize<SharedTypes.ScoresDataResponse>(bytes);
                }
                callback(returnedData, status);
            }
        }, false);
    }

	/// <summary>
	/// Empty-body request; the PWD.SyncData stays null when no body arrives.
	/// </summary>
	public void GetSyncData(Action<PWD.SyncData, ServerResponseCodes> callback)
    {
       string actionUrl = BASE_URL + "GetSyncData";

        BinaryWriter binaryWriter = new BinaryWriter(new MemoryStream());

        _remoteWebService.CreateAsyncRequest(actionUrl, binaryWriter, delegate(byte[] bytes, ServerResponseCodes status)
        {
            if (callback != null)
            {
                PWD.SyncData returnedData = null;
                if (bytes != null)
                {
                    returnedData = Spark.Deserialize<PWD.SyncData>(bytes);
                }
                callback(returnedData, status);
            }
        }, false);
    }

	public void SyncDeviceToOtherDevice(uint otherDeviceOrdinal, Action<bool, ServerResponseCodes> callback)
    {
       string actionUrl = BASE_URL + "SyncDeviceToOtherDevice";

        BinaryWriter binaryWriter = new BinaryWriter(new MemoryStream());
        byte[] otherDeviceOrdinal_bytes = Spark.Serialize(otherDeviceOrdinal, true);
        binaryWriter.Write(otherDeviceOrdinal_bytes.Length);
        binaryWriter.Write(otherDeviceOrdinal_bytes);

        _remoteWebService.CreateAsyncRequest(actionUrl, binaryWriter, delegate(byte[] bytes, ServerResponseCodes status)
        {
            if (callback != null)
            {
                // false is both the fallback for a missing body and a possible real answer, so the
                // status must be checked to tell them apart.
                bool returnedData = false;
                if (bytes != null)
                {
                    returnedData = Spark.Deserialize<bool>(bytes);
                }
                callback(returnedData, status);
            }
        }, false);
    }

	/// <summary>
	/// Empty-body request that reuses the bool decoding of SyncDeviceToOtherDevice, with the same
	/// false fallback.
	/// </summary>
	public void RestoreOriginalDevicePlayer(Action<bool, ServerResponseCodes> callback)
    {
       string actionUrl = BASE_URL + "RestoreOriginalDevicePlayer";

        BinaryWriter binaryWriter = new BinaryWriter(new MemoryStream());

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

	/// <summary>
	/// pointName is framed before binaryData, which is Spark-serialized again like in
	/// UpdatePlayerProfile. The reply is a single string, left null when no body arrives.
	/// </summary>
	public void FriendHelp(string pointName, byte[] binaryData, Action<string, ServerResponseCodes> callback)
    {
       string actionUrl = BASE_URL + "FriendHelp";

        BinaryWriter binaryWriter = new BinaryWriter(new MemoryStream());
        byte[] pointName_bytes = Spark.Serialize(pointName, true);
        binaryWriter.Write(pointName_bytes.Length);
        binaryWriter.Write(pointName_bytes);
        byte[] binaryData_bytes = Spark.Serialize(binaryData, true);
        binaryWriter.Write(binaryData_bytes.Length);
        binaryWriter.Write(binaryData_bytes);

        _remoteWebService.CreateAsyncRequest(actionUrl, binaryWriter, delegate(byte[] bytes, ServerResponseCodes status)
        {
            if (callback != null)
            {
                string returnedData = null;
                if (bytes != null)
                {
                    returnedData = Spark.Deserialize<string>(bytes);
                }
                callback(returnedData, status);
            }
        }, false);
    }

	/// <summary>
	/// Sends friendHelpId as the only field and decodes a PWD.FetchFriendHelpResult, which is null
	/// on a missing body.
	/// </summary>
	public void FetchFriendHelpData(string friendHelpId, Action<PWD.FetchFriendHelpResult, ServerResponseCodes> callback)
    {
       string actionUrl = BASE_URL + "FetchFriendHelpData";

        BinaryWriter binaryWriter = new BinaryWriter(new MemoryStream());
        byte[] friendHelpId_bytes = Spark.Serialize(friendHelpId, true);
        binaryWriter.Write(friendHelpId_bytes.Length);
        binaryWriter.Write(friendHelpId_bytes);

        _remoteWebService.CreateAsyncRequest(actionUrl, binaryWriter, delegate(byte[] bytes, ServerResponseCodes status)
        {
            if (callback != null)
            {
                PWD.FetchFriendHelpResult returnedData = null;
                if (bytes != null)
                {
                    returnedData = Spark.Deserialize<PWD.FetchFriendHelpResult>(bytes);
                }
                callback(returnedData, status);
            }
        }, false);
    }
    #endregion // METHODS

}
