/// <summary>
/// Gathers compile-time constants for the client-server exchange: header names, version strings, a
/// sentinel client id and response codes.
/// </summary>
public class SharedConsts
{
	public const string HEADER_SERVER_RESPONSE = "x-SRC";
	public const string HEADER_DATA_INTEGRITY = "x-DI";
	public const string HEADER_DATA_LENGTH = "x-DL";
	public const string HEADER_SERVER_VERSION = "x-SV";
	public const string HEADER_MAINTENANCE_TIME = "x-MT";
	public const string HEADER_DEVICE_ORDINAL = "x-DO";
	public const string HEADER_TRANSPORT_VERSION = "x-TV";
	public const string EMPTY_VERSION = "emptyversion";
	/// <summary>
	/// uint.MaxValue marks an absent client id, so real ids must stay below it.
	/// </summary>
	public const uint INVALID_CLIENT_ID = uint.MaxValue;
	public const string PROTOCOL_VERSION = "1.196";
	public const string TRANSPORT_VERSION = "1";
	public const int CARD_COLLECTION_VERSION = 6;

	/// <summary>
	/// Members take implicit values by position, HostUnreachable 0, OK 1, up to Timeout 20, so
	/// reordering changes every number.
	/// </summary>
	public enum ServerResponseCodes
	{
		HostUnreachable,
		OK,
		InternalError,
		BadPrefix,
		SocialError,
		InvalidSessionId,
		ExpiredSessionId,
		UnknownClientId,
		UsedSocial,
		LogicError,
		WrongChallangeResponse,
		DataCorruption,
		NoData,
		VersionMismatch,
		LowerVersion,
		ValidationError,
		MaintanenceMode,
		SessionCaptured,
		ValidationFailed,
		Banned,
		Timeout
	}
}
