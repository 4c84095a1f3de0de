/*
 * Describes one change within a unit difference: a file name and whether that file is inserted,
 * replaced or deleted. Its XML form is a FileName child element and an Operation child element.
 * UnitDifference creates these entries when it compares disk files with archive entries, and
 * stores them keyed by FileName.
 */
using System;
using System.IO;
using System.Xml;

using evberia.ClientManager.ContentRepository.Utils.XML;

namespace evberia.ClientManager.ContentRepository
{
   public class UnitDifferenceEntry : IXmlSerializable
   {
      #region Enums

      /// <summary>
      /// Operations are written to XML by name, so renaming a member changes the stored text. The
      /// numeric values do not appear in the XML.
      /// </summary>
      public enum Operation
      {
         Insert                  = 0,
         Replace                 = 1,
         Delete                  = 2
      }
      #endregion Enums

      #region Fields
      private class TagNames
      {
         public static string DifferenceEntry   = "DifferenceEntry";
         public static string FileName          = "FileName";
         public static string Operation         = "Operation";
      }
      #endregion Fields

      #region Private data
      private string             _FileName      = string.Empty;
      private UnitDifferenceEntry.Operation    _FileOperation;
      #endregion Private data

      #region  ctors

      public UnitDifferenceEntry()
      {}

      public UnitDifferenceEntry(string file, Operation fileOperation)
      {
         // The name is lowercased here and again by the FileName getter, so a name read back is
         // lowercase whether it was set here or through the property.
         this._FileName         = file.ToLower();
         this._FileOperation    = fileOperation;
      }

      #endregion ctors

      /// <summary>
      /// Returns only the root element markup of this entry's serialized form.
      /// </summary>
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
      public void Serialize(XmlDocument xmlDoc, XmlNode parentNode)
      {
         // Writes child elements into the node the caller created, so the caller chooses the name
         // of the wrapping element.
         XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.FileName, this.FileName, parentNode);
         XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.Operation, this.FileOperation.ToString(), parentNode);
      }

      public void Deserialize(XmlNode node)
      {
         // Both child elements are required. SelectSingleNode returns null for a missing one, and
         // reading InnerText then throws.
         this.FileName = node.SelectSingleNode(TagNames.FileName).InnerText;
         string operation = node.SelectSingleNode(TagNames.Operation).InnerText;
         // Only the exact texts "Insert" and "Replace" map to those operations. Any other text,
         // including a different letter case, becomes Delete.
         this.FileOperation = operation == Operation.Insert.ToString() ? Operation.Insert : 
            operation == Operation.Replace.ToString() ? Operation.Replace : Operation.Delete;                       
      }

      #region Properties
      public string FileName
      {
         get { return _FileName.ToLower(); }
         set { _FileName = value; }
      }
      public Operation FileOperation
      {
         get { return _FileOperation; }
         set { _FileOperation = value; }
      }
      #endregion Properties
   }
}
