/*
 * Holds the download and playback state of one unit and converts it to and from XML. SaveToXml
 * serializes the object through the project's XmlSerializer into a memory stream, reloads that
 * into an XmlDocument and returns the markup. Serialize writes one child element per property
 * under a given node, and Deserialize reads the same tag names back.
 */
using System;
using System.IO;
using System.Xml;
using evberia.ClientManager.ContentRepository.Utils.XML;

namespace evberia.ClientManager.ContentRepository
{
	public class ScenarioUnit : IXmlSerializable
	{    
		/// <summary>
		/// Element names shared by Serialize and Deserialize, so both sides use the same spelling.
		/// </summary>
		private class TagNames
		{
			public static string ScenarioUnit = "ScenarioUnit";			
			public static string UnitName = "UnitName";
            public static string ContentType = "ContentType";
			public static string BeginDownload = "BeginDownload";
			public static string EndDownload = "EndDownload";
			public static string Downloaded = "Downloaded";
			public static string InstalledAt = "InstalledAt";
			public static string PlaybackSince = "PlaybackSince";
		}

		private string _UnitName = string.Empty;
		
		private ContentType _ContentType;
		private DateTime _BeginDownload;
		private DateTime _EndDownload;
		private bool _Downloaded;
		private DateTime _InstalledAt;
		private DateTime _PlaybackSince;

		public ScenarioUnit()
		{
		}

		public string SaveToXml()
		{
			
			try
			{
				using(Stream stream = new MemoryStream())
				{
					// XmlSerializer here is the class from the imported Utils.XML namespace, since
					// System.Xml.Serialization is not imported.
					XmlSerializer.Serialize(this, stream);
					XmlDocument document = new XmlDocument();
					// The stream is rewound so the document loads from the start of what was just
					// written.
					stream.Position = 0;			
					document.Load(stream);
					// Only the root element's markup is returned, without an XML declaration.
					return document.DocumentElement.OuterXml;
				}
			}
			catch(Exception exc)
			{
				throw exc;
			}
		}


		#region IXmlSerializable Members

		public void Serialize(XmlDocument xmlDoc, XmlNode parentNode)
		{
			XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.UnitName, UnitName, parentNode);
            // ContentType is written as its integer value and Downloaded as 1 or 0.
            XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.ContentType, (int)ContentType, parentNode);
			XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.BeginDownload, BeginDownload, parentNode);
			XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.EndDownload, EndDownload, parentNode);
			XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.Downloaded, (Downloaded) ? 1:0, parentNode);
			XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.InstalledAt, InstalledAt, parentNode);
			XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.PlaybackSince, PlaybackSince, parentNode);
		}

		public void Deserialize(XmlNode node)
		{
			// UnitName is required: a missing element makes SelectSingleNode return null, and
			// reading InnerText then throws.
			UnitName = node.SelectSingleNode(TagNames.UnitName).InnerText;
            ContentType = (ContentType)XmlSerializer.Helpers.GetNodeValueAsInt(node.SelectSingleNode(TagNames.ContentType), 0);
			// Any value above 0, e.g. 2, reads as downloaded; 0 is passed as the fallback argument
			// both here and for ContentType.
			Downloaded = XmlSerializer.Helpers.GetNodeValueAsInt(node.SelectSingleNode(TagNames.Downloaded), 0) > 0;
			// Each date passes its current value as the fallback argument.
			BeginDownload = XmlSerializer.Helpers.GetNodeValueAsDateTime(node.SelectSingleNode(TagNames.BeginDownload), BeginDownload);
			EndDownload = XmlSerializer.Helpers.GetNodeValueAsDateTime(node.SelectSingleNode(TagNames.EndDownload), EndDownload);
			InstalledAt = XmlSerializer.Helpers.GetNodeValueAsDateTime(node.SelectSingleNode(TagNames.InstalledAt), InstalledAt);
			PlaybackSince = XmlSerializer.Helpers.GetNodeValueAsDateTime(node.SelectSingleNode(TagNames.PlaybackSince), PlaybackSince);	
		}

		#endregion

		#region properties

		public string UnitName
		{
			get 
			{
				return _UnitName;
			}
			set
			{
				_UnitName = value;
			}
		}

		public DateTime BeginDownload
		{
			get 
			{
				return _BeginDownload;
			}
			set
			{
				_BeginDownload = value;
			}
		}
		
		public DateTime EndDownload
		{
			get 
			{
				return _EndDownload;
			}
			set
			{
				_EndDownload = value;
			}
		}

		public bool Downloaded
		{
			get 
			{
				return _Downloaded;
			}
			set
			{
				_Downloaded = value;
			}
		}

		public DateTime InstalledAt
		{
			get 
			{
				return _InstalledAt;
			}
			set
			{
				_InstalledAt = value;
			}
		}
		
		public DateTime PlaybackSince
		{
			get 
			{
				return _PlaybackSince;
			}
			set
			{
			    _PlaybackSince = value;
			}
		}

        public ContentType ContentType
        {
            get
            {
                return _ContentType;
            }
            set
            {
                _ContentType = value;
            }
        }
		#endregion
	}
}
