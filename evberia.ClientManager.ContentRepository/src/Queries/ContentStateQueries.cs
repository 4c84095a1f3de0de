using System;

namespace evberia.ClientManager.ContentRepository.Queries
{
  /// <summary>
  /// Which packages a terminal should download and play
  /// </summary>
  public class CheckAvailableContentQuery
  {
    public int CustomerID;
    public string TerminalID;
  }
  /// <summary>
  /// A terminal has downloaded the whole package
  /// </summary>
  public class FinishDownloadQuery
  {
    public int CustomerID;
    public string TerminalID;
    public string PackageName;
    public int PackageVersion;
  }
  /// <summary>
  /// The state of a terminal's content (a PackageScenario) and its status text
  /// </summary>
  public class ReplyContentStateQuery
  {
    public int CustomerID;
    public string TerminalID;
    public string PackageScenarioXML;
    public string StatusMessage;
    public bool DropOldContent;
  }
}
