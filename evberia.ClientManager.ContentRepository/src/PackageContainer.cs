/*
 * Holds an ordered list of ContentPackage objects and converts it to and from XML. Serialize
 * writes one ContentPackages element with a ContentPackage child for each item, and each package
 * fills its own child. Deserialize clears the list and rebuilds it from the ContentPackage
 * children of the node it is given. Load and Save connect this to a file through XmlSerializer:
 * Load ignores failures, while Save passes them on to the caller.
 */
using System;
using System.Collections;
using System.IO;
using evberia.ClientManager.ContentRepository.Utils.XML;

namespace evberia.ClientManager.ContentRepository
{
  /// <summary>
  /// Содержит список ContentPackage.
  /// Может быть сериализован в XML
  /// </summary>
  public class PackageContainer : ICollection, IXmlSerializable
  {
    /// <summary>
    /// Element names used by both Serialize and Deserialize; if either name changes, files written
    /// earlier are no longer read back.
    /// </summary>
    private class TagNames
    {
      public static string ContentPackage = "ContentPackage";
      public static string ContentPackages = "ContentPackages";
    }

    /*Для реализации ICollection*/private ArrayList _InnerList = new ArrayList();
    /// <summary>
    /// constructor
    /// </summary>
    public PackageContainer()
    {
    }
    /// <summary>
    /// ICollection.Add
    /// </summary>
    public int Add(ContentPackage contentPackage)
    {
      // Returns the zero-based position where the package was stored, so the first Add returns 0.
      return _InnerList.Add(contentPackage);
    }
    public void Clear()
    {
      _InnerList.Clear();
    }
    /// <summary>
    /// ICollection.Item
    /// </summary>
    public ContentPackage this[int index]
    {
      get
      {
        return ((ContentPackage)_InnerList[index]);
      }
    }
    public void Remove(string key)
    {
      _InnerList.Remove(key);
    }
    public void RemoveAt(int index)
    {
      _InnerList.RemoveAt(index);
    }
    public bool Contains(string key)
    {
      return _InnerList.Contains(key);
    }
    public IEnumerator GetEnumerator()
    {
      return _InnerList.GetEnumerator();
    }	
    public void CopyTo(Array array, int index)
    {
      _InnerList.CopyTo(array, index);
    }	
    /// <summary>
    /// Загрузка данных из файла
    /// </summary>
    public void Load(string file)
    {
      try
      {
        // The empty catch swallows any exception while opening or reading, so a missing or
        // malformed file returns without any signal to the caller.
        using (Stream fileStream = File.Open(file, FileMode.Open, FileAccess.Read))
          XmlSerializer.Deserialize(this, fileStream);
      }
      catch { }
    }
    /// <summary>
    /// Сохранить данные в файл
    /// </summary>
    public void Save(string file)
    {
      try
      {
        // FileMode.Create overwrites an existing file or creates a new one.
        using (Stream fileStream = File.Open(file, FileMode.Create, FileAccess.Write))
          XmlSerializer.Serialize(this, fileStream);
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    public int Count
    {
      get
      {
        return _InnerList.Count;
      }
    }
	bool System.Collections.ICollection.IsSynchronized
	{
      get
      {
        return _InnerList.IsSynchronized;
      }
    }
    object System.Collections.ICollection.SyncRoot
    {
      get
      {
        return _InnerList.SyncRoot;
      }
    }

    public void Serialize(System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode parentNode)
    {
      var node = XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.ContentPackages, parentNode);
      foreach (ContentPackage pkg in this)
      {
        var n = XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.ContentPackage, node);
        pkg.Serialize(xmlDoc, n);
      }
    }
    public void Deserialize(System.Xml.XmlNode node)
    {
      // Clearing first makes the loaded packages replace any earlier contents instead of adding to
      // them.
      Clear();
      // SelectNodes with a bare name matches direct children only, so the node passed in must be
      // the ContentPackages element; a node with two ContentPackage children gives a Count of 2.
      var nodes = node.SelectNodes(TagNames.ContentPackage);
      if (nodes != null)
      {
        foreach (System.Xml.XmlNode n in nodes)
        {
          var pkg = new ContentPackage();
          pkg.Deserialize(n);
          Add(pkg);
        }
      }
    }
  }
}
