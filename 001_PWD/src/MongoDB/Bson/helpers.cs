/*
 * Declares an int type-code holder and a set of attribute classes under the MongoDB.Bson
 * namespaces so that model fields, properties, classes and structs can carry these annotations.
 * None of the attributes holds any logic. The ones with fields keep only the values passed to
 * their constructors or set as named arguments.
 */
using System;

namespace MongoDB.Bson
{
    /// <summary>
    /// These are int constants rather than an enum, so the values can be passed straight to the
    /// BsonRepresentation constructor, which takes an int.
    /// </summary>
    public class BsonType
    {
        public const int Double = 1;
        public const int Int32 = 0x10;
        public const int Int64 = 0x12;
    }
}

namespace MongoDB.Bson.Serialization.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class BsonDefaultValue : Attribute
    {
        public BsonDefaultValue(object value)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class BsonIgnoreIfDefault : Attribute
    {
        public BsonIgnoreIfDefault()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class BsonElementAttribute : Attribute
    {
        public string ElementName;
        public int Order;

        public BsonElementAttribute(string elementName)
        {
            this.ElementName = elementName;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class BsonRepresentation : Attribute
    {
        /// <summary>
        /// Holds the int given to the constructor, such as one of the BsonType constants.
        /// </summary>
        public int Type;

        public BsonRepresentation(int type)
        {
            this.Type = type;
        }

        public bool AllowOverflow { get; set; }

        public bool AllowTruncation { get; set; }
    }

    /// <summary>
    /// Unlike the other attributes here, this one targets classes and structs instead of fields and
    /// properties.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class BsonIgnoreExtraElementsAttribute : Attribute
    {
        public bool IgnoreExtraElements;

        /// <summary>
        /// The parameterless form leaves IgnoreExtraElements at the bool default of false, so only
        /// the bool overload can set it to true.
        /// </summary>
        public BsonIgnoreExtraElementsAttribute()
        {
        }

        public BsonIgnoreExtraElementsAttribute(bool ignoreExtraElements)
        {
            this.IgnoreExtraElements = ignoreExtraElements;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class BsonIdAttribute : Attribute
    {
        public Type IdGenerator;
        public int Order;
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class BsonIgnoreAttribute : Attribute
    {
        public BsonIgnoreAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class BsonKnownTypesAttribute : Attribute
    {
        public BsonKnownTypesAttribute(params Type[] types)
        {
        }
    }
}
