namespace evberia.shared.AutoSetup.Common
{
  /// <summary>
  /// Settings of an unattended setup, handed to ILicenseManager.PerformAutoSetup.
  /// </summary>
  public class AutoSetupConfig
  {
    /// <summary>
    /// The setup profile (INI) to register from; null or empty means %SystemDrive%\SetupProfile.ini.
    /// </summary>
    public string SetupProfilePath { get; set; }
  }
}
