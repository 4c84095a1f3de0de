using System;
using evberia.ClientManager.LicenseManager.Common;
using evberia.shared.AutoSetup.Common;

namespace Examples
{
    static partial class Program
    {
        // the host's part of the License Manager plug-in: load it, then show its wizard,
        // or register the player unattended from the setup profile (INI) given
        static int License(string[] args)
        {
            ILicenseManager lm = LicenseManagerAccessor.GetLicenseManager();
            Console.WriteLine("connected: " + lm.IsConnected());
            if (args.Length == 0)
            {
                lm.ShowLMConfig(null);
                Console.WriteLine("connected: " + lm.IsConnected());
                return 0;
            }
            bool done = lm.PerformAutoSetup(new AutoSetupConfig { SetupProfilePath = args[0] });
            Console.WriteLine("registered: " + done);
            return done ? 0 : 1;
        }
    }
}
