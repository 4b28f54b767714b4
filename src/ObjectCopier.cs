using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace ObteDex
{
    public static class ObjectCopier
    {
        /// <summary>
        /// A deep copy of a [Serializable] object.
        /// </summary>
        public static T Clone<T>(T pSource)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, pSource);
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }
    }
}
