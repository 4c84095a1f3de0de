using System;
using System.Xml;

namespace evberia.ClientManager.ContentRepository.Utils.XML
{
	/// <summary>
	/// Object that writes itself to and reads itself from an XML node
	/// </summary>
	public interface IXmlSerializable
	{
		/// <summary>
		/// Writes the object into parentNode (a new root element when parentNode is the document)
		/// </summary>
		void Serialize(XmlDocument xmlDoc, XmlNode parentNode);

		/// <summary>
		/// Reads the object from node
		/// </summary>
		void Deserialize(XmlNode node);
	}
}
