/*
 * Gives the program one static gateway to SQL Server, plus a few server-maintenance and FTP
 * helpers. The data calls other than Save and TestConnection funnel into Run, which opens a fresh
 * connection, builds the command through Command and Parameter, hands it to a callback and then
 * disposes both, so no connection or transaction outlives one call. Result sets come back through
 * Fill or FillTable, and output or RETURN values are read from their parameters only after the
 * results have been consumed. Saves go through Save, which runs the main procedure in its own
 * transaction, reports through a SaveOut object and then may run a second procedure. State shared
 * inside the class is the two public static connection strings, read by Conn and by the OnMaster
 * overload of ExecuteSP.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using Microsoft.Data.SqlClient;

namespace SystemClass
{
    /// <summary>
    /// The one way to SQL Server (ADO.NET over Microsoft.Data.SqlClient). A command text without
    /// blanks is a stored procedure, any other text is SQL; parameters go by the names the caller
    /// gives ('@' is added when missing) with null sent as NULL, a DataSet as its XML, a char as
    /// text and a DataTable as a table-valued parameter. A caller that passes no connection string
    /// gets GlobalConnectionString, else the one built from the settings (General.GetDatabaseInfo).
    ///
    /// Save procedures (SetAddDataXML) take the data as XML in @AddData, the mode ('A' add, 'E'
    /// edit) in @ModeForm, the record's ID in @MainID (input/output: the saved ID comes back in
    /// it), and, where the caller gives them, @TableName, @IsImport, @FKFormID, each extra
    /// DataTable as a table-valued parameter named after the table, the caller's extra parameters,
    /// and the outputs @ErrMsg, @AdjErrMsg and @UpdateStatus that the caller asks for.
    /// </summary>
    internal static class GlobalConnection
    {
        /// <summary>
        /// Process-wide default that any thread can change. Conn uses it whenever a caller passes
        /// null or "", and falls back to General.ConnectionString while it is still empty.
        /// </summary>
        public static string GlobalConnectionString = "";
        /// <summary>
        /// Read only by the OnMaster overload of ExecuteSP; while it is empty, that overload uses
        /// the caller's connection string instead.
        /// </summary>
        public static string GlobalConnectionStringMaster = "";

        #region Core

        /// <summary>
        /// Order of precedence: the caller's non-empty string, then GlobalConnectionString, then
        /// General.ConnectionString. For example, Conn("") with GlobalConnectionString unset
        /// returns General.ConnectionString.
        /// </summary>
        private static string Conn(string ConnectionString)
        {
            if (!string.IsNullOrEmpty(ConnectionString)) return ConnectionString;
            return string.IsNullOrEmpty(GlobalConnectionString) ? General.ConnectionString : GlobalConnectionString;
        }

        /// <summary>
        /// Turns one caller value into a SqlParameter, so every overload gets the same conversions
        /// and naming.
        /// </summary>
        private static SqlParameter Parameter(string Name, object Value)
        {
            // A DataSet is sent as the string from GetXml. A char of '\0' becomes an empty string
            // rather than NULL, so a blank mode still reaches the server as text.
            if (Value is DataSet ds) Value = ds.GetXml();
            else if (Value is char c) Value = c == '\0' ? "" : c.ToString();
            // The name is prefixed only when needed: "ModeForm" becomes "@ModeForm" and
            // "@ModeForm" stays as it is. A null value is sent as DBNull.Value, which reaches SQL
            // as NULL.
            SqlParameter p = new SqlParameter(Name.StartsWith("@") ? Name : "@" + Name, Value ?? DBNull.Value);
            // Structured makes SqlClient stream the DataTable's rows as a table-valued parameter;
            // only the SqlDbType is set here.
            if (Value is DataTable) p.SqlDbType = SqlDbType.Structured;
            return p;
        }

        private static SqlCommand Command(SqlConnection con, string Text, string[] Names, object[] Values)
        {
            // A CommandTimeout of 0 means ADO.NET waits without limit, so long procedures, backups
            // and restores are never cut off by the client.
            SqlCommand cmd = new SqlCommand(Text, con) { CommandTimeout = 0 };
            // The whitespace test decides the command type. "uspGetConnString" runs as a stored
            // procedure, while "Select name From sys.databases" runs as text, so a one-word SQL
            // statement would be taken for a procedure name.
            cmd.CommandType = Text.IndexOfAny(new[] { ' ', '\t', '\r', '\n' }) < 0 ? CommandType.StoredProcedure : CommandType.Text;
            // Names decide how many parameters are created. A missing or short Values array gives
            // NULL for the rest, and extra values are ignored; for example, Names {"A","B"} with
            // Values {1} gives @A=1 and @B=NULL.
            for (int i = 0; Names != null && i < Names.Length; i++)
                cmd.Parameters.Add(Parameter(Names[i], Values != null && i < Values.Length ? Values[i] : null));
            return cmd;
        }

        /// <summary>
        /// Work must finish with the command before it returns, because the connection is closed
        /// when the using blocks end. Exceptions from opening or running propagate to the caller
        /// after disposal.
        /// </summary>
        private static T Run<T>(string ConnectionString, string Text, string[] Names, object[] Values, Func<SqlCommand, T> Work)
        {
            using (SqlConnection con = new SqlConnection(Conn(ConnectionString)))
            using (SqlCommand cmd = Command(con, Text, Names, Values))
            {
                // The command and its parameters are built before Open, so a conversion error such
                // as GetXml failing is raised without connecting.
                con.Open();
                return Work(cmd);
            }
        }

        /// <summary>
        /// Adds an InputOutput parameter so its starting value is sent and the server's value can
        /// be read back. NVarChar gets size -1 (nvarchar(max)); other types get 0 so the provider
        /// sizes them from the value. A null start is sent as NULL.
        /// </summary>
        private static SqlParameter Output(SqlCommand cmd, string Name, SqlDbType Type, object Value = null)
        {
            SqlParameter p = cmd.Parameters.Add(Name, Type, Type == SqlDbType.NVarChar ? -1 : 0);
            p.Direction = ParameterDirection.InputOutput;
            p.Value = Value ?? DBNull.Value;
            return p;
        }

        /// <summary>Fills the DataSet's tables in order with the result sets (new tables when it has none).</summary>
        private static DataSet Fill(DataSet ds, SqlCommand cmd)
        {
            // A null DataSet is replaced by a new one, so callers may pass null and still get the
            // results.
            ds = ds ?? new DataSet();
            using (SqlDataAdapter da = new SqlDataAdapter(cmd))
            {
                // The adapter names result sets "Table", "Table1", "Table2" and so on. Mapping
                // them to the existing table names sends result set i into ds.Tables[i]: with
                // tables Head and Lines, the first set fills Head, the second fills Lines, and a
                // third would create a new table named Table2.
                for (int i = 0; i < ds.Tables.Count; i++)
                    da.TableMappings.Add(i == 0 ? "Table" : "Table" + i, ds.Tables[i].TableName);
                // Constraints are switched off while rows arrive, because child rows may load
                // before their parents. The caller's setting is then put back, and turning
                // enforcement back on raises ConstraintException if the loaded data breaks a
                // relation or key.
                bool constraints = ds.EnforceConstraints;
                ds.EnforceConstraints = false;
                da.Fill(ds);
                ds.EnforceConstraints = constraints;
            }
            return ds;
        }

        /// <summary>
        /// Only the first result set is loaded. Rows are added to the given table, so any rows it
        /// already holds stay unless the table's primary key merges them.
        /// </summary>
        private static DataTable FillTable(DataTable dt, SqlCommand cmd)
        {
            using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                da.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Maps DBNull.Value to null so that callers test for null only; any other value, including
        /// null, passes through unchanged.
        /// </summary>
        private static object Value(object o) => o == DBNull.Value ? null : o;

        #endregion

        #region DataSet and DataTable

        public static DataSet GetDataSet(string SPName, string ConnectionString)
            => GetDataSet(null, SPName, null, null, ConnectionString);

        /// <summary>
        /// An empty connection string makes Conn pick the global default.
        /// </summary>
        public static DataSet GetDataSet(string SPName, string[] ParamNames, object[] ParamValues)
            => GetDataSet(null, SPName, ParamNames, ParamValues, "");

        public static DataSet GetDataSet(string SPName, string ParamName, object ParamValue, string ConnectionString)
            => GetDataSet(null, SPName, new[] { ParamName }, new[] { ParamValue }, ConnectionString);

        public static DataSet GetDataSet(string SPName, string[] ParamNames, object[] ParamValues, string ConnectionString)
            => GetDataSet(null, SPName, ParamNames, ParamValues, ConnectionString);

        /// <summary>
        /// The overload the other DataSet overloads lead to; ds may be null, in which case Fill
        /// returns a new DataSet.
        /// </summary>
        public static DataSet GetDataSet(DataSet ds, string SPName, string[] ParamNames, object[] ParamValues, string ConnectionString)
            => Run(ConnectionString, SPName, ParamNames, ParamValues, cmd => Fill(ds, cmd));

        /// <summary>The DataSet goes to the procedure as XML in @AddData.</summary>
        public static DataSet GetDataSet(string SPName, DataSet dsData, string ConnectionString)
            => GetDataSet(null, SPName, new[] { "AddData" }, new object[] { dsData }, ConnectionString);

        public static DataSet GetDataSet(string SPName, DataSet dsData, string[] ParamNames, object[] ParamValues, string ConnectionString)
        {
            // AddData is always appended after the caller's parameters, and null name or value
            // arrays count as empty. Parameter turns dsData into its XML text.
            List<string> names = new List<string>(ParamNames ?? new string[0]) { "AddData" };
            List<object> values = new List<object>(ParamValues ?? new object[0]) { dsData };
            return GetDataSet(null, SPName, names.ToArray(), values.ToArray(), ConnectionString);
        }

        /// <summary>Command text last: a procedure name or SQL (run with the parameters given).</summary>
        public static DataSet GetDataSet(DataSet ds, string[] ParamNames, object[] ParamValues, string CommandText, string ConnectionString)
            => GetDataSet(ds, CommandText, ParamNames, ParamValues, ConnectionString);

        /// <summary>Runs the procedure, or the SQL text when no procedure is named.</summary>
        public static DataSet GetDataSet(string SPName, string[] ParamNames, object[] ParamValues, string SQLText, string ConnectionString)
            => GetDataSet(null, string.IsNullOrEmpty(SPName) ? SQLText : SPName, ParamNames, ParamValues, ConnectionString);

        /// <summary>Result sets of a procedure, with the value of its output @OutParam (which starts as OutValue).</summary>
        public static DataSet GetDataSet(string SPName, string[] ParamNames, object[] ParamValues, ref object OutValue, string ConnectionString)
        {
            // A ref parameter cannot be captured by the lambda, so the value is copied into a
            // local, updated inside Work and copied back afterwards. When Run throws, OutValue
            // keeps the caller's value.
            object outValue = OutValue;
            DataSet ds = Run(ConnectionString, SPName, ParamNames, ParamValues, cmd =>
            {
                // @OutParam is added after the caller's parameters as sql_variant, so the
                // procedure may return any scalar type.
                SqlParameter p = Output(cmd, "@OutParam", SqlDbType.Variant, outValue);
                DataSet result = Fill(null, cmd);
                // The output value is read only after Fill has consumed every result set, because
                // SQL Server sends output values after the results.
                outValue = Value(p.Value);
                return result;
            });
            OutValue = outValue;
            return ds;
        }

        /// <summary>Fills one table of the DataSet with the procedure's first result set.</summary>
        public static DataSet GetDataSet(DataSet ds, string SPName, string[] ParamNames, object[] ParamValues, DataTable Table, string ConnectionString)
            => GetDataSet(ds, SPName, ParamNames, ParamValues, new[] { Table }, ConnectionString);

        /// <summary>Fills the tables, in order, with the procedure's result sets.</summary>
        public static DataSet GetDataSet(DataSet ds, string SPName, string[] ParamNames, object[] ParamValues, DataTable[] Tables, string ConnectionString)
        {
            // Fill(0, 0, Tables) loads every row (a maxRecords of 0 means no limit) of result set
            // i into Tables[i]. The tables are filled whether or not they belong to ds.
            Run(ConnectionString, SPName, ParamNames, ParamValues, cmd =>
            {
                using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                    return da.Fill(0, 0, Tables);
            });
            // ds is returned exactly as passed, possibly null; the results are in the tables the
            // caller gave.
            return ds;
        }

        /// <summary>
        /// With no parameters; Table may be null, in which case a new DataTable is created.
        /// </summary>
        public static DataTable GetDataTable(DataTable Table, string SPName, string ConnectionString)
            => GetDataTable(Table, SPName, null, null, ConnectionString);

        public static DataTable GetDataTable(DataTable Table, string SPName, string ParamName, object ParamValue, string ConnectionString)
            => GetDataTable(Table, SPName, new[] { ParamName }, new[] { ParamValue }, ConnectionString);

        public static DataTable GetDataTable(string SPName, string ParamName, object ParamValue, string ConnectionString)
            => GetDataTable(null, SPName, new[] { ParamName }, new[] { ParamValue }, ConnectionString);

        /// <summary>
        /// A null Table is replaced by a new DataTable, which is what the caller gets back.
        /// </summary>
        public static DataTable GetDataTable(DataTable Table, string SPName, string[] ParamNames, object[] ParamValues, string ConnectionString)
            => Run(ConnectionString, SPName, ParamNames, ParamValues, cmd => FillTable(Table ?? new DataTable(), cmd));

        public static DataTable GetDataTable(string SPName, string[] ParamNames, object[] ParamValues)
            => GetDataTable(null, SPName, ParamNames, ParamValues, "");

        public static DataTable GetDataTable(string SPName, string[] ParamNames, object[] ParamValues, string ConnectionString)
            => GetDataTable(null, SPName, ParamNames, ParamValues, ConnectionString);

        /// <summary>First value of the first row, or null.</summary>
        public static object GetScallerValue(string SPName, string ConnectionString)
            => GetScallerValue(SPName, null, null, ConnectionString);

        /// <summary>
        /// ExecuteScalar returns the first column of the first row, or null when there are no rows;
        /// Value also turns a NULL cell into null.
        /// </summary>
        public static object GetScallerValue(string SPName, string[] ParamNames, object[] ParamValues, string ConnectionString)
            => Run(ConnectionString, SPName, ParamNames, ParamValues, cmd => Value(cmd.ExecuteScalar()));

        /// <summary>Runs on another database: Connection when given, else the caller's.</summary>
        public static DataSet GetDataSetFromOtherDB(DataSet ds, string Connection, string[] ParamNames, object[] ParamValues, string CommandText, string ConnectionString)
            => GetDataSet(ds, CommandText, ParamNames, ParamValues, string.IsNullOrEmpty(Connection) ? ConnectionString : Connection);

        /// <summary>
        /// Same as the other overload with the arguments in a different order.
        /// </summary>
        public static DataSet GetDataSetFromOtherDB(DataSet ds, string CommandText, string Connection, string[] ParamNames, object[] ParamValues, string ConnectionString)
            => GetDataSetFromOtherDB(ds, Connection, ParamNames, ParamValues, CommandText, ConnectionString);

        /// <summary>
        /// Runs a form's procedure on the database set for that form: uspGetConnString gives its
        /// connection string (ConnString) and procedure (SPName).
        /// </summary>
        public static DataSet GetDataSetFromOtherDB(DataSet ds, int FKFormID, string[] ParamNames, object[] ParamValues)
        {
            // The lookup runs on the default connection whatever database the form's procedure
            // will use.
            DataSet dsConn = GetDataSet("uspGetConnString", new[] { "FKFormID" }, new object[] { FKFormID }, "");
            // When no row is configured for the form, nothing more runs and the caller's ds comes
            // back unchanged.
            if (dsConn.Tables.Count == 0 || dsConn.Tables[0].Rows.Count == 0)
                return ds;
            DataRow dr = dsConn.Tables[0].Rows[0];
            // Convert.ToString turns a NULL cell into "". An empty ConnString therefore makes Conn
            // fall back to the default connection. The caller's parameters go to the procedure
            // named in the row.
            return GetDataSet(ds, Convert.ToString(dr["SPName"]), ParamNames, ParamValues, Convert.ToString(dr["ConnString"]));
        }

        #endregion

        #region Mapped data (Excel import and export)

        /// <summary>Result of a procedure with the columns captioned as GlobalTableMap names them.</summary>
        public static DataSet GetMappedDataSet(string SPName, string[] ParamNames, object[] ParamValues, string TableName, string ConnectionString)
            => GlobalTableMap.Mapping(GetDataSet(SPName, ParamNames, ParamValues, ConnectionString), TableName, ConnectionString);

        /// <summary>
        /// Runs with no parameters, so the procedure returns everything it selects.
        /// </summary>
        public static DataSet GetAllMappedData(string SPName, string TableName, string ConnectionString)
            => GetMappedDataSet(SPName, null, null, TableName, ConnectionString);

        /// <summary>Saves a mapped DataSet after turning its columns back into the table's names.</summary>
        public static long SetMappedDataSet(string SPName, DataSet ds, string TableName, long nUID, char Mode, string TranTableName, long FKFormID, string ConnectionString)
            => SetAddDataXML(SPName, GlobalTableMap.ReverseMapping(ds, TableName, ConnectionString), nUID, Mode, TranTableName, false, (int)FKFormID, "", "", ConnectionString);

        public static long SetMappedDataSet(string SPName, DataSet ds, string TableName, long nUID, string ConnectionString)
            => SetMappedDataSet(SPName, ds, TableName, nUID, nUID > 0 ? 'E' : 'A', TableName, 0, ConnectionString);

        #endregion

        #region Procedures without result sets

        /// <summary>
        /// The affected-row count from ExecuteNonQuery is discarded; errors propagate.
        /// </summary>
        public static void ExecuteSP(string SPName, string[] ParamNames, object[] ParamValues, string ConnectionString)
            => Run(ConnectionString, SPName, ParamNames, ParamValues, cmd => cmd.ExecuteNonQuery());

        /// <summary>With OnMaster the procedure runs on the master company's database (GlobalConnectionStringMaster).</summary>
        public static void ExecuteSP(string SPName, string[] ParamNames, object[] ParamValues, bool OnMaster, string ConnectionString)
            => ExecuteSP(SPName, ParamNames, ParamValues, OnMaster && !string.IsNullOrEmpty(GlobalConnectionStringMaster) ? GlobalConnectionStringMaster : ConnectionString);

        /// <summary>Output parameters: OutNames with the initial OutValues; the values come back in OutValues.</summary>
        public static void ExecuteSP(string SPName, string[] ParamNames, object[] ParamValues, string[] OutNames, object[] OutValues, string ConnectionString)
        {
            // OutNames and OutValues must both be non-null and have matching lengths, since each
            // index of one is read with the other.
            Run(ConnectionString, SPName, ParamNames, ParamValues, cmd =>
            {
                List<SqlParameter> outs = new List<SqlParameter>();
                for (int i = 0; i < OutNames.Length; i++)
                {
                    // The starting value goes through Parameter, so names get '@' and char or
                    // DataSet values are converted as for inputs.
                    SqlParameter p = Parameter(OutNames[i], OutValues[i]);
                    p.Direction = ParameterDirection.InputOutput;
                    // A size of -1 keeps string and binary outputs from being cut to the length of
                    // the starting value.
                    p.Size = -1;
                    // With a null start the type is left open as sql_variant. Otherwise SqlClient
                    // infers the type from the value, so a starting 0 makes an int output.
                    if (OutValues[i] == null) p.SqlDbType = SqlDbType.Variant;
                    outs.Add(cmd.Parameters.Add(p));
                }
                cmd.ExecuteNonQuery();
                // Results are written back into the caller's OutValues array by position, with
                // DBNull turned into null.
                for (int i = 0; i < outs.Count; i++)
                    OutValues[i] = Value(outs[i].Value);
                // Run needs a result type; the 0 is discarded.
                return 0;
            });
        }

        /// <summary>True when the procedure ran; an error is logged and gives false.</summary>
        public static bool ExecuteSPReturn(string SPName, string[] ParamNames, object[] ParamValues, string ConnectionString)
        {
            // Catches every exception, including connection failures and errors raised by the
            // procedure.
            try
            {
                ExecuteSP(SPName, ParamNames, ParamValues, ConnectionString);
                return true;
            }
            catch (Exception ex)
            {
                // The exception goes to GlobalError.ErrorHandling together with the procedure
                // name, and the caller gets false instead of an exception.
                GlobalError.ErrorHandling(100, ex, false, ex.Message, SPName);
                return false;
            }
        }

        /// <summary>Value of the output @OutParam, which starts as OutValue.</summary>
        public static object ExecuteSPReturn(string SPName, string[] ParamNames, object[] ParamValues, object OutValue, string ConnectionString)
            => OutParam(SPName, ParamNames, ParamValues, OutValue, ConnectionString);

        /// <summary>The procedure's return value (RETURN), or its first value when it selects one.</summary>
        public static object ExecuteSPReturnId(string SPName, string[] ParamNames, object[] ParamValues, string ConnectionString)
            => Run(ConnectionString, SPName, ParamNames, ParamValues, cmd =>
            {
                // SQL Server delivers RETURN through a parameter with the ReturnValue direction.
                SqlParameter ret = cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.BigInt);
                ret.Direction = ParameterDirection.ReturnValue;
                // ExecuteScalar consumes the results first, so the RETURN value is available to
                // read afterwards.
                object first = Value(cmd.ExecuteScalar());
                // A selected value wins over RETURN. A procedure that does SELECT 42 and RETURN 1
                // gives 42; one that only does RETURN 7 gives 7. A selected NULL counts as no
                // selection, so the RETURN value is used.
                return first ?? Value(ret.Value);
            });

        /// <summary>
        /// Same as the ExecuteSPReturn overload that takes OutValue.
        /// </summary>
        public static object ExecuteSPReturnId(string SPName, string[] ParamNames, object[] ParamValues, object OutValue, string ConnectionString)
            => OutParam(SPName, ParamNames, ParamValues, OutValue, ConnectionString);

        /// <summary>
        /// Convert.ToString turns a null output into "".
        /// </summary>
        public static string ExecuteSPReturnString(string SPName, string[] ParamNames, object[] ParamValues, object OutValue, string ConnectionString)
            => Convert.ToString(OutParam(SPName, ParamNames, ParamValues, OutValue, ConnectionString));

        private static object OutParam(string SPName, string[] ParamNames, object[] ParamValues, object OutValue, string ConnectionString)
            => Run(ConnectionString, SPName, ParamNames, ParamValues, cmd =>
            {
                SqlParameter p = Output(cmd, "@OutParam", OutValue is string ? SqlDbType.NVarChar : SqlDbType.Variant, OutValue);
                cmd.ExecuteNonQuery();
                return Value(p.Value);
            });

        /// <summary>
        /// Deletes or cancels under an application lock on the procedure, so two users cannot
        /// change one record at once; returns the procedure's return value (RETURN).
        /// </summary>
        public static long ExecuteSPReturnWithLock(string SPName, string[] ParamNames, object[] ParamValues, string ConnectionString)
            => Run(ConnectionString, SPName, ParamNames, ParamValues, cmd =>
            {
                // The transaction is opened on the command's own connection, so the lock and the
                // procedure share it.
                using (SqlTransaction tr = cmd.Connection.BeginTransaction())
                {
                    using (SqlCommand lck = new SqlCommand("sp_getapplock", cmd.Connection, tr) { CommandType = CommandType.StoredProcedure })
                    {
                        // The lock resource is the procedure name, so any two calls of the same
                        // procedure wait on each other, whatever record they touch. The default
                        // lock owner of sp_getapplock is the transaction, so the lock lasts until
                        // commit or rollback.
                        lck.Parameters.AddWithValue("@Resource", SPName);
                        lck.Parameters.AddWithValue("@LockMode", "Exclusive");
                        lck.ExecuteNonQuery();
                    }
                    // The command must be enlisted in the transaction; SqlClient refuses to run a
                    // command without it while the connection has an open local transaction.
                    cmd.Transaction = tr;
                    SqlParameter ret = cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.BigInt);
                    ret.Direction = ParameterDirection.ReturnValue;
                    cmd.ExecuteNonQuery();
                    // Committing releases the application lock. If the procedure throws, disposing
                    // the transaction rolls it back, which also releases the lock.
                    tr.Commit();
                    // A NULL RETURN value gives 0.
                    return ret.Value == DBNull.Value ? 0L : Convert.ToInt64(ret.Value);
                }
            });

        /// <summary>Runs a save procedure with parameters; true when it ran.</summary>
        public static bool SetAddData(string SPName, string[] ParamNames, object[] ParamValues, string ConnectionString)
        {
            // Errors propagate, so this returns true or throws; it never returns false.
            ExecuteSP(SPName, ParamNames, ParamValues, ConnectionString);
            return true;
        }

        /// <summary>Runs a save procedure and gives its return value (RETURN).</summary>
        public static long SetAddDataRtn(string SPName, string[] ParamNames, object[] ParamValues, string ConnectionString)
            => Convert.ToInt64(Run(ConnectionString, SPName, ParamNames, ParamValues, cmd =>
            {
                SqlParameter ret = cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.BigInt);
                ret.Direction = ParameterDirection.ReturnValue;
                cmd.ExecuteNonQuery();
                // A NULL RETURN value gives 0; the boxed value is converted to long outside Run.
                return ret.Value == DBNull.Value ? 0L : ret.Value;
            }));

        #endregion

        #region SQL text

        /// <summary>
        /// A query without whitespace is run as a stored procedure by Command.
        /// </summary>
        public static DataSet ExecuteQuery(string Query, string ConnectionString)
            => GetDataSet(null, Query, null, null, ConnectionString);

        /// <summary>
        /// SQL with parameters; @ModeForm, @FKFormID are added when given and @RetVal as an
        /// output when RetValReq, whose value comes back as the table "RetVal".
        /// </summary>
        public static DataSet ExecuteQuery(string Query, string[] ParamNames, object[] ParamValues, char ModeForm, long FKFormID, bool RetValReq, string ConnectionString)
            => RunQuery(Query, ParamNames, ParamValues, ModeForm, FKFormID, RetValReq, ConnectionString, false);

        /// <summary>As ExecuteQuery, inside a transaction.</summary>
        public static DataSet ExecuteQueryWTHBT(string Query, string[] ParamNames, object[] ParamValues, char ModeForm, long FKFormID, bool RetValReq, string ConnectionString)
            => RunQuery(Query, ParamNames, ParamValues, ModeForm, FKFormID, RetValReq, ConnectionString, true);

        private static DataSet RunQuery(string Query, string[] ParamNames, object[] ParamValues, char ModeForm, long FKFormID, bool RetValReq, string ConnectionString, bool InTransaction)
        {
            // Null name or value arrays count as empty lists, so the extra parameters below can
            // still be added.
            List<string> names = new List<string>(ParamNames ?? new string[0]);
            List<object> values = new List<object>(ParamValues ?? new object[0]);
            // Both ' ' and '\0' mean no mode. For example, ModeForm 'E' with FKFormID 12 appends
            // @ModeForm='E' and @FKFormID=12 after the caller's parameters.
            if (ModeForm != ' ' && ModeForm != '\0') { names.Add("ModeForm"); values.Add(ModeForm); }
            if (FKFormID != 0) { names.Add("FKFormID"); values.Add(FKFormID); }
            return Run(ConnectionString, Query, names.ToArray(), values.ToArray(), cmd =>
            {
                // @RetVal is a sql_variant InputOutput parameter that starts as NULL, and is read
                // back after Fill has drained the results.
                SqlParameter ret = RetValReq ? Output(cmd, "@RetVal", SqlDbType.Variant) : null;
                // The transaction is started on the already open connection and must be assigned
                // to the command before it runs. When InTransaction is false, the command gets
                // null and runs without one.
                SqlTransaction tr = InTransaction ? cmd.Connection.BeginTransaction() : null;
                cmd.Transaction = tr;
                DataSet ds = Fill(null, cmd);
                // If Fill throws, there is no commit; closing the connection in Run rolls the open
                // transaction back.
                tr?.Commit();
                if (ret != null)
                {
                    // The extra table is added after the result sets, which are named Table,
                    // Table1 and so on, so the name "RetVal" does not clash with them.
                    DataTable dt = ds.Tables.Add("RetVal");
                    dt.Columns.Add("RetVal", typeof(object));
                    // The raw value is stored, so a NULL output stays DBNull.Value in the row.
                    dt.Rows.Add(ret.Value);
                }
                return ds;
            });
        }

        public static DataSet ExecuteQueryAddData(string Query, string[] ParamNames, object[] ParamValues, string ConnectionString)
            => RunQuery(Query, ParamNames, ParamValues, '\0', 0, false, ConnectionString, true);

        /// <summary>
        /// Returns the rows affected, or -1 for statements that report no row count.
        /// </summary>
        public static int ExecuteSQLQuery(string Query, string ConnectionString)
            => Run(ConnectionString, Query, null, null, cmd => cmd.ExecuteNonQuery());

        /// <summary>
        /// Same as GetScallerValue, for SQL text or a procedure.
        /// </summary>
        public static object ExecuteClientQueryReturnObject(string Query, string[] ParamNames, object[] ParamValues, string ConnectionString)
            => Run(ConnectionString, Query, ParamNames, ParamValues, cmd => Value(cmd.ExecuteScalar()));

        #endregion

        #region Saving a DataSet as XML

        /// <summary>
        /// Carries the options into Save and the results back out, so each public overload picks
        /// flags instead of repeating the save logic.
        /// </summary>
        private class SaveOut
        {
            public bool WantErrMsg, WantAdjErrMsg, WantUpdateStatus, CatchErrors, KeepMainSave, NoID;
            /// <summary>
            /// The defaults are "", and Save sets the first three from their outputs, so an output
            /// that was not asked for, or that came back NULL, shows as "".
            /// </summary>
            public string ErrMsg = "", AdjErrMsg = "", UpdateStatus = "", Error = "";
            /// <summary>
            /// Set only when the second procedure throws after the main save has committed.
            /// </summary>
            public bool MainSaved;
            /// <summary>
            /// On input, an optional DataSet to receive the main procedure's result sets; on
            /// output, the filled DataSet.
            /// </summary>
            public DataSet Output;
        }

        /// <summary>
        /// Sends one save: see the class remarks for the parameters. On an error the transaction is
        /// rolled back; with CatchErrors the error becomes Error ("Unique" for a duplicate key,
        /// "ServerBusy" for a deadlock or timeout, else the server's text) and 0 is returned,
        /// otherwise it is thrown. A second procedure (OtherSP on OtherConnection) then gets the
        /// saved data and ID; when it fails the main save stands and MainSaved is set.
        /// </summary>
        private static long Save(string SPName, DataSet ds, DataTable[] Tables, char Mode, long nUID, string TableName, bool? IsImport, int FKFormID,
            string OtherConnection, string OtherSP, string[] ExtraNames, object[] ExtraValues, string ConnectionString, SaveOut o)
        {
            long id;
            // The XML is built once, before connecting, and is reused for the second procedure.
            string xml = ds?.GetXml();
            using (SqlConnection con = new SqlConnection(Conn(ConnectionString)))
            {
                con.Open();
                // Everything the main procedure does is inside this transaction, so a failure
                // undoes all of it.
                SqlTransaction tr = con.BeginTransaction();
                try
                {
                    // The caller's extra parameters are added first; Save's own parameters are
                    // added after them.
                    SqlCommand cmd = Command(con, SPName, ExtraNames, ExtraValues);
                    cmd.Transaction = tr;
                    // The Tables-only overloads pass a null ds, so no @AddData is sent at all.
                    if (ds != null) cmd.Parameters.Add(Parameter("AddData", xml));
                    foreach (DataTable dt in Tables ?? new DataTable[0])
                        if (dt != null) cmd.Parameters.Add(Parameter(dt.TableName, dt));
                    // A '\0' mode sends no @ModeForm; any other char is sent as a one-letter
                    // string.
                    if (Mode != '\0') cmd.Parameters.Add(Parameter("ModeForm", Mode));
                    // @MainID starts at nUID (0 for a new record) and carries back the saved ID.
                    SqlParameter pID = o.NoID ? null : Output(cmd, "@MainID", SqlDbType.BigInt, nUID);
                    if (!string.IsNullOrEmpty(TableName)) cmd.Parameters.Add(Parameter("TableName", TableName));
                    // Sent only when the overload supplies a value, so a null means no @IsImport
                    // parameter.
                    if (IsImport.HasValue) cmd.Parameters.Add(Parameter("IsImport", IsImport.Value));
                    if (FKFormID != 0) cmd.Parameters.Add(Parameter("FKFormID", FKFormID));
                    // These outputs start as empty strings rather than NULL.
                    SqlParameter pErr = o.WantErrMsg ? Output(cmd, "@ErrMsg", SqlDbType.NVarChar, "") : null;
                    SqlParameter pAdj = o.WantAdjErrMsg ? Output(cmd, "@AdjErrMsg", SqlDbType.NVarChar, "") : null;
                    SqlParameter pUpd = o.WantUpdateStatus ? Output(cmd, "@UpdateStatus", SqlDbType.NVarChar, "") : null;
                    // Any result sets are read into o.Output, and output values become readable
                    // only once they have been consumed.
                    o.Output = Fill(o.Output, cmd);
                    // The parameter objects already hold the outputs, so they can be read after
                    // the commit.
                    tr.Commit();
                    // An add that starts with nUID 0, where the procedure sets @MainID to 57,
                    // returns 57. NoID or a NULL @MainID gives 0.
                    id = pID == null ? 0 : pID.Value == DBNull.Value ? 0 : Convert.ToInt64(pID.Value);
                    o.ErrMsg = Convert.ToString(Value(pErr?.Value));
                    o.AdjErrMsg = Convert.ToString(Value(pAdj?.Value));
                    o.UpdateStatus = Convert.ToString(Value(pUpd?.Value));
                }
                catch (SqlException ex) when (o.CatchErrors)
                {
                    // Nothing from the main procedure remains, and the second procedure is not
                    // run.
                    tr.Rollback();
                    // SQL Server raises 2627 and 2601 for a duplicate key on a unique constraint
                    // or unique index, and 1205 for a deadlock victim; SqlClient uses -2 for a
                    // client timeout. Any other error keeps the server's message.
                    o.Error = ex.Number == 2627 || ex.Number == 2601 ? "Unique" : ex.Number == 1205 || ex.Number == -2 ? "ServerBusy" : ex.Message;
                    return 0;
                }
                catch
                {
                    // Without CatchErrors, or for a non-SQL exception, the transaction is undone
                    // and the exception is rethrown.
                    tr.Rollback();
                    throw;
                }
            }
            // Runs only when an ID came back, so NoID saves and saves that failed never reach it.
            // It also runs after the commit, outside the main transaction, so its failure cannot
            // undo the main save.
            if (id > 0 && !string.IsNullOrEmpty(OtherSP) && !string.IsNullOrEmpty(OtherConnection))
            {
                try
                {
                    // The second procedure gets the same XML (NULL when there was no DataSet) and
                    // the new ID as @MainID.
                    ExecuteSP(OtherSP, new[] { "AddData", "MainID" }, new object[] { xml, id }, OtherConnection);
                }
                catch (Exception ex) when (o.KeepMainSave || o.WantAdjErrMsg)
                {
                    // With KeepMainSave or WantAdjErrMsg the failure is recorded and the ID is
                    // still returned. Otherwise the exception reaches the caller even though the
                    // main save has committed. The message is appended to whatever @AdjErrMsg
                    // returned.
                    o.MainSaved = true;
                    o.AdjErrMsg += ex.Message;
                }
            }
            return id;
        }

        /// <summary>True when the procedure ran (it keys the data itself).</summary>
        public static bool SetAddDataXML(string SPName, DataSet ds, string ConnectionString)
            => Save(SPName, ds, null, '\0', 0, null, null, 0, null, null, null, null, ConnectionString, new SaveOut { NoID = true }) >= 0;

        public static long SetAddDataXML(string SPName, DataSet ds, long nUID, string ConnectionString)
            => Save(SPName, ds, null, '\0', nUID, null, null, 0, null, null, null, null, ConnectionString, new SaveOut());

        /// <summary>
        /// With NoID and no CatchErrors, Save returns 0 or throws, so this returns true or throws.
        /// </summary>
        public static bool SetAddDataXML(string SPName, DataSet ds, string[] ParamNames, object[] ParamValues, string ConnectionString)
            => Save(SPName, ds, null, '\0', 0, null, null, 0, null, null, ParamNames, ParamValues, ConnectionString, new SaveOut { NoID = true }) >= 0;

        public static long SetAddDataXML(string SPName, DataSet ds, long nUID, string[] ParamNames, object[] ParamValues, string ConnectionString)
            => Save(SPName, ds, null, '\0', nUID, null, null, 0, null, null, ParamNames, ParamValues, ConnectionString, new SaveOut());

        public static long SetAddDataXML(string SPName, DataSet ds, char Mode, long nUID, string TableName, string ConnectionString)
            => Save(SPName, ds, null, Mode, nUID, TableName, null, 0, null, null, null, null, ConnectionString, new SaveOut());

        public static long SetAddDataXML(string SPName, DataSet ds, char Mode, long nUID, string TableName, bool IsImport, string ConnectionString)
            => Save(SPName, ds, null, Mode, nUID, TableName, IsImport, 0, null, null, null, null, ConnectionString, new SaveOut());

        /// <summary>
        /// The second procedure runs when both OtherConnection and OtherSP are set; its errors are
        /// thrown even though the main save has already committed.
        /// </summary>
        public static long SetAddDataXML(string SPName, DataSet ds, long nUID, char Mode, string TableName, bool IsImport, int FKFormID,
            string OtherConnection, string OtherSP, string ConnectionString)
            => Save(SPName, ds, null, Mode, nUID, TableName, IsImport, FKFormID, OtherConnection, OtherSP, null, null, ConnectionString, new SaveOut());

        public static long SetAddDataXML(string SPName, DataSet ds, long nUID, char Mode, string TableName, bool IsImport, int FKFormID,
            string OtherConnection, string OtherSP, ref string ErrMsg, string ConnectionString)
        {
            // Only @ErrMsg is requested; errors still throw.
            SaveOut o = new SaveOut { WantErrMsg = true };
            long id = Save(SPName, ds, null, Mode, nUID, TableName, IsImport, FKFormID, OtherConnection, OtherSP, null, null, ConnectionString, o);
            ErrMsg = o.ErrMsg;
            return id;
        }

        public static long SetAddDataXML(string SPName, DataSet ds, DataTable[] Tables, long nUID, ref string ErrMsg, char Mode, string TableName,
            bool IsImport, int FKFormID, string OtherConnection, string OtherSP, string ConnectionString)
        {
            // As above, with the tables also sent as table-valued parameters.
            SaveOut o = new SaveOut { WantErrMsg = true };
            long id = Save(SPName, ds, Tables, Mode, nUID, TableName, IsImport, FKFormID, OtherConnection, OtherSP, null, null, ConnectionString, o);
            ErrMsg = o.ErrMsg;
            return id;
        }

        /// <summary>UpdateStatus gets @UpdateStatus, or the error when the save fails (then 0 comes back); ErrMsg gets @ErrMsg.</summary>
        public static long SetAddDataXML(string SPName, DataSet ds, DataTable[] Tables, long nUID, char Mode, string TableName, bool IsImport,
            int FKFormID, string OtherConnection, string OtherSP, ref string UpdateStatus, string[] ExtraNames, object[] ExtraValues,
            ref string ErrMsg, string ConnectionString)
        {
            // CatchErrors means a failed save returns 0 instead of throwing.
            SaveOut o = new SaveOut { WantErrMsg = true, WantUpdateStatus = true, CatchErrors = true };
            long id = Save(SPName, ds, Tables, Mode, nUID, TableName, IsImport, FKFormID, OtherConnection, OtherSP, ExtraNames, ExtraValues, ConnectionString, o);
            // An error wins over the procedure's own status: a duplicate key gives "Unique" and a
            // deadlock gives "ServerBusy".
            UpdateStatus = o.Error != "" ? o.Error : o.UpdateStatus;
            ErrMsg = o.ErrMsg;
            return id;
        }

        public static long SetAddDataXML(string SPName, DataSet ds, char Mode, long nUID, string TableName, ref string ConstraintErrMsg,
            ref string AdjErrMsg, int FKFormID, string OtherConnection, string OtherSP, string[] ExtraNames, object[] ExtraValues, string ConnectionString)
            => SetAddDataXML(SPName, ds, null, Mode, nUID, TableName, ref ConstraintErrMsg, ref AdjErrMsg, FKFormID, OtherConnection, OtherSP,
                ExtraNames, ExtraValues, ConnectionString, null);

        public static long SetAddDataXML(string SPName, DataTable[] Tables, DataSet ds, char Mode, long nUID, string TableName, ref string ConstraintErrMsg,
            ref string AdjErrMsg, int FKFormID, string OtherConnection, string OtherSP, string[] ExtraNames, object[] ExtraValues, string ConnectionString)
            => SetAddDataXML(SPName, ds, Tables, Mode, nUID, TableName, ref ConstraintErrMsg, ref AdjErrMsg, FKFormID, OtherConnection, OtherSP,
                ExtraNames, ExtraValues, ConnectionString, null);

        public static long SetAddDataXML(string SPName, DataTable[] Tables, char Mode, long nUID, string TableName, ref string ConstraintErrMsg,
            ref string AdjErrMsg, int FKFormID, string OtherConnection, string OtherSP, string[] ExtraNames, object[] ExtraValues, string ConnectionString,
            ref DataSet dsOutput)
        {
            // WantAdjErrMsg is set, so a failing second procedure is caught and reported in
            // AdjErrMsg rather than thrown.
            SaveOut o = new SaveOut { WantAdjErrMsg = true, CatchErrors = true, Output = dsOutput };
            long id = Save(SPName, null, Tables, Mode, nUID, TableName, null, FKFormID, OtherConnection, OtherSP, ExtraNames, ExtraValues, ConnectionString, o);
            ConstraintErrMsg = o.Error;
            AdjErrMsg = o.AdjErrMsg;
            dsOutput = o.Output;
            return id;
        }

        /// <summary>With KeepMainSave a failing second procedure leaves the main save in place and sets MainSaved.</summary>
        public static long SetAddDataXML(string SPName, DataTable[] Tables, char Mode, long nUID, string TableName, ref string ConstraintErrMsg,
            ref string AdjErrMsg, int FKFormID, string OtherConnection, string OtherSP, bool KeepMainSave, ref bool MainSaved,
            string[] ExtraNames, object[] ExtraValues, string ConnectionString, ref DataSet dsOutput)
        {
            SaveOut o = new SaveOut { WantAdjErrMsg = true, CatchErrors = true, KeepMainSave = KeepMainSave, Output = dsOutput };
            long id = Save(SPName, null, Tables, Mode, nUID, TableName, null, FKFormID, OtherConnection, OtherSP, ExtraNames, ExtraValues, ConnectionString, o);
            ConstraintErrMsg = o.Error;
            AdjErrMsg = o.AdjErrMsg;
            // True only when the second procedure threw after the main save had committed.
            MainSaved = o.MainSaved;
            dsOutput = o.Output;
            return id;
        }

        /// <summary>
        /// Private target of the two forwarding overloads above, both of which pass a null
        /// IsImport.
        /// </summary>
        private static long SetAddDataXML(string SPName, DataSet ds, DataTable[] Tables, char Mode, long nUID, string TableName, ref string ConstraintErrMsg,
            ref string AdjErrMsg, int FKFormID, string OtherConnection, string OtherSP, string[] ExtraNames, object[] ExtraValues, string ConnectionString,
            bool? IsImport)
        {
            // A failed save returns 0 with the error in ConstraintErrMsg; a failing second
            // procedure leaves its message in AdjErrMsg.
            SaveOut o = new SaveOut { WantAdjErrMsg = true, CatchErrors = true };
            long id = Save(SPName, ds, Tables, Mode, nUID, TableName, IsImport, FKFormID, OtherConnection, OtherSP, ExtraNames, ExtraValues, ConnectionString, o);
            ConstraintErrMsg = o.Error;
            AdjErrMsg = o.AdjErrMsg;
            return id;
        }

        #endregion

        #region Server and database

        /// <summary>ResultData 1 when the server and database answer, else 0 with the reason in Message.</summary>
        public static ReturnValue TestConnection(string ServerName, string UserID, string Password, string DatabaseName)
        {
            // Any exception, including a malformed connection string, is caught and reported,
            // never thrown.
            ReturnValue rv = new ReturnValue();
            try
            {
                // Opening the connection is the whole test: it proves the server, the login and
                // the database, and runs no query.
                using (SqlConnection con = new SqlConnection(General.BuildConnectionString(ServerName, UserID, Password, DatabaseName)))
                    con.Open();
                rv.ResultData = 1;
            }
            catch (Exception ex)
            {
                rv.ResultData = 0;
                rv.Message = ex.Message;
            }
            return rv;
        }

        /// <summary>ResultData is a DataTable of the server's database names.</summary>
        public static ReturnValue GetDatabaseList(string ServerName, string UserID, string Password)
        {
            ReturnValue rv = new ReturnValue();
            try
            {
                // Runs on master with the given login; the table has one column, name. On failure
                // only Message is set and ResultData is left as it was.
                rv.ResultData = GetDataSet(null, "Select name From sys.databases Order By name", null, null,
                    General.BuildConnectionString(ServerName, UserID, Password, "master")).Tables[0];
            }
            catch (Exception ex)
            {
                rv.Message = ex.Message;
            }
            return rv;
        }

        /// <summary>
        /// Database names cannot be passed as parameters to BACKUP, RESTORE or ALTER DATABASE, so
        /// they are bracket-quoted with any ']' doubled: a]b becomes [a]]b].
        /// </summary>
        private static string Quoted(string Name) => "[" + Name.Replace("]", "]]") + "]";

        /// <summary>
        /// Uses the same server and login but switches to master, so these statements do not run
        /// from inside the database they back up, restore or alter.
        /// </summary>
        private static string MasterConnection(string ConnectionString)
            => new SqlConnectionStringBuilder(Conn(ConnectionString)) { InitialCatalog = "master" }.ConnectionString;

        /// <summary>Backs the database up to the file; ResultData true when done.</summary>
        public static ReturnValue RunBackupDb(bool OpenDialog, bool FromSchedule, string Path, string DBName, string ConnectionString)
        {
            // ResultData stays false unless the backup finishes.
            ReturnValue rv = new ReturnValue { ResultData = false };
            try
            {
                // The path is passed as a parameter, which BACKUP accepts. It is resolved on the
                // SQL Server machine, and With Init overwrites the backup sets already in that
                // file.
                ExecuteSQLQueryWith("Backup Database " + Quoted(DBName) + " To Disk = @Path With Init", new[] { "Path" }, new object[] { Path }, MasterConnection(ConnectionString));
                rv.ResultData = true;
                rv.Message = "Backup done: " + Path;
            }
            catch (Exception ex)
            {
                rv.Message = ex.Message;
                // Scheduled runs only return the message; other runs also report the error through
                // GlobalError.
                if (!FromSchedule) GlobalError.ErrorHandling(100, ex, false, ex.Message, "GlobalConnection_RunBackupDb");
            }
            return rv;
        }

        /// <summary>Backs the log database up to the file.</summary>
        public static ReturnValue RunLogBackup(string Path)
            => RunBackupDb(false, true, Path, string.IsNullOrEmpty(General.gblstrLogDBName) ? General.gblstrDBName : General.gblstrLogDBName, "");

        /// <summary>Restores a database (the main one when DBName is empty) from a backup file, replacing it when Replace.</summary>
        public static bool RunRestoreDb(bool Replace, string Path, string DBName, ref string Message)
        {
            // An empty DBName means the main database, General.gblstrDBName.
            string db = string.IsNullOrEmpty(DBName) ? General.gblstrDBName : DBName;
            try
            {
                // When the database exists it is first set to single user, which disconnects other
                // sessions and rolls back their open transactions. The restore follows, with
                // Replace overwriting the existing database, and multi-user access is then put
                // back. All of this runs on master through the default connection.
                ExecuteSQLQueryWith("If DB_ID(@DB) Is Not Null Alter Database " + Quoted(db) + " Set Single_User With Rollback Immediate;"
                    + " Restore Database " + Quoted(db) + " From Disk = @Path" + (Replace ? " With Replace" : "") + ";"
                    + " Alter Database " + Quoted(db) + " Set Multi_User", new[] { "DB", "Path" }, new object[] { db, Path }, MasterConnection(""));
                Message = "Restored " + db;
                return true;
            }
            catch (Exception ex)
            {
                // Failures are returned in Message with false, never thrown.
                Message = ex.Message;
                return false;
            }
        }

        /// <summary>Brings a database marked suspect back: emergency mode, repair, multi-user.</summary>
        public static ReturnValue RepairSuspectedDB()
        {
            ReturnValue rv = new ReturnValue { ResultData = false };
            // DBCC needs the name as a string, so the brackets are swapped for quotes: [Sales]
            // becomes 'Sales'.
            string db = Quoted(General.gblstrDBName);
            try
            {
                // Emergency mode makes a suspect database reachable, and single user gives the
                // repair exclusive access. Repair_Allow_Data_Loss may delete data to make the
                // database consistent again.
                ExecuteSQLQuery("Alter Database " + db + " Set Emergency; Alter Database " + db + " Set Single_User With Rollback Immediate;"
                    + " DBCC CheckDB (" + db.Replace("[", "'").Replace("]", "'") + ", Repair_Allow_Data_Loss); Alter Database " + db + " Set Multi_User",
                    MasterConnection(""));
                rv.ResultData = true;
            }
            catch (Exception ex)
            {
                rv.Message = ex.Message;
            }
            return rv;
        }

        /// <summary>Lets other machines of the LAN reach this server.</summary>
        public static void SQLSettingsForLAN()
        {
            // Changes a server-wide setting through master on the default connection, so the login
            // needs permission to change server configuration; errors are thrown.
            ExecuteSQLQuery("Exec sp_configure 'remote access', 1; Reconfigure", MasterConnection(""));
        }

        /// <summary>
        /// Non-query helper with parameters, used by the backup and restore statements.
        /// </summary>
        private static int ExecuteSQLQueryWith(string Query, string[] ParamNames, object[] ParamValues, string ConnectionString)
            => Run(ConnectionString, Query, ParamNames, ParamValues, cmd => cmd.ExecuteNonQuery());

        #endregion

        #region FTP

        /// <summary>
        /// WebRequest.Create gives an FtpWebRequest only for ftp URIs, so other schemes fail at the
        /// cast. Credentials are attached only when a user name is given.
        /// </summary>
        private static FtpWebRequest Ftp(string Uri, string Method, string UserName, string Password)
        {
            FtpWebRequest req = (FtpWebRequest)WebRequest.Create(Uri);
            req.Method = Method;
            if (!string.IsNullOrEmpty(UserName))
                req.Credentials = new NetworkCredential(UserName, Password);
            return req;
        }

        /// <summary>Names in an FTP folder.</summary>
        public static string[] GetFtpFileList(string FtpPath, string UserName, string Password)
        {
            using (WebResponse res = Ftp(FtpPath.Replace('\\', '/'), WebRequestMethods.Ftp.ListDirectory, UserName, Password).GetResponse())
            using (StreamReader sr = new StreamReader(res.GetResponseStream()))
                return sr.ReadToEnd().Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
        }

        public static void DownloadFile(string FileName, string DownloadPath, string UserName, string Password, string FtpPath)
        {
            // Creates the local folder when it is missing; an existing folder is left as it is.
            Directory.CreateDirectory(DownloadPath);
            using (WebResponse res = Ftp((FtpPath + FileName).Replace('\\', '/'), WebRequestMethods.Ftp.DownloadFile, UserName, Password).GetResponse())
            using (Stream s = res.GetResponseStream())
            using (FileStream fs = File.Create(System.IO.Path.Combine(DownloadPath, FileName)))
                s.CopyTo(fs);
        }

        /// <summary>Sends the error log to the web folder with the web FTP login.</summary>
        public static void UploadOnFTPfromWebLog()
        {
            // Nothing is sent when there is no log file or no web folder is configured.
            string log = GlobalError.LogFile;
            if (!File.Exists(log) || string.IsNullOrEmpty(General.gblstrWebFolderName))
                return;
            FtpWebRequest req = Ftp(General.gblstrWebFolderName.TrimEnd('/') + "/" + General.objSystemDef.RegSrNo + "_" + System.IO.Path.GetFileName(log),
                WebRequestMethods.Ftp.UploadFile, General.gblstrWebFTPUserName, General.gblstrWebFTPUserPwd);
            // The whole log is read into memory before the upload starts.
            byte[] data = File.ReadAllBytes(log);
            using (Stream s = req.GetRequestStream())
                s.Write(data, 0, data.Length);
            // GetResponse completes the transfer and surfaces any FTP error as a WebException; the
            // response is then disposed.
            req.GetResponse().Dispose();
        }

        #endregion
    }
}
