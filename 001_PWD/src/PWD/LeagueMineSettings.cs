/*
 * Gives the league range a map point allows; a league left at its default value is not written to
 * storage.
 */
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace PWD
{
    public class LeagueMineSettings
    {
        [Member(1)]
        [BsonIgnoreIfDefault]
        public League MinLeague;

        [Member(2)]
        [BsonIgnoreIfDefault]
        public League MaxLeague;
    }
}
