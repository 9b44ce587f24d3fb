/// <summary>
/// This Class is used for general functions
/// </summary>
namespace BL.Main
{
    using System;
    using System.Data;

    using BL.CommonUI;

    using BrironexDataControls.DataSets;

    using GeneralClass;

    using SystemClass;

    /// <summary>
    /// This Class is used for general functions
    /// </summary>
    internal partial class blGeneral : blBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="blGeneral"/> class.
        /// </summary>
        public blGeneral()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="blGeneral"/> class.
        /// </summary>
        /// <param name="ConnectionString">
        /// The connection string.
        /// </param>
        /// <param name="objSystemDef">
        /// The obj system def.
        /// </param>
        /// <param name="objReturnTypes">
        /// The obj return types.
        /// </param>
        public blGeneral(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        /// <summary>
        /// Function to get a list from a table
        /// </summary>
        /// <param name="TableName">
        /// Name of table whose list is to be obtained
        /// </param>
        /// <param name="ValueMemberName">
        /// PKID Column
        /// </param>
        /// <param name="DisplayMemberName">
        /// Name Column
        /// </param>
        /// <returns>
        /// List from DB
        /// </returns>
        public DataSet blList(string TableName, string ValueMemberName, string DisplayMemberName)
        {
            string[] ParameterName = { "TableName", "ValueMemberName", "DisplayMemberName" };
            object[] ParameterValue = { TableName, ValueMemberName, DisplayMemberName };
            // The stored procedure receives the table and column names as values. Callers must
            // pass names that exist in the database.
            return GlobalConnection.GetDataSet(
                "uspGetList", ParameterName, ParameterValue, this.ConnectionString);
        }

        /// <summary>
        /// Function to get a list from a table
        /// </summary>
        /// <param name="TableName">
        /// Name of table whose list is to be obtained
        /// </param>
        /// <param name="ValueMemberName">
        /// PKID Column
        /// </param>
        /// <param name="DisplayMemberName">
        /// Name Column
        /// </param>
        /// <param name="IsNewNeed">
        /// The Value for New Flag
        /// </param>
        /// <returns>
        /// The blList.
        /// </returns>
        public DataSet blList(string TableName, string ValueMemberName, string DisplayMemberName, bool IsNewNeed)
        {
            string[] ParameterName = { "TableName", "ValueMemberName", "DisplayMemberName" };
            object[] ParameterValue = { TableName, ValueMemberName, DisplayMemberName };
            // The flag only chooses between two procedures. The parameters sent are the same in
            // both cases.
            return GlobalConnection.GetDataSet(
                IsNewNeed ? "uspGetListNew" : "uspGetListAll", ParameterName, ParameterValue, this.ConnectionString);
        }

        /// <summary>
        /// Function to get a list from a table
        /// </summary>
        /// <param name="TableName">
        /// Name of table whose list is to be obtained
        /// </param>
        /// <param name="ValueMemberName">
        /// PKID Column
        /// </param>
        /// <param name="DisplayMemberName">
        /// Name Column
        /// </param>
        /// <param name="IsNewNeed">
        /// The Value for New Flag
        /// </param>
        /// <param name="Alias">
        /// The Value for Alias name
        /// </param>
        /// <returns>
        /// List from DB
        /// </returns>
        public DataSet blList(string TableName, string ValueMemberName, string DisplayMemberName, bool IsNewNeed, string Alias)
        {
            string[] ParameterName = { "TableName", "ValueMemberName", "DisplayMemberName", "AliasMemberName" };
            object[] ParameterValue = { TableName, ValueMemberName, DisplayMemberName, Alias };
            return GlobalConnection.GetDataSet(
                IsNewNeed ? "uspGetListWithNewAndAlias" : "uspGetListWithAlias",
                ParameterName,
                ParameterValue,
                this.ConnectionString);
        }

        /// <summary>
        /// Function to get a list from a table
        /// </summary>
        /// <param name="TableName">
        /// Name of table whose list is to be obtained
        /// </param>
        /// <param name="ValueMemberName">
        /// PKID Column
        /// </param>
        /// <param name="DisplayMemberName">
        /// Name Column
        /// </param>
        /// <param name="IsBlank">
        /// The Value for New Flag
        /// </param>
        /// <returns>
        /// List from DB
        /// </returns>
        public DataSet blListWithBlank(string TableName, string ValueMemberName, string DisplayMemberName, bool IsBlank)
        {
            if (IsBlank == true)
            {
                string[] ParameterName = { "TableName", "ValueMemberName", "DisplayMemberName" };
                object[] ParameterValue = { TableName, ValueMemberName, DisplayMemberName };
                return GlobalConnection.GetDataSet("uspGetListWithBlank", ParameterName, ParameterValue, this.ConnectionString);
            }
            else
            {
                // Without the blank row, this falls back to the plain three-column list,
                // uspGetList.
                return this.blList(TableName, ValueMemberName, DisplayMemberName);
            }
        }

        /// <summary>
        /// The blListWithBlankAndAlias.
        /// </summary>
        /// <param name="TableName">The TableName<see cref="string"/>.</param>
        /// <param name="ValueMemberName">The ValueMemberName<see cref="string"/>.</param>
        /// <param name="DisplayMemberName">The DisplayMemberName<see cref="string"/>.</param>
        /// <param name="IsBlank">The IsBlank<see cref="bool"/>.</param>
        /// <param name="Alias">The Alias<see cref="string"/>.</param>
        /// <returns>The <see cref="DataSet"/>.</returns>
        public DataSet blListWithBlankAndAlias(string TableName, string ValueMemberName, string DisplayMemberName, bool IsBlank, string Alias)
        {
            if (IsBlank == true)
            {
                string[] ParameterName = { "TableName", "ValueMemberName", "DisplayMemberName", "AliasMemberName" };
                object[] ParameterValue = { TableName, ValueMemberName, DisplayMemberName, Alias };
                return GlobalConnection.GetDataSet("uspGetListWithBlankAndAlias", ParameterName, ParameterValue, this.ConnectionString);
            }
            else
            {
                // Without the blank row, this uses the alias list with no "new" entry.
                return this.blList(TableName, ValueMemberName, DisplayMemberName, false, Alias);
            }
        }

        /// <summary>
        /// The blGetList.
        /// </summary>
        /// <param name="TableName">The TableName<see cref="string"/>.</param>
        /// <param name="ValueMemberName">The ValueMemberName<see cref="string"/>.</param>
        /// <param name="DisplayMemberName">The DisplayMemberName<see cref="string"/>.</param>
        /// <param name="Alias">The Alias<see cref="string"/>.</param>
        /// <returns>The <see cref="DataSet"/>.</returns>
        public DataSet blGetList(string TableName, string ValueMemberName, string DisplayMemberName, string Alias)
        {
            return this.blList(TableName, ValueMemberName, DisplayMemberName, false, Alias);
        }

        /// <summary>
        /// The blList.
        /// </summary>
        /// <param name="TableName">The TableName<see cref="string"/>.</param>
        /// <param name="DisplayMemberName">The DisplayMemberName<see cref="string"/>.</param>
        /// <returns>The <see cref="DataSet"/>.</returns>
        public DataSet blList(string TableName, string DisplayMemberName)
        {
            string[] ParameterName = { "TableName", "DisplayMemberName" };
            object[] ParameterValue = { TableName, DisplayMemberName };
            return GlobalConnection.GetDataSet("uspGetListName", ParameterName, ParameterValue, this.ConnectionString);
        }

        /// <summary>
        /// The blList.
        /// </summary>
        /// <param name="TableName">The TableName<see cref="string"/>.</param>
        /// <param name="ValueMemberName">The ValueMemberName<see cref="string"/>.</param>
        /// <param name="DisplayMemberName">The DisplayMemberName<see cref="string"/>.</param>
        /// <param name="FilterColName">The FilterColName<see cref="string"/>.</param>
        /// <param name="FilterExp">The FilterExp<see cref="string"/>.</param>
        /// <returns>The <see cref="DataSet"/>.</returns>
        public DataSet blList(string TableName, string ValueMemberName, string DisplayMemberName, string FilterColName, string FilterExp)
        {
            string[] ParameterName = { "TableName", "ValueMemberName", "DisplayMemberName", "FilterColName", "FilterExp" };
            object[] ParameterValue = { TableName, ValueMemberName, DisplayMemberName, FilterColName, FilterExp };
            return GlobalConnection.GetDataSet("uspGetFilterList", ParameterName, ParameterValue, this.ConnectionString);
        }

        /// <summary>
        /// Function to get a list from a table
        /// </summary>
        /// <param name="TableName">
        /// Name of table whose list is to be obtained
        /// </param>
        /// <param name="ValueMemberName">
        /// PKID Column
        /// </param>
        /// <param name="DisplayMemberName">
        /// Name Column
        /// </param>
        /// <param name="FilterColName">
        /// The Filter Col Name
        /// </param>
        /// <param name="FilterExp">
        /// The Filter Expression
        /// </param>
        /// <param name="AliasMemberName">
        /// The Value for Alias name
        /// </param>
        /// <returns>
        /// List from DB
        /// </returns>
        public DataSet blList(
            string TableName, string ValueMemberName, string DisplayMemberName, string FilterColName, string FilterExp, string AliasMemberName)
        {
            // This forwards with IsNewNeed false, so the list comes without the "new" entry.
            return this.blList(TableName, ValueMemberName, DisplayMemberName, FilterColName, FilterExp, AliasMemberName, false);
        }

        /// <summary>
        /// The blGetListWihBlank.
        /// </summary>
        /// <param name="TableName">The TableName<see cref="string"/>.</param>
        /// <param name="ValueMemberName">The ValueMemberName<see cref="string"/>.</param>
        /// <param name="DisplayMemberName">The DisplayMemberName<see cref="string"/>.</param>
        /// <param name="FilterColName">The FilterColName<see cref="string"/>.</param>
        /// <param name="FilterExp">The FilterExp<see cref="string"/>.</param>
        /// <param name="AliasMemberName">The AliasMemberName<see cref="string"/>.</param>
        /// <returns>The <see cref="DataSet"/>.</returns>
        public DataSet blGetListWihBlank(
            string TableName, string ValueMemberName, string DisplayMemberName, string FilterColName, string FilterExp, string AliasMemberName)
        {
            string[] ParameterName = { "TableName", "ValueMemberName", "DisplayMemberName", "FilterColName", "FilterExp", "AliasMemberName" };
            object[] ParameterValue = { TableName, ValueMemberName, DisplayMemberName, FilterColName, FilterExp, AliasMemberName };
            return GlobalConnection.GetDataSet("uspGetFilterListWithAliasAndBlank", ParameterName, ParameterValue, this.ConnectionString);
        }

        /// <summary>
        /// Function to get a list from a table
        /// </summary>
        /// <param name="TableName">
        /// Name of table whose list is to be obtained
        /// </param>
        /// <param name="ValueMemberName">
        /// PKID Column
        /// </param>
        /// <param name="DisplayMemberName">
        /// Name Column
        /// </param>
        /// <param name="FilterColName">
        /// The Filter Col Name
        /// </param>
        /// <param name="FilterExp">
        /// The Filter Expression
        /// </param>
        /// <param name="AliasMemberName">
        /// The Value for Alias name
        /// </param>
        /// <param name="IsNewNeed">
        /// The Is New Need
        /// </param>
        /// <returns>
        /// List from DB
        /// </returns>
        public DataSet blList(
            string TableName,
            string ValueMemberName,
            string DisplayMemberName,
            string FilterColName,
            string FilterExp,
            string AliasMemberName,
            bool IsNewNeed)
        {
            string[] ParameterName = { "TableName", "ValueMemberName", "DisplayMemberName", "FilterColName", "FilterExp", "AliasMemberName" };
            object[] ParameterValue = { TableName, ValueMemberName, DisplayMemberName, FilterColName, FilterExp, AliasMemberName };
            return GlobalConnection.GetDataSet(
                IsNewNeed ? "uspGetFilterListWithAliasAndNew" : "uspGetFilterListWithAlias", ParameterName, ParameterValue, this.ConnectionString);
        }

        /// <summary>
        /// Function to get a list from a table
        /// </summary>
        /// <param name="dsList">
        /// The ds list.
        /// </param>
        /// <param name="TableName">
        /// Name of table whose list is to be obtained
        /// </param>
        /// <param name="ValueMemberName">
        /// PKID Column
        /// </param>
        /// <param name="DisplayMemberName">
        /// Name Column
        /// </param>
        /// <param name="FilterColName">
        /// The Filter Col Name
        /// </param>
        /// <param name="FilterExp">
        /// The Filter Expression
        /// </param>
        /// <param name="AliasMemberName">
        /// The Value for Alias name
        /// </param>
        /// <param name="IsNewNeed">
        /// The Is New Need
        /// </param>
        /// <returns>
        /// List from DB
        /// </returns>
        public DataSet blList(
            DataSet dsList,
            string TableName,
            string ValueMemberName,
            string DisplayMemberName,
            string FilterColName,
            string FilterExp,
            string AliasMemberName,
            bool IsNewNeed)
        {
            string[] ParameterName = { "TableName", "ValueMemberName", "DisplayMemberName", "FilterColName", "FilterExp", "AliasMemberName" };
            object[] ParameterValue = { TableName, ValueMemberName, DisplayMemberName, FilterColName, FilterExp, AliasMemberName };
            // The results are loaded into the caller's DataSet, whose schema, if it is typed,
            // shapes the tables that come back.
            return GlobalConnection.GetDataSet(
                dsList,
                IsNewNeed ? "uspGetFilterListWithAliasAndNew" : "uspGetFilterListWithAlias",
                ParameterName,
                ParameterValue,
                this.ConnectionString);
        }

        /// <summary>
        /// Function to get a list from a table
        /// </summary>
        /// <param name="TableName">
        /// Name of table whose list is to be obtained
        /// </param>
        /// <param name="ValueMemberName">
        /// PKID Column
        /// </param>
        /// <param name="DisplayMemberName">
        /// Name Column
        /// </param>
        /// <param name="FilterColName">
        /// The Filter Col Name
        /// </param>
        /// <param name="FilterExp">
        /// The Filter Expression
        /// </param>
        /// <param name="IsNewNeed">
        /// The Is New Need
        /// </param>
        /// <returns>
        /// List from DB
        /// </returns>
        public DataSet blList(string TableName, string ValueMemberName, string DisplayMemberName, string FilterColName, string FilterExp, bool IsNewNeed)
        {
            string[] ParameterName = { "TableName", "ValueMemberName", "DisplayMemberName", "FilterColName", "FilterExp" };
            object[] ParameterValue = { TableName, ValueMemberName, DisplayMemberName, FilterColName, FilterExp };
            return GlobalConnection.GetDataSet(
                IsNewNeed ? "uspGetFilterListNew" : "uspGetFilterListAll", ParameterName, ParameterValue, this.ConnectionString);
        }

        /// <summary>
        /// Function to get a list from a table
        /// </summary>
        /// <param name="dsList">
        /// The ds list.
        /// </param>
        /// <param name="TableName">
        /// Name of table whose list is to be obtained
        /// </param>
        /// <param name="ValueMemberName">
        /// PKID Column
        /// </param>
        /// <param name="DisplayMemberName">
        /// Name Column
        /// </param>
        /// <param name="FilterColName">
        /// The Filter Col Name
        /// </param>
        /// <param name="FilterExp">
        /// The Filter Expression
        /// </param>
        /// <param name="IsNewNeed">
        /// The Is New Need
        /// </param>
        /// <returns>
        /// List from DB
        /// </returns>
        public DataSet blList(
            DataSet dsList,
            string TableName,
            string ValueMemberName,
            string DisplayMemberName,
            string FilterColName,
            string FilterExp,
            bool IsNewNeed)
        {
            string[] ParameterName = { "TableName", "ValueMemberName", "DisplayMemberName", "FilterColName", "FilterExp" };
            object[] ParameterValue = { TableName, ValueMemberName, DisplayMemberName, FilterColName, FilterExp };
            return GlobalConnection.GetDataSet(
                dsList,
                IsNewNeed ? "uspGetFilterListNew" : "uspGetFilterListAll",
                ParameterName,
                ParameterValue,
                this.ConnectionString);
        }

        /// <summary>
        /// The blList.
        /// </summary>
        /// <param name="TableName">The TableName<see cref="string"/>.</param>
        /// <param name="ValueMemberName">The ValueMemberName<see cref="string"/>.</param>
        /// <param name="DisplayMemberName">The DisplayMemberName<see cref="string"/>.</param>
        /// <param name="FilterColName">The FilterColName<see cref="string"/>.</param>
        /// <param name="FilterExp">The FilterExp<see cref="string"/>.</param>
        /// <param name="OrderByExp">The OrderByExp<see cref="string"/>.</param>
        /// <param name="Override">The Override<see cref="int"/>.</param>
        /// <returns>The <see cref="DataSet"/>.</returns>
        public DataSet blList(
            string TableName, string ValueMemberName, string DisplayMemberName, string FilterColName, string FilterExp, string OrderByExp, int Override)
        {
            // The Override argument is not sent to the procedure. It only gives this overload a
            // signature distinct from the one taking an alias and a bool.
            DataSet dsList = new DataSet();
            string[] ParameterName = { "TableName", "ValueMemberName", "DisplayMemberName", "FilterColName", "FilterExp", "OrderByExp" };
            object[] ParameterValue = { TableName, ValueMemberName, DisplayMemberName, FilterColName, FilterExp, OrderByExp };
            return GlobalConnection.GetDataSet(dsList, "uspGetListOrderBy", ParameterName, ParameterValue, this.ConnectionString);
        }

        /// <summary>
        /// Function to get a list from a table
        /// </summary>
        /// <param name="Query">
        /// Query to be executed
        /// </param>
        /// <returns>
        /// List from Query
        /// </returns>
        public DataSet blList(string Query)
        {
            // The query text is run exactly as given. Any values inside it must already be in SQL
            // form.
            return GlobalConnection.ExecuteQuery(Query, this.ConnectionString);
        }

        /// <summary>
        /// The blList.
        /// </summary>
        /// <param name="TableName">The TableName<see cref="string"/>.</param>
        /// <param name="ValueMemberName">The ValueMemberName<see cref="string"/>.</param>
        /// <param name="DisplayMemberName">The DisplayMemberName<see cref="string"/>.</param>
        /// <param name="FilterColName">The FilterColName<see cref="string"/>.</param>
        /// <param name="FilterExp">The FilterExp<see cref="string"/>.</param>
        /// <param name="IsNewNeed">The IsNewNeed<see cref="bool"/>.</param>
        /// <param name="IsOrderBy">The IsOrderBy<see cref="bool"/>.</param>
        /// <returns>The <see cref="DataSet"/>.</returns>
        public DataSet blList(string TableName, string ValueMemberName, string DisplayMemberName, string FilterColName, string FilterExp, bool IsNewNeed, bool IsOrderBy)
        {
            string[] ParameterName = { "TableName", "ValueMemberName", "DisplayMemberName", "FilterColName", "FilterExp" };
            object[] ParameterValue = { TableName, ValueMemberName, DisplayMemberName, FilterColName, FilterExp };
            // Here the mapping of IsNewNeed is not the same as in the other filtered overloads.
            // True selects uspGetFilterListAll and false selects uspGetListAliasWithoutNewOBy. The
            // IsOrderBy argument is not sent to the procedure.
            return GlobalConnection.GetDataSet(
                IsNewNeed ? "uspGetFilterListAll" : "uspGetListAliasWithoutNewOBy", ParameterName, ParameterValue, this.ConnectionString);
        }

        /// <summary>
        /// The blGetWordList.
        /// </summary>
        /// <param name="TableName">The TableName<see cref="string"/>.</param>
        /// <param name="ColumnName">The ColumnName<see cref="string"/>.</param>
        /// <returns>The <see cref="DataSet"/>.</returns>
        public DataSet blGetWordList(string TableName, string ColumnName)
        {
            string[] ParameterName = { "TableName", "ColumnName" };
            object[] ParameterValue = { TableName, ColumnName };
            return GlobalConnection.GetDataSet("uspGetWordsList", ParameterName, ParameterValue, this.ConnectionString);
        }

        /// <summary>
        /// The blGetWordList.
        /// </summary>
        /// <returns>The <see cref="DataSet"/>.</returns>
        public DataSet blGetWordList()
        {
            return GlobalConnection.GetDataSet("uspGetWordList", this.ConnectionString);
        }

        /// <summary>
        /// The BlGetLotNo.
        /// </summary>
        /// <returns>The <see cref="long"/>.</returns>
        public long blGetLotNo()
        {
            long nLot = 0;
            // No parameters are sent. The last lot number is read from the procedure's return
            // value and converted to a long.
            return BrironexConvert.ToInt64(
                GlobalConnection.ExecuteSPReturn("uspProductLastLotNo", null, null, nLot, this.ConnectionString));
        }

        /// <summary>
        /// The blGetFKID.
        /// </summary>
        /// <param name="uspname">The uspname<see cref="string"/>.</param>
        /// <param name="ColumnName">The ColumnName<see cref="string"/>.</param>
        /// <param name="ColumnValue">The ColumnValue<see cref="string"/>.</param>
        /// <returns>The <see cref="long"/>.</returns>
        public long blGetFKID(string uspname, string ColumnName, string ColumnValue)
        {
            string[] ParamName = new string[1];
            object[] ParamValues = new object[1];
            object lngFKID = new object();
            ParamName[0] = ColumnName;
            ParamValues[0] = ColumnValue;
            // The result is converted to a long at the end, so the procedure's return must be
            // numeric for the id to be usable.
            lngFKID = GlobalConnection.ExecuteSPReturnId(uspname, ParamName, ParamValues, lngFKID, this.ConnectionString);
            return BrironexConvert.ToInt64(lngFKID);
        }

        /// <summary>
        /// Function to check duplicates 
        /// </summary>
        /// <param name="ValueArray">
        /// Array of values
        /// </param>
        /// <param name="CheckDuplicateSP">
        /// Stored Procedure Name
        /// </param>
        /// <returns>
        /// message for duplicates if any
        /// </returns>
        public string blCheckDuplicate(string[] ValueArray, string CheckDuplicateSP = "")
        {
            string strError = string.Empty;
            DataSet dsExists = this.GetDuplicateRow(ValueArray, CheckDuplicateSP);
            // Any row in the first table counts as a duplicate. A null result, or one with no
            // tables, gives an empty string, which callers read as "no duplicate".
            if (dsExists != null && dsExists.Tables.Count > 0)
            {
                if (dsExists.Tables[0].Rows.Count > 0)
                {
                    strError = "Name should be Unique.";
                }
            }

            return strError;
        }

        /// <summary>
        /// The GetDuplicateRow.
        /// </summary>
        /// <param name="ValueArray">The ValueArray<see cref="string[]"/>.</param>
        /// <param name="CheckDuplicateSP">The CheckDuplicateSP<see cref="string"/>.</param>
        /// <returns>The <see cref="DataSet"/>.</returns>
        private DataSet GetDuplicateRow(string[] ValueArray, string CheckDuplicateSP)
        {
            DataSet dsDup = new DataSet();
            string strSP = string.Empty;
            string[] ParamName;
            // The procedure and the parameter names are picked by array length. Five values map to
            // a single column check plus the id to exclude. Seven values map to a two-column
            // check. Any other length falls to the eleven-name, four-column form. The caller must
            // send its values in exactly the order of these names, because names and values are
            // paired by position.
            if (ValueArray.Length == 5)
            {
                ParamName = new string[] { "TableName", "ColumnName", "ColumnValue", "MainID", "MainValue" };
                strSP = "uspCheckDuplicate";
            }
            else if (ValueArray.Length == 7 && CheckDuplicateSP == "uspCheckDupHSN")
            {
                ParamName = new string[] { "TableName", "ColumnName", "ColumnValue", "ColumnName1", "ColumnValue1", "MainID", "MainValue" };
                strSP = "uspCheckDupHSN";
            }
            else if (ValueArray.Length == 7)
            {
                ParamName = new string[] { "TableName", "ColumnName", "ColumnValue", "ColumnName1", "ColumnValue1", "MainID", "MainValue" };
                strSP = "uspCheckVoucherDup";
            }
            else
            {
                ParamName = new string[]
                                { "TableName", "ColumnName", "ColumnValue", "ColumnName1", "ColumnValue1", "ColumnName2", "ColumnValue2", "ColumnName3", "ColumnValue3", "MainID", "MainValue" };
                strSP = "uspCheckDupByFourColumn";
            }

            // A non-empty procedure name always overrides the one picked by length. The parameter
            // names still come from the length rule, so a custom procedure must accept that same
            // set of names. The default empty string means the procedure is chosen by length
            // alone.
            if (CheckDuplicateSP != string.Empty)
            {
                strSP = CheckDuplicateSP; 
            }

            // Only the third element is quote-doubled, so a lone apostrophe such as O'Brien
            // becomes O''Brien before it reaches the procedure. Every other element is passed as
            // given. The caller's array is changed in place, so after this call its third element
            // holds the doubled form.
            ValueArray[2] = ValueArray[2].Replace("'", "''");
            dsDup = GlobalConnection.GetDataSet(strSP, ParamName, ValueArray, this.ConnectionString);
            return dsDup;
        }

        /// <summary>
        /// The blGetSysCaptions.
        /// </summary>
        /// <returns>The <see cref="DataSet"/>.</returns>
        public DataSet blGetSysCaptions()
        {
            DataSet dsCap = new DataSet();
            dsCap = GlobalConnection.GetDataSet("uspSysCaptionGetAll", this.ConnectionString);
            return dsCap;
        }

        /// <summary>
        /// The blGetById.
        /// </summary>
        /// <param name="objectID">The objectID<see cref="long"/>.</param>
        /// <param name="uspName">The uspName<see cref="string"/>.</param>
        /// <param name="tableName">The tableName<see cref="string"/>.</param>
        /// <returns>The <see cref="DataSet"/>.</returns>
        public DataSet blGetById(long objectID, string uspName, string tableName)
        {
            DataSet ds = new DataSet();
            ds = GlobalConnection.GetMappedDataSet(uspName, new string[] { "MainID" }, new object[] { objectID }, tableName, this.ConnectionString);
            return ds;
        }

        /// <summary>
        /// The blGetAll.
        /// </summary>
        /// <param name="procedureName">The procedureName<see cref="string"/>.</param>
        /// <param name="tblName">The tblName<see cref="string"/>.</param>
        /// <returns>The <see cref="DataSet"/>.</returns>
        public DataSet blGetAll(string procedureName, string tblName)
        {
            return GlobalConnection.GetAllMappedData(procedureName, tblName, this.ConnectionString);
        }

        /// <summary>
        /// The blSetAddUpd.
        /// </summary>
        /// <param name="ds">The ds<see cref="DataSet"/>.</param>
        /// <param name="procedureName">The procedureName<see cref="string"/>.</param>
        /// <param name="tableName">The tableName<see cref="string"/>.</param>
        /// <param name="nUID">The nUID<see cref="long"/>.</param>
        /// <param name="FormName">The FormName<see cref="string"/>.</param>
        /// <returns>The <see cref="long"/>.</returns>
        public long blSetAddUpd(DataSet ds, string procedureName, string tableName, long nUID, string FormName)
        {
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Each source row is sent on its own in a one-row DataSet that has the same
                    // schema. This lets the mapped save treat it as a single record. AcceptChanges
                    // marks the copied row Unchanged before it is saved.
                    DataSet dsRow = new DataSet();
                    dsRow.Tables.Add(dt.Clone());
                    DataRow dr = dt.Rows[i];
                    dsRow.Tables[0].Rows.Add(dr.ItemArray);
                    dsRow.AcceptChanges();
                    // The first column is read as the row's id. An id above zero edits the
                    // existing record ('E'). Zero, a negative or an empty value adds a new one
                    // ('A'). Rows whose first column is not the key would be classed wrongly.
                    nUID = BrironexConvert.ToInt64(dr[0]);
                    char tran = nUID > 0 ? 'E' : 'A';
                    // The Tag extended property of the whole set is passed with every row. nUID is
                    // overwritten on each pass, so the value returned is the one from the last row
                    // only.
                    nUID = GlobalConnection.SetMappedDataSet(procedureName, dsRow, tableName, nUID, tran, tableName, BrironexConvert.ToInt64(ds.ExtendedProperties["Tag"]), this.ConnectionString);
                }

                // One activity-log entry covers the whole import, not one per row. It is written
                // only when at least one row was present.
                this.blSetActLog(this.objSystemDef.UserID, -1, BrironexConvert.ToInt64(SystemClass.General.Options.Cat_ExcelImport), 'E', "Excel Import " + FormName);
            }

            // With no rows, the method returns the nUID passed in, unchanged.
            return nUID;
        }

        /// <summary>
        /// The blGetSeries.
        /// </summary>
        /// <param name="SeriesID">The SeriesID<see cref="long"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public string blGetSeries(long SeriesID)
        {
            DataSet ds = new DataSet();
            // The table is always added, so the count check depends on the rows found. An unknown
            // series gives an empty string.
            ds.Tables.Add(GlobalConnection.GetDataTable("uspSeriesNameGet", "SeriesID", SeriesID, this.ConnectionString));
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                return BrironexConvert.ToString(ds.Tables[0].Rows[0]["Series"]);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The blGetSeriesDtl.
        /// </summary>
        /// <param name="SeriesID">The SeriesID<see cref="long"/>.</param>
        /// <returns>The <see cref="DataSet"/>.</returns>
        public DataSet blGetSeriesDtl(long SeriesID)
        {
            DataSet ds = new DataSet();
            ds.Tables.Add(GlobalConnection.GetDataTable("uspSeriesUniqueGet", "MainID", SeriesID, this.ConnectionString));
            return ds;
        }

        /// <summary>
        /// The blGetSeriesList.
        /// </summary>
        /// <param name="Transaction">The Transaction<see cref="string"/>.</param>
        /// <param name="FKLocationID">The FKLocationID<see cref="string"/>.</param>
        /// <param name="FilterGenerateNo">The FilterGenerateNo<see cref="object"/>.</param>
        /// <returns>The <see cref="DataSet"/>.</returns>
        public DataSet blGetSeriesList(string Transaction, string FKLocationID, object FilterGenerateNo)
        {
            // This forwards with customer id zero and relies on the six-argument overload for the
            // remaining defaults.
            return this.blGetSeriesList(Transaction, FKLocationID, FilterGenerateNo, 0);
        }

        /// <summary>
        /// The blGetSeriesList.
        /// </summary>
        /// <param name="Transaction">The Transaction<see cref="string"/>.</param>
        /// <param name="FKLocationID">The FKLocationID<see cref="string"/>.</param>
        /// <param name="FilterGenerateNo">The FilterGenerateNo<see cref="object"/>.</param>
        /// <param name="FKCustomerID">The FKCustomerID<see cref="long"/>.</param>
        /// <returns>The <see cref="DataSet"/>.</returns>
        public DataSet blGetSeriesList(string Transaction, string FKLocationID, object FilterGenerateNo, long FKCustomerID)
        {
            // The customer id given here is passed on, with DocType 'B' and an empty restriction.
            return this.blGetSeriesList(Transaction, FKLocationID, FilterGenerateNo, FKCustomerID, 'B', string.Empty);
        }

        /// <summary>
        /// The blGetSeriesList.
        /// </summary>
        /// <param name="Transaction">The Transaction<see cref="string"/>.</param>
        /// <param name="FKLocationID">The FKLocationID<see cref="string"/>.</param>
        /// <param name="FilterGenerateNo">The FilterGenerateNo<see cref="object"/>.</param>
        /// <param name="FKCustomerID">The FKCustomerID<see cref="long"/>.</param>
        /// <param name="DocType">The DocType<see cref="char"/>.</param>
        /// <param name="RestrictedSeries">The RestrictedSeries<see cref="string"/>.</param>
        /// <returns>The <see cref="DataSet"/>.</returns>
        public DataSet blGetSeriesList(string Transaction, string FKLocationID, object FilterGenerateNo, long FKCustomerID, char DocType, string RestrictedSeries)
        {
            string[] ParameterName = { "TranAlias", "FKLocationID", "FilterGenerateNo", "FKCustomerID", "FKUserID", "DocType", "RestrictedSeries" };
            // The current session user is always sent as FKUserID, so the series returned depend
            // on who is logged in.
            object[] ParameterValue = { Transaction, FKLocationID, FilterGenerateNo, FKCustomerID, this.objSystemDef.UserID, DocType, RestrictedSeries };
            return GlobalConnection.GetDataSet("uspSeriesGet", ParameterName, ParameterValue, this.ConnectionString);
        }

        /// <summary>
        /// The blGetSeriesList.
        /// </summary>
        /// <param name="Transaction">The Transaction<see cref="string"/>.</param>
        /// <param name="FKLocationID">The FKLocationID<see cref="string"/>.</param>
        /// <param name="FilterGenerateNo">The FilterGenerateNo<see cref="object"/>.</param>
        /// <param name="FKCustomerID">The FKCustomerID<see cref="long"/>.</param>
        /// <param name="DocType">The DocType<see cref="char"/>.</param>
        /// <param name="RestrictedSeries">The RestrictedSeries<see cref="string"/>.</param>
        /// <param name="DevMode">The DevMode<see cref="int"/>.</param>
        /// <param name="DefaultSeries">The DefaultSeries<see cref="string"/>.</param>
        /// <param name="LastSeries">The LastSeries<see cref="long"/>.</param>
        /// <param name="TaxType">The TaxType<see cref="string"/>.</param>
        /// <returns>The <see cref="DataSet"/>.</returns>
        public DataSet blGetSeriesList(string Transaction, string FKLocationID, object FilterGenerateNo, long FKCustomerID, char DocType, string RestrictedSeries, int DevMode, string DefaultSeries, long LastSeries, string TaxType)
        {
            string[] ParameterName = { "TranAlias", "FKLocationID", "FilterGenerateNo", "FKCustomerID", "FKUserID", "DocType", "RestrictedSeries", "ModeForm", "DefaultSeries", "LastSeries", "TaxType" };
            object[] ParameterValue = { Transaction, FKLocationID, FilterGenerateNo, FKCustomerID, this.objSystemDef.UserID, DocType, RestrictedSeries, DevMode, DefaultSeries, LastSeries, TaxType };
            return GlobalConnection.GetDataSet("uspSeriesGet", ParameterName, ParameterValue, this.ConnectionString);
        }

        /// <summary>
        /// The blGetSeriesList.
        /// </summary>
        /// <param name="PostingInAcc">The PostingInAcc<see cref="bool"/>.</param>
        /// <returns>The <see cref="DataSet"/>.</returns>
        public DataSet blGetSeriesList(bool PostingInAcc)
        {
            string[] ParameterName = { "PostingInAcc", "FKUserID" };
            object[] ParameterValue = { PostingInAcc, this.objSystemDef.UserID };
            return GlobalConnection.GetDataSet("uspSeriesGet", ParameterName, ParameterValue, this.ConnectionString);
        }

        /// <summary>
        /// The blSeriesSelect.
        /// </summary>
        /// <param name="intSeriesId">The intSeriesId<see cref="long"/>.</param>
        /// <returns>The <see cref="long"/>.</returns>
        public long blSeriesSelect(long intSeriesId)
        {
            DataTable dtLoc;
            // When the series is not found, the method returns 0 rather than a location id.
            dtLoc = GlobalConnection.GetDataTable("uspSeriesSelect", "@PKSeriesID", intSeriesId, this.ConnectionString);

            if (dtLoc != null && dtLoc.Rows.Count > 0)
            {
                return BrironexConvert.ToInt64(dtLoc.Rows[0]["FKLocationID"]);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// The blAlert.
        /// </summary>
        /// <param name="userID">The userID<see cref="long"/>.</param>
        /// <returns>The <see cref="DataSet"/>.</returns>
        public DataSet blAlert(long userID)
        {
            DataSet dsAlert = new DataSet();
            dsAlert = GlobalConnection.GetDataSet("uspAlert", "@Uid", userID, this.ConnectionString);
            return dsAlert;
        }

        /// <summary>
        /// The blGetUserLocFilter.
        /// </summary>
        /// <param name="strFilterLocation">The strFilterLocation<see cref="string"/>.</param>
        /// <returns>The <see cref="DataTable"/>.</returns>
        public DataTable blGetUserLocFilter(ref string strFilterLocation)
        {
            // The filter string is built as a small XML document: one Table1 element per location,
            // each holding its PKID. For example, locations 3 and 7 give
            // <NewDataSet><Table1><PKID>3</PKID></Table1><Table1><PKID>7</PKID></Table1></NewDataSet>.
            // With no locations it is just the empty root element.
            strFilterLocation = "<NewDataSet>";
            DataTable dtFilter = new DataTable();
            dtFilter.Columns.Add("PKID", typeof(long));
            // This reads the session-wide user-location set, not the database. The set must
            // already be loaded and must have at least one table.
            foreach (DataRow drLoc in SystemClass.General.gbldsUserLocation.Tables[0].Rows)
            {
                DataRow dr = dtFilter.NewRow();
                dr["PKID"] = drLoc["FKLocationID"];
                // The row is added through its ItemArray, which creates a fresh row with the same
                // values in the table. The dr built above only serves to carry those values.
                dtFilter.Rows.Add(dr.ItemArray);
                strFilterLocation = strFilterLocation + "<Table1><PKID>" + drLoc["FKLocationID"]?.ToString() + "</PKID></Table1>";
            }

            strFilterLocation = strFilterLocation + "</NewDataSet>";
            return dtFilter;
        }

        /// <summary>
        /// The blGetReportsHeader.
        /// </summary>
        /// <returns>The <see cref="DataSet"/>.</returns>
        public DataSet blGetReportsHeader()
        {
            string[] ParameterName = { "FKUserID" };
            object[] ParameterValue = { this.objSystemDef.UserID };
            return GlobalConnection.GetDataSet("UspGetSysDefCompValues", ParameterName, ParameterValue, this.ConnectionString);
        }

        /// <summary>
        /// The blGetReportsHeader.
        /// </summary>
        /// <param name="FKLocationID">The FKLocationID<see cref="long"/>.</param>
        /// <returns>The <see cref="DataSet"/>.</returns>
        public DataSet blGetReportsHeader(long FKLocationID)
        {
            string[] ParameterName = { "FKLocationID", "FKUserID" };
            object[] ParameterValue = { FKLocationID, this.objSystemDef.UserID };
            return GlobalConnection.GetDataSet("UspGetSysDefCompValues", ParameterName, ParameterValue, this.ConnectionString);
        }

        /// <summary>
        /// The blGetReportsHeaderForTran.
        /// </summary>
        /// <param name="FKLocationID">The FKLocationID<see cref="long"/>.</param>
        /// <param name="EntryDate">The EntryDate<see cref="DateTime"/>.</param>
        /// <returns>The <see cref="DataSet"/>.</returns>
        public DataSet blGetReportsHeaderForTran(long FKLocationID, DateTime EntryDate)
        {
            string[] ParameterName = { "FKLocationID", "FKUserID", "IsTran", "EntryDate" };
            object[] ParameterValue = { FKLocationID, this.objSystemDef.UserID, true, EntryDate };
            return GlobalConnection.GetDataSet("UspGetSysDefCompValues", ParameterName, ParameterValue, this.ConnectionString);
        }

        /// <summary>
        /// The blGetSystemDefault.
        /// </summary>
        /// <param name="FKUserID">The FKUserID<see cref="long"/>.</param>
        /// <returns>The <see cref="DataSet"/>.</returns>
        public DataSet blGetSystemDefault(long FKUserID)
        {
            // The typed set is filled in place so its table and column names match dsSysDefaults.
            // The return value of the fill call is ignored.
            DataSet dsSysDef = new dsSysDefaults();
            string[] ParameterName = { "FKUserID" };
            object[] ParameterValue = { FKUserID };
            GlobalConnection.GetDataSet(dsSysDef, "uspSysDefaultGet", ParameterName, ParameterValue, this.ConnectionString);
            return dsSysDef;
        }

        /// <summary>
        /// The blSetSysDefault.
        /// </summary>
        /// <param name="dsSysDefault">The dsSysDefault<see cref="DataSet"/>.</param>
        /// <param name="ChangeBranch">The ChangeBranch<see cref="bool"/>.</param>
        /// <param name="ChangePWDPolicy">The ChangePWDPolicy<see cref="bool"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        public int blSetSysDefault(DataSet dsSysDefault, bool ChangeBranch, bool ChangePWDPolicy)
        {
            bool IsSaved = false;
            IsSaved = GlobalConnection.SetAddDataXML("uspSysDefaultAddUpd", dsSysDefault, 0, this.ConnectionString) > 0;
            // All the steps that follow run only when the save reports at least one affected row.
            // On a failed save nothing is refreshed and the method returns 0.
            if (IsSaved)
            {
                if (ChangePWDPolicy == true)
                {
                    // The password policy is applied before the defaults are read back.
                    blUserMaster bl = new blUserMaster(this.ConnectionString, this.objSystemDef, this.objReturnTypes);
                    bl.blSetPwd();
                }

                if (ChangeBranch)
                {
                    this.blUpdateBranchChanged();
                }

                // The defaults are read back and pushed into the session after saving. This makes
                // the session reflect what was actually stored, not just what was sent. It has to
                // come before the currency and branch lookups below, because they read
                // HomeCurrency and AccBranchNo from the refreshed defaults.
                DataSet ds = this.blGetSystemDefault(SystemClass.General.objSystemDef.UserID);
                SystemClass.General.SetSysDefToGeneral(ds, SystemClass.General.objSystemDef.UserID, this.objSystemDef);
                blCurrency bl2 = new blCurrency(this.ConnectionString, this.objSystemDef, this.objReturnTypes);
                bl2.blGetUniqueData(BrironexConvert.ToInt64(this.objSystemDef.HomeCurrency), SystemClass.General.FormMode.Edit);
                if (bl2.dsCurrency.Currency_Mas.Count > 0)
                {
                    this.objSystemDef.HomeCurrencyName = bl2.dsCurrency.Currency_Mas[0].Currency;
                }
                else
                {
                    // If the home currency is not found, the name falls back to "Rs." rather than
                    // being left empty.
                    this.objSystemDef.HomeCurrencyName = "Rs.";
                }

                blBranch bl3 = new blBranch(this.ConnectionString, this.objSystemDef, this.objReturnTypes);
                bl3.blGetUniqueData(this.objSystemDef.AccBranchNo, SystemClass.General.FormMode.Edit);
                if (bl3.dsBranch.Branch_Mas.Count > 0)
                {
                    this.objSystemDef.BranchName = bl3.dsBranch.Branch_Mas[0].Branch;
                }
                else
                {
                    // If the branch is not found, the name is cleared, so a stale branch name from
                    // an earlier setting is not kept.
                    this.objSystemDef.BranchName = string.Empty;
                }

                string[] ParameterName = { "@Name", "@Address", "@Station" };
                object[] ParameterValue = { this.objSystemDef.CompanyName, this.objSystemDef.CompanyAdd, this.objSystemDef.RegStation };
                // The company name, address and station sent here come from the session values
                // refreshed above. The result is not used, and it does not affect the value
                // returned.
                bool IsUpdated = GlobalConnection.ExecuteSPReturn("uspUpdateSysDef", ParameterName, ParameterValue, this.ConnectionString);
            }

            return IsSaved ? 1 : 0;
        }

        /// <summary>
        /// The blSetOnlySysDefault.
        /// </summary>
        /// <param name="dsSysDefault">The dsSysDefault<see cref="DataSet"/>.</param>
        /// <param name="ChngFinYrForAllUsers">The ChngFinYrForAllUsers<see cref="bool"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        public int blSetOnlySysDefault(DataSet dsSysDefault, bool ChngFinYrForAllUsers)
        {
            bool IsSaved = false;
            string[] ParameterName = { "ChngFinYrForAllUsers" };
            object[] ParameterValue = { ChngFinYrForAllUsers };
            IsSaved = GlobalConnection.SetAddDataXML("uspSysDefaultAddUpd", dsSysDefault, 0, ParameterName, ParameterValue, this.ConnectionString) > 0;
            // The defaults are read again here, but the result is discarded. Unlike
            // blSetSysDefault, the session is not updated from it, and the read happens even when
            // the save failed.
            this.blGetSystemDefault(SystemClass.General.objSystemDef.UserID);
            return IsSaved ? 1 : 0;
        }

        /// <summary>
        /// The blSetSysDefByKey.
        /// </summary>
        /// <param name="SysDefKey">The SysDefKey<see cref="string"/>.</param>
        /// <param name="SysDefValue">The SysDefValue<see cref="string"/>.</param>
        public void blSetSysDefByKey(string SysDefKey, string SysDefValue)
        {
            string[] ParameterName = { "SysDefKey", "SysDefValue", "FKUserID" };
            object[] ParameterValue = { SysDefKey, SysDefValue, this.objSystemDef.UserID };
            GlobalConnection.ExecuteSP("uspSetSysDefByKey", ParameterName, ParameterValue, this.ConnectionString);
        }

        /// <summary>
        /// The blSetSystemDefault.
        /// </summary>
        /// <param name="objSystemDef">The objSystemDef<see cref="SystemDef"/>.</param>
        /// <param name="ChangeBranch">The ChangeBranch<see cref="bool"/>.</param>
        /// <param name="ChangePWDPolicy">The ChangePWDPolicy<see cref="bool"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        public int blSetSystemDefault(SystemDef objSystemDef, bool ChangeBranch, bool ChangePWDPolicy)
        {
            // The stored defaults for the user are loaded first, then handed to the overload that
            // takes a DataSet together with the SystemDef.
            DataSet dsSysDefault = this.blGetSystemDefault(objSystemDef.UserID);
            return this.blSetSystemDefault(dsSysDefault, objSystemDef, ChangeBranch, ChangePWDPolicy);
        }
    }
}
