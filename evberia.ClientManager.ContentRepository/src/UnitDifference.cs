/*
 * Holds the set of changes between a unit's files on disk and the entries recorded in its archive,
 * keyed by file name, and stores that set as XML. GetDifference builds the set. It turns each disk
 * file into a lowercase path relative to rootPath, looks that path up in a UnitFiles, and marks
 * the file Insert, Replace or unchanged. Archive entries with no matching disk file become Delete.
 * Save, Load, SaveToXml and LoadFromXml pass this object to the XmlSerializer helper, and
 * Serialize and Deserialize define the element layout it reads and writes.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Specialized;
using System.Xml;

using evberia.ClientManager.ContentRepository.Utils.XML;

namespace evberia.ClientManager.ContentRepository
{
   public class UnitDifference : ICollection, IXmlSerializable
   {
      #region Fields
      /// <summary>
      /// Element and attribute names used in the XML form. Changing them stops previously saved
      /// UnitDifference.xml files from loading.
      /// </summary>
      private class TagNames
      {
         public static string UnitDifference             = "UnitDifference";
         public static string UnitDifferenceEntry        = "UnitDifferenceEntry";
         public static string UnitName                   = "UnitName";
         public static string UnitVersion                = "UnitVersion";
      }
      #endregion Fields

      #region Private data
      private int                   _UnitVersion;
      private string                _UnitName         = string.Empty;
      /// <summary>
      /// Keys are entry file names, which UnitDifferenceEntry lowercases. Contains, Remove and
      /// GetAt pass their key through unchanged, so callers must give a lowercase name for it to
      /// match.
      /// </summary>
      private HybridDictionary      _InnerDictionary  = new HybridDictionary();
      #endregion 

      #region ctor
      public UnitDifference()
      {}

      public UnitDifference(string unitName, int version)
      {
         this._UnitName     = unitName;
         this._UnitVersion  = version;
      }
      #endregion

      /// <summary>
      /// A duplicate file name throws ArgumentException instead of overwriting, so each file
      /// carries exactly one operation.
      /// </summary>
      public void Add(UnitDifferenceEntry entry)
      {
         if (Contains(entry.FileName))
         {
            string exceptionMessage = string.Format("Specified object (Id = {0}) is already contained in collection", entry.FileName);
            throw (new System.ArgumentException(exceptionMessage));
         }
         this._InnerDictionary.Add(entry.FileName, entry);
      }

      public void Clear()
      {
         _InnerDictionary.Clear();
      }

      public void Remove(string key)
      {
         _InnerDictionary.Remove(key);
      }

      public bool Contains(string key)
      {
         return _InnerDictionary.Contains(key);
      }

      /// <summary>
      /// Enumerates the entries, not the keys. HybridDictionary does not guarantee that the order
      /// matches insertion.
      /// </summary>
      public IEnumerator GetEnumerator()
      {
         return _InnerDictionary.Values.GetEnumerator();
      }

      public UnitDifferenceEntry GetAt(object key)
      {
         return (UnitDifferenceEntry)_InnerDictionary[key];
      }

      public void CopyTo(Array array, int index)
      {
         _InnerDictionary.Values.CopyTo(array, index);
      }

      public void Save(string path)
      {
         string fileName = GetFileName(path);
         // Serializes into memory first and reloads the result as an XmlDocument, so the file
         // itself is written by XmlDocument.Save. The stream must be rewound to position 0 before
         // Load, or the parser would start at the end and find no data.
         using (Stream stream = new System.IO.MemoryStream())
         {
            XmlSerializer.Serialize(this, stream);

            XmlDocument doc = new XmlDocument();
            stream.Position = 0;
            doc.Load(stream);
            doc.Save(fileName);
         }
      }

      public void Load(string path)
      {
         // Reads the fixed UnitDifference.xml in path. If that file is missing, File.OpenRead
         // throws.
         using (FileStream stream = File.OpenRead(GetFileName(path)))
         {
            XmlSerializer.Deserialize(this, stream);
         }
      }

      public string SaveToXml()
      {
         using (Stream stream = new System.IO.MemoryStream())
         {
            XmlSerializer.Serialize(this, stream);

            XmlDocument doc = new XmlDocument();
            stream.Position = 0;
            doc.Load(stream);

            // Returns only the root element's markup, without an XML declaration.
            return doc.DocumentElement.OuterXml;
         }
      }

      public void LoadFromXml(string xml)
      {
         byte[] buf = System.Text.Encoding.UTF8.GetBytes(xml);
         using (Stream stream = new System.IO.MemoryStream(buf, false))
         {
            XmlSerializer.Deserialize(this, stream);
         }
      }

      public void Serialize(XmlDocument xmlDoc, XmlNode parentNode)
      {
         // At document level a UnitDifference root element is created first. When the object is
         // nested under another element, its attributes and entries go straight onto the given
         // parent.
         if (parentNode is XmlDocument)
            parentNode = XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.UnitDifference, parentNode);

         XmlSerializer.Helpers.CreateAttribute(xmlDoc, TagNames.UnitName, UnitName, parentNode);
         XmlSerializer.Helpers.CreateAttribute(xmlDoc, TagNames.UnitVersion, UnitVersion, parentNode);
         XmlNode node;
         foreach (UnitDifferenceEntry entry in this)
         {
            node = XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.UnitDifferenceEntry, parentNode);
            entry.Serialize(xmlDoc, node);
         }
      }

      public void Deserialize(XmlNode node)
      {
         // Clearing first makes a load replace the contents instead of merging. Without it, names
         // already present would make Add throw.
         this.Clear();
         // Both attributes are required. A missing one makes the attribute indexer return null,
         // and reading Value then throws.
         this.UnitName     = node.Attributes[TagNames.UnitName].Value;
         this.UnitVersion  = Convert.ToInt32(node.Attributes[TagNames.UnitVersion].Value);

         XmlNodeList listEntries = node.SelectNodes(TagNames.UnitDifferenceEntry);
         if (listEntries != null)
            foreach (XmlNode nodeEntry in listEntries)
            {
               UnitDifferenceEntry entry = new UnitDifferenceEntry();
               entry.Deserialize(nodeEntry);
               this.Add(entry);
            }
      }

      public string GetFileName(string path)
      {
         return System.IO.Path.Combine(path, "UnitDifference.xml");
      }

      /// <summary>
      /// Returns null when unitFiles is null. files must hold full paths as strings and is changed
      /// in place: unchanged files are blanked to empty strings, so afterwards only new or changed
      /// paths are non-empty.
      /// </summary>
      public static UnitDifference GetDifference(string rootPath, string unitName, int unitVersion, 
         UnitFiles unitFiles, ArrayList files)
      {
         if (unitFiles != null)
         {
            UnitDifference difference = new UnitDifference(unitName, unitVersion);
            HybridDictionary hashFilesGlobal = new HybridDictionary();

            for (int index = 0; index < files.Count; index++)
            {
               string filePathGlobal   = (string)files[index];
               filePathGlobal          = filePathGlobal.ToLower();

               string filePathLocal    = filePathGlobal;
               // The relative path is the lowercased path with rootPath's length cut from the
               // front, provided the lowercased root occurs in it and the path is longer than the
               // root. For example, root "C:\Data" and file "c:\data\sub\a.txt" give "\sub\a.txt",
               // which matches the leading-backslash form of archive entry names. Otherwise the
               // full lowercased path is used.
               int    indexOfRootPath  = filePathGlobal.IndexOf(rootPath.ToLower());        
               if (indexOfRootPath!=-1 && rootPath.Length<filePathGlobal.Length)                                     
               {
                  filePathLocal = filePathGlobal.Substring(rootPath.Length).Replace('/', '\\');         
               }

               // Records every disk file under its relative key so that the second pass can find
               // archive entries with no file on disk. Two disk paths that produce the same key
               // make this Add throw.
               hashFilesGlobal.Add(filePathLocal, files[index]);

               if (unitFiles.Contains(filePathLocal))
               {
                  UnitFileEntry archiveFileEntry = unitFiles.GetAt(filePathLocal);
                  FileInfo      fileInfo = new FileInfo((string)files[index]);
                  // if the file on the file system has a newer time or a different size than the one in the archive then the file has changed
                  if (!CompareFileTimes(fileInfo.LastWriteTime, archiveFileEntry.FileTime) || fileInfo.Length!=archiveFileEntry.FileSize)
                  {
                     difference.Add(new UnitDifferenceEntry(filePathLocal, UnitDifferenceEntry.Operation.Replace));
                  }
                  else
                  {
                     // removing the entry since it is already existed in the
                     // archive as well
                     files[index] = string.Empty;
                  }
               }
               else
               {
                  // Files that have no archive entry are new and become Insert.
                  difference.Add(new UnitDifferenceEntry(filePathLocal, UnitDifferenceEntry.Operation.Insert));
               }
            }
            // Second pass: every archive entry, directory entries included, whose EntryName
            // matches no disk file becomes Delete.
            foreach(UnitFileEntry entry in unitFiles)
            {
               if (!hashFilesGlobal.Contains(entry.EntryName))
               {
                  difference.Add(new UnitDifferenceEntry(entry.EntryName, UnitDifferenceEntry.Operation.Delete));
               }
            }
            return difference;
         }

         return null;
      }

      /// <summary>
      /// Compares whole seconds only. For an even disk second the archive time must match exactly.
      /// For an odd disk second it must differ by exactly one second: disk 10:00:11 matches archive
      /// 10:00:10 or 10:00:12, but not 10:00:11.
      /// </summary>
      private static bool CompareFileTimes(DateTime file, DateTime archive)
      {
         DateTime fileTime       = new DateTime(file.Year, file.Month, file.Day, file.Hour, file.Minute, file.Second); // no milliseconds are stored
         DateTime archiveTime    = new DateTime(archive.Year, archive.Month, archive.Day, archive.Hour, archive.Minute, archive.Second); // no milliseconds are stored

         // ZipForge writes file time in even number.
         // E.g. if a file's "second" number is odd (e.g. 11) then ZipForge might
         // store 12 second to archive.
         // So, in such a cases we have to check the file time +-1 seconds.
         if (fileTime.Second%2!=0)
         {
            DateTime minusOneSeconds   = fileTime - new TimeSpan(0, 0, 0, 1, 0);
            DateTime plusOneSeconds    = fileTime + new TimeSpan(0, 0, 0, 1, 0);

            return (minusOneSeconds==archiveTime || plusOneSeconds==archiveTime);
         }
         else       
            return fileTime==archiveTime;
      }

      #region Properties
      /// <summary>
      /// The explicit ICollection members pass straight through to the inner dictionary.
      /// </summary>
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
      public string UnitName
      {
         get { return _UnitName; }
         set { _UnitName = value; }
      }
      public int UnitVersion
      {
         get { return _UnitVersion; }
         set { _UnitVersion = value; }
      }
      #endregion
   }
}
