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
        /// Opens a page of the help folder that ships beside the program in the desktop's browser.
        /// Mono does not hand a document to the desktop, so there xdg-open is asked for it.
        /// </summary>
        public static void PokreniLocalHelp(string pPage)
        {
            string page = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "help", pPage);
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                Process.Start("xdg-open", "\"" + page + "\"");
            else
                Process.Start(page);
        }
    }
}
