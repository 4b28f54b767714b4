using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace ObteDex
{
    /// <summary>
    /// The registration record kept in app.bin: a1 is the name registered to, a2 the code.
    /// </summary>
    [Serializable]
    public class a9
    {
        public string a1 = "";
        public string a2 = "";

        /// <summary>
        /// Null when the file does not exist; a file that is not a record throws.
        /// </summary>
        public static a9 Deserialize(string pPath)
        {
            if (!File.Exists(pPath))
                return null;
            using (FileStream stream = File.OpenRead(pPath))
            {
                return (a9)new BinaryFormatter().Deserialize(stream);
            }
        }
    }
}
