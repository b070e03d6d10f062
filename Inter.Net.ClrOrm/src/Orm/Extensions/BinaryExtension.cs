/*
 * Turns any object into a byte array and back with BinaryFormatter, going through an in-memory
 * stream each way.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Inter.Net.ClrOrm
{
    public static class BINARY
    {
        public static byte[] bytify(this object obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter bf = new BinaryFormatter();
                // Serialize throws if the object's type is not marked serializable.
                bf.Serialize(stream, obj);

                return stream.ToArray();
            }
        }

        public static T parse<T>(this byte[] data)
        {
            using (MemoryStream fileStream = new MemoryStream(data))
            {
                BinaryFormatter bf = new BinaryFormatter();

                // The cast throws InvalidCastException when the stored object is not a T.
                return (T)bf.Deserialize(fileStream);
            }
        }
    }
}
