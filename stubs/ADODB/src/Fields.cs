// Stands in for Microsoft ADO (ADODB): a recordset's Fields collection and its Field.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ADODB
{
    public class Fields
    {
        private readonly Recordset m_Owner;
        internal readonly List<Field> List = new List<Field>();

        internal Fields(Recordset owner)
        {
            m_Owner = owner;
        }

        /// <summary>Field by position (int) or by name (string, case-insensitive).</summary>
        public Field this[object index]
        {
            get
            {
                if (index is int)
                    return List[(int)index];
                Field f = List.Find(x => string.Equals(x.Name, (string)index, StringComparison.OrdinalIgnoreCase));
                if (f == null)
                    throw new ArgumentException("Item cannot be found in the collection: " + index);
                return f;
            }
        }

        public void Append(string name, DataTypeEnum type, int definedSize, FieldAttributeEnum attrib, object fieldValue)
        {
            List.Add(new Field(m_Owner, List.Count, name, type, definedSize));
        }
    }

    public class Field
    {
        private readonly Recordset m_Owner;
        internal readonly int Index;

        internal Field(Recordset owner, int index, string name, DataTypeEnum type, int definedSize)
        {
            m_Owner = owner;
            Index = index;
            Name = name;
            Type = type;
            DefinedSize = definedSize;
        }

        internal string Name { get; private set; }

        internal DataTypeEnum Type { get; private set; }

        internal int DefinedSize { get; private set; }

        /// <summary>The value in the current row: int, DateTime, string, a child Recordset (chapter) or DBNull.</summary>
        public object Value
        {
            get { return m_Owner.CurrentRow[Index]; }
            set { m_Owner.CurrentRow[Index] = Convert(value); }
        }

        internal object Convert(object value)
        {
            if (value == null || value == DBNull.Value || value is System.Reflection.Missing)
                return DBNull.Value;
            switch (Type)
            {
                case DataTypeEnum.adInteger:
                    return System.Convert.ToInt32(value, CultureInfo.InvariantCulture);
                case DataTypeEnum.adDBTimeStamp:
                    return System.Convert.ToDateTime(value, CultureInfo.InvariantCulture);
                case DataTypeEnum.adChapter:
                    return (Recordset)value;
                default:
                    return System.Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
