using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace ProfileLibraryNet
{
    /// <summary>
    /// The saved form of the profile objects: each value (string, number, bool, enum, date) is an attribute
    /// named as its property, each part a child element named as its property, each collection item a child
    /// element named by its collection (ExtLog, KioskApplication).
    /// </summary>
    internal static class ProfileXml
    {
        public static void Write(object part, XmlElement element)
        {
            foreach (PropertyInfo property in part.GetType().GetProperties())
            {
                if (property.CanWrite)
                {
                    element.SetAttribute(property.Name, Convert.ToString(property.GetValue(part, null), CultureInfo.InvariantCulture));
                    continue;
                }
                if (!IsPart(property))
                    continue;
                object value = property.GetValue(part, null);
                IProfileCollection collection = value as IProfileCollection;
                if (collection == null)
                    Write(value, Append(element, property.Name));
                else
                    foreach (object item in collection.Items)
                        Write(item, Append(element, collection.ItemName));
            }
        }

        public static void Read(object part, XmlElement element)
        {
            foreach (PropertyInfo property in part.GetType().GetProperties())
            {
                if (property.CanWrite)
                {
                    if (element.HasAttribute(property.Name))
                        property.SetValue(part, Parse(property.PropertyType, element.GetAttribute(property.Name)), null);
                    continue;
                }
                if (!IsPart(property))
                    continue;
                object value = property.GetValue(part, null);
                IProfileCollection collection = value as IProfileCollection;
                if (collection == null)
                {
                    if (element[property.Name] != null)
                        Read(value, element[property.Name]);
                    continue;
                }
                collection.Clear();
                foreach (XmlNode child in element.ChildNodes)
                    if (child.Name == collection.ItemName)
                        Read(collection.AddNew(), (XmlElement)child);
            }
        }

        // a read-only property holding a part or a collection (not a computed value such as Server.Host)
        private static bool IsPart(PropertyInfo property)
        {
            return property.PropertyType != typeof(string) && !property.PropertyType.IsValueType;
        }

        private static XmlElement Append(XmlElement parent, string name)
        {
            return (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(name));
        }

        private static object Parse(Type type, string text)
        {
            if (type.IsEnum)
                return Enum.Parse(type, text);
            if (type == typeof(bool))
                return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Loads a saved file: plain XML in whatever encoding it was written (UTF-8 or UTF-16), or, with a
        /// password, the XML encrypted with it.
        /// </summary>
        public static XmlDocument Load(string path, string password)
        {
            XmlDocument doc = new XmlDocument();
            if (string.IsNullOrEmpty(password))
                doc.Load(path);
            else
                using (MemoryStream stream = new MemoryStream(Crypt(File.ReadAllBytes(path), password, false)))
                    doc.Load(stream);
            return doc;
        }

        /// <summary>
        /// Saves as UTF-16 XML (as the profile updater writes it), or, with a password, encrypted with it.
        /// </summary>
        public static void Save(XmlDocument doc, string path, string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                using (StreamWriter writer = new StreamWriter(path, false, Encoding.Unicode))
                    doc.Save(writer);
                return;
            }
            using (MemoryStream stream = new MemoryStream())
            {
                doc.Save(stream);
                File.WriteAllBytes(path, Crypt(stream.ToArray(), password, true));
            }
        }

        private static byte[] Crypt(byte[] data, string password, bool encrypt)
        {
            using (Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(password, Encoding.UTF8.GetBytes("ProfileLibraryNet"), 1000))
            using (Aes aes = Aes.Create())
            {
                aes.Key = key.GetBytes(32);
                aes.IV = key.GetBytes(16);
                using (ICryptoTransform transform = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor())
                    return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }
    }
}
