// Stands in for the Spark serializer: [Member(n)] ordinals written in a tagged binary format of its own (SparkFormat.cs).
using System;
using System.IO;
using System.IO.Compression;

public static partial class Spark
{
    private const byte Plain = 0;
    private const byte Deflated = 1;

    public static bool FullAot { get; set; }

    public static byte[] Serialize<T>(T obj, bool compress)
    {
        var payload = new MemoryStream();
        using (var writer = new BinaryWriter(payload))
        {
            new FormatWriter(writer).WriteValue(obj, typeof(T));
        }
        byte[] raw = payload.ToArray();
        var output = new MemoryStream();
        output.WriteByte(compress ? Deflated : Plain);
        if (compress)
        {
            var packed = new MemoryStream();
            using (var deflate = new DeflateStream(packed, CompressionLevel.Fastest))
            {
                deflate.Write(raw, 0, raw.Length);
            }
            byte[] deflated = packed.ToArray();
            output.Write(BitConverter.GetBytes(deflated.Length), 0, 4);
            output.Write(deflated, 0, deflated.Length);
        }
        else
        {
            output.Write(raw, 0, raw.Length);
        }
        return output.ToArray();
    }

    public static byte[] SerializeNoCompression<T>(T obj)
    {
        return Serialize(obj, false);
    }

    public static T Deserialize<T>(byte[] bytes)
    {
        if (bytes == null || bytes.Length == 0)
        {
            return default(T);
        }
        return (T)Read(bytes, typeof(T));
    }

    public static T CloneObject<T>(T obj)
    {
        return Deserialize<T>(Serialize(obj, false));
    }

    public static object CloneObject(Type type, object obj)
    {
        var payload = new MemoryStream();
        using (var writer = new BinaryWriter(payload))
        {
            new FormatWriter(writer).WriteValue(obj, type);
        }
        return ReadPayload(payload.ToArray(), type);
    }

    private static object Read(byte[] bytes, Type type)
    {
        byte[] payload;
        if (bytes[0] == Plain)
        {
            payload = new byte[bytes.Length - 1];
            Buffer.BlockCopy(bytes, 1, payload, 0, payload.Length);
        }
        else if (bytes[0] == Deflated)
        {
            if (bytes.Length < 5 || BitConverter.ToInt32(bytes, 1) != bytes.Length - 5)
            {
                throw new EndOfStreamException("Spark: compressed data is not as long as its header says");
            }
            var inflated = new MemoryStream();
            using (var deflate = new DeflateStream(new MemoryStream(bytes, 5, bytes.Length - 5), CompressionMode.Decompress))
            {
                deflate.CopyTo(inflated);
            }
            payload = inflated.ToArray();
        }
        else
        {
            throw new InvalidDataException("Spark: unknown header " + bytes[0]);
        }
        return ReadPayload(payload, type);
    }

    private static object ReadPayload(byte[] payload, Type type)
    {
        var stream = new MemoryStream(payload);
        using (var reader = new BinaryReader(stream))
        {
            object value = new FormatReader(reader).ReadValue(type);
            if (stream.Position != stream.Length)
            {
                throw new InvalidDataException("Spark: " + (stream.Length - stream.Position) + " bytes left after the value");
            }
            return value;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class MemberAttribute : Attribute
    {
        public MemberAttribute(int ordinal)
        {
            Ordinal = ordinal;
        }

        public int Ordinal { get; private set; }
    }
}
