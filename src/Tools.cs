using System;
using System.Diagnostics;
using System.IO;

namespace ObteDex
{
    public static class Tools
    {
        /// <summary>
        /// Hands the numbers back unchanged, as text: this build holds no decoder for the hidden
        /// strings, so what they mark stays visible.
        /// </summary>
        public static string GetStrDecrypted(int[] pCode)
        {
            return "[" + string.Join(",", pCode) + "]";
        }

        /// <summary>
        /// Opens a page of the help folder that ships beside the program.
        /// </summary>
        public static void PokreniLocalHelp(string pPage)
        {
            Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "help", pPage));
        }
    }
}
