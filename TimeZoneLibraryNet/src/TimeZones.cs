using System;
using System.Collections.Generic;

namespace TimeZoneLibraryNet
{
    public interface ITimeZones
    {
        void Load();
        ITimeZone this[int index] { get; }
    }

    public interface ITimeZone
    {
        DateTime ConvertUTCToLocal(DateTime utc);
    }

    /// <summary>
    /// The time zones by their Windows time-zone index (TimeZoneIndex.Table); an unknown index gives null.
    /// </summary>
    public class TimeZonesClass : ITimeZones
    {
        private readonly Dictionary<int, ITimeZone> zones = new Dictionary<int, ITimeZone>();

        public void Load()
        {
            zones.Clear();
            foreach (TimeZoneIndex entry in TimeZoneIndex.Table)
            {
                TimeZoneInfo info = entry.FindTimeZone();
                if (info != null)
                    zones[entry.Index] = new TimeZoneClass(info);
            }
        }

        public ITimeZone this[int index]
        {
            get
            {
                ITimeZone zone;
                return zones.TryGetValue(index, out zone) ? zone : null;
            }
        }
    }

    public class TimeZoneClass : ITimeZone
    {
        private readonly TimeZoneInfo info;

        public TimeZoneClass(TimeZoneInfo info)
        {
            this.info = info;
        }

        /// <summary>
        /// The zone's wall-clock time at the given UTC time, daylight saving included.
        /// </summary>
        public DateTime ConvertUTCToLocal(DateTime utc)
        {
            return TimeZoneInfo.ConvertTimeFromUtc(utc, info);
        }
    }
}
