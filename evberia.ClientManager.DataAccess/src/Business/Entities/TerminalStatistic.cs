/*
 * Holds one statistic row for a unit delivered to a terminal: the package id, unit name and type,
 * version and content type. It also carries four timestamps covering the download start and end,
 * the installation and the start of playback. It has no behavior of its own; the same fields are
 * written as separate arguments through TerminalManager.UpdateStatistic.
 */
using System;
using System.Data;
using evberia.ClientManager.DataAccess.MsSqlBroker;

namespace evberia.ClientManager.DataAccess.Business.Entities
{
	public class TerminalStatistic
	{
        private int      _PackageID  	;
        private string   _UnitName   	;
        private int      _Version    	;
        private string   _ContentType	;
        private DateTime _BeginDownload	;
        private DateTime _EndDownload	;
        private DateTime _InstalleAt 	;
        private DateTime _PlaybackSince;
        private string   _UnitType    	;

        [PropertyMapping("package_id", 4, SqlDbType.Int)]
        public int PackageID
        {
            get { return _PackageID; }
            set { _PackageID = value; }
        }

        [PropertyMapping("unit_name", 50, SqlDbType.NVarChar)]
        public string UnitName
        {
            get { return _UnitName; }
            set { _UnitName = value; }
        }

        [PropertyMapping("unit_type", 50, SqlDbType.NVarChar)]
        public string UnitType
        {
            get { return _UnitType; }
            set { _UnitType = value; }
        }


        [PropertyMapping("version", 4, SqlDbType.Int)]
        public int Version
        {
            get { return _Version; }
            set { _Version = value; }
        }

        [PropertyMapping("content_type", 80, SqlDbType.NVarChar)]
        public string ContentType
        {
            get { return _ContentType; }
            set { _ContentType = value; }
        }

        /// <summary>
        /// The four DateTime properties are not nullable, so a missing value cannot show as null
        /// here.
        /// </summary>
        [PropertyMapping("begin_download_time", 8, SqlDbType.DateTime)]
        public DateTime BeginDownload
        {
            get { return _BeginDownload; }
            set { _BeginDownload = value; }
        }

        [PropertyMapping("end_download_time", 8, SqlDbType.DateTime)]
        public DateTime EndDownload
        {
            get { return _EndDownload; }
            set { _EndDownload = value; }
        }

        /// <summary>
        /// InstalleAt maps to install_time and PlaybackSince to play_time, so the property and
        /// mapped names differ here.
        /// </summary>
        [PropertyMapping("install_time", 8, SqlDbType.DateTime)]
        public DateTime InstalleAt
        {
            get { return _InstalleAt; }
            set { _InstalleAt = value; }
        }
        
        [PropertyMapping("play_time", 8, SqlDbType.DateTime)]
        public DateTime PlaybackSince
        {
            get { return _PlaybackSince; }
            set { _PlaybackSince = value; }
        }
	}
}
