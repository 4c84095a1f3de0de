using System.IO;
using System.Reflection;
using System.Runtime.Remoting;

namespace evberia.ClientManager.LicenseManager.Common
{
  public class LicenseManagerAccessor
  {
    public static ILicenseManager GetLicenseManager()
    {
      string strPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
      ObjectHandle objHandle = System.Activator.CreateInstanceFrom(Path.Combine(strPath, "evberia.ClientManager.LicenseManager.dll"),
                                                                   "evberia.ClientManager.LicenseManager.LicenseManager");

      return (ILicenseManager)objHandle.Unwrap();
    }
  }
}
