using System;
using System.Collections;
using evberia.ClientManager.DataAccess.Business.Entities;
using evberia.ClientManager.DataAccess.MsSqlBroker;

namespace evberia.ClientManager.DataAccess.Business.Managers
{
    public class PackageManager
    {
        public ICollection GetPackages(int customerID)
        {
            return DbManager.ExecuteQuery<Package>(DbRequests.CmdGetPackages(customerID));
        }

        public Package GetPackage(int customerId, string name)
        {
            if(string.IsNullOrEmpty(name))
                return null;
                
            int packageId = GetPackageId(customerId, name);
            if(packageId == -1)
                return null;

            return GetPackage(packageId);
        }

        public Package GetPackage(int packageId)
        {
            IList res = DbManager.ExecuteQuery<Package>(DbRequests.CmdGetPackage(packageId));
            if(res == null || res.Count <= 0)
                return null;

            return res[0] as Package;
        }

        public int UpdatePackage(int packageId, string name, string description)
        {
            return DbManager.ExecuteNonQuery(DbRequests.CmdUpdatePackage(packageId, name, description));
        }

        public int AssignPackage(int packageId, int unitsAssigned)
        {
            return DbManager.ExecuteNonQuery(DbRequests.CmdAssignPackage(packageId, unitsAssigned));
        }

        public int FreePackage(int packageId, int unitsAssigned)
        {
            return DbManager.ExecuteNonQuery(DbRequests.CmdFreePackage(packageId, unitsAssigned));
        }

        public int DeletePackage(int packageId)
        {
            return DbManager.ExecuteNonQuery(DbRequests.CmdDeletePackage(packageId));
        }

        public Package AddPackage(string name, int customerId, string parentPackageName, int totalUnits, bool isMaster, string description)
        {
            IList res;
            res = DbManager.ExecuteQuery<Package>(DbRequests.CmdAddPackage(name, customerId, parentPackageName, totalUnits, isMaster, description));
            if(res == null || res.Count <= 0)
                return null;

            return res[0] as Package;
        }

        public int GetPackageId(int customerId, string name)
        {
            return DbManager.ExecuteScalar<int>(DbRequests.CmdGetPackageId(customerId, name));
        }
    }
}
