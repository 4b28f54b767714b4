/*
 * Loads a key/value text file into a dictionary, sorted by key when pToSort is set. Each line is
 * split at the first separator ("=" by default). Lines that begin with the comment marker ("#" by
 * default) and lines with no separator are skipped. A repeated key is logged and the first value
 * stays. An IOException is logged and the entries read so far are returned.
 */
using System;
using System.Collections.Generic;

using log4net;
using System.Windows.Forms;
using System.IO;

namespace ObteDex.Utility
{
    internal class CommonUtility
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("CommonUtility");

        public static System.Collections.Generic.IDictionary<string, string> LoadFileToDictionary(string pFilename, string pSeparator, 
            bool pFirstElementKey, bool pToSort, string pCommentIndicator)
        {
            System.Collections.Generic.IDictionary<string, string> dictionary = null;

            if (pToSort)
            {
                dictionary = new System.Collections.Generic.SortedDictionary<string, string>();
            }
            else
            {
                dictionary = new System.Collections.Generic.Dictionary<string, string>();
            }

            int i = 0;
            String line;

            // A null separator or comment marker falls back to "=" and "#".
            String tSeparator = (pSeparator == null ? "=" : pSeparator);
            string tCommentIndicator = (pCommentIndicator == null ? "#" : pCommentIndicator);
            System.IO.StreamReader file = null;
            try
            {
                file = new System.IO.StreamReader(pFilename);
                string[] split = new string[2];
                // With pFirstElementKey the text before the separator is the key, key=0 and
                // value=|0−1|=1; without it the two swap, key=1 and value=0.
                int key = (pFirstElementKey ? 0 : 1);
                int value = Math.Abs((key - 1));
                while ((line = file.ReadLine()) != null)
                {
                    // Only a marker at position 0 skips a line, so an indented "  #x" is still
                    // parsed.
                    if (line.IndexOf(tCommentIndicator) != 0)
                    {
                        int indexSeparator = line.IndexOf(tSeparator);
                        if (indexSeparator != -1)
                        {
                            split[0] = line.Substring(0, indexSeparator);
                            // Only the first separator splits, so "a=b=c" gives "a" and "b=c".
                            // Nothing is trimmed, so "a = b" gives "a " and " b".
                            split[1] = line.Substring(indexSeparator + tSeparator.Length);
                            if (split != null && split.Length >= 2)
                            {
                                try
                                {
                                    // A duplicate key throws ArgumentException. It is logged here
                                    // and the earlier value is kept.
                                    dictionary.Add(split[key], split[value]);
                                }
                                catch (System.ArgumentException argEx)
                                {
                                    log.Error(argEx.Message + " => " + split[key]);
                                }
                                i++;
                            }
                        }
                    }
                }
                file.Close();
            }
            catch (System.IO.IOException IOEx)
            {
                // A missing file is a FileNotFoundException, an IOException, so an empty
                // dictionary comes back. Exceptions that are not IOExceptions, such as
                // UnauthorizedAccessException, are not caught and reach the caller.
                log.Error(IOEx.Message);
                if (file != null)
                {
                    file.Close();
                }
            }

            return dictionary;
        }
    }
}
