/*
 * Holds one package row and resolves its parent packages on demand. A package can name a single
 * parent through ParentPackageName and also list parent ids in the comma-separated
 * Parent_packages_id string. The Parent_Packages getter reads both sources and loads each parent
 * through a new PackageManager, one query per package. Writing Parent_Packages only rewrites the
 * id string in memory. PackageManager.UpdatePackage(Package) is the call that sends that string,
 * with the other editable fields, to the database.
 */
using System;
using System.Data;
using evberia.ClientManager.DataAccess.MsSqlBroker;

namespace evberia.ClientManager.DataAccess.Business.Entities
{
	public class Package
	{
        private int      _PackageID     	;
        private int      _CustomerId    	;
        private string   _Name          	;
        private string   _ParentPackageName;
        private bool     _IsMaster         ;
        private string   _Description   	;
        private int      _TotalUnits    	;
        private int      _UseCount      	;
        private DateTime _DateOfCreation	;                
        private bool     _UpdateParentPackage;
        private bool     _AssignParentPackage;
        /// <summary>
        /// Nullable, unlike the Assignment times, so an unset download or play time can be told
        /// apart from a real value.
        /// </summary>
        private DateTime? _DownloadTime    	;
        private DateTime? _PlaybackTime    	;
		private string 	 _Parent_Packages_ids;

        [PropertyMapping("package_id", 4, SqlDbType.Int)]
        public int PackageID
        {
            get { return _PackageID; }
            set { _PackageID = value; }
        }

        [PropertyMapping("customer_id", 4, SqlDbType.Int)]
        public int CustomerId
        {
            get { return _CustomerId; }
            set { _CustomerId = value; }
        }

        [PropertyMapping("name", 50, SqlDbType.NVarChar)]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        [PropertyMapping("parent_package_name", 50, SqlDbType.NVarChar)]
        public string ParentPackageName
        {
            get { return _ParentPackageName; }
            set { _ParentPackageName = value; }
        }

        [PropertyMapping("is_master", 0, SqlDbType.Bit)]
        public bool IsMaster
        {
            get { return _IsMaster; }
            set { _IsMaster = value; }
        }

        [PropertyMapping("description", 80, SqlDbType.NVarChar)]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        [PropertyMapping("total_units", 4, SqlDbType.Int)]
        public int TotalUnits
        {
            get { return _TotalUnits; }
            set { _TotalUnits = value; }
        }

        [PropertyMapping("used_count", 4, SqlDbType.Int)]
        public int UseCount
        {
            get { return _UseCount; }
            set { _UseCount = value; }
        }

        [PropertyMapping("creation_date", 8, SqlDbType.DateTime)]
        public DateTime DateOfCreation
        {
            get { return _DateOfCreation; }
            set { _DateOfCreation = value; }
        }

        [PropertyMapping("update_parent", 0, SqlDbType.Bit)]
        public bool UpdateParentPackage
        {
            get { return _UpdateParentPackage; }
            set { _UpdateParentPackage = value; }
        }

        [PropertyMapping("assign_parent", 0, SqlDbType.Bit)]
        public bool AssignParentPackage
        {
            get { return _AssignParentPackage; }
            set { _AssignParentPackage = value; }
        }

        [PropertyMapping("download_time", 8, SqlDbType.DateTime)]
        public DateTime? DownloadTime
        {
            get { return _DownloadTime; }
            set { _DownloadTime = value; }
        }

        [PropertyMapping("play_time", 8, SqlDbType.DateTime)]
        public DateTime? PlayTime
        {
            get { return _PlaybackTime; }
            set { _PlaybackTime = value; }
        }

        public System.Collections.Generic.IList<Package> Parent_Packages
        {
            get
            {
                System.Collections.Generic.IList<Package> result = new System.Collections.Generic.List<Package>();
                char[] splitter = { ',' };

                // Example: "12,,x,7," splits into "12", "x" and "7". The empty piece is dropped by
                // RemoveEmptyEntries, "x" fails TryParse and is skipped, and packages 12 and 7 are
                // loaded if they exist.
                if (!string.IsNullOrEmpty(_Parent_Packages_ids))
                {
                    foreach (string strId in Parent_packages_id.Split(splitter, StringSplitOptions.RemoveEmptyEntries))
                    {
                        // -1 doubles as the not-parsed marker, so a literal -1 in the list is
                        // skipped as well.
                        int id = -1;

                        if ((! string.IsNullOrEmpty(strId))
                            && int.TryParse(strId, out id)
                            && id != -1)
                        {
                            // Each id costs its own database query; ids with no matching package
                            // yield null and are left out.
                            Package p = new Managers.PackageManager().GetPackage(id);
                            if (p != null)
                                result.Add(p);
                        }
                    }
                }

                // A name of a single space is treated as no parent. The named parent is added only
                // when it is a master package, and it is not checked against the ids already
                // added, so it can appear twice.
                if (!string.IsNullOrEmpty(ParentPackageName)
                    && !string.Equals(ParentPackageName, " ", StringComparison.InvariantCultureIgnoreCase))
                {
                    Package p = new Managers.PackageManager().GetPackage(CustomerId, ParentPackageName);
                    if (p != null && p.IsMaster)
                        result.Add(p);
                }

                return result;
            }
            set
            {
                // Rebuilds the string from scratch with a trailing comma after every id; for
                // example, ids 3 and 8 give "3,8,". The getter's RemoveEmptyEntries makes that
                // trailing comma harmless, and an empty list leaves an empty string.
                Parent_packages_id = string.Empty;
                foreach (Package p in value)
                {
                    Parent_packages_id = Parent_packages_id  + p.PackageID.ToString() + ",";
                }
            }
        }

        /// <summary>
        /// Raw comma-separated parent ids as stored; 4000 is the length given to the mapping.
        /// </summary>
        [PropertyMapping("parent_packages_id",4000, SqlDbType.NVarChar)]
        public string Parent_packages_id
        {
            get { return _Parent_Packages_ids; }
            set { _Parent_Packages_ids = value; }
        }
	}
}
