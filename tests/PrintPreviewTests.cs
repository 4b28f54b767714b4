using ObteDex.Printing;
using Xunit;

namespace ObteDex.Tests
{
    public class PrintPreviewTests
    {
        [Fact]
        public void Opens()
        {
            using (var d = new BarcodePrintPreviewDialog()) { }
        }
    }
}
