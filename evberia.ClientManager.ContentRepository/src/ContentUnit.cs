using System;
using System.Xml;
using evberia.ClientManager.ContentRepository.Utils.XML;

namespace evberia.ClientManager.ContentRepository
{
  /// <summary>
  /// Type of the content of a unit (stored as int)
  /// </summary>
  public enum ContentType
  {
    UNDEFINED,
    NONE,
    SBROWSER,
    COMPOSER_5,
    COMPOSER_7,
    WEB,
    ASP_WEB,
    PP,
    FRE,
    Media,
    TextOverlay,
    Update
  }

  /// <summary>
  /// How a unit is packed (stored as int)
  /// </summary>
  public enum PackType
  {
    UNDEFINED
  }

  /// <summary>
  /// Installation state of a unit (stored as int)
  /// </summary>
  public enum UnitStatus
  {
    OK,
    SETUP,
    SUCCESSFULLY_INSTALLED
  }

  /// <summary>
  /// One unit (archive) of a ContentPackage. Can be serialized to XML
  /// </summary>
  public class ContentUnit : IXmlSerializable
  {
    private class TagNames
    {
      public static string Name = "UnitName";
      public static string Description = "Description";
      public static string Version = "Version";
      public static string ContentType = "ContentType";
      public static string KeyFile = "KeyFile";
      public static string VirtualPath = "VirtualPath";
      public static string ClientPath = "ClientPath";
      public static string TerminalPath = "TerminalPath";
      public static string PackType = "PackType";
      public static string Uploaded = "Uploaded";
      public static string Status = "Status";
    }

    /// <summary>
    /// constructor
    /// </summary>
    public ContentUnit()
    {
      Name = Description = KeyFile = VirtualPath = ClientPath = TerminalPath = string.Empty;
    }
    #region Properties
    /// <summary>Unit name (archive {Name}.zip,{Version})</summary>
    public string Name { get; set; }
    /// <summary>Description</summary>
    public string Description { get; set; }
    /// <summary>Unit version</summary>
    public int Version { get; set; }
    /// <summary>Content type</summary>
    public ContentType ContentType { get; set; }
    /// <summary>File to start</summary>
    public string KeyFile { get; set; }
    /// <summary>Virtual directory (web content)</summary>
    public string VirtualPath { get; set; }
    /// <summary>Path on the client that uploads the unit</summary>
    public string ClientPath { get; set; }
    /// <summary>Install path on the terminal</summary>
    public string TerminalPath { get; set; }
    /// <summary>Pack type</summary>
    public PackType PackType { get; set; }
    /// <summary>The archive is in the repository</summary>
    public bool Uploaded { get; set; }
    /// <summary>Installation state</summary>
    public UnitStatus Status { get; set; }
    #endregion
    #region IXmlSerializable
    public void Serialize(XmlDocument xmlDoc, XmlNode parentNode)
    {
      XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.Name, Name, parentNode);
      XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.Description, Description, parentNode);
      XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.Version, Version, parentNode);
      XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.ContentType, (int)ContentType, parentNode);
      XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.KeyFile, KeyFile, parentNode);
      XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.VirtualPath, VirtualPath, parentNode);
      XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.ClientPath, ClientPath, parentNode);
      XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.TerminalPath, TerminalPath, parentNode);
      XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.PackType, (int)PackType, parentNode);
      XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.Uploaded, Uploaded ? 1 : 0, parentNode);
      XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.Status, (int)Status, parentNode);
    }
    public void Deserialize(XmlNode node)
    {
      Name = GetText(node, TagNames.Name);
      Description = GetText(node, TagNames.Description);
      Version = XmlSerializer.Helpers.GetNodeValueAsInt(node.SelectSingleNode(TagNames.Version), 0);
      ContentType = (ContentType)XmlSerializer.Helpers.GetNodeValueAsInt(node.SelectSingleNode(TagNames.ContentType), 0);
      KeyFile = GetText(node, TagNames.KeyFile);
      VirtualPath = GetText(node, TagNames.VirtualPath);
      ClientPath = GetText(node, TagNames.ClientPath);
      TerminalPath = GetText(node, TagNames.TerminalPath);
      PackType = (PackType)XmlSerializer.Helpers.GetNodeValueAsInt(node.SelectSingleNode(TagNames.PackType), 0);
      Uploaded = XmlSerializer.Helpers.GetNodeValueAsInt(node.SelectSingleNode(TagNames.Uploaded), 0) > 0;
      Status = (UnitStatus)XmlSerializer.Helpers.GetNodeValueAsInt(node.SelectSingleNode(TagNames.Status), 0);
    }
    #endregion

    internal static string GetText(XmlNode node, string tag)
    {
      XmlNode n = node.SelectSingleNode(tag);
      return (n != null) ? n.InnerText : string.Empty;
    }
  }
}
