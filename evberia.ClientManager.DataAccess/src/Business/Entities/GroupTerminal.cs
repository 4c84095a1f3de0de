/*
 * Holds one row describing a terminal inside a group: its id, location, license, installed package
 * and version, two state strings and a force-update flag. AssignmentManager scans these rows to
 * find the asking terminal. It copies that terminal's force flag onto the assignment it returns
 * and then clears the flag through RiseForceUpdate.
 */
using System.Data;
using evberia.ClientManager.DataAccess.MsSqlBroker;

namespace evberia.ClientManager.DataAccess.Business.Entities
{
	public class GroupTerminal
	{
        private int    _GroupID          ;
        private string _TerminalID       ;
        private string _Location         ;
        private string _License          ;
        private string _PackageName      ;
        private int    _PackageVersion   ;
        private string _CurrentUnitSummaryState ;
        private string _NextUnitSummaryState ;
        private int    _ForceUpdate      ;

        [PropertyMapping("group_id", 4, SqlDbType.Int)]
        public int GroupID
        {
            get { return _GroupID; }
            set { _GroupID = value; }
        }

        /// <summary>
        /// Callers trim this value before comparing it with a requested terminal id, while the
        /// requested id is compared as given.
        /// </summary>
        [PropertyMapping("terminal_id", 30, SqlDbType.NVarChar)]
        public string TerminalID
        {
            get { return _TerminalID; }
            set { _TerminalID = value; }
        }

        [PropertyMapping("location_name", 50, SqlDbType.NVarChar)]
        public string Location
        {
            get { return _Location; }
            set { _Location = value; }
        }                

        [PropertyMapping("license", 80, SqlDbType.NVarChar)]
        public string License
        {
            get { return _License; }
            set { _License = value; }
        }

        [PropertyMapping("package_name", 50, SqlDbType.NVarChar)]
        public string PackageName
        {
            get { return _PackageName; }
            set { _PackageName = value; }
        }

        [PropertyMapping("package_version", 4, SqlDbType.Int)]
        public int PackageVersion
        {
            get { return _PackageVersion; }
            set { _PackageVersion = value; }
        }

        /// <summary>
        /// NextUnitSummaryState maps to unit_summary_state and CurrentUnitSummaryState to
        /// current_unit_summary_state, so the property names and mapped names do not match one for
        /// one.
        /// </summary>
        [PropertyMapping("unit_summary_state", 150, SqlDbType.NVarChar)]
        public string NextUnitSummaryState
        {
            get { return _NextUnitSummaryState; }
            set { _NextUnitSummaryState = value; }
        }
        
        [PropertyMapping("current_unit_summary_state", 150, SqlDbType.NVarChar)]
        public string CurrentUnitSummaryState
        {
            get { return _CurrentUnitSummaryState; }
            set { _CurrentUnitSummaryState = value; }
        }

        [PropertyMapping("force_update", 4, SqlDbType.Int)]
        public int ForceUpdateInt
        {
            get { return _ForceUpdate; }
            set { _ForceUpdate = value; }
        }

        public bool ForceUpdate
        {
            // Any stored value above zero reads as true; zero or negative reads as false. Writing
            // stores 1 or 0 into the same field that ForceUpdateInt exposes.
            get { return (_ForceUpdate > 0) ? true : false; }
            set { _ForceUpdate = value ? 1 : 0; }
        }                
	}
}
