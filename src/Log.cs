using System;
using System.IO;

namespace ZenviNo
{
    internal static class Log
    {
        /// <summary>
        /// Appends the time and the exception to Log\Error.log under the working directory.
        /// </summary>
        internal static void SaveError(Exception ex)
        {
            string folder = Path.Combine(Environment.CurrentDirectory, "Log");
            Directory.CreateDirectory(folder);
            File.AppendAllText(Path.Combine(folder, "Error.log"), $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {ex}{Environment.NewLine}");
        }
    }
}
