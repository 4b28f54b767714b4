using System.IO;
using ObteDex;
using ObteDex.Utility;
using Xunit;

namespace ObteDex.Tests
{
    public class StartupTests
    {
        [Fact]
        public void MissingOrMalformedLicenceFileLeavesProgramUnregistered()
        {
            Assert.Null(a9.Deserialize(Path.Combine(Path.GetTempPath(), "no-such-dir", "app.bin")));
            string bad = Path.GetTempFileName();
            File.WriteAllText(bad, "not a licence");
            Assert.ThrowsAny<System.Exception>(() => a9.Deserialize(bad));
        }

        [Fact]
        public void TranslatorFillsArgumentsAndKeepsUnknownKeys()
        {
            Assert.Equal("Page 7 does not exist.", LanguageTranslator.Instance.Translate("error.1202", "7"));
            Assert.Equal("No barcode data.", LanguageTranslator.Instance.Translate("error.920", null));
            Assert.Equal("EAN-13: \"12\" must hold 12 or 13 digits.",
                         LanguageTranslator.Instance.Translate("error.904", "EAN-13", "12"));
            Assert.Equal("no.such.key", LanguageTranslator.Instance.Translate("no.such.key"));
        }

        [Fact]
        public void KeyValueReaderSkipsCommentsSplitsAtFirstSeparatorAndKeepsFirstDuplicate()
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "# a=comment", "  # b=data", "a=b=c", "a=second", "no separator" });
            var read = CommonUtility.LoadFileToDictionary(file, null, true, false, null);
            Assert.Equal(2, read.Count);
            Assert.Equal("b=c", read["a"]);
            Assert.Equal("data", read["  # b"]);

            var swapped = CommonUtility.LoadFileToDictionary(file, "=", false, true, "#");
            Assert.Equal("a", swapped["b=c"]);
        }
    }
}
