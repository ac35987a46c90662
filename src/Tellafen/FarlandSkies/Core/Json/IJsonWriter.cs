/*
 * Target for JSON built one call at a time: objects and arrays open with their element count and
 * close explicitly, and each scalar type has its own write method.
 */
namespace Tellafen.FarlandSkies.Core.Json
{
    public interface IJsonWriter
    {
        void WriteStartObject(int propertyCount);
        void WritePropertyKey(string key);
        void WriteEndObject();

        void WriteStartArray(int arrayLength);
        void WriteEndArray();

        void WriteNull();

        void WriteInteger(long value);
        void WriteDouble(double value);
        void WriteString(string value);
        void WriteBoolean(bool value);
        void WriteBinary(byte[] value);
    }
}
