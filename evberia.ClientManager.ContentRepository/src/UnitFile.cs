/*
 * Records the contents of a zip archive as a collection of entries keyed by their normalized
 * lowercase path, and stores that list as XML. The UnitFiles constructor walks a ZipForge archive
 * with FindFirst and FindNext and turns each item into a UnitFileEntry that holds the path, size,
 * write time and a directory flag. UnitDifference looks up disk files in this collection by
 * relative path to decide what changed. SaveToXml and LoadFromXml pass this object to the
 * XmlSerializer helper, and Serialize and Deserialize define the element layout.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Specialized;
using System.Xml;

using evberia.ClientManager.ContentRepository.Utils.XML;

namespace evberia.ClientManager.ContentRepository
{
   public class UnitFileEntry : IXmlSerializable
   {
      #region Fields
      private class TagNames
      {
         public static string UnitFile       = "UnitFile";
         public static string EntryName      = "EntryName";
         public static string Directory      = "Directory";
         public static string FileSize       = "FileSize";
         public static string FileTime       = "FileTime";
         public static string FileName       = "FileName";
         public static string DirectoryName  = "DirectoryName";
      }
      #endregion Fields

      #region Private data
      /// <summary>
      /// EntryName is the collection key. FileName and DirectoryName are parts taken from it.
      /// </summary>
      private string             _EntryName        = string.Empty;
      private string             _FileName         = string.Empty;
      private string             _DirectoryName    = string.Empty;
      private DateTime           _FileTime;
      private bool               _Directory;
      private long               _FileSize;
      #endregion 

      #region ctor
      public UnitFileEntry()
      {}
      /// <summary>
      /// Normalizes the item path to a single leading backslash with backslash separators, so
      /// "sub/a.txt" and "\sub/a.txt" both become "\sub\a.txt". An empty FullName throws when
      /// path[0] is read.
      /// </summary>
      public UnitFileEntry(ComponentAce.Compression.Archiver.ArchiveItem ai)
      {
         _EntryName        = string.Empty;
         _FileName         = string.Empty;
         _DirectoryName    = string.Empty;

         string path       = ai.FullName; 
         if (path[0]=='\\')                     // File.FullName, pass received from ZipForge begins 
         {                                      // from '\' char, but File.DirectoryName does not
            path = path.Substring(1, ai.FullName.Length-1);
         }
         path              = @"\" + path;
         _EntryName        = path.Replace("/", "\\");

         _FileTime         = ai.LastWriteTime;
         // Directory status comes from the item's stored attribute bits.
         _Directory        = (ai.ExternalFileAttributes & FileAttributes.Directory)==FileAttributes.Directory;
         _FileSize         = ai.UncompressedSize;
         // DirectoryName is lowercased with the invariant culture; for "\sub\a.txt" it is "\sub".
         // Directory entries keep an empty FileName.
         _DirectoryName    = Path.GetDirectoryName(_EntryName).ToLowerInvariant();
         if (!_Directory)
         {
            _FileName   = Path.GetFileName(_EntryName).ToLowerInvariant();
         }
         else
         {
            _FileName = string.Empty;
         }
      }

      #endregion ctor

      public string SaveToXml()
      {
         try
         {
            using (Stream stream = new System.IO.MemoryStream())
            {
               XmlSerializer.Serialize(this, stream);

               XmlDocument doc   = new XmlDocument();
               stream.Position   = 0;
               doc.Load(stream);

               return doc.DocumentElement.OuterXml;
            }
         }
         catch (Exception ex)
         {
            throw ex;
         }
      }

      /// <summary>
      /// FileTime goes through the helper's date handling, and Directory is stored as 1 or 0.
      /// </summary>
      public void Serialize(XmlDocument xmlDoc, XmlNode parentNode)
      {
         XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.EntryName, EntryName, parentNode);
         XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.FileName, FileName, parentNode);
         XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.DirectoryName, DirectoryName, parentNode);
         XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.FileSize, FileSize, parentNode);
         XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.FileTime, FileTime, parentNode);
         XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.Directory, Directory ? 1 : 0, parentNode);      
      }
      /// <summary>
      /// The name and size elements are required. Directory reads as true for any stored integer
      /// above zero.
      /// </summary>
      public void Deserialize(XmlNode node)
      {
         EntryName = node.SelectSingleNode(TagNames.EntryName).InnerText;
         FileName = node.SelectSingleNode(TagNames.FileName).InnerText;
         DirectoryName = node.SelectSingleNode(TagNames.DirectoryName).InnerText;
         FileSize = Convert.ToInt64(node.SelectSingleNode(TagNames.FileSize).InnerText);
         FileTime = XmlSerializer.Helpers.GetNodeValueAsDateTime(node.SelectSingleNode(TagNames.FileTime), FileTime);
         Directory =  XmlSerializer.Helpers.GetNodeValueAsInt(node.SelectSingleNode(TagNames.Directory), 0) > 0 ? true : false;
      }

      #region Properties
      /// <summary>
      /// All three name getters lowercase on read while the fields keep whatever case was assigned,
      /// so the collection keys and XML output are always lowercase.
      /// </summary>
      public string EntryName
      {
         get { return _EntryName.ToLower(); }
         set { _EntryName = value; }
      }
      public string FileName
      {
         get { return _FileName.ToLower(); }
         set { _FileName = value; }
      }
      public string DirectoryName
      {
         get { return _DirectoryName.ToLower(); }
         set { _DirectoryName = value; }
      }
      public DateTime FileTime
      {
         get { return _FileTime; }
         set { _FileTime = value; }
      }
      public long FileSize
      {
         get { return _FileSize; }
         set { _FileSize = value; }
      }
      public bool Directory
      {
         get { return _Directory; }
         set { _Directory = value; }
      }
      #endregion 
   }
   public class UnitFiles : ICollection, IXmlSerializable
   {
      #region Fields
      private class TagNames
      {
         public static string ArchiveName    = "ArchiveName";
         public static string UnitFiles      = "UnitFiles";
         public static string UnitFileEntry  = "UnitFileEntry";
      }
      #endregion Fields

      #region Private data
      /// <summary>
      /// Keyed by the EntryName getter, which returns lowercase. Remove, GetAt and Contains
      /// lowercase their argument to match.
      /// </summary>
      private HybridDictionary      _InnerDictionary     = new HybridDictionary();
      private string                _ArchiveName         = string.Empty;
     #endregion;
      #region ctor
      public UnitFiles()
      {}

      /// <summary>
      /// Uses the archiver as it is given: it sets UnicodeFilenames, reads FileName and enumerates
      /// items, and never opens or closes the archive.
      /// </summary>
      public UnitFiles(ComponentAce.Compression.ZipForge.ZipForge archiver)
      {
         _InnerDictionary = new System.Collections.Specialized.HybridDictionary();
         _ArchiveName     = string.Empty;

         // Use UTF8 File Names from ZipForge
         archiver.UnicodeFilenames = true;
         _ArchiveName = archiver.FileName;
         // A single ArchiveItem is refilled by reference on each FindFirst and FindNext call. Each
         // UnitFileEntry copies its values at construction, before the next call overwrites the
         // item.
         ComponentAce.Compression.Archiver.ArchiveItem fileItem = new ComponentAce.Compression.Archiver.ArchiveItem();

         // Building file list for the archive.
         if (archiver.FindFirst("*.*", ref fileItem))
         {
            // The do-while adds the item found by FindFirst before it calls FindNext. If no item
            // matches "*.*", the collection stays empty. Two items with the same normalized
            // lowercase path make Add throw.
            do
            {
               UnitFileEntry entry = new UnitFileEntry(fileItem);
               this.Add(entry);
            } while (archiver.FindNext(ref fileItem));
         }
      }
      #endregion 
      /// <summary>
      /// A duplicate EntryName throws ArgumentException instead of replacing the existing entry.
      /// </summary>
      public void Add(UnitFileEntry entry)
      {
         if (Contains(entry.EntryName))
         {
            string exceptionMessage = string.Format("Specified object (Id = {0}) is already contained in collection", entry.FileName);
            throw (new System.ArgumentException(exceptionMessage));
         }
         this._InnerDictionary.Add(entry.EntryName, entry);
      }

      public void Clear()
      {
         this._InnerDictionary.Clear();
      }
      public void Remove(string key)
      {
         this._InnerDictionary.Remove(key.ToLower());
      }

      public UnitFileEntry GetAt(string key)
      {
         return (UnitFileEntry)_InnerDictionary[key.ToLower()];
      }
         
      public bool Contains(string key)
      {
         return this._InnerDictionary.Contains(key.ToLower());
      }
      public IEnumerator GetEnumerator()
      {
         return this._InnerDictionary.Values.GetEnumerator();
      }
      public void CopyTo(Array array, int index)
      {
         _InnerDictionary.Values.CopyTo(array, index);
      }

      /// <summary>
      /// Returns only the root element markup, without an XML declaration.
      /// </summary>
      public string SaveToXml()
      {
         try
         {
            using (Stream stream = new System.IO.MemoryStream())
            {
               XmlSerializer.Serialize(this, stream);

               XmlDocument doc = new XmlDocument();
               stream.Position = 0;
               doc.Load(stream);

               return doc.DocumentElement.OuterXml;
            }
         }
         catch (Exception ex)
         {
            throw ex;
         }
      }
      public void LoadFromXml(string xml)
      {
         try
         {
            byte[] buf = System.Text.Encoding.UTF8.GetBytes(xml);
            using (Stream stream = new System.IO.MemoryStream(buf, false))
            {
               XmlSerializer.Deserialize(this, stream);                  
            }
         }
         catch (Exception ex)
         {
            throw ex;
         }
      }

      public void Serialize(XmlDocument xmlDoc, XmlNode parentNode)
      {
         // Creates a UnitFiles root element only at document level. Otherwise the ArchiveName
         // attribute and the entries attach to the given parent.
         if (parentNode is XmlDocument)
            parentNode = XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.UnitFiles, parentNode);

         XmlSerializer.Helpers.CreateAttribute(xmlDoc, TagNames.ArchiveName, ArchiveName, parentNode);
         XmlNode node;
         foreach (UnitFileEntry entry in this)
         {
            node = XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.UnitFileEntry, parentNode); 
            entry.Serialize(xmlDoc, node);
         }
      }

      public void Deserialize(XmlNode node)
      {
         // Clearing first makes a load replace the collection. A file that lists the same entry
         // twice throws in Add.
         Clear();

         // The ArchiveName attribute is required; if it is missing, the indexer returns null and
         // reading Value throws.
         ArchiveName = node.Attributes[TagNames.ArchiveName].Value;
         XmlNodeList listEntries = node.SelectNodes(TagNames.UnitFileEntry);
         if (listEntries != null)
            foreach (XmlNode nodeEntry in listEntries)
            {
               UnitFileEntry entry = new UnitFileEntry();
               entry.Deserialize(nodeEntry);
               this.Add(entry);
            }
      }

      #region Properties
      object ICollection.SyncRoot
      {
         get { return _InnerDictionary.SyncRoot; }
      }
      public int Count
      {
         get { return _InnerDictionary.Count; }
      }
      bool ICollection.IsSynchronized
      {
         get { return _InnerDictionary.IsSynchronized; }
      }
      public string ArchiveName
      {
         get { return _ArchiveName; }
         set { _ArchiveName = value; }
      }
      #endregion 
   }
}
