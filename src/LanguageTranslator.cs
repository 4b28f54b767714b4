using System;
using System.Collections.Generic;
using System.IO;
using ObteDex.Utility;

namespace ObteDex
{
    /// <summary>
    /// The program's texts, read from the key=value file Language.txt beside the program.
    /// </summary>
    public class LanguageTranslator
    {
        public static readonly LanguageTranslator Instance = new LanguageTranslator(
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language.txt"));

        private readonly IDictionary<string, string> mTexts;

        public LanguageTranslator(string pFilename)
        {
            mTexts = CommonUtility.LoadFileToDictionary(pFilename, "=", true, false, "#");
        }

        /// <summary>
        /// The text of the key with {0}, {1}, ... filled from args; an unknown key is given back as it is.
        /// </summary>
        public string Translate(string pKey, params string[] pArgs)
        {
            string text;
            if (pKey == null || !mTexts.TryGetValue(pKey, out text))
                return pKey;
            return pArgs == null || pArgs.Length == 0 ? text : string.Format(text, pArgs);
        }
    }
}
