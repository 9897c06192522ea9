// Stand-in for Odin Inspector and Odin Serializer (Sirenix.OdinInspector, Sirenix.Serialization):
// the inspector attributes carry no behaviour; the serializer writes an object's formattable
// fields as binary and reads them back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Sirenix.OdinInspector
{
    public sealed class ShowInInspectorAttribute : Attribute
    {
    }

    public sealed class ReadOnlyAttribute : Attribute
    {
    }

    public sealed class ShowOdinSerializedPropertiesInInspectorAttribute : Attribute
    {
    }

    public sealed class ShowIfAttribute : Attribute
    {
        public ShowIfAttribute(string memberName, object optionalValue)
        {
        }
    }
}

namespace Sirenix.Serialization
{
    public interface IDataWriter
    {
        void WriteInt32(int value);
    }

    public interface IDataReader
    {
        int ReadInt32();
    }

    /// <summary>
    /// The host's part: the binary writer and reader that a formatter is handed.
    /// </summary>
    public sealed class BinaryDataWriter : IDataWriter
    {
        readonly BinaryWriter writer;

        public BinaryDataWriter(Stream stream)
        {
            writer = new BinaryWriter(stream);
        }

        public void WriteInt32(int value)
        {
            writer.Write(value);
        }
    }

    public sealed class BinaryDataReader : IDataReader
    {
        readonly BinaryReader reader;

        public BinaryDataReader(Stream stream)
        {
            reader = new BinaryReader(stream);
        }

        public int ReadInt32()
        {
            return reader.ReadInt32();
        }
    }

    interface IFormatter
    {
        void Serialize(object value, IDataWriter writer);
        object Deserialize(IDataReader reader);
    }

    public abstract class Serializer
    {
        public static Serializer<T> Get<T>()
        {
            // Only int has a serializer in this stub, while Odin's Get also serves the other
            // primitive types and string.
            if (typeof(T) != typeof(int))
            {
                throw new NotSupportedException("No serializer for " + typeof(T));
            }
            return (Serializer<T>)(object)new Int32Serializer();
        }
    }

    public abstract class Serializer<T> : Serializer, IFormatter
    {
        public abstract void WriteValue(T value, IDataWriter writer);
        public abstract T ReadValue(IDataReader reader);

        void IFormatter.Serialize(object value, IDataWriter writer) => WriteValue((T)value, writer);
        object IFormatter.Deserialize(IDataReader reader) => ReadValue(reader);
    }

    sealed class Int32Serializer : Serializer<int>
    {
        public override void WriteValue(int value, IDataWriter writer)
        {
            writer.WriteInt32(value);
        }

        public override int ReadValue(IDataReader reader)
        {
            return reader.ReadInt32();
        }
    }

    public abstract class MinimalBaseFormatter<T> : IFormatter
    {
        protected abstract void Read(ref T value, IDataReader reader);
        protected abstract void Write(ref T value, IDataWriter writer);

        public void Serialize(T value, IDataWriter writer)
        {
            Write(ref value, writer);
        }

        public T Deserialize(IDataReader reader)
        {
            T value = default(T);
            Read(ref value, reader);
            return value;
        }

        void IFormatter.Serialize(object value, IDataWriter writer) => Serialize((T)value, writer);
        object IFormatter.Deserialize(IDataReader reader) => Deserialize(reader);
    }

    public struct SerializationData
    {
        public byte[] SerializedBytes;
    }

    public interface ISupportsPrefabSerialization
    {
        SerializationData SerializationData { get; set; }
    }

    public static class UnitySerializationUtility
    {
        static readonly Dictionary<Type, IFormatter> Formatters = new Dictionary<Type, IFormatter> { { typeof(int), Serializer.Get<int>() } };

        public static void SerializeUnityObject(UnityEngine.Object unityObject, ref SerializationData data)
        {
            var stream = new MemoryStream();
            var writer = new BinaryDataWriter(stream);
            // Values are written one after another with no names or type tags, so reading them
            // back depends on the same fields coming in the same order. Odin's format stores named
            // entries.
            foreach ((FieldInfo field, IFormatter formatter) in Fields(unityObject))
            {
                formatter.Serialize(field.GetValue(unityObject), writer);
            }
            data.SerializedBytes = stream.ToArray();
        }

        public static void DeserializeUnityObject(UnityEngine.Object unityObject, ref SerializationData data)
        {
            if (data.SerializedBytes == null || data.SerializedBytes.Length == 0)
            {
                return;
            }
            var reader = new BinaryDataReader(new MemoryStream(data.SerializedBytes));
            foreach ((FieldInfo field, IFormatter formatter) in Fields(unityObject))
            {
                field.SetValue(unityObject, formatter.Deserialize(reader));
            }
        }

        // The serialized fields declared below the engine's classes, each with its formatter;
        // fields without one are left to Unity.
        static IEnumerable<(FieldInfo, IFormatter)> Fields(UnityEngine.Object unityObject)
        {
            for (Type type = unityObject.GetType(); type.Assembly != typeof(UnityEngine.Object).Assembly; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    IFormatter formatter = FormatterFor(field.FieldType);
                    // Public int fields are taken too, though Odin by default leaves the fields
                    // that Unity already serializes to Unity.
                    if ((field.IsPublic || field.IsDefined(typeof(UnityEngine.SerializeField))) && formatter != null)
                    {
                        yield return (field, formatter);
                    }
                }
            }
        }

        static IFormatter FormatterFor(Type type)
        {
            if (!Formatters.TryGetValue(type, out IFormatter formatter))
            {
                Type formatterType = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).FirstOrDefault(t =>
                    !t.IsAbstract && t.BaseType != null && t.BaseType.IsGenericType
                    && t.BaseType.GetGenericTypeDefinition() == typeof(MinimalBaseFormatter<>)
                    && t.BaseType.GetGenericArguments()[0] == type);
                formatter = formatterType == null ? null : (IFormatter)Activator.CreateInstance(formatterType);
                Formatters[type] = formatter;
            }
            return formatter;
        }
    }
}
