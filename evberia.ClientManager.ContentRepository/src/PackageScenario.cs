/*
 * Describes one package to be built: its name, customer, version, key unit, status and
 * description, plus a set of ScenarioUnit entries keyed by unit name so that no two share a name.
 * Serialize writes the scalar values as attributes and each unit as a ScenarioUnit child element,
 * and Deserialize reverses this. Save, SaveToXml and LoadFromXml pass through XmlSerializer and a
 * MemoryStream. Save writes PackageScenario.xml into the working directory given to the
 * constructor.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using evberia.ClientManager.ContentRepository.Utils.XML;

namespace evberia.ClientManager.ContentRepository
{
  /// <summary>
  /// Хранит структуру упаковываемого пакета. PackageScenario может быть сериализован в XML
  /// </summary>
  public class PackageScenario : ICollection, IXmlSerializable
  {
    #region Нутро
    /// <summary>
    /// A value of -1 for CustomerID and Version marks a value not yet set, and Deserialize also
    /// falls back to -1 when Version cannot be read.
    /// </summary>
    private int _CustomerID = -1;
    private string _Name = string.Empty;
    private string _Description = string.Empty;
    private int _Version = -1;
    private string _KeyUnit;
    /// <summary>
    /// Only Save uses this, to locate the output file; it is not written to XML.
    /// </summary>
    private string _WorkinDir;
    private string _Status;

    /// <summary>
    /// Attribute and element names shared by Serialize and Deserialize, so the two must stay in
    /// step.
    /// </summary>
    private class TagNames
    {
      public static string PackageScenario = "PackageScenario";
      public static string ScenarioUnit = "ScenarioUnit";
      public static string CustomerID = "CustomerID";
      public static string Name = "Name";
      public static string KeyUnit = "KeyUnit";
      public static string Version = "Version";
      public static string Status = "Status";
      public static string Description = "Description";
    }

    /*Внутренний контейнер*/private HybridDictionary _InnerDictionary = new HybridDictionary();
    #endregion

    /// <summary>
    /// constructor
    /// </summary>
    public PackageScenario(string workinDir)
    {
      _WorkinDir = workinDir;
    }
    #region Свойства
    /// <summary>
    /// Имя пакета
    /// </summary>
    public string Name
    {
      get
      {
        return _Name;
      }
      set
      {
        _Name = value;
      }
    }
    /// <summary>
    /// Ид клиента
    /// </summary>
    public int CustomerID
    {
      get
      {
        return _CustomerID;
      }
      set
      {
        _CustomerID = value;
      }
    }
    /// <summary>
    /// Версия пакета
    /// </summary>
    public int Version
    {
      get
      {
        return _Version;
      }
      set
      {
        _Version = value;
      }
    }
    /// <summary>
    /// Описание пакета
    /// </summary>
    public string Description
    {
      get
      {
        return _Description;
      }
      set
      {
        _Description = value;
      }
    }
    /// <summary>
    /// Ключевой том
    /// </summary>
    public string KeyUnit
    {
      get
      {
        return _KeyUnit;
      }
      set
      {
        _KeyUnit = value;
      }
    }
    /// <summary>
    /// Состояние
    /// </summary>
    public string Status
    {
      get
      {
        return _Status;
      }
      set
      {
        _Status = value;
      }
    }
    #endregion
    #region ICollection
    /// <summary>
    /// Добавляет файлы пакета в коллекцию
    /// </summary>
    /// <param name="scenarioUnit">Добавляемая единица рабочего набора</param>
    public void Add(ScenarioUnit scenarioUnit)
    {
      // Units are keyed by UnitName, so a second unit with the same name throws ArgumentException
      // instead of replacing the first; a null UnitName makes the Contains lookup throw
      // ArgumentNullException.
      if (Contains(scenarioUnit.UnitName))
      { 
		  string str = string.Format("Specified object (Id = {0}) is already contained in collection", scenarioUnit.UnitName);
		  throw new ArgumentException(str);
	  }
      _InnerDictionary.Add(scenarioUnit.UnitName, scenarioUnit);
    }
    public void Clear()
    {
      _InnerDictionary.Clear();
    }
    /// <summary>
    /// Удаляет пакет из коллекции
    /// </summary>
    /// <param name="key">Ид файла пакета</param>
    public void Remove(string key)
    {
      _InnerDictionary.Remove(key);
    }
    public bool Contains(string key)
    {
      return _InnerDictionary.Contains(key);
    }
    public IEnumerator GetEnumerator()
    {
      // Enumerates only the ScenarioUnit values, not the keys; HybridDictionary does not promise
      // insertion order, so serialized units may come out in a different order from the one they
      // were added in.
      return _InnerDictionary.Values.GetEnumerator();
    }
    public void CopyTo(Array array, int index)
    {
      _InnerDictionary.Values.CopyTo(array, index);
    }
	bool ICollection.IsSynchronized
	{
      get
      {
        return _InnerDictionary.IsSynchronized;
      }
    }
    object ICollection.SyncRoot
    {
      get
      {
        return _InnerDictionary.SyncRoot;
      }
    }
    /// <summary>
    /// Количество элементов
    /// </summary>
    public int Count
    {
      get
      {
        return _InnerDictionary.Count;
      }
    }
    #endregion

    /// <summary>
    /// Сохранение данных в XML файле
    /// </summary>
    public void Save()
    {
      try
      {
        //Опредяем путь к файлу, в который будем записывать xml
        string fileName = Path.Combine(_WorkinDir, "PackageScenario.xml");
        //Создаём временный поток
        using (Stream tempWriteStream = new MemoryStream())
        {
          //Сохраняем xml во временный поток
          XmlSerializer.Serialize(this, tempWriteStream);
          //Загружаем этот поток в документ
          var doc = new System.Xml.XmlDocument();
          // Rewinding is needed because serializing leaves the position at the end; without it,
          // Load would find no content and fail.
          tempWriteStream.Position = 0;
          // The file is written only after the XML parses, and an existing PackageScenario.xml is
          // overwritten.
          doc.Load(tempWriteStream);
          //Сохраняем его в файл
          doc.Save(fileName);
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    public string SaveToXml()
    {
      try
      {
        //Создаём временный поток
        using(Stream tempWriteStream = new MemoryStream())
	    {
          //Сохраняем xml во временный поток
          XmlSerializer.Serialize(this, tempWriteStream);
          //Загружаем этот поток в документ
          var doc = new System.Xml.XmlDocument();
          tempWriteStream.Position = 0;
          doc.Load(tempWriteStream);
		  // The OuterXml of the root element leaves out any XML declaration and gives just the
		  // PackageScenario element text.
		  return doc.DocumentElement.OuterXml;
	    }
      }
	  catch(Exception ex)
      {
        throw ex;
      }
    }
    public void LoadFromXml(string xml)
    {
      try
      {
		// The string becomes UTF-8 bytes in a read-only MemoryStream, so XmlSerializer can read it
		// the way it reads a file.
		byte[] bytes = Encoding.UTF8.GetBytes(xml);
        using (Stream stream = new MemoryStream(bytes, false))
	      XmlSerializer.Deserialize(this, stream);
      }
	  catch(Exception ex)
      {
         throw ex;
      }
    }
    #region Методы интерфейса IXmlSerializable 
    public void Serialize(System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode parentNode)
    {
      // When handed the document itself, this creates a PackageScenario root element; when handed
      // an element, for example one made by an enclosing container, it puts the attributes
      // directly onto that element.
      if (parentNode is System.Xml.XmlDocument)
        parentNode = XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.PackageScenario, parentNode);
      XmlSerializer.Helpers.CreateAttribute(xmlDoc, TagNames.Version, Version, parentNode);
      XmlSerializer.Helpers.CreateAttribute(xmlDoc, TagNames.KeyUnit, KeyUnit, parentNode);
      XmlSerializer.Helpers.CreateAttribute(xmlDoc, TagNames.CustomerID, CustomerID, parentNode);
      XmlSerializer.Helpers.CreateAttribute(xmlDoc, TagNames.Name, Name, parentNode);
      XmlSerializer.Helpers.CreateAttribute(xmlDoc, TagNames.Status, Status, parentNode);
      XmlSerializer.Helpers.CreateAttribute(xmlDoc, TagNames.Description, Description, parentNode);
      foreach (ScenarioUnit scenario in this)
      {
        var node = XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.ScenarioUnit, parentNode);
        scenario.Serialize(xmlDoc, node);
      }
    }
    public void Deserialize(System.Xml.XmlNode node)
    {
      // Units are cleared before any attribute is read, so a failure below leaves an empty unit
      // set with some properties already overwritten.
      Clear();
      try
      {
        // A missing Version attribute (null dereference), a non-numeric value and an out-of-range
        // value all end in the catch; for example, Version="abc" yields -1.
        Version = Convert.ToInt32(node.Attributes[TagNames.Version].Value);
      }
      catch
      {
        Version = -1;
      }
      // KeyUnit, Name and CustomerID are required: if one is absent, reading Value throws
      // NullReferenceException and deserialization stops here.
      KeyUnit = node.Attributes[TagNames.KeyUnit].Value;
      Name = node.Attributes[TagNames.Name].Value;
      CustomerID = Convert.ToInt32(node.Attributes[TagNames.CustomerID].Value);
      // Status is optional and stays null when absent, while a missing Description becomes an
      // empty string.
      Status = node.Attributes[TagNames.Status]?.Value;
      Description = node.Attributes[TagNames.Description]?.Value ?? string.Empty;

      var nodes = node.SelectNodes(TagNames.ScenarioUnit);
      if (nodes != null)
      {
        foreach (System.Xml.XmlNode n in nodes)
        {
          var scenario = new ScenarioUnit();
          scenario.Deserialize(n);
          // A duplicate ScenarioUnit name in the XML makes Add throw, leaving the units before the
          // duplicate loaded.
          Add(scenario);
        }
      }
    }
    #endregion
  }
}
