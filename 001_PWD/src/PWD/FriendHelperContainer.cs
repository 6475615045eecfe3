/*
 * Carries the data friend help is built from: exactly one map point state of three possible kinds,
 * a card collection and deck-size limits. FriendHelpRecord is a stored record holding a byte
 * payload for a player and point name, and FetchFriendHelpResult returns a byte payload with an
 * expiry flag. The container keeps the point state in three separately typed fields, so each
 * concrete type is stored under its own element. The constructor fills only the field matching the
 * given state, and the State property reads back whichever one is set.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace PWD
{
    [BsonIgnoreExtraElements]
    public class FriendHelpContainer
    {
        [Member(1)]
        public RaidPointState _raidState;

        [Member(2)]
        public RpvePointState _rpveState;

        [Member(3)]
        public EpvePointState _epveState;
        
        [Member(4)]
        public List<RegularCardInstance> Collection;
        
        [Member(5)]
        public int TowerDeckSize;
        
        [Member(6)]
        public int MagicDeckSize;
        
        [Member(7)]
        public int MaxOtherCardCount;

        /// <summary>
        /// Not stored. Checks the fields in the order raid, rpve, epve and returns the first
        /// non-null one, or null when none is set. A loaded document holding more than one of them
        /// reports the raid state ahead of the others.
        /// </summary>
        [BsonIgnore]
        public MapPointState State
        {
            get
            {
                if (_raidState != null)
                {
                    return _raidState;
                }
                else if (_rpveState != null)
                {
                    return _rpveState;
                }
                else if (_epveState != null)
                {
                    return _epveState;
                }
                else
                {                    
                    return null;
                }
            }            
        }

        /// <summary>
        /// Leaves all fields unset, so State is null until the fields are filled.
        /// </summary>
        public FriendHelpContainer() {}

        public FriendHelpContainer(
            MapPointState state, 
            List<RegularCardInstance> collection,
            int towerDeckSize,
            int magicDeckSize,
            int maxOtherCardCount
        )
        {
            // Keeps the caller's list reference as given, so later changes to that list are seen
            // here.
            Collection = collection;
            TowerDeckSize = towerDeckSize;
            MagicDeckSize = magicDeckSize;
            MaxOtherCardCount = maxOtherCardCount;
            
            // A state of any other MapPointState type is rejected with NotSupportedException
            // naming its runtime type, so no container is built without one of the three fields
            // set.
            if (state is RaidPointState) {
                _raidState = state as RaidPointState;
            }
            else if (state is RpvePointState) {
                _rpveState = state as RpvePointState;
            }
            else if (state is EpvePointState) {
                _epveState = state as EpvePointState;
            }
            else
            {
                throw new NotSupportedException(string.Format("Friend help not supported for {0} type", state.GetType()));
            }        
        }

        /// <summary>
        /// A null Collection is reported as size 0 instead of throwing.
        /// </summary>
        public override string ToString()
        {
            return string.Format("FriendHelpContainer: Tower/MagicDeckSize={0}/{1}, MaxOtherCardCount={2}, CollectionSize={3}",
                TowerDeckSize, MagicDeckSize, MaxOtherCardCount, Collection != null ? Collection.Count : 0);
        }        
    }

    [BsonIgnoreExtraElements]
    public class FriendHelpRecord
    {
        [BsonId, Member(1)]
        public string Id;

        [Member(2)]
        public uint PlayerId;

        [Member(3)]
        public string PointName;

        [Member(4)]
        public byte[] Data;

        [Member(5)]
        public bool Pending;

        [Member(6)]
        public DateTime CreatedUtc;

        public uint FriendId;
        
        public List<RegularCardInstance> FriendDeck;

        public int ChallengeNumber;

        public override string ToString()
        {
            // Logs only whether Data is present, never its bytes.
            return string.Format("FriendHelpRecord: id={0}, player={1}, point={2}, pending={3}, data_exists={4}, created={5}", 
                Id, PlayerId, PointName, Pending, this.Data != null, CreatedUtc);
        }
    }

    [BsonIgnoreExtraElements]
    public class FetchFriendHelpResult
    {
        [Member(1)]
        public bool Expired;

        [Member(2)]
        public byte[] Data;
    }
}
