/*
 * Holds a three-part version row: major, minor and build.
 * PackageManager.IsPackageRelationSupported reads the first such row and compares these numbers
 * against 2.0.9.
 */
using System.Data;

namespace evberia.ClientManager.DataAccess.Business.Entities
{
    public class Version
    {
        private int major;
        private int minor;
        private int build;

        /// <summary>
        /// Each part is compared as a number, so build 10 counts as newer than build 9.
        /// </summary>
        [evberia.ClientManager.DataAccess.MsSqlBroker.PropertyMapping("ver_major", 4, SqlDbType.Int)]
        public int Major
        {
            get { return major; }
            set { major = value; }
        }

        [evberia.ClientManager.DataAccess.MsSqlBroker.PropertyMapping("ver_minor", 4, SqlDbType.Int)]
        public int Minor
        {
            get { return minor; }
            set { minor = value; }
        }

        [evberia.ClientManager.DataAccess.MsSqlBroker.PropertyMapping("ver_build", 4, SqlDbType.Int)]
        public int Build
        {
            get { return build; }
            set { build = value; }
        }
    }
}
