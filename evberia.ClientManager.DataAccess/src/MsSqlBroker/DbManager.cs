using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Reflection;

namespace evberia.ClientManager.DataAccess.MsSqlBroker
{
  internal static class DbManager
    {
    public static T ExecuteScalar<T>(IDbCommand cmd)
    {
      using (cmd)
      using (IDbConnection connection = DbConnectionHolder.GetDbConnection())
      {
        connection.Open();
        
        cmd.Connection = connection;
        return (T)cmd.ExecuteScalar();
      }
    }

    public static IList ExecuteQuery<T>(IDbCommand cmd) 
    {
      using (cmd)
      using (IDbConnection connection = DbConnectionHolder.GetDbConnection())
      {
        connection.Open();

        cmd.Connection = connection;

        using (IDataReader reader = cmd.ExecuteReader())
        {
          return LoadClassRecursive<T>(reader);
        }
      }
    }

    public static int ExecuteNonQuery(IDbCommand cmd)
    {
      using (cmd)
      using (IDbConnection connection = DbConnectionHolder.GetDbConnection())
      {
        connection.Open();

        cmd.Connection = connection;
        return cmd.ExecuteNonQuery();
      }
    }

    private static IList LoadClassRecursive<T>(IDataReader reader)
    {
      ArrayList list = new ArrayList();
      Dictionary<PropertyInfo, int> mapping = null;

      while (reader.Read())
      {
        if (mapping == null)
        {
          mapping = new Dictionary<PropertyInfo, int>();

          foreach (PropertyInfo propInfo in typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public))
          {
            foreach (Attribute attr in propInfo.GetCustomAttributes(typeof(PropertyMappingAttribute), false))
            {
              int ordinal = -1;
              PropertyMappingAttribute colMappingAttr = (PropertyMappingAttribute)attr;

              if (colMappingAttr.ColumnOrdinal >= 0)
              {
                ordinal = colMappingAttr.ColumnOrdinal;
              }
              else if (colMappingAttr.ColumnName != null
                && colMappingAttr.ColumnName.Length > 0)
              {
                try
                {
                  ordinal = reader.GetOrdinal(colMappingAttr.ColumnName);
                }
                catch
                {
                }
              }

              if (ordinal >= 0 && ordinal < reader.FieldCount)
              {
                mapping.Add(propInfo, ordinal);
              }
            }
          }
        }

        object obj = Activator.CreateInstance<T>();
        foreach (KeyValuePair<PropertyInfo, int> pair in mapping)
        {
          try
          {
            if (!reader.IsDBNull(pair.Value))
            {
              pair.Key.SetValue(obj, reader.GetValue(pair.Value), null);
            }
          }
          catch
          {
          }
        }
        list.Add(obj);
      }
      return list;
    }
  }
}

namespace evberia.ClientManager.DataAccess.MsSqlBroker
{
  /// <summary>
  /// Summary description for EntityMappingAttribute.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class)]
    internal class EntityMappingAttribute : Attribute
  {
    //Input parameters
    ArrayList inputParamNamesCol;

    //The type of entity. Entities can be of two kind,
    //1. The ones that are mapped to a stored proc and a collection
    // in the middle tier will be loaded using a stored proc
    //2. The one that are mapped to either a database table or a view
    //	and a collection in the middle tier will be loaded using a stored proc
    //	or by creating a dynamic where query
    bool isReaderStoredProcedure = false;
    bool cachable = false;
    bool tableMapped = false;
    bool assignedKeys = false;

    string viewORprocName = string.Empty;
    string forecedViewName = string.Empty;
    string updateProcedureName = string.Empty;
    string deleteStoredProcName = string.Empty;

    /// <summary>
    /// Use this constructor if you want to populate the entity using
    /// a view or a stored procedure.
    /// </summary>
    /// <param name="viewORprocName">
    /// The name of the view or the stored proc from which
    /// the entity is to be populated.
    /// </param>
    /// <param name="updateProcedureName">
    /// The name of the Update stored proc
    /// - if any.
    /// </param>
    /// <param name="inputParamNames">
    /// The identifiers of the entity like the primary key. 
    /// </param>
    public EntityMappingAttribute(string viewORprocName, string updateProcedureName, string inputParamNames)
    {
      this.viewORprocName = viewORprocName;
      this.updateProcedureName = updateProcedureName == null ? string.Empty : updateProcedureName;
      constructInputParams(inputParamNames);
    }
    public EntityMappingAttribute(string viewORprocName, string updateProcedureName, string inputParamNames, string deleteStoredProcName)
    {
      this.viewORprocName = viewORprocName;
      this.updateProcedureName = updateProcedureName == null ? string.Empty : updateProcedureName;
      this.deleteStoredProcName = deleteStoredProcName;
      constructInputParams(inputParamNames);
    }
    /// <summary>
    /// Use this constructor if you want to populate the entity
    /// directly from a table. Set the assignedKeys flag only if 
    /// your primary keys are assigned before inserting a new entity.
    /// </summary>
    /// <param name="tableName">
    /// The name of the table from which the entity is to be loaded
    /// </param>
    /// <param name="primaryKeyList">
    /// Comma separated primary key fields. The order in which these parameters are
    /// provided should the same as the order of fields in the primary key.
    /// <code>
    /// EntityMapping("Country,CountryCode")]
    /// </code>
    /// </param>
    /// <param name="assignedKeys">
    /// True if the primary keys are assigned by the middle tier, else false.
    /// </param>
    public EntityMappingAttribute(string tableName, string primaryKeyList, bool assignedKeys)
    {
      viewORprocName = tableName;
      tableMapped = true;
      this.assignedKeys = assignedKeys;
      constructInputParams(primaryKeyList);
    }
    public EntityMappingAttribute(string tableName, string primaryKeyList, bool assignedKeys, string viewName, string deleteStoredProcName)
    {
      viewORprocName = tableName;
      tableMapped = true;
      this.assignedKeys = assignedKeys;
      this.forecedViewName = viewName;
      this.deleteStoredProcName = deleteStoredProcName;
      constructInputParams(primaryKeyList);
    }

    public string ViewOrProcName
    {
      get { return viewORprocName; }
    }
    public string UpdateProcedureName
    {
      get { return updateProcedureName; }
    }
    public ArrayList InputParameters
    {
      get { return inputParamNamesCol; }
    }
    public bool ReadStoredProc
    {
      get { return isReaderStoredProcedure; }
      set { isReaderStoredProcedure = value; }
    }
    public bool Cacheable
    {
      get { return cachable; }
      set { cachable = value; }
    }
    public bool TableMapped
    {
      get { return tableMapped; }
    }
    public bool AssignedKeys
    {
      get { return assignedKeys; }
    }
    public string ForcedViewName
    {
      get { return forecedViewName; }
    }
    public string DeleteStoredProcName
    {
      get { return deleteStoredProcName; }
    }
    private void constructInputParams(string paramList)
    {
      //No parameters
      if (paramList == string.Empty)
      {
        inputParamNamesCol = new ArrayList();
        return;
      }

      inputParamNamesCol = new ArrayList(paramList.Split(','));
      for (int i = 0; i < inputParamNamesCol.Count; i++)
      {
        string paramName = ((string)inputParamNamesCol[i]).Trim();
        if (paramName.Length > 0 && paramName[0] == '@') paramName = paramName.Substring(1); //let the user use @ if he wishes
        inputParamNamesCol[i] = paramName;
      }
    }
  }
}

namespace evberia.ClientManager.DataAccess.MsSqlBroker
{
	/// <summary>
	/// Summary description for PropertyMappingAttribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    internal class PropertyMappingAttribute : Attribute
	{
		string columnName;
        int columnOrdinal = -1;
		int paramSize;
		string classTypeName = string.Empty;
		System.Data.SqlDbType paramType;
		UpdateMode updateMode;


		/// <summary>
		/// Maps the property of an entity with the column value returned by the data
		/// access API.
		/// </summary>
		/// <param name="columnName">
		/// The name of the column returned by the data access API. OR If 
		/// Update/Insert/Delete stored procs are being used then this refers to the
		/// name of the parameter in the stored proc.
		/// </param>
		public PropertyMappingAttribute(string columnName)
		{
			if(columnName.Length == 0)
				throw new Exception("The column name can not be an empty string");
			if(columnName[0] == '@')
				throw new Exception("Do not start the column name with @");
			this.columnName = columnName;
			this.paramSize = 0;
			this.paramType = System.Data.SqlDbType.Variant;
		}
		
		/// <summary>
		/// Maps the property of an entity with the column value returned by the data
		/// access API.
		/// </summary>
		/// <param name="columnName">
        /// The name of the parameter in the stored proc.
		/// </param>
		/// <param name="paramSize">
		/// The size of the parameter in the Update/Insert/Delete stored proc 
		/// </param>
		/// <param name="paramType">
		/// The type of the parameter in the Update/Insert/Delete stored proc 
		/// </param>
		public PropertyMappingAttribute(string columnName, int paramSize, System.Data.SqlDbType paramType)
		{
			this.columnName = columnName;
			this.paramSize = paramSize;
			this.paramType = paramType;
		}
		
		/// <summary>
		/// Maps the property of an entity with the column value returned by the data
		/// access API.
		/// </summary>
		/// <param name="columnName">
		/// The name of the parameter in the stored proc.
		/// </param>
		/// <param name="paramSize">
        /// The size of the parameter in the Update/Insert/Delete stored proc 
		/// </param>
		/// <param name="paramType">
        /// The type of the parameter in the Update/Insert/Delete stored proc 
		/// </param>
		/// <param name="classTypeName">
		/// This parameter should contain the name of the Entity class if 
		/// many entities are embedded in another entity. This parameter must be set
		/// if more than one entity is embedded within an entity.
		/// </param>
		public PropertyMappingAttribute(string columnName, int paramSize, System.Data.SqlDbType paramType, string classTypeName) : this(columnName, paramSize, paramType)
		{
			this.classTypeName = classTypeName;
		}                                       
        /// <summary>
        /// Maps the property of an entity with the column value returned by the data
        /// access API.
        /// </summary>
        /// <param name="columnOrdinal">
        /// The ordinal of the column returned by the data access API.
        /// </param>
        internal PropertyMappingAttribute(int columnOrdinal)
        {
            this.columnOrdinal = columnOrdinal;
            columnName = "";
            this.paramSize = 0;
            this.paramType = System.Data.SqlDbType.Variant;
        }

        public string ColumnName
        {
            get { return columnName; }
        }
		public int ParameterSize
		{
			get 
			{
				return paramSize;
			}
		}
		public System.Data.SqlDbType ParameterType
		{
			get
			{
				return paramType;
			}
		}
		public UpdateMode UpdateMode
		{
			get
			{
				return updateMode;
			}
			set
			{
				updateMode = value;
			}
		}
		public string ClassTypeName
		{
			get
			{
				return classTypeName;
			}
		}
        internal int ColumnOrdinal
        {
            get
            {
                return columnOrdinal;
            }
        }
	}
}

namespace evberia.ClientManager.DataAccess.MsSqlBroker
{
  /// <summary>
  /// Summary description for ListMappingAttribute.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property)]
    internal class ListMappingAttribute : Attribute
  {
    bool isLazy = false;
    string parentProperty = string.Empty;
    string foreignKeyProperty = string.Empty;
    string classTypeName = string.Empty;

    public ListMappingAttribute(string parentProperty, string foreignKeyProperty, string classTypeName)
    {
      this.parentProperty = parentProperty;
      this.foreignKeyProperty = foreignKeyProperty;
      this.classTypeName = classTypeName;
    }

    public string ParentProperty
    {
      get { return parentProperty; }
    }

    public string ForeignKeyProperty
    {
      get { return foreignKeyProperty; }
    }

    public string ClassTypeName
    {
      get { return classTypeName; }
    }

    public bool IsLazy
    {
      get { return isLazy; }
      set { isLazy = value; }
    }
  }
}
