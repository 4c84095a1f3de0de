/*
 * Builds Npgsql commands that call the database's functions in stored-procedure mode, one factory
 * method per operation, plus one plain-text query for the schema version. Every factory creates a
 * command with no connection, sets its command type and binds named parameters through
 * AddInParameter. AddInParameter maps a SqlDbType to a DbType and sends null as DBNull. Several
 * overloads call a simpler sibling, cast the result back to the Npgsql command type and append
 * more parameters. The static constructor sets the compatibility switch before any command is
 * built, and ConnectionString resolves and caches the connection string on first read; callers
 * attach a connection and run the command.
 */
using System;
using System.Data;
using SqlCommand = Npgsql.NpgsqlCommand;
using SqlParameter = Npgsql.NpgsqlParameter;

namespace evberia.ClientManager.DataAccess.MsSqlBroker
{
    #region Database requests class
    
    internal static class DbRequests
    {
        static DbRequests()
        {
            // CommandType.StoredProcedure calls the schema's functions (db/schema.sql); set before the
            // first command is made, as NpgsqlCommand reads the switch once
            AppContext.SetSwitch("Npgsql.EnableStoredProcedureCompatMode", true);
        }

        /// <summary>
        /// Database connection string.
        /// </summary>
        private static String _ConnectionString = String.Empty;

        /// <summary>
        /// Tries three sources in order: the registry value, then the EVBERIA_DB_CONNECTION
        /// environment variable, then a built-in local default. Each later source is used only if
        /// the earlier ones left the string null or empty. Because the default is non-empty, the
        /// first read always ends with a value stored in _ConnectionString, so later reads return
        /// the cached string without touching the registry or environment again.
        /// </summary>
        internal static string ConnectionString
        {
            get {
                if(_ConnectionString == null || _ConnectionString.Length == 0) {
                    // Any exception from the registry lookup is swallowed, so lookup falls through
                    // to the environment variable. This covers a key that exists without a
                    // "ConnectionString" value, where ToString is called on null, and a platform
                    // without a registry, where the Registry API throws.
                    try {
                    using(Microsoft.Win32.RegistryKey machineKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\evberia AG\\Client Manager"))
                    if(machineKey != null) {
                        _ConnectionString = machineKey.GetValue("ConnectionString").ToString();
                    }
                    }
                    catch {}
                }
                if(_ConnectionString == null || _ConnectionString.Length == 0) {
                    // GetEnvironmentVariable returns null for an unset variable, and the next
                    // check treats that the same as an empty string.
                    _ConnectionString = Environment.GetEnvironmentVariable("EVBERIA_DB_CONNECTION");
                }
                if(_ConnectionString == null || _ConnectionString.Length == 0) {
                    // This is the last resort, so the property never returns null or an empty
                    // string.
                    _ConnectionString = "Host=127.0.0.1;Port=5432;Username=evberia;Database=postgres";
                }
                return _ConnectionString;
            }
        }

        public static SqlParameter AddInParameter(SqlCommand Command, string Name, SqlDbType Type)
        {
            SqlParameter parameter = Command.CreateParameter();

            parameter.ParameterName = Name;
            // Only Int, Bit, DateTime and Image are mapped explicitly; every other type falls to
            // DbType.String. That fallback includes NVarChar and NChar, which are used for the
            // terminal, name and state parameters. For example, SqlDbType.Image becomes
            // DbType.Binary, SqlDbType.DateTime becomes DbType.DateTime2, and SqlDbType.NChar
            // becomes DbType.String.
            parameter.DbType = Type == SqlDbType.Int ? DbType.Int32 : Type == SqlDbType.Bit ? DbType.Boolean
                : Type == SqlDbType.DateTime ? DbType.DateTime2 : Type == SqlDbType.Image ? DbType.Binary : DbType.String;
            Command.Parameters.Add(parameter);

            return parameter;
        }

        /// <summary>
        /// This is the value-setting overload the factories below use. It returns the parameter as
        /// IDataParameter, so callers that need Npgsql-specific members use the three-argument
        /// overload instead.
        /// </summary>
        public static IDataParameter AddInParameter(SqlCommand Command, string Name, SqlDbType Type, object Value)
        {
            IDataParameter param = AddInParameter(Command, Name, Type);
            // A null reference is replaced by DBNull.Value so the database receives SQL NULL
            // rather than a parameter with no value. This includes a DateTime? with no value,
            // which boxes to null, so a missing download time is sent as NULL.
            param.Value = Value == null ? System.DBNull.Value : Value;
            return param;
        }

        #region Commands constructors

        #region Groups

        private const string ParamCustomerId = "@CustomerId";
        private const string ParamTerminalId = "@TerminalId";
        private const string ParamGroupId = "@GroupId";
        private const string ParamGroupName = "@Name";
        private const string ParamGroupDescription = "@Description";

        /// <summary>
        /// Every factory returns a command without a connection. The caller must set Connection,
        /// and a transaction if one is used, before executing, and is left holding the command
        /// afterwards.
        /// </summary>
        internal static IDbCommand CmdGetGroups(int customerID)
        {
            SqlCommand cmd = new SqlCommand("dbo.GetGroups");
            cmd.CommandType = CommandType.StoredProcedure;
            AddInParameter(cmd, ParamCustomerId, SqlDbType.Int, customerID);
            return cmd;
        }

        /// <summary>
        /// ParamPackageId is declared in the Package region further down; because it is a const, it
        /// can be used here regardless of where it is declared.
        /// </summary>
        internal static IDbCommand CmdGetGroupsOfAssignedPackage(int packageId)
        {
            SqlCommand cmd = new SqlCommand("dbo.GetGroupsOfAssignedPackage");
            cmd.CommandType = CommandType.StoredProcedure;
            AddInParameter(cmd, ParamPackageId, SqlDbType.Int, packageId);
            return cmd;
        }

        internal static IDbCommand CmdGetGroup(int groupID)
        {
            SqlCommand cmd = new SqlCommand("dbo.GetGroup");
            cmd.CommandType = CommandType.StoredProcedure;
            AddInParameter(cmd, ParamGroupId, SqlDbType.Int, groupID);
            return cmd;
        }

        internal static IDbCommand CmdGetGroupTerminals(int groupID)
        {
            SqlCommand cmd = new SqlCommand("dbo.GetGroupTerminals");
            cmd.CommandType = CommandType.StoredProcedure;
            AddInParameter(cmd, ParamGroupId, SqlDbType.Int, groupID);
            return cmd;
        }
        /// <summary>
        /// Terminal IDs are bound as NVarChar, which AddInParameter sends as DbType.String.
        /// </summary>
        internal static IDbCommand CmdGetGroupForTerminal(string terminalID) {
            SqlCommand cmd = new SqlCommand("dbo.GetGroupForTerminal");
            cmd.CommandType = CommandType.StoredProcedure;
            AddInParameter(cmd, ParamTerminalId, SqlDbType.NVarChar, terminalID);
            return cmd;
        }


        /// <summary>
        /// Binds the group ID first and then the terminal ID, the same order
        /// CmdDeleteTerminalFromGroup uses.
        /// </summary>
        internal static IDbCommand CmdAddTerminalToGroup(int groupID, string terminalID)
        {
            SqlCommand cmd = new SqlCommand("dbo.AddTerminalToGroup");
            cmd.CommandType = CommandType.StoredProcedure;
            AddInParameter(cmd, ParamGroupId, SqlDbType.Int, groupID);
            AddInParameter(cmd, ParamTerminalId, SqlDbType.NVarChar, terminalID);
            return cmd;
        }

        internal static IDbCommand CmdDeleteTerminalFromGroup(int groupID, string terminalID)
        {
            SqlCommand cmd = new SqlCommand("dbo.DeleteTerminalFromGroup");
            cmd.CommandType = CommandType.StoredProcedure;
            AddInParameter(cmd, ParamGroupId, SqlDbType.Int, groupID);
            AddInParameter(cmd, ParamTerminalId, SqlDbType.NVarChar, terminalID);
            return cmd;
        }

        /// <summary>
        /// Needs only the group ID, unlike CmdDeleteTerminalFromGroup, which also takes a terminal.
        /// </summary>
        internal static IDbCommand CmdDeleteAllTerminalsFromGroup(int groupID)
        {
            SqlCommand cmd = new SqlCommand("dbo.DeleteAllTerminalsFromGroup");
            cmd.CommandType = CommandType.StoredProcedure;
            AddInParameter(cmd, ParamGroupId, SqlDbType.Int, groupID);
            return cmd;
        }

        /// <summary>
        /// Binds name, description and then customer ID, in the order of its arguments.
        /// </summary>
        internal static IDbCommand CmdAddGroup(string name, string description, int customerID)
        {
            SqlCommand cmd = new SqlCommand("dbo.AddGroup");
            cmd.CommandType = CommandType.StoredProcedure;
            AddInParameter(cmd, ParamGroupName, SqlDbType.NVarChar, name);
            AddInParameter(cmd, ParamGroupDescription, SqlDbType.NVarChar, description);
            AddInParameter(cmd, ParamCustomerId, SqlDbType.Int, customerID);
            return cmd;
        }

        /// <summary>
        /// Binds name and description before the group ID, which reverses the order of its own
        /// argument list.
        /// </summary>
        internal static IDbCommand CmdUpdateGroup(int groupID, string name, string description)
        {
            SqlCommand cmd = new SqlCommand("dbo.UpdateGroup");
            cmd.CommandType = CommandType.StoredProcedure;
            AddInParameter(cmd, ParamGroupName, SqlDbType.NVarChar, name);
            AddInParameter(cmd, ParamGroupDescription, SqlDbType.NVarChar, description);
            AddInParameter(cmd, ParamGroupId, SqlDbType.Int, groupID);
            return cmd;
        }
        #endregion Groups

        #region Package
       
        private const string ParamPackageId = "@PackageId";
        private const string ParamPackageName = "@Name";
        private const string ParamPackageDescription = "@Description";

        internal static IDbCommand CmdGetPackage(int packageID)
        {
            SqlCommand cmd = new SqlCommand("dbo.GetPackage");
            cmd.CommandType = CommandType.StoredProcedure;
            AddInParameter(cmd, ParamPackageId, SqlDbType.Int, packageID);
            return cmd;
        }
        internal static IDbCommand CmdGetPackages(int customerID, bool skipChildPackages)
        {
            SqlCommand cmd = new SqlCommand("dbo.GetPackages");
            cmd.CommandType = CommandType.StoredProcedure;
            AddInParameter(cmd, ParamCustomerId, SqlDbType.Int, customerID);
            AddInParameter(cmd, "@SkipChildPackages", SqlDbType.Bit, skipChildPackages);
            return cmd;
        }
        internal static IDbCommand CmdGetPackages(int customerID)
		{
			SqlCommand cmd = new SqlCommand("dbo.GetPackages");
			cmd.CommandType = CommandType.StoredProcedure;
			AddInParameter(cmd, ParamCustomerId, SqlDbType.Int, customerID);
			return cmd;
		}

        internal static IDbCommand CmdDeletePackage(int packageID)
        {
            SqlCommand cmd = new SqlCommand("dbo.DeletePackage");
            cmd.CommandType = CommandType.StoredProcedure;
            AddInParameter(cmd, ParamPackageId, SqlDbType.Int, packageID);
            return cmd;
        }

        /// <summary>
        /// This is the base add overload; CmdAddPackage(string, int, ...) reuses it and appends
        /// more parameters.
        /// </summary>
        internal static IDbCommand CmdAddPackage(int customerID, string name, string description, int totalUnits)
        {
            SqlCommand cmd = new SqlCommand("dbo.AddPackage");
            cmd.CommandType = CommandType.StoredProcedure;
            AddInParameter(cmd, ParamCustomerId, SqlDbType.Int, customerID);
            AddInParameter(cmd, ParamPackageName, SqlDbType.NVarChar, name);
            AddInParameter(cmd, ParamPackageDescription, SqlDbType.NVarChar, description);
            AddInParameter(cmd, "@TotalUnits", SqlDbType.Int, totalUnits);
            return cmd;
        }

        /// <summary>
        /// Base update overload that the next two overloads extend. It binds the customer ID and
        /// package name rather than a package ID, unlike CmdUpdatePackageById.
        /// </summary>
        internal static IDbCommand CmdUpdatePackage(int customerID, string name, string description)
        {
            SqlCommand cmd = new SqlCommand("dbo.UpdatePackage");
            cmd.CommandType = CommandType.StoredProcedure;
            AddInParameter(cmd, ParamCustomerId, SqlDbType.Int, customerID);
            AddInParameter(cmd, ParamPackageName, SqlDbType.NVarChar, name);
            AddInParameter(cmd, ParamPackageDescription, SqlDbType.NVarChar, description);
            return cmd;
        }
        internal static IDbCommand CmdUpdatePackage(int customerID, string name, string description, int totalUnits)
        {
            // The cast holds because the base overload always creates an NpgsqlCommand.
            // @TotalUnits is appended after the three base parameters.
            SqlCommand cmd = (SqlCommand)CmdUpdatePackage(customerID, name, description);
            AddInParameter(cmd, "@TotalUnits", SqlDbType.Int, totalUnits);
            return cmd;
        }
        internal static IDbCommand CmdUpdatePackage(int customerID, string name, string description,
            string parentPackageName, 
            bool updateParent, bool assignParent, DateTime? downloadTime, DateTime? playTime, string parentPackagesId)
        {
            // Starts from the three base parameters, then adds the parent, flag and time
            // parameters in a fixed order.
            SqlCommand cmd = (SqlCommand)CmdUpdatePackage(customerID, name, description);
            // Sends NULL only when both parentPackageName and parentPackagesId are null or empty;
            // otherwise the name passes through as given. For example, ("", "3") sends "" for the
            // name and "3" for the list. ("", null) sends NULL for both. (null, "3") sends NULL
            // for the name, because AddInParameter turns null into DBNull, and "3" for the list.
            AddInParameter(cmd, "@ParentPackageName", SqlDbType.NVarChar, string.IsNullOrEmpty(parentPackageName) && string.IsNullOrEmpty(parentPackagesId)  ? null : parentPackageName);
            
            AddInParameter(cmd, "@UpdateParent", SqlDbType.Bit, updateParent);
            AddInParameter(cmd, "@AssignParent", SqlDbType.Bit, assignParent);
            // A nullable time with no value boxes to null and reaches the database as NULL; the
            // same applies to @PlayTime.
            AddInParameter(cmd, "@DownloadTime", SqlDbType.DateTime, downloadTime);
            AddInParameter(cmd, "@PlayTime", SqlDbType.DateTime, playTime);
            // An empty string is sent as NULL here, so the function never sees an empty list.
            AddInParameter(cmd, "@ParentPackagesId", SqlDbType.NVarChar, string.IsNullOrEmpty(parentPackagesId) ? 
                null : parentPackagesId);  
            return cmd;
        }

        /// <summary>
        /// Builds its own parameter list rather than reusing CmdUpdatePackage. The explicit DBNull
        /// for a null description gives the same result AddInParameter would produce on its own.
        /// </summary>
        internal static IDbCommand CmdUpdateUnitCount(int customerID, string name, string description, int totalUnits) 
        {
            SqlCommand cmd = new SqlCommand("dbo.UpdateUnitCount");
            cmd.CommandType = CommandType.StoredProcedure;
            AddInParameter(cmd, "@CustomerId", SqlDbType.Int, customerID);
            AddInParameter(cmd, "@Name", SqlDbType.NVarChar, name);
            AddInParameter(cmd, "@Description", SqlDbType.NVarChar, description == null ? (object)DBNull.Value : description); 
            AddInParameter(cmd, "@TotalUnits", SqlDbType.Int, totalUnits);
            return cmd;
        }

        internal static IDbCommand CmdUpdatePackageById(int packageID, string name, string description)
        {
            SqlCommand cmd = new SqlCommand("dbo.UpdatePackageById");
            cmd.CommandType = CommandType.StoredProcedure;
            AddInParameter(cmd, ParamPackageId, SqlDbType.Int, packageID);
            AddInParameter(cmd, ParamPackageName, SqlDbType.NVarChar, name);
            AddInParameter(cmd, ParamPackageDescription, SqlDbType.NVarChar, description);
            return cmd;
        }

        /// <summary>
        /// Takes the name first, then delegates to the four-argument CmdAddPackage with the
        /// arguments reordered. It appends the parent name, which becomes NULL when null, and the
        /// master flag as a Bit.
        /// </summary>
        internal static IDbCommand CmdAddPackage(string name, int customerID, string parentPackageName, int totalUnits, bool isMaster, string description)
        {
            SqlCommand cmd = (SqlCommand)CmdAddPackage(customerID, name, description, totalUnits);
            AddInParameter(cmd, "@ParentPackageName", SqlDbType.NVarChar, parentPackageName);
            AddInParameter(cmd, "@IsMaster", SqlDbType.Bit, isMaster);
            return cmd;
        }

        /// <summary>
        /// Looks a package up by customer ID and name, with the same pair of parameters
        /// CmdGetPackageByName binds.
        /// </summary>
        internal static IDbCommand CmdGetPackageId(int customerID, string name)
        {
            SqlCommand cmd = new SqlCommand("dbo.GetPackageId");
            cmd.CommandType = CommandType.StoredProcedure;
            AddInParameter(cmd, ParamCustomerId, SqlDbType.Int, customerID);
            AddInParameter(cmd, ParamPackageName, SqlDbType.NVarChar, name);
            return cmd;
        }

        /// <summary>
        /// Binds the package ID and a unit count, the same parameters as CmdFreePackage; only the
        /// function called differs.
        /// </summary>
        internal static IDbCommand CmdAssignPackage(int packageID, int unitsAssigned)
        {
            SqlCommand cmd = new SqlCommand("dbo.AssignPackage");
            cmd.CommandType = CommandType.StoredProcedure;
            AddInParameter(cmd, ParamPackageId, SqlDbType.Int, packageID);
            AddInParameter(cmd, "@UnitsAssigned", SqlDbType.Int, unitsAssigned);
            return cmd;
        }

        internal static IDbCommand CmdFreePackage(int packageID, int unitsAssigned)
        {
            SqlCommand cmd = new SqlCommand("dbo.FreePackage");
            cmd.CommandType = CommandType.StoredProcedure;
            AddInParameter(cmd, ParamPackageId, SqlDbType.Int, packageID);
            AddInParameter(cmd, "@UnitsAssigned", SqlDbType.Int, unitsAssigned);
            return cmd;
        }

        internal static IDbCommand CmdGetAssignment(int assignmentID) 
        {
            SqlCommand cmd = new SqlCommand("dbo.GetAssignment");
            cmd.CommandType = CommandType.StoredProcedure;
            AddInParameter(cmd, "@AssignmentID", SqlDbType.Int, assignmentID);
            return cmd;
        }
        
        internal static IDbCommand CmdRiseForceUpdate(string terminalID, bool flag) {
			SqlCommand cmd = new SqlCommand("dbo.RiseForceUpdate");
			cmd.CommandType = CommandType.StoredProcedure;
            AddInParameter(cmd, ParamTerminalId, SqlDbType.NVarChar, terminalID);
            // The flag is sent as an Int of 1 or 0 rather than as a Bit. RunAfterDownload and
            // FlagNextContentState follow the same convention.
            AddInParameter(cmd, "@Flag", SqlDbType.Int, flag ? 1 : 0);
            return cmd;
        }

        /// <summary>
        /// Binds the group and package IDs, then the version, both times and the run flag. Because
        /// the times are non-nullable, DateTime.MinValue is sent as a value here rather than
        /// converted to NULL.
        /// </summary>
        internal static IDbCommand CmdSetNextAssignment(
            int groupID, 
            int packageID, 
            DateTime downloadTime, 
            DateTime playTime, 
            bool runAfterDownload,
            int packageVersion)
        {
            SqlCommand cmd = new SqlCommand("dbo.SetNextAssignment");
            cmd.CommandType = CommandType.StoredProcedure;
            AddInParameter(cmd, ParamGroupId, SqlDbType.Int, groupID);
            AddInParameter(cmd, ParamPackageId, SqlDbType.Int, packageID);
            AddInParameter(cmd, "@PackageVersion", SqlDbType.Int, packageVersion);
            AddInParameter(cmd, "@DownloadTime", SqlDbType.DateTime, downloadTime);
            AddInParameter(cmd, "@PlayTime", SqlDbType.DateTime, playTime);
            AddInParameter(cmd, "@RunAfterDownload", SqlDbType.Int, runAfterDownload ? 1 : 0);

            return cmd;
        }

        /// <summary>
        /// Binds terminal, package name, version and unit name; CmdEndDownloadUnit binds the same
        /// four parameters under a different function name.
        /// </summary>
        internal static IDbCommand CmdBeginDownloadUnit(string terminalID, string packageName, int packageVersion, string unitName)
        {
            SqlCommand cmd = new SqlCommand("dbo.BeginDownloadUnit");
            cmd.CommandType = CommandType.StoredProcedure;
            AddInParameter(cmd, ParamTerminalId, SqlDbType.NVarChar, terminalID);
            AddInParameter(cmd, "@PackageName", SqlDbType.NVarChar, packageName);
            AddInParameter(cmd, "@PackageVersion", SqlDbType.Int, packageVersion);
            AddInParameter(cmd, "@UnitName", SqlDbType.NVarChar, unitName);

            return cmd;
        }

        internal static IDbCommand CmdEndDownloadUnit(string terminalID, string packageName, int packageVersion, string unitName)
        {
            SqlCommand cmd = new SqlCommand("dbo.EndDownloadUnit");
            cmd.CommandType = CommandType.StoredProcedure;
            AddInParameter(cmd, ParamTerminalId, SqlDbType.NVarChar, terminalID);
            AddInParameter(cmd, "@PackageName", SqlDbType.NVarChar, packageName);
            AddInParameter(cmd, "@PackageVersion", SqlDbType.Int, packageVersion);
            AddInParameter(cmd, "@UnitName", SqlDbType.NVarChar, unitName);

            return cmd;
        }

        internal static IDbCommand CmdFinishDownload(string terminalID, string packageName, int packageVersion)
        {
            SqlCommand cmd = new SqlCommand("dbo.FinishDownload");
            cmd.CommandType = CommandType.StoredProcedure;
            AddInParameter(cmd, ParamTerminalId, SqlDbType.NVarChar, terminalID);
            AddInParameter(cmd, "@PackageName", SqlDbType.NVarChar, packageName);
            AddInParameter(cmd, "@PackageVersion", SqlDbType.Int, packageVersion);

            return cmd;
        }

        internal static IDbCommand CmdUpdateUnitSummaryState(string terminalID, string statusMassage)
		{
			 SqlCommand cmd = new SqlCommand("dbo.UpdateUnitSummaryState");
			 cmd.CommandType = CommandType.StoredProcedure;
			 AddInParameter(cmd, ParamTerminalId, SqlDbType.NVarChar, terminalID);
			 AddInParameter(cmd, "@State", SqlDbType.NVarChar, statusMassage);

			 return cmd;
        }
		
		
		/// <summary>
		/// Extends the plain summary-state call with an integer flag, 1 for true and 0 for false.
		/// </summary>
		internal static IDbCommand CmdUpdateUnitSummaryStateEx(string terminalID, string statusMassage, bool flNextContentState)
		{
			SqlCommand cmd = new SqlCommand("dbo.UpdateUnitSummaryStateEx");
			cmd.CommandType = CommandType.StoredProcedure;
			AddInParameter(cmd, ParamTerminalId, SqlDbType.NVarChar, terminalID);
			AddInParameter(cmd, "@State", SqlDbType.NVarChar, statusMassage);
			AddInParameter(cmd, "@FlagNextContentState", SqlDbType.Int, flNextContentState ? 1 : 0);

			return cmd;
		}


		/// <summary>
		/// Binds terminal, package name and version, the same three parameters as CmdStartDownload
		/// and CmdFinishDownload.
		/// </summary>
		internal static IDbCommand CmdGetTerminalStatistic(string terminalID, string packageName, int packageVersion)
		{
			SqlCommand cmd = new SqlCommand("dbo.GetTerminalStatistic");
			cmd.CommandType = CommandType.StoredProcedure;
			AddInParameter(cmd, ParamTerminalId, SqlDbType.NVarChar, terminalID);
			AddInParameter(cmd, "@PackageName", SqlDbType.NVarChar, packageName);
			AddInParameter(cmd, "@PackageVersion", SqlDbType.Int, packageVersion);

			return cmd;
		}

		internal static IDbCommand CmdStartDownload(string terminalID, string packageName, int packageVersion)
		{
			SqlCommand cmd = new SqlCommand("dbo.StartDownload");
			cmd.CommandType = CommandType.StoredProcedure;
			AddInParameter(cmd, ParamTerminalId, SqlDbType.NVarChar, terminalID);
			AddInParameter(cmd, "@PackageName", SqlDbType.NVarChar, packageName);
			AddInParameter(cmd, "@PackageVersion", SqlDbType.Int, packageVersion);

			return cmd;
		}

		internal static IDbCommand CmdReplyContentState(string terminalID, string packageName, int packageVersion,
    		bool dropOldContent, string unitName, string unitType, DateTime beginDownloadTime, DateTime endDownloadTime, DateTime installTime, DateTime playTime)
		{
			SqlCommand cmd = new SqlCommand("dbo.ReplyContentState");
			cmd.CommandType = CommandType.StoredProcedure;
			AddInParameter(cmd, "@DropOldContent", SqlDbType.Bit, dropOldContent);
			AddInParameter(cmd, ParamTerminalId, SqlDbType.NVarChar, terminalID);
			AddInParameter(cmd, "@PackageName", SqlDbType.NVarChar, packageName);
			AddInParameter(cmd, "@PackageVersion", SqlDbType.Int, packageVersion);
			AddInParameter(cmd, "@UnitName", SqlDbType.NVarChar, unitName);
			AddInParameter(cmd, "@UnitType", SqlDbType.NVarChar, unitType);
			// A time equal to DateTime.MinValue, the value of an unset DateTime, is sent as NULL;
			// any later time passes through. For example, default(DateTime) for installTime gives
			// a NULL @InstallTime while the other times keep their values.
			AddInParameter(cmd, "@BeginDownloadTime", SqlDbType.DateTime, beginDownloadTime > DateTime.MinValue ? beginDownloadTime : (DateTime?)null);
			AddInParameter(cmd, "@EndDownloadTime", SqlDbType.DateTime, endDownloadTime > DateTime.MinValue ? endDownloadTime : (DateTime?)null);
			AddInParameter(cmd, "@InstallTime", SqlDbType.DateTime, installTime > DateTime.MinValue ? installTime : (DateTime?)null);
			AddInParameter(cmd, "@PlayTime", SqlDbType.DateTime, playTime > DateTime.MinValue ? playTime : (DateTime?)null);

			return cmd;
		}

		internal static IDbCommand CmdUploadScreenshot(int customerID, byte[] buffer, string terminalID)
		{
			SqlCommand cmd = new SqlCommand("dbo.UploadScreenshot");

			cmd.CommandType = CommandType.StoredProcedure;
			AddInParameter(cmd, ParamCustomerId, SqlDbType.Int, customerID);
			// Image maps to DbType.Binary, and a null buffer is sent as NULL.
			AddInParameter(cmd, "@Picture", SqlDbType.Image, buffer);
			AddInParameter(cmd, ParamTerminalId, SqlDbType.NVarChar, terminalID);

			return cmd;
		}

		internal static IDbCommand CmdGetScreenshot(string terminalID)
		{
			SqlCommand cmd = new SqlCommand("dbo.GetScreenshot");

			cmd.CommandType = CommandType.StoredProcedure;
			AddInParameter(cmd, ParamTerminalId, SqlDbType.NVarChar, terminalID);

			return cmd;
		}

		/// <summary>
		/// Binds only the customer ID; the single-terminal lookups are CmdGetScreenshot.
		/// </summary>
		internal static IDbCommand CmdGetScreenshots(int customerID)
		{
			SqlCommand cmd = new SqlCommand("dbo.GetScreenshots");

			cmd.CommandType = CommandType.StoredProcedure;
			AddInParameter(cmd, ParamCustomerId, SqlDbType.Int, customerID);

			return cmd;
		}

		/// <summary>
		/// Calls the same dbo.UploadScreenshot function as CmdUploadScreenshot, but builds the
		/// picture parameter by hand.
		/// </summary>
		internal static IDbCommand CmdUpdateScreenshot(int customerID, string terminalID, byte[] image, int imgLength)
		{
			SqlCommand cmd = new SqlCommand("dbo.UploadScreenshot");

			cmd.CommandType = CommandType.StoredProcedure;
			AddInParameter(cmd, ParamCustomerId, SqlDbType.Int, customerID);
			// Uses the overload that sets no value, so the array is assigned directly without the
			// null-to-DBNull step, and Size carries imgLength.
			SqlParameter picture = AddInParameter(cmd, "@Picture", SqlDbType.Image);
			picture.Value = image;
			picture.Size = imgLength;
			AddInParameter(cmd, ParamTerminalId, SqlDbType.NVarChar, terminalID);

			return cmd;
		}

		internal static IDbCommand CmdGetScreenshot(int customerID, string terminalID)
		{
			SqlCommand cmd = (SqlCommand)CmdGetScreenshot(terminalID);
			AddInParameter(cmd, ParamCustomerId, SqlDbType.Int, customerID);

			return cmd;
		}

		internal static IDbCommand CmdDeleteScreenshot(int customerID, string terminalID)
		{
			SqlCommand cmd = new SqlCommand("dbo.DeleteScreenshot");

			cmd.CommandType = CommandType.StoredProcedure;
			AddInParameter(cmd, ParamCustomerId, SqlDbType.Int, customerID);
			AddInParameter(cmd, ParamTerminalId, SqlDbType.NVarChar, terminalID);

			return cmd;
		}

		/// <summary>
		/// Binds the same time parameters as CmdReplyContentState, with DateTime.MinValue sent as
		/// NULL, and hands back the output parameter through val.
		/// </summary>
		internal static IDbCommand CmdUpdateStatistic(int customerID, string terminalID, int packageID, string unitName, string unitType, int version, string contentType,
			DateTime beginDownloadTime, DateTime endDownloadTime, DateTime installTime, DateTime playTime, out IDataParameter val)
		{
			SqlCommand cmd = new SqlCommand("dbo.UpdateStatistic");
			cmd.CommandType = CommandType.StoredProcedure;
			AddInParameter(cmd, ParamCustomerId, SqlDbType.Int, customerID);
			AddInParameter(cmd, ParamTerminalId, SqlDbType.NVarChar, terminalID);
			AddInParameter(cmd, ParamPackageId, SqlDbType.Int, packageID);
			AddInParameter(cmd, "@UnitName", SqlDbType.NVarChar, unitName);
			AddInParameter(cmd, "@UnitType", SqlDbType.NVarChar, unitType);
			AddInParameter(cmd, "@Version", SqlDbType.Int, version);
			AddInParameter(cmd, "@ContentType", SqlDbType.NVarChar, contentType);
			AddInParameter(cmd, "@BeginDownloadTime", SqlDbType.DateTime, beginDownloadTime > DateTime.MinValue ? beginDownloadTime : (DateTime?)null);
			AddInParameter(cmd, "@EndDownloadTime", SqlDbType.DateTime, endDownloadTime > DateTime.MinValue ? endDownloadTime : (DateTime?)null);
			AddInParameter(cmd, "@InstallTime", SqlDbType.DateTime, installTime > DateTime.MinValue ? installTime : (DateTime?)null);
			AddInParameter(cmd, "@PlayTime", SqlDbType.DateTime, playTime > DateTime.MinValue ? playTime : (DateTime?)null);
			// Created through the overload that sets no value, so the parameter carries no input.
			// It is marked Output, and after execution the caller reads the function's result from
			// val.Value.
			val = AddInParameter(cmd, "@Val", SqlDbType.Int);
			val.Direction = ParameterDirection.Output;

			return cmd;
		}

		internal static IDbCommand CmdGetVersion()
		{
			// Plain SQL rather than a function call, so CommandType is Text and there are no
			// parameters. It reads the three version columns from dbo.version.
			SqlCommand cmd = new SqlCommand(@"SELECT ver_major, ver_minor, ver_build FROM dbo.version");

			cmd.CommandType = CommandType.Text;

			return cmd;
		}

        #region helper request method
        internal static IDbCommand CmdGetPackageByName(int customerID, string name)
        {
            SqlCommand cmd = new SqlCommand("dbo.GetPackageByName");
            cmd.CommandType = CommandType.StoredProcedure;
            AddInParameter(cmd, ParamCustomerId, SqlDbType.Int, customerID);
            AddInParameter(cmd, "@Name", SqlDbType.NVarChar, name);
            return cmd;
        }

        internal static IDbCommand CmdGetChildPackages(int customerID, string parentName)
        {
            SqlCommand cmd = new SqlCommand("dbo.GetChildPackages");
            cmd.CommandType = CommandType.StoredProcedure;
            AddInParameter(cmd, ParamCustomerId, SqlDbType.Int, customerID);
            AddInParameter(cmd, "@ParentName", SqlDbType.NVarChar, parentName);
            return cmd;

        }

		#endregion

		internal	static IDbCommand CmdGetTerminalTimeZoneIndex(String terminalID)
		{
			SqlCommand cmd = new SqlCommand("dbo.GetTerminalTimeZoneIndex");
			cmd.CommandType = CommandType.StoredProcedure;
			// NChar is not among the mapped types, so it is sent as DbType.String, like NVarChar.
			AddInParameter(cmd, ParamTerminalId, SqlDbType.NChar, terminalID);
			return cmd;
		}
		
		/// <summary>
		/// Binds only the group ID; the function called is dbo.GetGroupTimeZones.
		/// </summary>
		internal static IDbCommand CmdGetGroupTimeZoneIndexes(int groupID)
		{
			SqlCommand cmd = new SqlCommand("dbo.GetGroupTimeZones");
			cmd.CommandType = CommandType.StoredProcedure;
			AddInParameter(cmd, ParamGroupId, SqlDbType.Int, groupID);
			return cmd;
		}

        #region background mode

        internal static IDbCommand CmdUpdateGroupCurrentNextContent(int groupID, DateTime minTime)
        {
            SqlCommand cmd = new SqlCommand("dbo.UpdateGroupCurrentNextContent");
            cmd.CommandType = CommandType.StoredProcedure;
            AddInParameter(cmd, ParamGroupId, SqlDbType.Int, groupID);
            // minTime is non-nullable and is always sent as a value, even when it equals
            // DateTime.MinValue.
            AddInParameter(cmd, "@minTime", SqlDbType.DateTime, minTime);
            return cmd;
        }

        #endregion

        #endregion Package
        #endregion Commands constructors
    }
    #endregion Database requests class
}
