/*
 * Declares data types exchanged with the server and stored in MongoDB. PlayerKey's document id is
 * the uint client id, stored as Int32 with overflow allowed, so 3000000000 is stored as
 * -1294967296. The response and ServerData classes carry server addresses, session credentials and
 * configuration blocks, and each serialized member is tagged with a [Member] number. Constant
 * holders list social prefixes and platform codes. FacebookData and GameCenterData hold an id and
 * a name that start empty and can be reset.
 */
using System;
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using PWD;
using PWD2;
using SharedTypes;
using static Spark;

namespace SharedTypes {

	/// <summary>
	/// Key data
	/// </summary>
	[BsonIgnoreExtraElements]
	public class PlayerKey {
		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		/// <value>The client identifier.</value>
		[BsonId]
		[BsonRepresentation(MongoDB.Bson.BsonType.Int32, AllowOverflow = true)]
		
		[Member(1)]
		public uint clientId { get; set;}
		/// <summary>
		/// Gets or sets the key.
		/// </summary>
		/// <value>The key.</value>
		[BsonElement("key")]
		
		[Member(2)]
		public byte[] key { get; set;}
	}
	
	/// <summary>
	/// A plain URL and version pair with no [Member] tags or BSON attributes, unlike the types
	/// around it.
	/// </summary>
	public class BundleDownloadInfo
	{
		public string BundleUrl;
		public int BundleVersion;
	}

	public class RegistrationResponse {
		[Member(1)]
		public PlayerKey Key { get; set; }
		[Member(2)]
		public string WebServerAddrs {get;set;}
		[Member(3)]
		public string ChatServerAddrs {get;set;}
	}
	
	public class AuthResponse {
		[Member(1)]
		public byte[] Challange { get; set; }
		[Member(2)]
		public string WebServerAddrs {get;set;}
		[Member(3)]
		public string ChatServerAddrs {get;set;}

		[Member(4)]
		public ClientConfig ClientConfig {get;set;}
	}
	
	/// <summary>
	/// Uses public fields rather than properties. Its SessionId, SessionKey and DeviceOrdinal have
	/// the same types as SessionData's Id, Key and DeviceOrdinal.
	/// </summary>
	public class AuthResponse2 {
		[Member(1)]
		public uint PlayerId;
		[Member(2)]
		public byte[] SessionId;
		[Member(3)]
		public byte[] SessionKey;
		[Member(4)]
		public ClientConfig ClientConfig;
		[Member(5)]
		public uint DeviceOrdinal;
		[Member(6)]
		public DateTime MaintenenceEndUtc;
		[Member(7)]
		public string IpAddress;
	}

	/// <summary>
	/// Tags run from 1 to 13 in declaration order. HelpConfig, tag 13, has the type that
	/// ServerConfigManager.SetHelpConfig accepts.
	/// </summary>
	public class ServerData {
		[Member(1)]
		public int PvpRank;
		[Member(2)]
		public BattleConfig BattleConfig;
		[Member(3)]
		public OfferConfig OfferConfig;
		[Member(4)]
		public RandomShopConfig RandomShopConfig;
		[Member(5)]
		public LocaleRecord[] ExternalLocales;
		[Member(6)]
		public ContextOfferRecord[] OfferSettings;
		[Member(7)]
		public string LocationCode;
		[Member(8)]
		public VideoRewardConfig VideoRewardConfig;
		[Member(9)]
		public PvpConfig PvpConfig;
		[Member(10)]
		public List<TimeOfferRecord> TimeOfferRecords;
		[Member(11)]
		public ChatConfig ChatConfig;
		[Member(12)]
		public DailyRewardsConfig DailyRewardsConfig;
		[Member(13)]
		public HelpConfig HelpConfig;
	}

    //################################################################################
    //                                     SOCIAL ENTITIES
    //################################################################################

    #region SocialEntities

    public sealed class SocialType
    {
        public const string SOC_PREFIX_FACEBOOK = "fb";
        public const string SOC_PREFIX_GAMECENTER = "gc";
        public const string SOC_PREFIX_GOOGLE_PLAY = "gpgs";
        public const string SOC_PREFIX_GUEST = "guest";
        public const string SOC_PREFIX_INGAME = "ingame";
    }

    #endregion

    //################################################################################
    //                                     PLATFORM TYPE
    //################################################################################

    #region PlatformType

    public sealed class PlatformType
    {
        /// <summary>
        /// Integer codes in which UNDEFINED is 0, so an int field that is never assigned equals
        /// UNDEFINED.
        /// </summary>
        public const int UNDEFINED = 0;
        public const int ANDROID = 1;
        public const int IOS = 2;
        public const int STEAM_WINDOWS = 3;
        public const int STEAM_MAC = 4;
    }

    #endregion

    #region FacebookData

    /// <summary>
    /// BsonIgnoreExtraElements lets a stored document that has fields not declared here still
    /// deserialize; the extra fields are dropped.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class FacebookData
    {
        /// <summary>
        /// Starts as an empty string, so id reads "" on a fresh instance. The setter stores
        /// whatever it is given, including null.
        /// </summary>
        private string _id = string.Empty;
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        
        [Member(1)]
        public string id { get { return _id; } set { _id = value; } }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        private string _name = string.Empty;
        
        [Member(2)]
        public string name { get { return _name; } set { _name = value; } }

        /// <summary>
        /// Goes through the properties to put both fields back to the empty strings they start
        /// with.
        /// </summary>
        public void Reset ()
        {
            name = string.Empty;
            id = string.Empty;
        }
    }

    #endregion

    #region GameCenterData

    /// <summary>
    /// Game center owner name.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class GameCenterData
    {
        /// <summary>
        /// Same layout as FacebookData: empty-string defaults and a Reset that restores them.
        /// </summary>
        private string _id = string.Empty;
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [Member(1)]
        public string id { get { return _id; } set { _id = value; } }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        private string _name = string.Empty;

        [Member(2)]
        public string name { get { return _name; } set { _name = value; } }

        public void Reset ()
        {
            name = string.Empty;
            id = string.Empty;
        }
    }

    #endregion

}
