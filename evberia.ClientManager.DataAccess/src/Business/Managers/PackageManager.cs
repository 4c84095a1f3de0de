/*
 * Runs each package query or change as one DbRequests command through DbManager, and turns
 * single-row results into a Package or null. The overloads pick between addressing a package by id
 * or by customer and name. IsPackageRelationSupported reports whether the database version is at
 * least 2.0.9. Package.Parent_Packages calls back into this class to load each parent.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using evberia.ClientManager.DataAccess.Business.Entities;
using evberia.ClientManager.DataAccess.MsSqlBroker;

namespace evberia.ClientManager.DataAccess.Business.Managers
{
    /// <summary>
    /// Управление пакетами данных.
    /// </summary>
    public class PackageManager
    {
        /// <summary>
        /// Reads the first version row and answers true from 2.0.9 up. For example, 3.0.0, 2.1.0
        /// and 2.0.9 give true, while 2.0.8 and 1.9.50 give false. An empty result gives false.
        /// </summary>
        public bool IsPackageRelationSupported()
        {
            IList version = DbManager.ExecuteQuery<Entities.Version>(DbRequests.CmdGetVersion());

            if (version.Count == 0)
            {
                return false;
            }

            Entities.Version currentVersion = (Entities.Version)version[0];
            
            // The checks run from the most significant part down, so a higher major number wins
            // regardless of minor and build.
            if (currentVersion.Major > 2)
            {
                return true;
            }

            if ((currentVersion.Major == 2) && currentVersion.Minor > 0)
            {
                return true;
            }

            if ((currentVersion.Major == 2) && (currentVersion.Minor == 0) && (currentVersion.Build >= 9))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Получить список всех пакетов данных
        /// </summary>
        /// <param name="customerID">идентификатор заказчика</param>
        /// <returns>список пакетов данных</returns>
        public static IList GetPackages(int customerID, bool skipChildPackages)
        {
            // skipChildPackages is only forwarded to the command.
            return DbManager.ExecuteQuery<Package>(DbRequests.CmdGetPackages(customerID, skipChildPackages));
        }

        public static ICollection GetPackages(int customerID)
        {
            return DbManager.ExecuteQuery<Package>(DbRequests.CmdGetPackages(customerID));
        }

        /// <summary>
        /// Выборка отдельного пакета по идентификатору пакета
        /// </summary>
        /// <param name="packageID">идентификатор пакета</param>
        /// <returns>пакет 
        /// или <code>null</code>, если пакет не был найден</returns>
        public Entities.Package GetPackage(int packageID)
        {
            // Takes the first row if several match; the as cast gives null if the row is not a
            // Package.
            IList list = DbManager.ExecuteQuery<Package>(DbRequests.CmdGetPackage(packageID));
            
            if (list != null
                && list.Count > 0)
            {
                return list[0] as Package;
            }

            return null;
        }

        /// <summary>
        /// Выборка отдельного пакета по имени
        /// </summary>
        /// <param name="name">имя пакета</param>
        /// <returns>пакет 
        /// или <code>null</code>, если пакет не был найден</returns>
        public Entities.Package GetPackage(int customerID, string name)
        {
            IList list = DbManager.ExecuteQuery<Package>(DbRequests.CmdGetPackageByName(customerID, name));

            if (list != null
                && list.Count > 0)
            {
                return list[0] as Package;
            }

            return null;
        }

        public int GetPackageId(int customerId, string name)
        {
            // Fetches only the id through a scalar query rather than mapping a full Package row.
            return DbManager.ExecuteScalar<int>(DbRequests.CmdGetPackageId(customerId, name));
        }

        public IList GetChildPackages(int customerID, string parentName)
        {
            // Looks children up by the parent's name, the same link that ParentPackageName holds
            // on each child.
            return DbManager.ExecuteQuery<Package>(DbRequests.CmdGetChildPackages(customerID, parentName));
        }

        #region Add/Update methods

        /// <summary>
        /// Добавление нового пакета
        /// </summary>
        /// <param name="customerID">идентификатор заказчика</param>
        /// <param name="name">имя-идентификатор пакета</param>
        /// <param name="description">описание пакета</param>
        /// <param name="totalUnits">полный объем юнитов</param>
        /// <returns>код ошибки</returns>
        public int AddPackage(int customerID, string name, string description, int totalUnits)
        {
            // This overload returns the ExecuteNonQuery result, while the overload below returns
            // the inserted row as a Package, or null when the command yields none.
            return DbManager.ExecuteNonQuery(DbRequests.CmdAddPackage(customerID, name, description, totalUnits));
        }

        public Package AddPackage(string name, int customerId, string parentPackageName, int totalUnits, bool isMaster, string description)
        {
            IList res;
            res = DbManager.ExecuteQuery<Package>(DbRequests.CmdAddPackage(name, customerId, parentPackageName, totalUnits, isMaster, description));
            if(res == null || res.Count <= 0)
                return null;

            return res[0] as Package;
        }

        /// <summary>
        /// Обновление пакета
        /// </summary>
        /// <param name="customerID">идентификатор заказчика</param>
        /// <param name="name">имя-идентификатор пакета</param>
        /// <param name="description">описание пакета</param>
        /// <param name="totalUnits">полный объем юнитов</param>
        public int UpdatePackage(int customerID, string name, string description, int totalUnits)
        {
            return DbManager.ExecuteNonQuery(DbRequests.CmdUpdatePackage(customerID, name, description, totalUnits));
        }

        public int UpdatePackage(int packageId, string name, string description)
        {
            // Addresses the package by id, whereas the four-argument overload addresses it by
            // customer and name.
            return DbManager.ExecuteNonQuery(DbRequests.CmdUpdatePackageById(packageId, name, description));
        }

        /// <summary>
        /// Обновление пакета
        /// </summary>
        /// <param name="package">пакет</param>
        public static int UpdatePackage(Entities.Package package)
        {
            // Sends the id string built by the Parent_Packages setter along with the name,
            // description, parent settings and times. PackageID itself is not passed; only
            // CustomerId and Name identify the package in the command. A null DownloadTime or
            // PlayTime is forwarded as null.
            return DbManager.ExecuteNonQuery(DbRequests.CmdUpdatePackage(package.CustomerId,
                package.Name, package.Description, package.ParentPackageName, package.UpdateParentPackage,
                package.AssignParentPackage, package.DownloadTime, package.PlayTime, package.Parent_packages_id));
        }

        public static int UpdateUnitCount(int customerID, string name, int totalUnits)
        {
            // Uses the same command as the four-argument overload, with a null description.
            return DbManager.ExecuteNonQuery(DbRequests.CmdUpdateUnitCount(customerID, name, null, totalUnits));
        }

        /// <summary>
        /// Обновление пакета
        /// </summary>
        /// <param name="customerID">идентификатор заказчика</param>
        /// <param name="name">имя-идентификатор пакета</param>
        /// <param name="description">описание пакета</param>
        /// <param name="totalUnits">полный объем юнитов</param>
        public static int UpdateUnitCount(int customerID, string name, string description, int totalUnits)
        {
            return DbManager.ExecuteNonQuery(DbRequests.CmdUpdateUnitCount(customerID, name, description, totalUnits));
        }

        public int AssignPackage(int packageId, int unitsAssigned)
        {
            // unitsAssigned is forwarded as given; AssignPackage and FreePackage each call their
            // own command.
            return DbManager.ExecuteNonQuery(DbRequests.CmdAssignPackage(packageId, unitsAssigned));
        }

        public int FreePackage(int packageId, int unitsAssigned)
        {
            return DbManager.ExecuteNonQuery(DbRequests.CmdFreePackage(packageId, unitsAssigned));
        }

        /// <summary>
        /// Удаление пакета
        /// </summary>
        /// <param name="packageID"></param>
        /// <returns></returns>
        public int DeletePackage(int packageID)
        {
            // Returns the ExecuteNonQuery result; no related rows are touched in this method.
            return DbManager.ExecuteNonQuery(DbRequests.CmdDeletePackage(packageID));
        }

        #endregion
    }
}
