using System.Windows.Forms;
using evberia.shared.AutoSetup.Common;

namespace evberia.ClientManager.LicenseManager.Common
{
  public interface ILicenseManager
  {
    string GetTSPath();

    bool IsConnected();
    bool IsServiceStarted();
    string GetCNSHost();
    void ShowLMConfig(IWin32Window wParent);

    string MaintenanceScreenPassword { get; set; }
    bool   EnableMaintenanceScreen { get; set; }

    void SetHotkeys(long startHotkey, long stopHotkey);
    void GetHotkeys(out long startHotkey, out long stopHotkey);

    void GetScreenshotSettings(out bool enabled, out int period, out string application);
    void SetScreenshotSettings(bool enabled, int period, string application);

    void StartService();
    void ShutdownService();

    bool PerformAutoSetup( AutoSetupConfig asc );
  }
}
