/*
 * Holds a zone and point name pair that converts to and from a single "zone/point" string. It also
 * defines two small MongoDB-mapped records: a mined point's name, and a player's list of those
 * records. When the MongoDB driver deserializes those records, any stored fields the classes do
 * not declare are skipped.
 */
using System;

namespace PWD
{
    public class ComplexPointName
    {
        public string ZoneName;
        public string PointName;

        public ComplexPointName()
        { }

        public ComplexPointName(string zoneName, string pointName)
        {
            ZoneName = zoneName;
            PointName = pointName;
        }

        public override string ToString()
        {
            return ZoneName + '/' + PointName;
        }

        public static ComplexPointName FromString(string str)
        {
            var pieces = str.Split('/');
            // Exactly one slash with text on both sides is required. For example, "a/b" gives
            // ZoneName "a" and PointName "b", while "a/", "/b", "ab" and "a/b/c" all throw. A name
            // that contains '/' therefore cannot round-trip through ToString.
            if (pieces.Length != 2 || pieces[0].Length == 0 || pieces[1].Length == 0)
            {
                throw new ArgumentException("Malformed complex point name: " + str);
            }

            return new ComplexPointName
            {
                ZoneName = pieces[0],
                PointName = pieces[1]
            };
        }
    }

    [MongoDB.Bson.Serialization.Attributes.BsonIgnoreExtraElements]
    public class MiningState
    {
        public string PointName;
    }

    [MongoDB.Bson.Serialization.Attributes.BsonIgnoreExtraElements]
    public class PlayerMiningState
    {
        public System.Collections.Generic.List<MiningState> States = new System.Collections.Generic.List<MiningState>();
    }
}
