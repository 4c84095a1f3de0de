// Stands in for Microsoft ADO (ADODB): a client-side Recordset held in memory, fabricated
// (Fields.Append, Open, AddNew) or opened from a Stream holding the XML that Save writes
// (ADO's rowset shape: s:Schema, rs:data, z:row; a chapter field's rows nest inside their z:row).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace ADODB
{
    public class Recordset
    {
        private static readonly XNamespace S = "uuid:BDC6E3F0-6DA3-11d1-A2A3-00AA00C14882";
        private static readonly XNamespace Dt = "uuid:C2F41010-65B3-11d1-A29F-00AA00C14882";
        private static readonly XNamespace Rs = "urn:schemas-microsoft-com:rowset";
        private static readonly XNamespace Z = "#RowsetSchema";

        private readonly Fields m_Fields;
        private List<object[]> m_Rows = new List<object[]>();
        private int m_Position;

        public Recordset()
        {
            m_Fields = new Fields(this);
        }

        public Fields Fields
        {
            get { return m_Fields; }
        }

        public int State { get; private set; }

        public bool BOF
        {
            get { return m_Rows.Count == 0 || m_Position < 0; }
        }

        public bool EOF
        {
            get { return m_Rows.Count == 0 || m_Position >= m_Rows.Count; }
        }

        /// <summary>The current row's position.</summary>
        public object Bookmark
        {
            get { return m_Position; }
            set { m_Position = (int)value; }
        }

        internal object[] CurrentRow
        {
            get
            {
                if (BOF || EOF)
                    throw new InvalidOperationException("Either BOF or EOF is True, or the current record has been deleted.");
                return m_Rows[m_Position];
            }
        }

        /// <summary>Opens the rows saved as XML in <paramref name="source"/> (a Stream), or, when it is
        /// Missing, an empty set of the appended fields. Every row is loaded at once (a static cursor).</summary>
        public void Open(object source, object activeConnection, CursorTypeEnum cursorType, LockTypeEnum lockType, int options)
        {
            Stream stream = source as Stream;
            if (stream != null)
            {
                XElement xml = XElement.Parse(stream.ReadText(stream.Size));
                Load(xml.Element(S + "Schema").Element(S + "ElementType"), xml.Element(Rs + "data").Elements(Z + "row"));
            }
            m_Position = 0;
            State = (int)ObjectStateEnum.adStateOpen;
        }

        public void Close()
        {
            if (State == (int)ObjectStateEnum.adStateClosed)
                throw new InvalidOperationException("Operation is not allowed when the object is closed.");
            State = (int)ObjectStateEnum.adStateClosed;
        }

        public void MoveFirst()
        {
            m_Position = 0;
        }

        public void MoveNext()
        {
            if (EOF)
                throw new InvalidOperationException("Either BOF or EOF is True, or the current record has been deleted.");
            m_Position++;
        }

        /// <summary>Adds a row holding <paramref name="values"/> in the fields named by <paramref name="fieldList"/>
        /// (arrays, or one name and one value) and makes it current; the other fields are DBNull.</summary>
        public void AddNew(object fieldList, object values)
        {
            object[] row = Enumerable.Repeat((object)DBNull.Value, m_Fields.List.Count).ToArray();
            m_Rows.Add(row);
            m_Position = m_Rows.Count - 1;
            object[] names = fieldList as object[] ?? new[] { fieldList };
            object[] vals = values as object[] ?? new[] { values };
            for (int i = 0; i < names.Length; i++)
                m_Fields[names[i]].Value = vals[i];
        }

        /// <summary>A copy with its own rows, positioned on the first; closing either leaves the other as it is.</summary>
        public Recordset Clone(LockTypeEnum lockType)
        {
            Recordset copy = new Recordset();
            foreach (Field f in m_Fields.List)
                copy.m_Fields.Append(f.Name, f.Type, f.DefinedSize, FieldAttributeEnum.adFldUpdatable, null);
            foreach (object[] row in m_Rows)
                copy.m_Rows.Add(row.Select(v => v is Recordset ? ((Recordset)v).Clone(lockType) : v).ToArray());
            copy.State = (int)ObjectStateEnum.adStateOpen;
            return copy;
        }

        /// <summary>Moves to the first row from <paramref name="start"/> (a Bookmark) plus <paramref name="skipRecords"/>
        /// on where the criterion "name='value'" (or name=value) holds; past the last row (EOF) when none does.</summary>
        public void Find(string criteria, int skipRecords, SearchDirectionEnum searchDirection, object start)
        {
            int eq = criteria.IndexOf('=');
            Field field = m_Fields[criteria.Substring(0, eq).Trim()];
            string wanted = criteria.Substring(eq + 1).Trim().Trim('\'');
            m_Position = (start == null || start is System.Reflection.Missing ? m_Position : (int)start) + skipRecords;
            while (!EOF && !string.Equals(Text(field.Value), wanted))
                m_Position++;
        }

        /// <summary>Writes the fields and rows as XML into <paramref name="destination"/> (a Stream, opened here if
        /// it is closed) and leaves its position at 0.</summary>
        public void Save(object destination, PersistFormatEnum persistFormat)
        {
            Stream stream = (Stream)destination;
            if (stream.State != ObjectStateEnum.adStateOpen)
                stream.Open(null, ConnectModeEnum.adModeUnknown, StreamOpenOptionsEnum.adOpenStreamUnspecified, null, null);
            XElement xml = new XElement("xml",
                new XAttribute(XNamespace.Xmlns + "s", S.NamespaceName), new XAttribute(XNamespace.Xmlns + "dt", Dt.NamespaceName),
                new XAttribute(XNamespace.Xmlns + "rs", Rs.NamespaceName), new XAttribute(XNamespace.Xmlns + "z", Z.NamespaceName),
                new XElement(S + "Schema", new XAttribute("id", "RowsetSchema"), Schema("row")),
                new XElement(Rs + "data", Rows(Z + "row")));
            stream.WriteText(xml.ToString(), StreamWriteEnum.adWriteChar);
            stream.Position = 0;
        }

        private XElement Schema(string name)
        {
            XElement type = new XElement(S + "ElementType", new XAttribute("name", name), new XAttribute("content", "eltOnly"));
            foreach (Field f in m_Fields.List)
            {
                if (f.Type == DataTypeEnum.adChapter)
                {
                    // a chapter's schema comes from its rows' recordset; an empty one still needs a row to show it
                    Recordset child = m_Rows.Select(r => r[f.Index] as Recordset).FirstOrDefault(r => r != null) ?? new Recordset();
                    type.Add(child.Schema(f.Name));
                    continue;
                }
                string dtType = f.Type == DataTypeEnum.adInteger ? "int" : f.Type == DataTypeEnum.adDBTimeStamp ? "dateTime" : "string";
                type.Add(new XElement(S + "AttributeType", new XAttribute("name", f.Name), new XAttribute(Rs + "number", f.Index + 1),
                    new XElement(S + "datatype", new XAttribute(Dt + "type", dtType), new XAttribute(Dt + "maxLength", f.DefinedSize))));
            }
            type.Add(new XElement(S + "extends", new XAttribute("type", "rs:rowbase")));
            return type;
        }

        private IEnumerable<XElement> Rows(XName name)
        {
            foreach (object[] row in m_Rows)
            {
                XElement e = new XElement(name);
                foreach (Field f in m_Fields.List)
                {
                    Recordset child = row[f.Index] as Recordset;
                    if (child != null)
                        e.Add(child.Rows(f.Name));
                    else if (row[f.Index] != DBNull.Value)
                        e.Add(new XAttribute(f.Name, Text(row[f.Index])));
                }
                yield return e;
            }
        }

        private void Load(XElement schema, IEnumerable<XElement> rows)
        {
            foreach (XElement e in schema.Elements())
            {
                string type = (string)e.Elements(S + "datatype").Attributes(Dt + "type").FirstOrDefault();
                if (e.Name == S + "ElementType")
                    m_Fields.Append((string)e.Attribute("name"), DataTypeEnum.adChapter, 0, FieldAttributeEnum.adFldUpdatable, null);
                else if (e.Name == S + "AttributeType")
                    m_Fields.Append((string)e.Attribute("name"),
                        type == "int" ? DataTypeEnum.adInteger : type == "dateTime" ? DataTypeEnum.adDBTimeStamp : DataTypeEnum.adWChar,
                        (int?)e.Element(S + "datatype").Attribute(Dt + "maxLength") ?? 0, FieldAttributeEnum.adFldUpdatable, null);
            }
            foreach (XElement r in rows)
            {
                object[] row = new object[m_Fields.List.Count];
                foreach (Field f in m_Fields.List)
                {
                    if (f.Type == DataTypeEnum.adChapter)
                    {
                        Recordset child = new Recordset();
                        child.Load(schema.Elements(S + "ElementType").First(x => (string)x.Attribute("name") == f.Name), r.Elements(f.Name));
                        child.State = (int)ObjectStateEnum.adStateOpen;
                        row[f.Index] = child;
                    }
                    else
                        row[f.Index] = f.Convert((string)r.Attribute(f.Name));
                }
                m_Rows.Add(row);
            }
        }

        private static string Text(object value)
        {
            return value is DateTime ? ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture)
                : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    public class RecordsetClass : Recordset
    {
    }
}
