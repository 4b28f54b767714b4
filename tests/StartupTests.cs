using System.IO;
using ObteDex;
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
    }
}
