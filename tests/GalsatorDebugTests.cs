using System;
using System.IO;
using Galsator.PritaRa;
using Xunit;

namespace Tests
{
    public class GalsatorDebugTests
    {
        [Fact]
        public void GalsatorDebugAppendsTheLineWithItsCallerToTheDailyLog()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "Northwind Systems", "Northwind client service");
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);

            GalsatorDebugCs.GalsatorDebug("trace line");

            string log = File.ReadAllText(Path.Combine(folder, "M-LoggerCs-" + DateTime.Now.ToString("yyyy-MM-dd") + ".log"));
            Assert.Matches(@"^\d\d:\d\d:\d\d \[GalsatorDebugTests.cs\]\[GalsatorDebugAppendsTheLineWithItsCallerToTheDailyLog\]\[L:\d+\] #### trace line\r\n$", log);
        }
    }
}
