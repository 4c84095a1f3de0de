using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using evberia.ClientManager.ContentRepository.Utils.XML;

namespace evberia.ClientManager.ContentRepository
{
  /// <summary>
  /// One version of a package: its description and its ContentUnits.
  /// Can be serialized to XML
  /// </summary>
  public class ContentPackage : IEnumerable, IXmlSerializable
  {
    private class TagNames
    {
      public static string ContentPackage = "ContentPackage";
      public static string ContentUnit = "ContentUnit";
      public static string CustomerID = "CustomerID";
      public static string Name = "Name";
      public static string Version = "Version";
      public static string Description = "Description";
      public static string KeyUnit = "KeyUnit";
      public static string Uploaded = "Uploaded";
    }

    /*Units in the order they were added*/private ArrayList _Units = new ArrayList();

    /// <summary>
    /// constructor
    /// </summary>
    public ContentPackage()
    {
      CustomerID = -1;
      Version = -1;
      Name = Description = KeyUnit = string.Empty;
    }
    #region Properties
    /// <summary>Customer id</summary>
    public int CustomerID { get; set; }
    /// <summary>Package name</summary>
    public string Name { get; set; }
    /// <summary>Package version (index in the package history + 1)</summary>
    public int Version { get; set; }
    /// <summary>Description</summary>
    public string Description { get; set; }
    /// <summary>Name of the key unit</summary>
    public string KeyUnit { get; set; }
    /// <summary>All units of this version are in the repository</summary>
    public bool Uploaded { get; set; }
    #endregion
    #region Units
    /// <summary>
    /// Returns the unit named unitName, null if the package has none
    /// </summary>
    public ContentUnit Item(string unitName)
    {
      foreach (ContentUnit unit in _Units)
        if (unit.Name == unitName)
          return unit;
      return null;
    }
    public void Add(ContentUnit unit)
    {
      _Units.Add(unit);
    }
    public void Remove(string unitName)
    {
      _Units.Remove(Item(unitName));
    }
    public IEnumerator GetEnumerator()
    {
      return _Units.GetEnumerator();
    }
    #endregion

    public string SaveToXml()
    {
      using (Stream stream = new MemoryStream())
      {
        XmlSerializer.Serialize(this, stream);
        var doc = new XmlDocument();
        stream.Position = 0;
        doc.Load(stream);
        return doc.DocumentElement.OuterXml;
      }
    }
    public void LoadFromXml(string xml)
    {
      using (Stream stream = new MemoryStream(Encoding.UTF8.GetBytes(xml), false))
        XmlSerializer.Deserialize(this, stream);
    }
    #region IXmlSerializable
    public void Serialize(XmlDocument xmlDoc, XmlNode parentNode)
    {
      if (parentNode is XmlDocument)
        parentNode = XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.ContentPackage, parentNode);
      XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.CustomerID, CustomerID, parentNode);
      XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.Name, Name, parentNode);
      XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.Version, Version, parentNode);
      XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.Description, Description, parentNode);
      XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.KeyUnit, KeyUnit, parentNode);
      XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.Uploaded, Uploaded ? 1 : 0, parentNode);
      foreach (ContentUnit unit in this)
        unit.Serialize(xmlDoc, XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.ContentUnit, parentNode));
    }
    public void Deserialize(XmlNode node)
    {
      _Units.Clear();
      CustomerID = XmlSerializer.Helpers.GetNodeValueAsInt(node.SelectSingleNode(TagNames.CustomerID), -1);
      Name = ContentUnit.GetText(node, TagNames.Name);
      Version = XmlSerializer.Helpers.GetNodeValueAsInt(node.SelectSingleNode(TagNames.Version), -1);
      Description = ContentUnit.GetText(node, TagNames.Description);
      KeyUnit = ContentUnit.GetText(node, TagNames.KeyUnit);
      Uploaded = XmlSerializer.Helpers.GetNodeValueAsInt(node.SelectSingleNode(TagNames.Uploaded), 0) > 0;
      foreach (XmlNode n in node.SelectNodes(TagNames.ContentUnit))
      {
        var unit = new ContentUnit();
        unit.Deserialize(n);
        Add(unit);
      }
    }
    #endregion
  }
}
