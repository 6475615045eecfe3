/*
 * Plain data types that carry account, score and purchase results. The Member attributes give each
 * serialized field a fixed number. The BsonIgnoreExtraElements classes can be read from MongoDB
 * documents that hold fields these classes lack, without failing. ValidatePurchaseResponse is
 * built through its two static factories rather than by setting fields directly.
 */
using MongoDB.Bson.Serialization.Attributes;
using static Spark;
using System;
using System.Collections.Generic;

namespace SharedTypes
{
    [BsonIgnoreExtraElements]
    public class GameServicesData
    {
        /// <summary>
        /// Both backing fields start as empty strings, so a new instance reads as empty rather than
        /// null. The setters still accept null.
        /// </summary>
        string _id = string.Empty;
        string _name = string.Empty;

        [Member(1)] public string id { 
            get { return _id; }
            set { _id = value; }
        }

        [Member(2)] public string name {
            get { return _name; }
            set { _name = value; }
        }

        public void Reset()
        {
            name = string.Empty;
            id = string.Empty;
        }
    }

    [BsonIgnoreExtraElements]
    public class DeviceGuestData
    {
        string _id = string.Empty;

        [Member(1)] public string id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Unlike id, name has no initializer, so it stays null until it is assigned or Reset runs.
        /// </summary>
        [Member(2)] public string name { get; set; }

        public void Reset()
        {
            name = string.Empty;
            id = string.Empty;
        }

    }

    public class InviteResult
    {
        public InviteResult(bool accepted, uint friendId)
        {
            Accepted = accepted;
            FriendId = friendId;
        }

        public bool Accepted { get; private set; }
        public uint FriendId { get; private set; }
    }

    [BsonIgnoreExtraElements]
    public class ScoreData
    {
        [Member(1)]
        public string Name;

        [Member(2)]
        public int Level;

        [Member(3)]
        public double PvpRating;

        [Member(4)]
        public int Rank;

        [Member(5)]
        public string FacebookId;

        [Member(6)]
        public string LocationCode;
    }

    /// <summary>
    /// LocationCode and ScoresData are not initialized, so a new response holds null for both until
    /// filled.
    /// </summary>
    public class ScoresDataResponse
    {
        [Member(1)]
        public string LocationCode;

        [Member(2)]
        public List<ScoreData> ScoresData;
    }

    public class PurchaseDetails
    {
        [Member(1)]
        public bool IsConsumable;

        [Member(2)]
        public bool IsSubscription;

        [Member(3)]
        public bool IsAutoRenew;

        [Member(4)]
        public DateTime RenewTime;
    }

    public class ValidatePurchaseResponse
    {
        /// <summary>
        /// Purchase is left null, so the returned response carries only the error text.
        /// </summary>
        public static ValidatePurchaseResponse CreateError(string error)
        {
            ValidatePurchaseResponse response = new ValidatePurchaseResponse();
            response.Error = error;
            return response;
        }

        /// <summary>
        /// Both arguments are stored as given, so either may be null.
        /// </summary>
        public static ValidatePurchaseResponse Create(string error, PurchaseDetails purchaseDetails)
        {
            ValidatePurchaseResponse response = new ValidatePurchaseResponse();
            response.Error = error;
            response.Purchase = purchaseDetails;
            return response;
        }

        [Member(1)]
        public string Error;

        [Member(2)]
        public PurchaseDetails Purchase;
    }
}
