using System;
using System.Xml;
using System.IO;
using System.Globalization;

namespace evberia.ClientManager.ContentRepository.Utils.XML
{
	/// <summary>
	/// Serializer for IXmlSerializable
	/// </summary>
	public class XmlSerializer
	{
		/// <summary>
		/// Helper class to serialize Nodes.
		/// </summary>
		public class Helpers
		{
			/// <summary>
			/// Creates new XML element, adds its to xmlDocument and appends it to parentNode's Childnodes.
			/// </summary>
			/// <param name="xmlDoc">XmlDoc</param>
			/// <param name="elementName">XML Node name</param>
			/// <returns>XmlElement</returns>
			public static XmlElement CreateElement(XmlDocument xmlDoc, string elementName)
			{
				return CreateElement(xmlDoc, elementName, null, null);
			}

			/// <summary>
			/// Creates new XML element, adds its to xmlDocument and appends it to parentNode's Childnodes.
			/// </summary>
			/// <param name="xmlDoc">XmlDoc</param>
			/// <param name="elementName">XML Node name</param>
			/// <param name="elementValue">XML Node value</param>
			/// <returns>XmlElement</returns>
			public static XmlElement CreateElement(XmlDocument xmlDoc, string elementName, object elementValue)
			{
				return CreateElement(xmlDoc, elementName, elementValue, null);
			}

			/// <summary>
			/// Creates new XML element, adds its to xmlDocument and appends it to parentNode's Childnodes.
			/// </summary>
			/// <param name="xmlDoc">XmlDoc</param>
			/// <param name="elementName">XML Node name</param>
			/// <param name="parentNode">Parent XML Node name</param>
			/// <returns>XmlElement</returns>
			public static XmlElement CreateElement(XmlDocument xmlDoc, string elementName, XmlNode parentNode)
			{
				return CreateElement(xmlDoc, elementName, null, parentNode);
			}

			/// <summary>
			/// Creates new XML element, adds its to xmlDocument and appends it to parentNode's Childnodes.
			/// </summary>
			/// <param name="xmlDoc">XmlDoc</param>
			/// <param name="elementName">XML Node name</param>
			/// <param name="elementValue">XML Node value</param>
			/// <param name="parentNode">Parent XML Node name</param>
			/// <returns>XmlElement</returns>
			public static XmlElement CreateElement(XmlDocument xmlDoc, string elementName, object elementValue, XmlNode parentNode)
			{
				XmlElement result = xmlDoc.CreateElement(elementName);
				if (elementValue != null && elementValue.GetType() == typeof(DateTime))
				{
					// The en-US culture makes dates written here readable by
					// GetNodeValueAsDateTime, which parses with the same culture; change both or
					// neither. The default short format keeps whole seconds only, so milliseconds
					// and DateTimeKind do not survive a round trip.
					CultureInfo culture = new CultureInfo("en-US");
					result.InnerText = (elementValue != null) ? ((DateTime) elementValue).ToString(culture) : null;
				}
				else
				{
					// Every value other than a DateTime uses its own ToString(), which for numbers
					// follows the current thread culture.
					result.InnerText = (elementValue != null) ? elementValue.ToString() : null;
				}
				if (parentNode != null)
				{
					// Without a parent, the element belongs to xmlDoc but stays outside the tree
					// until the caller inserts it.
					parentNode.AppendChild(result);
				}
				return result;
			}

			/// <summary>
			/// Creates new XML Attribute, adds its to xmlDocument.
			/// </summary>
			/// <param name="xmlDoc">XmlDoc</param>
			/// <param name="attrName">XML Attribute name</param>
			/// <returns>XmlAttribute</returns>
			public static XmlAttribute CreateAttribute(XmlDocument xmlDoc, string attrName)
			{
				return CreateAttribute(xmlDoc, attrName, null, null);
			}

			/// <summary>
			/// Creates new XML Attribute, adds its to xmlDocument.
			/// </summary>
			/// <param name="xmlDoc">XmlDoc</param>
			/// <param name="attrName">XML Attribute name</param>
			/// <param name="attrValue">XML Attribute value</param>
			/// <returns>XmlAttribute</returns>
			public static XmlAttribute CreateAttribute(XmlDocument xmlDoc, string attrName, object attrValue)
			{
				return CreateAttribute(xmlDoc, attrName, attrValue, null);
			}

			/// <summary>
			/// Creates new XML Attribute, adds its to xmlDocument.
			/// </summary>
			/// <param name="xmlDoc">XmlDoc</param>
			/// <param name="attrName">XML Attribute name</param>
			/// <param name="attrValue">XML Attribute value</param>
			/// <param name="parentNode">XmlNode to wich Attribute will be added.</param>
			/// <returns>XmlAttribute</returns>
			public static XmlAttribute CreateAttribute(XmlDocument xmlDoc, string attrName, object attrValue, XmlNode parentNode)
			{
				XmlAttribute result = xmlDoc.CreateAttribute(attrName);
				result.Value = (attrValue != null) ? attrValue.ToString() : null;
				if (parentNode != null)
				{
					// Attributes is null for non-element nodes, so parentNode should be an
					// element. Appending a name that is already present replaces the earlier
					// attribute.
					parentNode.Attributes.Append(result);
				}
				return result;
			}

			/// <summary>
			/// Returns XmlNode Value as Integer or defaultValue if file is incorrect formatted or Node does not exist.
			/// Stabile function in comparision to XmlNode.Value.ToInt32...
			/// </summary>
			/// <param name="node">XmlNode</param>
			/// <param name="defValue">Default value</param>
			/// <returns>Node Value as Int</returns>
			public static int GetNodeValueAsInt(XmlNode node, int defValue)
			{
				if (node != null && node.InnerText != null)
				{
					try
					{
						// Format and overflow errors are swallowed, so empty or non-numeric text,
						// or a value outside the Int32 range, returns defValue.
						return System.Convert.ToInt32(node.InnerText);
					}
					catch {}
				}
				return defValue;
			}

			/// <summary>
			/// Returns XmlNode Value as DateTime or defaultValue if file is incorrect formatted or Node does not exist.
			/// Stabile function in comparision to XmlNode.Value.ToDateTime...
			/// </summary>
			/// <param name="node">XmlNode</param>
			/// <param name="defValue">Default value</param>
			/// <returns>Node Value as DateTime</returns>
			public static DateTime GetNodeValueAsDateTime(XmlNode node, DateTime defValue)
			{
				if (node != null && node.InnerText != null)
				{
					try
					{
						CultureInfo culture = new CultureInfo("en-US");
						return System.Convert.ToDateTime(node.InnerText, culture);
					}
					catch (Exception)
					{
					}
				}
				return defValue;
			}
		}

		/// <summary>
		/// Serializes IXmlSerializable obj to XmlDocument
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="stream"></param>
		public static void Serialize(IXmlSerializable obj, Stream stream)
		{
			XmlDocument xmlDoc = new XmlDocument();
			// The document is passed as both owner and parent, so the element the object creates
			// becomes the document root. Only one root element can be appended this way.
			obj.Serialize(xmlDoc, xmlDoc);
			xmlDoc.Save(stream);
		}

		/// <summary>
		/// Deserializes obj to IXmlSerializable
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="stream"></param>
		public static void Deserialize(IXmlSerializable obj, Stream stream)
		{
			XmlDocument xmlDoc = new XmlDocument();
			// With no resolver, Load does not fetch external DTDs or entities that the input
			// refers to.
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(stream);
			// Load throws on an empty or malformed stream before the object ever sees a node.
			obj.Deserialize(xmlDoc.DocumentElement);
		}
	}
}
