using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace ZenviNo
{
    /// <summary>
    /// The jobs of the open solution, saved to and opened from one file.
    /// </summary>
    internal static class Solution
    {
        internal static List<Cthread> Jobs = new List<Cthread>();
        /// <summary>
        /// True once the main window has started.
        /// </summary>
        internal static bool mainWindowStarted;

        internal static void Save(string path)
        {
            using (FileStream stream = File.Create(path)) new BinaryFormatter().Serialize(stream, Jobs);
        }

        internal static void Open(string path)
        {
            using (FileStream stream = File.OpenRead(path)) Jobs = (List<Cthread>)new BinaryFormatter().Deserialize(stream);
        }
    }
}
