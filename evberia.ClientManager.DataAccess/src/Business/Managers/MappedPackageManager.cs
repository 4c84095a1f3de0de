/*
 * Loads a package by id and returns its parent packages through Package.Parent_Packages, or null
 * when the id matches no package.
 */
using System.Collections.Generic;
using System.Collections;
using evberia.ClientManager.DataAccess.Business.Entities;
using evberia.ClientManager.DataAccess.MsSqlBroker;

namespace evberia.ClientManager.DataAccess.Business.Managers
{
	public class MappedPackageManager
	{
		public IList<Package> GetMasterPackagesByMappedPackage(int package_id)
		{
			return new PackageManager().GetPackage(package_id)?.Parent_Packages;
		
		}
	}
}
