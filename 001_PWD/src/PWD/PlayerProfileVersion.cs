/*
 * Version marker for a player profile, stored as BSON with unknown elements skipped on read.
 */
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace PWD
{
    [BsonIgnoreExtraElements]
    public class PlayerProfileVersion
    {
        [Member(1)] public string BaseCommitId;
        [Member(2)] public string CommitId;
        [Member(3)] public int Sequence;
        [Member(4)] public int ProfileMajorDataVersion;
    }
}
