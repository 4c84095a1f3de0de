using System.IO;
using ClientLibraryNet;
using Xunit;

namespace Tests
{
    public class ErrorLogTests
    {
        [Fact]
        public void ALoggedErrorAppearsWithItsTypeSourceAndCode()
        {
            string file = Path.GetTempFileName();
            try
            {
                ErrorLogObject log = new ErrorLogObject(file);
                log.LogError(ErrorType.Error_Serious, "LogTransferClient", 7, "Log transfer internal error");
                log.LogError(ErrorType.etInfo, "ClientEngineNet", 0, "Screenshot uploaded successfully");

                string[] lines = File.ReadAllLines(file);
                Assert.Equal(2, lines.Length);
                Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\tError\tLogTransferClient\t7\tLog transfer internal error$", lines[0]);
                Assert.Matches(@"\tInfo\tClientEngineNet\t0\tScreenshot uploaded successfully$", lines[1]);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
