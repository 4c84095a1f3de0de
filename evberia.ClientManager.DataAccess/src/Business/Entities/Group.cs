/*
 * Holds one group row as mapped from DbManager queries: its id, owning customer, name,
 * description, terminal count and two assignment ids. AssignmentManager passes CurrentContentID
 * and NextContentID to GetAssignment to load the content the group plays now and the content
 * queued after it.
 */
using System.Data;
using evberia.ClientManager.DataAccess.MsSqlBroker;

namespace evberia.ClientManager.DataAccess.Business.Entities
{
    public class Group
    {
        private int    _GroupID        ;
        private int    _CustomerID     ;
        private string _Name           ;
        private string _Description    ;
        private int    _NextContentID  ;
        private int    _CurrentContentID ;
        private int    _TotalTerminals ;

        [PropertyMapping("group_id", 4, SqlDbType.Int)]
        public int GroupID
        {
            get { return _GroupID; }
            set { _GroupID = value; }
        }

        [PropertyMapping("customer_id", 4, SqlDbType.Int)]
        public int CustomerID
        {
            get { return _CustomerID; }
            set { _CustomerID = value; }
        }
        
        [PropertyMapping("name", 50, SqlDbType.NVarChar)]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        [PropertyMapping("description", 80, SqlDbType.NVarChar)]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        /// <summary>
        /// Assignment id queued for the group; GroupManager.IsInstallationNextContentInProgress
        /// compares that assignment's PlayTime against the terminals' local clocks.
        /// </summary>
        [PropertyMapping("next_content", 4, SqlDbType.Int)]
        public int NextContentID
        {
            get { return _NextContentID; }
            set { _NextContentID = value; }
        }

        /// <summary>
        /// Assignment id loaded by CheckAvailableContent and CheckAvailableContentEx as the content
        /// to hand to a terminal.
        /// </summary>
        [PropertyMapping("current_content", 4, SqlDbType.Int)]
        public int CurrentContentID
        {
            get { return _CurrentContentID; }
            set { _CurrentContentID = value; }
        }

        [PropertyMapping("total_terminals", 4, SqlDbType.Int)]
        public int TotalTerminals
        {
            get { return _TotalTerminals; }
            set { _TotalTerminals = value;}
        }
    }
}
