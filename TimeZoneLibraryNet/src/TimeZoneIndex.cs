using System;

namespace TimeZoneLibraryNet
{
    /// <summary>
    /// One row of the index-to-zone table: the Windows time-zone index (the terminal's time_zone_index),
    /// the Windows zone id and the IANA zone with the same rules.
    /// </summary>
    public sealed class TimeZoneIndex
    {
        public readonly int Index;
        public readonly string WindowsId;
        public readonly string IanaId;

        public TimeZoneIndex(int index, string windowsId, string ianaId)
        {
            Index = index;
            WindowsId = windowsId;
            IanaId = ianaId;
        }

        /// <summary>
        /// The zone as this machine knows it: by its IANA id (Linux) or its Windows id (Windows); null if neither.
        /// </summary>
        public TimeZoneInfo FindTimeZone()
        {
            foreach (string id in new string[] { IanaId, WindowsId })
            {
                try
                {
                    return TimeZoneInfo.FindSystemTimeZoneById(id);
                }
                catch (Exception)
                {
                }
            }
            return null;
        }

        /// <summary>
        /// The Windows time-zone indexes, shared by the terminal that writes an index and the server that reads it.
        /// </summary>
        public static readonly TimeZoneIndex[] Table =
        {
            new TimeZoneIndex(0, "Dateline Standard Time", "Etc/GMT+12"),
            new TimeZoneIndex(1, "UTC-11", "Pacific/Pago_Pago"),
            new TimeZoneIndex(2, "Hawaiian Standard Time", "Pacific/Honolulu"),
            new TimeZoneIndex(3, "Alaskan Standard Time", "America/Anchorage"),
            new TimeZoneIndex(4, "Pacific Standard Time", "America/Los_Angeles"),
            new TimeZoneIndex(10, "Mountain Standard Time", "America/Denver"),
            new TimeZoneIndex(13, "Mountain Standard Time (Mexico)", "America/Mazatlan"),
            new TimeZoneIndex(15, "US Mountain Standard Time", "America/Phoenix"),
            new TimeZoneIndex(20, "Central Standard Time", "America/Chicago"),
            new TimeZoneIndex(25, "Canada Central Standard Time", "America/Regina"),
            new TimeZoneIndex(30, "Central Standard Time (Mexico)", "America/Mexico_City"),
            new TimeZoneIndex(33, "Central America Standard Time", "America/Guatemala"),
            new TimeZoneIndex(35, "Eastern Standard Time", "America/New_York"),
            new TimeZoneIndex(40, "US Eastern Standard Time", "America/Indiana/Indianapolis"),
            new TimeZoneIndex(45, "SA Pacific Standard Time", "America/Bogota"),
            new TimeZoneIndex(50, "Atlantic Standard Time", "America/Halifax"),
            new TimeZoneIndex(55, "SA Western Standard Time", "America/La_Paz"),
            new TimeZoneIndex(56, "Pacific SA Standard Time", "America/Santiago"),
            new TimeZoneIndex(60, "Newfoundland Standard Time", "America/St_Johns"),
            new TimeZoneIndex(65, "E. South America Standard Time", "America/Sao_Paulo"),
            new TimeZoneIndex(70, "SA Eastern Standard Time", "America/Cayenne"),
            new TimeZoneIndex(73, "Greenland Standard Time", "America/Nuuk"),
            new TimeZoneIndex(75, "UTC-02", "Etc/GMT+2"),
            new TimeZoneIndex(80, "Azores Standard Time", "Atlantic/Azores"),
            new TimeZoneIndex(83, "Cape Verde Standard Time", "Atlantic/Cape_Verde"),
            new TimeZoneIndex(85, "GMT Standard Time", "Europe/London"),
            new TimeZoneIndex(90, "Greenwich Standard Time", "Atlantic/Reykjavik"),
            new TimeZoneIndex(95, "Central Europe Standard Time", "Europe/Budapest"),
            new TimeZoneIndex(100, "Central European Standard Time", "Europe/Warsaw"),
            new TimeZoneIndex(105, "Romance Standard Time", "Europe/Paris"),
            new TimeZoneIndex(110, "W. Europe Standard Time", "Europe/Berlin"),
            new TimeZoneIndex(113, "W. Central Africa Standard Time", "Africa/Lagos"),
            new TimeZoneIndex(115, "E. Europe Standard Time", "Europe/Chisinau"),
            new TimeZoneIndex(120, "Egypt Standard Time", "Africa/Cairo"),
            new TimeZoneIndex(125, "FLE Standard Time", "Europe/Helsinki"),
            new TimeZoneIndex(130, "GTB Standard Time", "Europe/Athens"),
            new TimeZoneIndex(135, "Israel Standard Time", "Asia/Jerusalem"),
            new TimeZoneIndex(140, "South Africa Standard Time", "Africa/Johannesburg"),
            new TimeZoneIndex(145, "Russian Standard Time", "Europe/Moscow"),
            new TimeZoneIndex(150, "Arab Standard Time", "Asia/Riyadh"),
            new TimeZoneIndex(155, "E. Africa Standard Time", "Africa/Nairobi"),
            new TimeZoneIndex(158, "Arabic Standard Time", "Asia/Baghdad"),
            new TimeZoneIndex(160, "Iran Standard Time", "Asia/Tehran"),
            new TimeZoneIndex(165, "Arabian Standard Time", "Asia/Dubai"),
            new TimeZoneIndex(170, "Caucasus Standard Time", "Asia/Yerevan"),
            new TimeZoneIndex(175, "Afghanistan Standard Time", "Asia/Kabul"),
            new TimeZoneIndex(180, "Ekaterinburg Standard Time", "Asia/Yekaterinburg"),
            new TimeZoneIndex(185, "West Asia Standard Time", "Asia/Tashkent"),
            new TimeZoneIndex(190, "India Standard Time", "Asia/Kolkata"),
            new TimeZoneIndex(193, "Nepal Standard Time", "Asia/Kathmandu"),
            new TimeZoneIndex(195, "Central Asia Standard Time", "Asia/Bishkek"),
            new TimeZoneIndex(200, "Sri Lanka Standard Time", "Asia/Colombo"),
            new TimeZoneIndex(201, "N. Central Asia Standard Time", "Asia/Novosibirsk"),
            new TimeZoneIndex(203, "Myanmar Standard Time", "Asia/Yangon"),
            new TimeZoneIndex(205, "SE Asia Standard Time", "Asia/Bangkok"),
            new TimeZoneIndex(207, "North Asia Standard Time", "Asia/Krasnoyarsk"),
            new TimeZoneIndex(210, "China Standard Time", "Asia/Shanghai"),
            new TimeZoneIndex(215, "Singapore Standard Time", "Asia/Singapore"),
            new TimeZoneIndex(220, "Taipei Standard Time", "Asia/Taipei"),
            new TimeZoneIndex(225, "W. Australia Standard Time", "Australia/Perth"),
            new TimeZoneIndex(227, "North Asia East Standard Time", "Asia/Irkutsk"),
            new TimeZoneIndex(230, "Korea Standard Time", "Asia/Seoul"),
            new TimeZoneIndex(235, "Tokyo Standard Time", "Asia/Tokyo"),
            new TimeZoneIndex(240, "Yakutsk Standard Time", "Asia/Yakutsk"),
            new TimeZoneIndex(245, "AUS Central Standard Time", "Australia/Darwin"),
            new TimeZoneIndex(250, "Cen. Australia Standard Time", "Australia/Adelaide"),
            new TimeZoneIndex(255, "AUS Eastern Standard Time", "Australia/Sydney"),
            new TimeZoneIndex(260, "E. Australia Standard Time", "Australia/Brisbane"),
            new TimeZoneIndex(265, "Tasmania Standard Time", "Australia/Hobart"),
            new TimeZoneIndex(270, "Vladivostok Standard Time", "Asia/Vladivostok"),
            new TimeZoneIndex(275, "West Pacific Standard Time", "Pacific/Port_Moresby"),
            new TimeZoneIndex(280, "Central Pacific Standard Time", "Pacific/Guadalcanal"),
            new TimeZoneIndex(285, "Fiji Standard Time", "Pacific/Fiji"),
            new TimeZoneIndex(290, "New Zealand Standard Time", "Pacific/Auckland"),
            new TimeZoneIndex(300, "Tonga Standard Time", "Pacific/Tongatapu")
        };
    }
}
