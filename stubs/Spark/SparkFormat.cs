// Stands in for the Spark serializer's wire format: each value a tag byte and its payload; objects as their [Member(n)] ordinals, one group per class level.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

public static partial class Spark
{
    private const byte TagNull = 0;
    private const byte TagFalse = 1;
    private const byte TagTrue = 2;
    private const byte TagInt = 3;
    private const byte TagUInt = 4;
    private const byte TagSingle = 5;
    private const byte TagDouble = 6;
    private const byte TagDecimal = 7;
    private const byte TagString = 8;
    private const byte TagBytes = 9;
    private const byte TagDateTime = 10;
    private const byte TagTimeSpan = 11;
    private const byte TagGuid = 12;
    private const byte TagSeq = 13;
    private const byte TagMap = 14;
    private const byte TagObj = 15;
    private const byte TagTyped = 16;

    private const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    private static readonly ConcurrentDictionary<Type, TypeModel> Models = new ConcurrentDictionary<Type, TypeModel>();

    private static readonly Type[] ValueTypesByPreference =
    {
        typeof(long), typeof(ulong), typeof(double), typeof(int), typeof(uint), typeof(float), typeof(decimal),
        typeof(short), typeof(ushort), typeof(byte), typeof(sbyte), typeof(char), typeof(bool),
        typeof(DateTime), typeof(TimeSpan), typeof(string)
    };

    private enum Kind
    {
        Bool, Signed, Unsigned, Enum, Single, Double, Decimal, String, Bytes, DateTime, TimeSpan, Guid,
        Converted, Array, Collection, Map, Object, Abstract
    }

    private static TypeModel Model(Type type)
    {
        return Models.GetOrAdd(type, t => new TypeModel(t));
    }

    private sealed class TypeModel
    {
        public readonly Type Type;
        public readonly Kind Kind;
        public Type ElementType;
        public Type KeyType;
        public MethodInfo AddMethod;
        public Type ValueType;
        public MethodInfo ToValue;
        public MethodInfo FromValue;
        public Level[] Levels;
        private readonly ConstructorInfo _constructor;

        public TypeModel(Type type)
        {
            Type = type;
            Kind = Classify();
            if (!type.IsValueType && !type.IsAbstract)
            {
                _constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            }
        }

        public object Create()
        {
            if (Type.IsValueType)
            {
                return Activator.CreateInstance(Type);
            }
            return _constructor != null ? _constructor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(Type);
        }

        private Kind Classify()
        {
            if (Type == typeof(bool)) return Kind.Bool;
            if (Type.IsEnum) return Kind.Enum;
            switch (Type.GetTypeCode(Type))
            {
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                    return Kind.Signed;
                case TypeCode.Byte:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                case TypeCode.Char:
                    return Kind.Unsigned;
                case TypeCode.Single: return Kind.Single;
                case TypeCode.Double: return Kind.Double;
                case TypeCode.Decimal: return Kind.Decimal;
                case TypeCode.String: return Kind.String;
                case TypeCode.DateTime: return Kind.DateTime;
            }
            if (Type == typeof(byte[])) return Kind.Bytes;
            if (Type == typeof(TimeSpan)) return Kind.TimeSpan;
            if (Type == typeof(Guid)) return Kind.Guid;
            if (Type.IsArray)
            {
                if (Type.GetArrayRank() != 1) throw new NotSupportedException("Spark: multi-dimensional array " + Type);
                ElementType = Type.GetElementType();
                return Kind.Array;
            }
            if (Type.IsInterface || Type.IsAbstract || Type.IsPointer || typeof(Delegate).IsAssignableFrom(Type)) return Kind.Abstract;

            Levels = BuildLevels(true);
            if (Levels.Any(l => l.Members.Count > 0)) return Kind.Object;

            if (typeof(IDictionary).IsAssignableFrom(Type))
            {
                Type[] args = GenericArguments(typeof(IDictionary<,>));
                KeyType = args != null ? args[0] : typeof(object);
                ElementType = args != null ? args[1] : typeof(object);
                return Kind.Map;
            }
            if (typeof(IEnumerable).IsAssignableFrom(Type) && Type != typeof(string))
            {
                Type[] args = GenericArguments(typeof(IEnumerable<>));
                ElementType = args != null ? args[0] : typeof(object);
                AddMethod = Type.GetMethod("Add", new[] { ElementType }) ?? Type.GetMethod("Enqueue", new[] { ElementType });
                if (AddMethod != null) return Kind.Collection;
            }
            if (FindConversion()) return Kind.Converted;

            Levels = BuildLevels(false);
            return Kind.Object;
        }

        private Type[] GenericArguments(Type openInterface)
        {
            foreach (Type candidate in new[] { Type }.Concat(Type.GetInterfaces()))
            {
                if (candidate.IsGenericType && candidate.GetGenericTypeDefinition() == openInterface)
                {
                    return candidate.GetGenericArguments();
                }
            }
            return null;
        }

        // A type without ordinals that converts both ways to a plain value (SecureInt and the like) travels as that value.
        private bool FindConversion()
        {
            MethodInfo[] operators = Type.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .Where(m => m.Name == "op_Implicit" && m.GetParameters().Length == 1).ToArray();
            foreach (Type valueType in ValueTypesByPreference)
            {
                MethodInfo to = operators.FirstOrDefault(m => m.ReturnType == valueType && m.GetParameters()[0].ParameterType == Type);
                MethodInfo from = operators.FirstOrDefault(m => m.ReturnType == Type && m.GetParameters()[0].ParameterType == valueType);
                if (to != null && from != null)
                {
                    ValueType = valueType;
                    ToValue = to;
                    FromValue = from;
                    return true;
                }
            }
            return false;
        }

        // Base class first; with ordinals: the [Member(n)] fields and properties, else the public fields and read-write properties numbered in declaration order.
        private Level[] BuildLevels(bool byOrdinal)
        {
            var chain = new List<Type>();
            for (Type level = Type; level != null && level != typeof(object) && level != typeof(ValueType); level = level.BaseType)
            {
                chain.Insert(0, level);
            }
            return chain.Select(level => new Level(level, byOrdinal)).ToArray();
        }
    }

    private sealed class Level
    {
        public readonly SortedDictionary<int, MemberModel> Members = new SortedDictionary<int, MemberModel>();

        public Level(Type type, bool byOrdinal)
        {
            var members = type.GetFields(InstanceMembers).Cast<MemberInfo>()
                .Concat(type.GetProperties(InstanceMembers).Where(p => p.GetIndexParameters().Length == 0))
                .OrderBy(m => m.MetadataToken);
            int position = 0;
            foreach (MemberInfo member in members)
            {
                int ordinal;
                if (byOrdinal)
                {
                    var attribute = member.GetCustomAttribute<MemberAttribute>();
                    if (attribute == null) continue;
                    ordinal = attribute.Ordinal;
                }
                else
                {
                    if (!IsPublicValue(member)) continue;
                    ordinal = ++position;
                }
                if (Members.ContainsKey(ordinal))
                {
                    throw new InvalidOperationException("Spark: ordinal " + ordinal + " twice in " + type);
                }
                Members.Add(ordinal, new MemberModel(member));
            }
        }

        private static bool IsPublicValue(MemberInfo member)
        {
            var field = member as FieldInfo;
            if (field != null) return field.IsPublic && !field.IsInitOnly;
            var property = (PropertyInfo)member;
            return property.GetGetMethod() != null && property.GetSetMethod() != null;
        }
    }

    private sealed class MemberModel
    {
        public readonly Type Type;
        private readonly FieldInfo _field;
        private readonly MethodInfo _getter;
        private readonly MethodInfo _setter;

        public MemberModel(MemberInfo member)
        {
            _field = member as FieldInfo;
            if (_field != null)
            {
                Type = _field.FieldType;
                return;
            }
            var property = (PropertyInfo)member;
            Type = property.PropertyType;
            _getter = property.GetGetMethod(true);
            _setter = property.GetSetMethod(true);
            if (_setter == null)
            {
                _field = property.DeclaringType.GetField("<" + property.Name + ">k__BackingField", InstanceMembers);
            }
        }

        public object Get(object owner)
        {
            return _getter != null ? _getter.Invoke(owner, null) : _field.GetValue(owner);
        }

        public void Set(object owner, object value)
        {
            if (_setter != null)
            {
                _setter.Invoke(owner, new[] { value });
            }
            else if (_field != null)
            {
                _field.SetValue(owner, value);
            }
        }
    }

    private sealed class FormatWriter
    {
        private readonly BinaryWriter _writer;
        private readonly Dictionary<Type, int> _types = new Dictionary<Type, int>();

        public FormatWriter(BinaryWriter writer)
        {
            _writer = writer;
        }

        public void WriteValue(object value, Type declared)
        {
            if (value == null)
            {
                _writer.Write(TagNull);
                return;
            }
            Type type = value.GetType();
            if (type != (Nullable.GetUnderlyingType(declared) ?? declared))
            {
                _writer.Write(TagTyped);
                WriteType(type);
            }
            TypeModel model = Model(type);
            switch (model.Kind)
            {
                case Kind.Bool:
                    _writer.Write((bool)value ? TagTrue : TagFalse);
                    break;
                case Kind.Signed:
                    WriteSigned(Convert.ToInt64(value));
                    break;
                case Kind.Unsigned:
                    WriteUnsigned(Convert.ToUInt64(value));
                    break;
                case Kind.Enum:
                    Type underlying = Enum.GetUnderlyingType(type);
                    if (Model(underlying).Kind == Kind.Signed) WriteSigned(Convert.ToInt64(value));
                    else WriteUnsigned(Convert.ToUInt64(value));
                    break;
                case Kind.Single:
                    _writer.Write(TagSingle);
                    _writer.Write((float)value);
                    break;
                case Kind.Double:
                    _writer.Write(TagDouble);
                    _writer.Write((double)value);
                    break;
                case Kind.Decimal:
                    _writer.Write(TagDecimal);
                    _writer.Write((decimal)value);
                    break;
                case Kind.String:
                    _writer.Write(TagString);
                    _writer.Write((string)value);
                    break;
                case Kind.Bytes:
                    var bytes = (byte[])value;
                    _writer.Write(TagBytes);
                    _writer.Write7BitEncodedInt(bytes.Length);
                    _writer.Write(bytes);
                    break;
                case Kind.DateTime:
                    _writer.Write(TagDateTime);
                    _writer.Write(((DateTime)value).ToBinary());
                    break;
                case Kind.TimeSpan:
                    _writer.Write(TagTimeSpan);
                    _writer.Write(((TimeSpan)value).Ticks);
                    break;
                case Kind.Guid:
                    _writer.Write(TagGuid);
                    _writer.Write(((Guid)value).ToByteArray());
                    break;
                case Kind.Converted:
                    WriteValue(model.ToValue.Invoke(null, new[] { value }), model.ValueType);
                    break;
                case Kind.Array:
                case Kind.Collection:
                    var items = ((IEnumerable)value).Cast<object>().ToList();
                    _writer.Write(TagSeq);
                    _writer.Write7BitEncodedInt(items.Count);
                    foreach (object item in items)
                    {
                        WriteValue(item, model.ElementType);
                    }
                    break;
                case Kind.Map:
                    var map = (IDictionary)value;
                    _writer.Write(TagMap);
                    _writer.Write7BitEncodedInt(map.Count);
                    foreach (DictionaryEntry entry in map)
                    {
                        WriteValue(entry.Key, model.KeyType);
                        WriteValue(entry.Value, model.ElementType);
                    }
                    break;
                case Kind.Object:
                    _writer.Write(TagObj);
                    _writer.Write7BitEncodedInt(model.Levels.Length);
                    foreach (Level level in model.Levels)
                    {
                        _writer.Write7BitEncodedInt(level.Members.Count);
                        foreach (KeyValuePair<int, MemberModel> member in level.Members)
                        {
                            _writer.Write7BitEncodedInt(member.Key);
                            WriteValue(member.Value.Get(value), member.Value.Type);
                        }
                    }
                    break;
                default:
                    throw new NotSupportedException("Spark: cannot write " + type);
            }
        }

        private void WriteSigned(long number)
        {
            _writer.Write(TagInt);
            _writer.Write7BitEncodedInt64((number << 1) ^ (number >> 63));
        }

        private void WriteUnsigned(ulong number)
        {
            _writer.Write(TagUInt);
            _writer.Write7BitEncodedInt64((long)number);
        }

        private void WriteType(Type type)
        {
            int index;
            if (_types.TryGetValue(type, out index))
            {
                _writer.Write7BitEncodedInt(index);
                return;
            }
            index = _types.Count;
            _types.Add(type, index);
            _writer.Write7BitEncodedInt(index);
            _writer.Write(Registry.NameOf(type));
        }
    }

    private sealed class FormatReader
    {
        private readonly BinaryReader _reader;
        private readonly List<Type> _types = new List<Type>();
        private readonly List<string> _typeNames = new List<string>();

        public FormatReader(BinaryReader reader)
        {
            _reader = reader;
        }

        public object ReadValue(Type declared)
        {
            Type target = Nullable.GetUnderlyingType(declared) ?? declared;
            byte tag = _reader.ReadByte();
            if (tag == TagTyped)
            {
                int index = ReadTypeIndex();
                Type actual = _types[index];
                if (actual == null) throw new InvalidDataException("Spark: unknown type " + _typeNames[index]);
                if (!target.IsAssignableFrom(actual)) throw new InvalidDataException("Spark: " + actual + " is not a " + target);
                target = actual;
                tag = _reader.ReadByte();
            }
            if (tag == TagNull)
            {
                if (declared.IsValueType && Nullable.GetUnderlyingType(declared) == null) throw new InvalidDataException("Spark: null for " + declared);
                return null;
            }
            return ReadTagged(tag, Model(target));
        }

        private object ReadTagged(byte tag, TypeModel model)
        {
            if (model.Kind == Kind.Converted)
            {
                return model.FromValue.Invoke(null, new[] { ReadTagged(tag, Model(model.ValueType)) });
            }
            switch (tag)
            {
                case TagFalse:
                case TagTrue:
                    Expect(model, Kind.Bool);
                    return tag == TagTrue;
                case TagInt:
                    long signed = _reader.Read7BitEncodedInt64();
                    return Number((long)((ulong)signed >> 1) ^ -(signed & 1), model);
                case TagUInt:
                    return Number((ulong)_reader.Read7BitEncodedInt64(), model);
                case TagSingle:
                    return Number(_reader.ReadSingle(), model);
                case TagDouble:
                    return Number(_reader.ReadDouble(), model);
                case TagDecimal:
                    return Number(_reader.ReadDecimal(), model);
                case TagString:
                    Expect(model, Kind.String);
                    return _reader.ReadString();
                case TagBytes:
                    Expect(model, Kind.Bytes);
                    return ReadBytes(ReadCount());
                case TagDateTime:
                    Expect(model, Kind.DateTime);
                    return DateTime.FromBinary(_reader.ReadInt64());
                case TagTimeSpan:
                    Expect(model, Kind.TimeSpan);
                    return new TimeSpan(_reader.ReadInt64());
                case TagGuid:
                    Expect(model, Kind.Guid);
                    return new Guid(ReadBytes(16));
                case TagSeq:
                    int count = ReadCount();
                    if (model.Kind == Kind.Array)
                    {
                        Array array = Array.CreateInstance(model.ElementType, count);
                        for (int i = 0; i < count; i++)
                        {
                            array.SetValue(ReadValue(model.ElementType), i);
                        }
                        return array;
                    }
                    Expect(model, Kind.Collection);
                    object collection = model.Create();
                    for (int i = 0; i < count; i++)
                    {
                        model.AddMethod.Invoke(collection, new[] { ReadValue(model.ElementType) });
                    }
                    return collection;
                case TagMap:
                    Expect(model, Kind.Map);
                    int entries = ReadCount();
                    var map = (IDictionary)model.Create();
                    for (int i = 0; i < entries; i++)
                    {
                        object key = ReadValue(model.KeyType);
                        map.Add(key, ReadValue(model.ElementType));
                    }
                    return map;
                case TagObj:
                    Expect(model, Kind.Object);
                    object obj = model.Create();
                    int levels = ReadCount();
                    for (int l = 0; l < levels; l++)
                    {
                        Level level = l < model.Levels.Length ? model.Levels[l] : null;
                        int members = ReadCount();
                        for (int m = 0; m < members; m++)
                        {
                            int ordinal = _reader.Read7BitEncodedInt();
                            MemberModel member;
                            if (level != null && level.Members.TryGetValue(ordinal, out member))
                            {
                                member.Set(obj, ReadValue(member.Type));
                            }
                            else
                            {
                                Skip();
                            }
                        }
                    }
                    return obj;
                default:
                    throw new InvalidDataException("Spark: bad tag " + tag + " for " + model.Type);
            }
        }

        private object Number(object number, TypeModel model)
        {
            switch (model.Kind)
            {
                case Kind.Signed:
                case Kind.Unsigned:
                case Kind.Single:
                case Kind.Double:
                case Kind.Decimal:
                    return Convert.ChangeType(number, model.Type);
                case Kind.Enum:
                    return Enum.ToObject(model.Type, number);
                default:
                    throw new InvalidDataException("Spark: number for " + model.Type);
            }
        }

        private static void Expect(TypeModel model, Kind kind)
        {
            if (model.Kind != kind) throw new InvalidDataException("Spark: " + kind + " data for " + model.Type);
        }

        private int ReadCount()
        {
            int count = _reader.Read7BitEncodedInt();
            if (count < 0 || count > _reader.BaseStream.Length - _reader.BaseStream.Position)
            {
                throw new EndOfStreamException("Spark: count " + count + " past the end of the data");
            }
            return count;
        }

        private byte[] ReadBytes(int count)
        {
            byte[] bytes = _reader.ReadBytes(count);
            if (bytes.Length != count) throw new EndOfStreamException("Spark: data ends inside a value");
            return bytes;
        }

        private int ReadTypeIndex()
        {
            int index = _reader.Read7BitEncodedInt();
            if (index == _types.Count)
            {
                string name = _reader.ReadString();
                _typeNames.Add(name);
                _types.Add(Registry.Find(name));
            }
            else if (index < 0 || index > _types.Count)
            {
                throw new InvalidDataException("Spark: bad type index " + index);
            }
            return index;
        }

        private void Skip()
        {
            byte tag = _reader.ReadByte();
            switch (tag)
            {
                case TagNull:
                case TagFalse:
                case TagTrue:
                    break;
                case TagInt:
                case TagUInt:
                    _reader.Read7BitEncodedInt64();
                    break;
                case TagSingle:
                    ReadBytes(4);
                    break;
                case TagDouble:
                case TagDateTime:
                case TagTimeSpan:
                    ReadBytes(8);
                    break;
                case TagDecimal:
                case TagGuid:
                    ReadBytes(16);
                    break;
                case TagString:
                    _reader.ReadString();
                    break;
                case TagBytes:
                    ReadBytes(ReadCount());
                    break;
                case TagSeq:
                    for (int i = ReadCount(); i > 0; i--) Skip();
                    break;
                case TagMap:
                    for (int i = ReadCount(); i > 0; i--)
                    {
                        Skip();
                        Skip();
                    }
                    break;
                case TagObj:
                    for (int l = ReadCount(); l > 0; l--)
                    {
                        for (int m = ReadCount(); m > 0; m--)
                        {
                            _reader.Read7BitEncodedInt();
                            Skip();
                        }
                    }
                    break;
                case TagTyped:
                    ReadTypeIndex();
                    Skip();
                    break;
                default:
                    throw new InvalidDataException("Spark: bad tag " + tag);
            }
        }
    }

    public static class Registry
    {
        private static readonly Regex AssemblyDetails = new Regex(@", (Version|Culture|PublicKeyToken)=[^,\]]*");
        private static readonly ConcurrentDictionary<Type, string> Names = new ConcurrentDictionary<Type, string>();
        private static readonly ConcurrentDictionary<string, Type> Types = new ConcurrentDictionary<string, Type>();

        internal static string NameOf(Type type)
        {
            return Names.GetOrAdd(type, t => AssemblyDetails.Replace(t.AssemblyQualifiedName, string.Empty));
        }

        internal static Type Find(string name)
        {
            return Types.GetOrAdd(name, n => Type.GetType(n, LoadAssembly, null, false));
        }

        private static Assembly LoadAssembly(AssemblyName name)
        {
            Assembly loaded = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name.Name);
            if (loaded != null) return loaded;
            try
            {
                return Assembly.Load(name);
            }
            catch (IOException)
            {
                return null;
            }
        }
    }
}
