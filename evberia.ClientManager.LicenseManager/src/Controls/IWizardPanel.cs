using System.Windows.Forms;

namespace evberia.ClientManager.LicenseManager.Controls
{
	/// <summary>
	/// One page of the license manager wizard (FrmLicenseManager).
	/// </summary>
	public interface IWizardPanel
	{
		/// <summary>The panel to show in the wizard.</summary>
		Panel GetPanel();

		/// <summary>Remembers the previous page and the wizard form.</summary>
		void Init(IWizardPanel prevPanel, FrmLicenseManager parent);

		/// <summary>The next page, or null to stay on this one.</summary>
		IWizardPanel Next();

		/// <summary>The previous page, or null to stay on this one.</summary>
		IWizardPanel Back();

		bool IsLast();

		bool IsFirst();

		/// <summary>Hands the page what the previous one found out.</summary>
		void SetParam(object o);
	}
}
