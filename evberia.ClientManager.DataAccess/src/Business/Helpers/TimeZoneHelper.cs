/*
 * Turns a stored time zone index into the current local time in that zone, using the zone table
 * from TimeZoneLibraryNet.
 */
using System;
using TimeZoneLibraryNet;

namespace evberia.ClientManager.DataAccess.Business.Helpers
{
    public class TimeZoneHelper
    {
        private ITimeZones timeZones;

        public TimeZoneHelper()
        {
            timeZones = new TimeZonesClass();
            Load();
        }

        private void Load()
        {
            timeZones.Load();
        }

        public DateTime GetCurrentTimeByTimeZoneIndex(int index)
        {
            if (index >= 0)
            {
                ITimeZone timeZone = timeZones[index] as ITimeZone;
                if (timeZone != null)
                    return timeZone.ConvertUTCToLocal(DateTime.UtcNow);
            }
            // A negative index or an entry that is not an ITimeZone falls back to the server's own
            // local time.
            return DateTime.Now;
        }
    }
}
