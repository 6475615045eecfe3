/*
 * Queues binary POST requests to the game server, sends them one at a time from a coroutine, and
 * maps each response to a ServerResponseCodes status. Callers build the body with a BinaryWriter
 * over a MemoryStream; CreateAsyncRequest appends the session id, player id, a version string and
 * the platform, then queues the request. ServiceWebRequests must run as a coroutine. For each
 * request it sends, waits, switches to a backup server or port when required, raises events for
 * session, maintenance, ban and version states, tracks online status, verifies the response hash,
 * and then calls the request's callback and the optional failure callback. DropAllPendingRequests
 * cancels every request created before it is called, by comparing request ids.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using PWD;

public class RemoteWebService
{
    public delegate void BannedHandler(byte[] response);
    public delegate void InvalidSessionHandler();
    public delegate void SessionRestoreHandler();
    public delegate void LowerVersionHandler();
    public delegate void MaintenanceModeHandler(byte[] response, bool gotHttp403);
    public delegate void VersionMismatchHandler();
    public delegate void MaintenanceTimeHandler(int nextMaintSeconds);

    public class EtherClass
    {
        public string Name { get; set; }
        public int id { get; set; }
    }

    private readonly RemoteWebServerConfig _remoteWebServerConfig;
    public RemoteWebServerConfig Config{ get { return _remoteWebServerConfig; } }

    private readonly Integrity _integrity;
    public Integrity Integrity { get { return _integrity; } }

    public string SessionId { get; set; }
    public uint PlayerId { get; set; }
    public bool Testing { get; set; }

    public event SessionRestoreHandler OnSessionRestore;
    public event InvalidSessionHandler OnSessionInvalid;
    public event MaintenanceModeHandler OnMaintenanceMode;
    public event BannedHandler OnBanned;
    public event VersionMismatchHandler OnVersionMismatch;
    public event LowerVersionHandler OnLowerVersion;
    public event MaintenanceTimeHandler OnMaintenanceTime;

    private int _platformType;
    private string _platformTypeString;

    private readonly Queue<WebRequestPair> _requestsQueue = new Queue<WebRequestPair>();

    /// <summary>
    /// Receives the player id, url and final status for each request that ends with a status other
    /// than OK or ExpiredSessionId.
    /// </summary>
    private readonly Action<uint, string, SharedConsts.ServerResponseCodes> _requestFailCallback;

    private const int MAX_PING_FAIL_STREAK = 5;

    /// <summary>
    /// Counts HostUnreachable results, capped at 5. The count is reset only when a reachable
    /// response arrives while it stands at 5, so smaller counts carry over across successful
    /// requests.
    /// </summary>
    private int m_ping_fail_counter = 0;

    // Maintenance info
    private readonly int[] _maintenanceTimePeriod = new int[] {1800, 60, 0};
    /// <summary>
    /// Position in _maintenanceTimePeriod, the threshold that the next x-MT value must drop below
    /// before OnMaintenanceTime fires; see CheckMaintenanceTime.
    /// </summary>
    private int _maintenanceTimeIndex = 0;

    private class WebRequestPair
    {
        public string url;
        public Action<SharedConsts.ServerResponseCodes> voidCallback;
        public Action<byte[], SharedConsts.ServerResponseCodes> dataCallback;
        public Type returnType;
        public byte[] body;
        public int length;
        public long paramLength;
        public bool ignoreSession;

        public int requestId; // Waiting requests removed from the queue (in RemoteWebService) if its id is less than a requestId value assigned to the method DropAllPendingRequests
        public static int CurRequestId = 0; // Current request id seed
        public static int IgnoreRequestsBefore = 0; // Ignore all requests which ids less than the value at next DropAllPendingRequests() call (used to filter requests which are already discarded)

        /// <summary>
        /// Ids come from a static counter shared by all instances, so they increase in creation
        /// order across the whole process.
        /// </summary>
        public WebRequestPair()
        {
            requestId = CurRequestId;
            CurRequestId++;
        }

        /// <summary>
        /// A cancelled request still gets exactly one callback, with NoData and a null payload.
        /// </summary>
        public void OnCancelRequest()
        {
            if(voidCallback != null)
                voidCallback(SharedConsts.ServerResponseCodes.NoData);
            if(dataCallback != null)
                dataCallback(null, SharedConsts.ServerResponseCodes.NoData);
        }
    }

    /// <summary>
    /// The failure callback is optional; without it, failed requests are reported only through
    /// their own callbacks and events.
    /// </summary>
    public RemoteWebService(int platformType, Action<uint, string, SharedConsts.ServerResponseCodes> callback=null)
    {
        _platformType = platformType;
        _platformTypeString = platformType.ToString();

        _requestFailCallback = callback;
        _integrity = new Integrity();
        PlayerId = 0;
        SessionId = string.Empty;
        IsOnline = false;
        Log.Info(LogChannels.Web, "Web service caller started...");

        _remoteWebServerConfig = new RemoteWebServerConfig();
    }

    public static byte[] GetSessionKey()
    {
        return new byte[] {1, 2, 3};
    }

    public void RenewServerAddress()
    {
        Log.Warning(LogChannels.Web, "RenewServerAddress()");
    }

    public bool IsOnline { get; private set; }
    /// <summary>
    /// The callback receives only the final status. With ignoreSession set, the body carries an
    /// empty session id and player id 0, and the x-DI header is sent empty.
    /// </summary>
    public void CreateAsyncRequest(string url, System.IO.BinaryWriter bw, Action<SharedConsts.ServerResponseCodes> callback, bool ignoreSession = false)
    {
        var wr = new WebRequestPair
        {
            url = AddUrlParams(url),
            voidCallback = callback,
            dataCallback = null,
            ignoreSession = ignoreSession
        };
        CreateAsyncRequest(wr, bw);
    }

    /// <summary>
    /// The callback receives the response bytes only when the final status is OK, and null
    /// otherwise.
    /// </summary>
    public void CreateAsyncRequest(string url, System.IO.BinaryWriter bw, Action<byte[], SharedConsts.ServerResponseCodes> callback, bool ignoreSession = false)
    {
        var wr = new WebRequestPair
        {
            url = AddUrlParams(url),
            voidCallback = null,
            dataCallback = callback,
            ignoreSession = ignoreSession
        };
        CreateAsyncRequest(wr, bw);
    }

    private string AddUrlParams(string url)
    {
        // For example, url "/login" with platform 2 becomes "/login?p=2".
        string urlfull = string.Format("{0}?p={1}", url, _platformTypeString);
        return urlfull;
    }

    private void CreateAsyncRequest(WebRequestPair wr, BinaryWriter bw)
    {
        // Stores the caller's payload size before the trailing fields are appended; it is sent as
        // the x-DL header and marks where the payload ends.
        wr.paramLength = bw.BaseStream.Length;

        bw.Write(wr.ignoreSession ? string.Empty : SessionId);
        // The literal 0 converts to uint, so both branches write a 4-byte unsigned value.
        bw.Write(wr.ignoreSession ? 0 : PlayerId);
        bw.Write("1.196");
        bw.Write(_platformType);

        // The cast requires the writer to wrap a MemoryStream, or it throws InvalidCastException.
        // GetBuffer returns the stream's internal array, which can be longer than the data
        // written, so length holds the count of valid bytes.
        MemoryStream postStream = (MemoryStream) bw.BaseStream;
        wr.body = postStream.GetBuffer();
        wr.length = (int)postStream.Length;

        _requestsQueue.Enqueue(wr);
    }

    public bool ConvertMaintenanceInfo(byte[] input, out byte[] output)
    {
        output = null;
        return false;
    }

    public static void DropAllPendingRequests()
    {
        WebRequestPair.IgnoreRequestsBefore = WebRequestPair.CurRequestId;
        Log.Warning(LogChannels.Web, "DropAllPendingRequests: ignoring all requests before " + WebRequestPair.CurRequestId);
    }

    /// <summary>
    /// Loops forever. It drains the whole queue, waiting across frames for each response in turn,
    /// so requests never overlap, and then yields one frame before checking the queue again.
    /// </summary>
    public IEnumerator ServiceWebRequests()
    {
        while (true)
        {
            while (_requestsQueue.Count > 0)
            {
                var curRequest = _requestsQueue.Dequeue();

                // Requests created before the last DropAllPendingRequests call are cancelled
                // without being sent.
                if (curRequest.requestId < WebRequestPair.IgnoreRequestsBefore)
                {
                    Log.Warning(LogChannels.Web, "Request: {0} id: {1} ignored", curRequest.url, curRequest.requestId);
                    curRequest.OnCancelRequest();
                    continue;
                }

                Log.Info(LogChannels.Web, "Request: " + curRequest.url);
                var newRequest = new Midworld.UnityWebRequest(curRequest.url);
                newRequest.body = curRequest.body;
                newRequest.length = curRequest.length;
                newRequest.headers["x-TV"] = "1";
                newRequest.headers["x-DL"] = curRequest.paramLength.ToString();
                if (!curRequest.ignoreSession)
                {
                    // The hash covers only the valid bytes of the body, not the unused tail of the
                    // buffer.
                    newRequest.headers["x-DI"] = Convert.ToBase64String(_integrity.SessionHash.calculateHash(curRequest.body, curRequest.length));
                }
                else
                {
                    newRequest.headers["x-DI"] = string.Empty;
                }

                var response = new Midworld.UnityWebResponse(newRequest);
                while (!response.isDone)
                {
                    yield return null;
                }

                // Catches a DropAllPendingRequests call made while this response was pending; the
                // response is discarded and the callback receives NoData.
                if (curRequest.requestId < WebRequestPair.IgnoreRequestsBefore)
                {
                    Log.Warning(LogChannels.Web, "Request: {0} id: {1} ignored after getting response", curRequest.url, curRequest.requestId);
                    curRequest.OnCancelRequest();
                    continue;
                }

                // Both values start as HostUnreachable. A failed HTTP response other than 403 or
                // the timeout code keeps that status, and so does a 200 response without an x-SRC
                // header.
                SharedConsts.ServerResponseCodes responseCode = SharedConsts.ServerResponseCodes.HostUnreachable;
                SharedConsts.ServerResponseCodes status = SharedConsts.ServerResponseCodes.HostUnreachable;
                byte[] responseBytes = response.bytes;

                if (response.error != null || response.statusCode != (int)System.Net.HttpStatusCode.OK)
                {
                    Log.Warning(LogChannels.Web, curRequest.url + " : " + response.error + " code:" + response.statusCode);
                    if (response.statusCode == (int)System.Net.HttpStatusCode.Forbidden)
                    {
                        status = SharedConsts.ServerResponseCodes.MaintanenceMode;
                    }
                    else if (response.statusCode == 10060)
                    {
                        status = SharedConsts.ServerResponseCodes.Timeout;
                    }
                }
                else
                {
                    if ((response.headers != null) && (response.headers["x-SRC"] != null))
                    {
                        // A non-numeric x-SRC value makes int.Parse throw here, outside any try
                        // block.
                        responseCode = (SharedConsts.ServerResponseCodes)int.Parse(response.headers["x-SRC"].ToString());
                    }

                    status = responseCode;
                }

                Log.Info(LogChannels.Web, "Request: " + curRequest.url + " got response: " + status);

                // With a backup server available, BaseUrl is switched and the status stays
                // LowerVersion, so OnLowerVersion fires below. Without one, the status becomes
                // VersionMismatch. The request is not resent in either case.
                if (status == SharedConsts.ServerResponseCodes.LowerVersion)
                {
                    string addrToSwitch;
                    if (ServerSwitch.TrySwitchToBackupServer(out addrToSwitch))
                    {
                        Log.Warning(LogChannels.Web, "Got lower version response (server version: {2}), changing server address from {0} to {1}", _remoteWebServerConfig.BaseUrl, addrToSwitch, response.headers["x-SV"].ToString());
                        _remoteWebServerConfig.BaseUrl = addrToSwitch;
                    }
                    else
                    {
                        Log.Warning(LogChannels.Web, "Got lower version response (server version: {0}), but don't have any backup address", response.headers["x-SV"].ToString());

                        status = SharedConsts.ServerResponseCodes.VersionMismatch;
                    }
                }
                else if (status == SharedConsts.ServerResponseCodes.Timeout)
                {
                    string addrToSwitch;
                    if (ServerSwitch.TrySwitchToBackupPort(out addrToSwitch))
                    {
                        Log.Warning(LogChannels.Web, "Got request timeout, changing server address from {0} to {1}", _remoteWebServerConfig.BaseUrl, addrToSwitch);
                        _remoteWebServerConfig.BaseUrl = addrToSwitch;
                    }
                    else
                    {
                        Log.Warning(LogChannels.Web, "Got request timeout, but don't have any backup port");
                    }

                    // A timeout always ends as HostUnreachable, whether or not a backup port was
                    // found, so it counts as a lost connection below.
                    status = SharedConsts.ServerResponseCodes.HostUnreachable;
                }

                switch (status)
                {
                    // Reached only when the server returns this code in x-SRC; the client's own
                    // response hash check runs after this switch.
                    case SharedConsts.ServerResponseCodes.DataCorruption:
                    Log.Error(LogChannels.Web, "Data corruption on client side happend during this request {0}.",
                        curRequest.url);
                    break;
                    case SharedConsts.ServerResponseCodes.NoData:
                        {
                            break;
                        }
                    case SharedConsts.ServerResponseCodes.VersionMismatch:
                    {
                        if (OnVersionMismatch != null)
                        {
                            OnVersionMismatch();
                        }
                        break;
                    }
                    case SharedConsts.ServerResponseCodes.LowerVersion:
                    {
                        if (OnLowerVersion != null)
                        {
                            OnLowerVersion();
                        }
                        break;
                    }
                    case SharedConsts.ServerResponseCodes.ValidationError:
                    {
                        break;
                    }
                    case SharedConsts.ServerResponseCodes.MaintanenceMode:
                    {
                        if (OnMaintenanceMode != null)
                        {
                            // gotHttp403 is true when the status came from an HTTP 403, and false
                            // when the server reported maintenance through x-SRC.
                            OnMaintenanceMode(response.bytes, response.statusCode == (int)System.Net.HttpStatusCode.Forbidden);
                        }
                        break;
                    }
                    case SharedConsts.ServerResponseCodes.InvalidSessionId:
                    {
                        Log.Warning(LogChannels.Web, "Invalid session id - probably login from other device, ordinal={0}", response.headers["x-DO"].ToString());
                        if (OnSessionInvalid != null)
                        {
                            OnSessionInvalid();
                        }
                        break;
                    }
                    case SharedConsts.ServerResponseCodes.ExpiredSessionId:
                    {
                        if (OnSessionRestore != null)
                        {
                            OnSessionRestore();
                        }
                        break;
                    }
                    case SharedConsts.ServerResponseCodes.SessionCaptured:
                    {
                        break;
                    }
                    case SharedConsts.ServerResponseCodes.ValidationFailed:
                    {
                        break;
                    }
                    case SharedConsts.ServerResponseCodes.Banned:
                    {
                        if (OnBanned != null)
                        {
                            OnBanned(responseBytes);
                        }
                        break;
                    }
                    case SharedConsts.ServerResponseCodes.HostUnreachable:
                    {
                        // The counter stops at MAX_PING_FAIL_STREAK, so the equality check below
                        // can match.
                        if(m_ping_fail_counter < MAX_PING_FAIL_STREAK)
                        {
                            m_ping_fail_counter++;
                        }

                        if (IsOnline)
                        {
                            IsOnline = false;
                            Log.Info(LogChannels.Web, "Connection lost");
                        }
                        break;
                    }
                }

                // Any status other than HostUnreachable counts as reaching the host, including
                // error codes the server reported.
                if (status != SharedConsts.ServerResponseCodes.HostUnreachable)
                {
                    if (m_ping_fail_counter == MAX_PING_FAIL_STREAK)
                    {
                        RenewServerAddress();
                        m_ping_fail_counter = 0;
                    }

                    if (IsOnline == false)
                    {
                        IsOnline = true;
                        Log.Info(LogChannels.Web, "Connection success");
                    }
                }

                if (status == SharedConsts.ServerResponseCodes.OK)
                {
                    // The maintenance countdown header is read only on OK responses.
                    CheckMaintenanceTime(response.headers);
                }

                if (curRequest.voidCallback != null || curRequest.dataCallback != null)
                {
                    try
                    {
                        if (curRequest.dataCallback != null)
                        {
                            // For session requests with a data callback, the base64 x-DI response
                            // header must match the hash of the response body. A mismatch turns
                            // the status into DataCorruption, so the callback gets null and the
                            // failure callback later receives DataCorruption.
                            if (status == SharedConsts.ServerResponseCodes.OK && !curRequest.ignoreSession)
                            {
                                // NTU-2096
                                var ordinalFromServer = Convert.FromBase64String(response.headers["x-DI"].ToString());
                                var hashOnClient = Integrity.SessionHash.calculateHash(response.bytes);
                                if (!Integrity.cmpHash(ordinalFromServer, hashOnClient))
                                {
                                    status = SharedConsts.ServerResponseCodes.DataCorruption;
                                    Log.Error(LogChannels.Web, "Data corruption on server side happend during this request " + curRequest.url);
                                    Log.Error(LogChannels.Web, "Hash from server: " + response.headers["x-DI"].ToString() + "\nHash on client: " + Convert.ToBase64String(hashOnClient));
                                }
                            }

                            // Any status other than OK, including DataCorruption from the hash
                            // check, passes a null payload.
                            byte[] result = status == SharedConsts.ServerResponseCodes.OK ? responseBytes : null;
                            curRequest.dataCallback(result, status);
                        }
                        else
                        {
                            curRequest.voidCallback(status);
                        }
                    }
                    catch(Exception ex)
                    {
                        // Exceptions from header decoding or from the callback are logged and
                        // swallowed, so the coroutine keeps serving the queue.
                        Log.Error(LogChannels.Web, "Exception : {0}", ex);
                        Log.Error(LogChannels.Web, "Remote WebCall Crash: {0}, response: {1} ", curRequest.url, response.text);
                    }
                }

                // ExpiredSessionId, already handled through OnSessionRestore, never reaches the
                // failure callback.
                if (status != SharedConsts.ServerResponseCodes.OK && status != SharedConsts.ServerResponseCodes.ExpiredSessionId && _requestFailCallback != null)
                {
                    _requestFailCallback(PlayerId, curRequest.url, status);
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Tracing x-MT values: 2000 is not below 1800, so nothing happens. 1500 fires the event and
    /// moves to the 60 threshold. 1500 again is ignored. 45 fires and moves to the 0 threshold,
    /// after which only negative values fire, on every response. An OK response without x-MT resets
    /// the index to 0, while null headers or an unparsable value change nothing.
    /// </summary>
    private void CheckMaintenanceTime(Hashtable responseHeaders)
    {
        if (responseHeaders != null)
        {
            if (responseHeaders.ContainsKey("x-MT"))
            {
                int maintenanceTimeSec;
                if (int.TryParse(responseHeaders["x-MT"].ToString(), out maintenanceTimeSec))
                {
                    if (maintenanceTimeSec < _maintenanceTimePeriod[_maintenanceTimeIndex])
                    {
                        if (OnMaintenanceTime != null)
                        {
                            OnMaintenanceTime(maintenanceTimeSec);
                        }

                        if (_maintenanceTimeIndex < _maintenanceTimePeriod.Length - 1)
                        {
                            _maintenanceTimeIndex++;
                        }
                    }
                }
            }
            else
            {
                _maintenanceTimeIndex = 0;
            }
        }
    }

    public class MaintanenceInfo
    {
        public DateTime EtaUtc;
    }
}
