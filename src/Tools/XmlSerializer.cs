/*
 * Serializes and deserializes values of T as XML through one framework XmlSerializer, built for
 * typeof(T) when the wrapper is created.
 */
using System.IO;

namespace Common.Tools
{
    /// <summary>
    /// Typed wrapper over the framework's XmlSerializer.
    /// </summary>
    public class XmlSerializer<T>
    {
        private readonly System.Xml.Serialization.XmlSerializer _serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));

        public void Serialize(Stream stream, T value)
        {
            _serializer.Serialize(stream, value);
        }

        public T Deserialize(Stream stream)
        {
            // The cast holds because the serializer was built for T.
            return (T)_serializer.Deserialize(stream);
        }
    }
}
