using System;
using TimeZoneLibraryNet;
using Xunit;

namespace Tests
{
    public class TimeZoneLibraryTests
    {
        [Fact]
        public void UtcConvertsToTheLocalTimeOfAZoneByIndexAcrossADaylightSavingChange()
        {
            ITimeZones zones = new TimeZonesClass();
            zones.Load();
            ITimeZone berlin = zones[110];

            // 2024-03-31 01:00 UTC: central Europe moves from UTC+1 to UTC+2
            Assert.Equal(new DateTime(2024, 3, 31, 1, 59, 0), berlin.ConvertUTCToLocal(new DateTime(2024, 3, 31, 0, 59, 0, DateTimeKind.Utc)));
            Assert.Equal(new DateTime(2024, 3, 31, 3, 0, 0), berlin.ConvertUTCToLocal(new DateTime(2024, 3, 31, 1, 0, 0, DateTimeKind.Utc)));
        }

        [Fact]
        public void AnUnknownIndexGivesNullAndEveryIndexOfTheTableHasAZone()
        {
            ITimeZones zones = new TimeZonesClass();
            Assert.Null(zones[110]);
            zones.Load();
            Assert.Null(zones[5]);
            Assert.Null(zones[-1]);
            Assert.All(TimeZoneIndex.Table, entry => Assert.NotNull(zones[entry.Index]));
        }
    }
}
