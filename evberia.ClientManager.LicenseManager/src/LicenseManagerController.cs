/*
 * Keeps one shared controller, created once by the static initializer, which holds a terminal
 * profile that callers set and read and a terminal service client made in the protected
 * constructor.
 */
using ProfileLibraryNet;

namespace evberia.ClientManager.LicenseManager
{
	using evberia.ClientManager.LicenseManager.TerminalServiceClient;

	class LicenseManagerController
	{
		#region Singleton

		private static readonly LicenseManagerController instance = new LicenseManagerController();

		protected LicenseManagerController()
		{
			tsClient = new TerminalService();
		}

		public static LicenseManagerController Instance
		{
			get
			{
				return instance;
			}
		}

		#endregion

		#region Fields

		public TerminalProfile TerminalProfile { get; set; }

		private TerminalService tsClient;
		#endregion
	}
}
