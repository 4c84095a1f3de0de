/*
 * Holds one assignment row: a package id, version, name and description plus the download and play
 * times returned by DbManager queries. The PropertyMapping attributes pair each property with a
 * name, a length and an SqlDbType. The run-after-download value is stored once as an int and
 * exposed both raw and as a bool. ForceUpdate carries no mapping and is filled in by
 * AssignmentManager from the terminal's own flag.
 */
using System;
using System.Data;
using evberia.ClientManager.DataAccess.MsSqlBroker;

namespace evberia.ClientManager.DataAccess.Business.Entities
{
    public class Assignment
    {
        private int    _AssignmentID   ;
        private int    _PackageID      ;
        private string _PackageName    ;
        private int    _Packageversion ;
        private string _PackageDescription ;
        private DateTime _DownloadTime ;
        private DateTime _PlayTime     ;
        /// <summary>
        /// Backs both RunAfterDownloadInt and RunAfterDownload, so each property sees the other's
        /// writes.
        /// </summary>
        private int    _RunAfterDownload;
        private bool   _ForceUpdate;

        [PropertyMapping("assignment_id", 4, SqlDbType.Int)]
        public int AssignmentID
        {
            get { return _AssignmentID; }
            set { _AssignmentID = value; }
        }

        [PropertyMapping("package_id", 4, SqlDbType.Int)]
        public int PackageID
        {
            get { return _PackageID; }
            set { _PackageID = value; }
        }

        [PropertyMapping("package_version", 4, SqlDbType.Int)]
        public int PackageVersion
        {
            get { return _Packageversion; }
            set { _Packageversion = value; }
        }

        [PropertyMapping("package_name", 50, SqlDbType.NVarChar)]
        public string PackageName
        {
            get { return _PackageName; }
            set { _PackageName = value; }
        }

        [PropertyMapping("download_time", 10, SqlDbType.DateTime)]
        public DateTime DownloadTime
        {
            get { return _DownloadTime; }
            set { _DownloadTime = value; }
        }

        [PropertyMapping("package_description", 80, SqlDbType.NVarChar)]
        public string Description
        {
            get { return _PackageDescription; }
            set { _PackageDescription = value; }
        }


        [PropertyMapping("play_time", 10, SqlDbType.DateTime)]
        public DateTime PlayTime
        {
            get { return _PlayTime; }
            set { _PlayTime = value; }
        }

        [PropertyMapping("run_after_download", 4, SqlDbType.Int)]
        public int RunAfterDownloadInt
        {
            get { return _RunAfterDownload; }
            set { _RunAfterDownload = value; }
        }

        public bool RunAfterDownload
        {
            // Reads true only when the stored int is above zero, so a negative value also counts
            // as false; writing stores exactly 1 or 0.
            get { return _RunAfterDownload <= 0 ?false: true; }
            set { _RunAfterDownload = value?1: 0; }
        }

        public bool ForceUpdate
        {
            get { return _ForceUpdate; }
            set { _ForceUpdate = value; }
        }
    }
}
