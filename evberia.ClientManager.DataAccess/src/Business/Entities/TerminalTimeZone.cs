/*
 * Carries one time zone index, read per terminal, for a group's time calculations.
 */
using System.Data;
using evberia.ClientManager.DataAccess.MsSqlBroker;

namespace evberia.ClientManager.DataAccess.Business.Entities
{
	public class TerminalTimeZone
	{
        [PropertyMapping("time_zone_index", 4, SqlDbType.Int)]
		public int TimeZoneIndex{get;set;}
	}
}
