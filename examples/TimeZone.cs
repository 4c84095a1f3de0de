using System;

namespace Examples
{
    static partial class Program
    {
        // the current local time of a terminal by its time-zone index, as the content server reckons it
        static int TimeZone(string[] args)
        {
            TimeZoneLibraryNet.ITimeZones zones = new TimeZoneLibraryNet.TimeZonesClass();
            zones.Load();
            TimeZoneLibraryNet.ITimeZone zone = zones[int.Parse(args[0])];
            Console.WriteLine(zone == null ? "unknown time-zone index" : zone.ConvertUTCToLocal(DateTime.UtcNow).ToString("yyyy-MM-dd HH:mm:ss"));
            return zone == null ? 1 : 0;
        }
    }
}
