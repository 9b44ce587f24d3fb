/*
 * Supplies the business logic for a refer-by master record. It points the base master class at
 * this record's stored procedures and tables, then checks the header, detail and target rows
 * before a save. It also stores two option flags as report parameters and computes actual sales
 * and incentive amounts for each target row. blValidData copies the TranType and StockFlag
 * extended properties into DataFlag and RateFlag, and blSaveData and blTargetSheet then use those
 * fields, so validation has to run first. blGetUniqueData puts the flags back from the parameters
 * that blSaveData saved under the key "Refer By Master" plus the PKID. The remaining public
 * methods are thin wrappers around stored procedure calls.
 */
using System;
using System.Data;
using GeneralClass;
using BL.Main;
using BrironexDataControls.DataSets;

namespace BL.CommonUI
{
    /// <summary>
    /// Derives from blMaster and fills in the base class's stored procedure, table and column
    /// settings, so the base load, save and delete routines work on refer-by data.
    /// </summary>
    class blReferBy : blMaster
    {
        /// <summary>
        /// Typed dataset that receives list results, for example from blGetAllReferBy. SetDefaults
        /// makes the base field dsMasterList refer to this same instance.
        /// </summary>
        public dsReferBy dsRefferByList;
        /// <summary>
        /// Typed dataset for the record being edited (Transaction, Detail and Target_Dtl). The base
        /// field dsMaster refers to this same instance, so base loads and saves fill and read it.
        /// </summary>
        public dsReferBy dsRefferBy;
        /// <summary>
        /// Scratch message written by IsReferExist and read by blValidData. It is cleared before
        /// each detail row is checked.
        /// </summary>
        string DetailMessage;
        /// <summary>
        /// Missing-unit message built by ValidatingTargetTable. It is cleared before each target
        /// row, and blValidData appends the row number to it.
        /// </summary>
        string MsgNotValid;
        string MsgTargetDetail;
        /// <summary>
        /// Copied from the TranType extended property during validation. In blTargetSheet, "S", "C"
        /// or "A" selects which stored procedure supplies the actual figures.
        /// </summary>
        string DataFlag = "";
        /// <summary>
        /// Copied from the StockFlag extended property during validation. In blTargetSheet, it
        /// selects which amount column is summed into ActualValue.
        /// </summary>
        string RateFlag = "";
        /// <summary>
        /// Constructor that does not pass a connection string or system definitions to the base
        /// class. SetDefaults still runs.
        /// </summary>
        public blReferBy() { SetDefaults(); }
        public blReferBy(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        { SetDefaults(); }

        private void SetDefaults()
        {
            // Chained assignment, so the base class and this class share one dataset object rather
            // than holding two copies.
            dsMasterList = dsRefferByList = new dsReferBy();
            dsMaster = dsRefferBy = new dsReferBy();
            // The Tag marks the dataset as the refer-by master. The value is passed on as the
            // record type when the data is saved.
            dsRefferBy.ExtendedProperties["Tag"] = (int)SystemClass.General.Master.ReferByMaster;
            GetDataSP = "uspReferByGetAll";
            GetDataForListSP = "uspReferByGetAll";
            SaveDataSP = "uspReferByAddUpd";
            DeleteDataSP = "uspReferByDelete";
            TranTableName = "tblReferBy_Mas";
            UniqueColumn = "ReferBy";
            PKIDColumn = "PKReferID";
            CheckRefrencesSP = "uspReferByDeleteChk";
            GetUniqueDataSP = "uspReferByTrnGet";
            // Called after every stored procedure, table and column name above has been assigned.
            SetSPConnectionProperties();
        }

        /// <summary>
        /// Returns the collected error messages; an empty message set means the data is valid.
        /// Passed starts at 1, and each header check runs only while it is still 1, so at most one
        /// header error is reported. After that, the detail and target checks can add their own
        /// messages.
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            // The flags are read here and kept in fields, because blSaveData and blTargetSheet use
            // them after validation.
            DataFlag = BrironexConvert.ToString(dsRefferBy.ExtendedProperties["TranType"]);
            RateFlag = BrironexConvert.ToString(dsRefferBy.ExtendedProperties["StockFlag"]);
            int Passed = 1;
            // An empty Transaction table stops every later check, which keeps the code from
            // reading Transaction[0].
            if (dsRefferBy.Transaction.Rows.Count == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("NoDataSave"), "ReferBy");
                Passed = 0;
            }
            if (Passed == 1 && dsRefferBy.Transaction[0].ReferBy.Trim() == string.Empty)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "ReferBy Name"), "ReferBy Name");
                Passed = 0;
            }
            // Any non-empty result from CheckDuplicate counts as a duplicate name.
            if (Passed == 1 && CheckDuplicate().Length > 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Unique", "ReferBy Name"), dsRefferBy.Transaction[0].ReferBy);
                Passed = 0;
            }
            // Alias uniqueness is checked only when the system setting UniqueAlias is on. The
            // helper receives Passed by ref and can clear it.
            if (Passed == 1 && objSystemDef.UniqueAlias)
            {
                CheckDuplicateAlias(dsMessages, ref Passed);
            }
            // Rejects an address that contains the station text. For example, Address "12 Main Rd,
            // Pune" with Station "Pune" fails. The check runs only when both fields are non-empty,
            // and string.Contains compares case-sensitively.
            if (Passed == 1 && dsRefferBy.Transaction[0].Address.Length > 0 && dsRefferBy.Transaction[0].Station.Length > 0)
            {
                if (dsRefferBy.Transaction[0].Address.Contains(dsRefferBy.Transaction[0].Station))
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("StationInAddPart"), dsRefferBy.Transaction[0].Address);
                    Passed = 0;
                }
            }
            if (Passed == 1)
            {
                #region Unique NamePart1
                // Refers to the third table by position. Any row whose Description is blank gets
                // ModeForm 2, which the filters in this class treat as excluded.
                if (dsRefferBy.Tables[2].Columns.Contains("Description"))
                {
                    for (int i = 0; i < dsRefferBy.Tables[2].Rows.Count; i++)
                    {
                        if (BrironexConvert.ToString(dsRefferBy.Tables[2].Rows[i]["Description"]) == "")
                        {
                            dsRefferBy.Tables[2].Rows[i]["ModeForm"] = 2;
                        }
                    }
                }
                #endregion

                #region Detail
                // Stops at the first detail row that has a duplicate combination, so only one
                // detail error is reported.
                foreach (drReferByDtl drReferBy in dsRefferBy.Detail.Rows)
                {
                    DetailMessage = "";
                    ValidatingDetailTable(drReferBy);
                    if (DetailMessage != string.Empty)
                    {
                        blSetErrorMessage(dsMessages, DetailMessage, "Commision/Discounts");
                        Passed = 0;
                        break;
                    }
                }
                #endregion

                #region Target Detail
                // Counts target rows from zero; messages show the number plus one, so the first
                // row is reported as row 1.
                int RowNo = 0;
                foreach (drTargetDtl drTarget in dsRefferBy.Target_Dtl.Rows)
                {
                    // Doubles single quotes so the ID can sit inside the quoted literal of the row
                    // filter below.
                    string ID = drTarget.ID.Replace("'", "''");
                    if (ID == "--All 'Products'--")
                    {
                        ID = "--All ''Products''--";
                    }
                    MsgNotValid = "";
                    MsgTargetDetail = "";
                    // May set ModeForm to 2 on a row with a blank Basis, so the duplicate filter
                    // below then ignores that row.
                    ValidatingTargetTable(drTarget);
                    if (MsgNotValid != string.Empty)
                    {
                        // MsgNotValid already ends with "Row No ", so the number completes the
                        // sentence. For example, a missing target unit on the third row gives
                        // "Target Qty Unit Not Valid For Row No 3".
                        blSetErrorMessage(dsMessages, MsgNotValid + (RowNo + 1).ToString(), "TargetDetail");
                        Passed = 0;
                    }
                    if (MsgTargetDetail != string.Empty)
                    {
                        // Produces text such as "Select Details For Row No(3).".
                        blSetErrorMessage(dsMessages, MsgTargetDetail + "(" + (RowNo + 1).ToString() + ").", "TargetDetail");
                        Passed = 0;
                    }
                    // The row being checked matches its own filter, so more than one match means
                    // another active row has the same basis, ID, from date and to date. The loop
                    // then stops after a single AlreadyExist message.
                    if (dsRefferBy.Target_Dtl.GetSelectedRows("ModeForm <> 2 And Basis = '" + drTarget.Basis.ToString() + "' And ID = '" + ID + "' And TargetFromDate  = '" + BrironexConvert.ToDateTime(drTarget.TargetFromDate) + "' And TargetToDate = '" + BrironexConvert.ToDateTime(drTarget.TargetToDate) + "'").Length > 1)
                    {
                        blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("AlreadyExist", BrironexConvert.ToString(drTarget.TargetFromDate + " " + drTarget.TargetToDate + " " + drTarget.NameToDisplay + " " + drTarget.Description)), "Target Detail");
                        Passed = 0;
                        break;
                    }
                    RowNo++;
                }
                #endregion

                if (Passed == 1)
                {
                    // Actual and incentive figures are recalculated only for a record that already
                    // exists (PKID above 0) and only when the PostInAc property is true.
                    if (dsRefferBy.Transaction[0].PKID > 0 && BrironexConvert.ToBoolean(dsRefferBy.ExtendedProperties["PostInAc"]))
                    {
                        blTargetSheet();
                    }
                }
            }
            return dsMessages;
        }

        /// <summary>
        /// Saves through the base class, then stores DataFlag and RateFlag as report parameters.
        /// The key is "Refer By Master" plus the PKID held in the Transaction row. This happens
        /// only when the save returns a positive value and there are target rows. blGetUniqueData
        /// reads the same key back.
        /// </summary>
        public override long blSaveData(ref string ErrorMessage)
        {
            Main.blGeneral objFrmGeneral = new Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            long lRetValue = base.blSaveData(ref ErrorMessage);
            if (lRetValue > 0 && dsRefferBy.Target_Dtl.Rows.Count > 0)
            {
                string[] ParaN = new string[] { "ReferByType", "TargetValueType" };
                string[] ParaV = new string[] { DataFlag, RateFlag };
                objFrmGeneral.blSetRptParameter(ParaN, ParaV, "Refer By Master" + dsRefferBy.Transaction[0].PKID.ToString(), false);
            }
            return lRetValue;
        }

        /// <summary>
        /// Rows with ModeForm 2 are excluded and skip the duplicate check.
        /// </summary>
        private void ValidatingDetailTable(drReferByDtl drReferBy)
        {
            if (drReferBy.ModeForm != 2)
            {
                IsReferExist(drReferBy);
            }
        }
        private void IsReferExist(drReferByDtl drReferBy)
        {
            // Treats a null key as 0 when matching. The row under test matches itself, so more
            // than one match means a duplicate. For example, two active rows with FKProdID 5 and
            // the other keys null produce two matches and the error.
            drReferByDtl[] sdr = dsRefferBy.Detail.GetSelectedRows("Modeform <> 2 And IsNull(FKProdID,0) = " + drReferBy.FKProdID + " And (IsNull(FKMktGroupID,0) = " + drReferBy.FKMktGroupID +
                ") And (IsNull(FKProdCatgID,0) = " + drReferBy.FKProdCatgID + ")  And (IsNull(FKPartyID,0) = " + drReferBy.FKPartyID + ")");
            if (sdr.Length > 1)
            {
                DetailMessage = "Enter Unique Combination of Product, Marketing, Category & Party  (" + drReferBy.NameToDisplay + ", " + drReferBy.GroupName + " ," + drReferBy.Category + " ," + drReferBy.Party + ")";
            }
        }

        /// <summary>
        /// A Basis of a single space marks the row with ModeForm 2, which takes it out of every
        /// later target check. Any other basis gets its unit, quantity and date checks.
        /// </summary>
        private void ValidatingTargetTable(drTargetDtl drTarget)
        {
            if (drTarget.Basis == ' ')
            {
                drTarget.ModeForm = 2;
            }
            else
            {
                if (drTarget.ModeForm != 2)
                {
                    if (drTarget.Basis.ToString() != string.Empty)
                    {
                        // Builds a list ending in a comma of the units that are blank even though
                        // their quantity is above 0.
                        if (drTarget.TargetQty > 0 && drTarget["TargetQtyUnit"].ToString().Trim() == string.Empty) MsgNotValid = "Target Qty Unit ,";
                        if (drTarget.QualQty > 0 && drTarget.QualQtyUnit.ToString().Trim() == string.Empty) MsgNotValid += "Qualifying Qty Unit ,";
                        if (drTarget.IncentiveQty > 0 && drTarget.IncentiveQtyUnit.ToString().Trim() == string.Empty) MsgNotValid += "Incentive Qty Unit ,";
                        if (drTarget.ATQty > 0 && drTarget.ATQtyUnit.ToString().Trim() == string.Empty) MsgNotValid += "Above Target Qty Unit ,";
                        if (MsgNotValid.Trim().Length != 0)
                        {
                            // Removes the trailing comma before the row-number suffix is added.
                            MsgNotValid = MsgNotValid.Substring(0, MsgNotValid.Length - 1);
                            MsgNotValid += "Not Valid For Row No ";
                        }
                        // A row needs either a target quantity with a unit or a target value above
                        // 0, and both the from date and the to date must be set.
                        if (!(((drTarget.TargetQty > 0 && drTarget.TargetQtyUnit.ToString().Trim() != string.Empty) || (drTarget.TargetValue > 0)) && drTarget["TargetFromDate"] != DBNull.Value && drTarget["TargetToDate"] != DBNull.Value))
                        {
                            MsgTargetDetail += "Select Details For Row No";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// After the base load, fills TranType and StockFlag back in from the report parameters
        /// that blSaveData stored. This lets validation and blTargetSheet pick up the same flags
        /// again.
        /// </summary>
        public override void blGetUniqueData(Int64 nUID, SystemClass.General.FormMode ModeForm)
        {
            base.blGetUniqueData(nUID, ModeForm);
            if (dsRefferBy.Transaction.Rows.Count > 0)
            {
                blGeneral objFrmGeneral = new blGeneral(ConnectionString, objSystemDef, objReturnTypes);
                // Builds the same key that blSaveData uses, so the two methods have to stay in
                // step.
                DataSet dsRetValue = objFrmGeneral.GetRptParameter("Refer By Master" + dsRefferBy.Transaction[0].PKID.ToString());
                if (dsRetValue != null && dsRetValue.Tables.Count > 0 && dsRetValue.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow Dr in dsRetValue.Tables[0].Rows)
                    {
                        if (BrironexConvert.ToString(Dr["ParameterName"]) == "ReferByType")
                        {
                            dsRefferBy.ExtendedProperties["TranType"] = BrironexConvert.ToString(Dr["ParameterValue"]);
                        }
                        else if (BrironexConvert.ToString(Dr["ParameterName"]) == "TargetValueType")
                        {
                            dsRefferBy.ExtendedProperties["StockFlag"] = BrironexConvert.ToString(Dr["ParameterValue"]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds an untyped DataSet with the Transaction, Detail and Target_Dtl tables, filled in
        /// that order for the given ID.
        /// </summary>
        public DataSet blGetReferBy(long ReferByID)
        {
            DataSet dsMaster = new DataSet();
            blGetReferByTrnGet(dsMaster, ReferByID);
            blGetReferByDtlGet(dsMaster, ReferByID);
            blGetTargetDtlGet(dsMaster, ReferByID);
            return dsMaster;
        }

        public void blGetReferByTrnGet(DataSet dsReferBy, long ReferByID)
        {
            // Adds the table only if it is missing, so the caller may pass a dataset that already
            // has the table.
            if (!dsReferBy.Tables.Contains("Transaction"))
            {
                dsReferBy.Tables.Add("Transaction");
            }
            SystemClass.GlobalConnection.GetDataTable(dsReferBy.Tables["Transaction"], "uspReferByTrnGet", "MainID", ReferByID, ConnectionString);
        }

        public void blGetReferByDtlGet(DataSet dsReferBy, long ReferByID)
        {
            if (!dsReferBy.Tables.Contains("Detail"))
            {
                dsReferBy.Tables.Add("Detail");
            }
            SystemClass.GlobalConnection.GetDataTable(dsReferBy.Tables["Detail"], "uspReferByDtlGet", "MainID", ReferByID, ConnectionString);
            // Defaults are set after the fill because the columns only exist once the stored
            // procedure's result has shaped the table. Rows added later start with ModeForm 0.
            dsReferBy.Tables["Detail"].Columns["ModeForm"].DefaultValue = 0;
            dsReferBy.Tables["Detail"].Columns["PrevModeForm"].DefaultValue = 0;            
        }

        public void blGetTargetDtlGet(DataSet dsReferBy, long ReferByID)
        {
            if (!dsReferBy.Tables.Contains("Target_Dtl"))
            {
                dsReferBy.Tables.Add("Target_Dtl");
            }
            SystemClass.GlobalConnection.GetDataTable(dsReferBy.Tables["Target_Dtl"], "uspTargetDtlGet", "MainID", ReferByID, ConnectionString);
            dsReferBy.Tables["Target_Dtl"].Columns["ModeForm"].DefaultValue = 0;
            dsReferBy.Tables["Target_Dtl"].Columns["PrevModeForm"].DefaultValue = 0;
            // New target rows get an increasing SrNo, today's date as the from date, and 'R' as
            // both value types.
            dsReferBy.Tables["Target_Dtl"].Columns["SrNo"].AutoIncrement = true;
            dsReferBy.Tables["Target_Dtl"].Columns["TargetFromDate"].DefaultValue = System.DateTime.Today.Date;
            dsReferBy.Tables["Target_Dtl"].Columns["IncentiveValueType"].DefaultValue = 'R';
            dsReferBy.Tables["Target_Dtl"].Columns["ATValueType"].DefaultValue = 'R';
        }

        /// <summary>
        /// Saves an untyped dataset. The mode is 'E' when PKReferID in the first row is above 0 and
        /// 'A' otherwise, while the PKID column of that same row is passed to the save call.
        /// </summary>
        public Int64 blSetReferBy(DataSet dsReferBy, int nDevMode, bool IsCalculateAmount, char DataFlag, char RateFlag)
        {
            Int64 nUID = System.Convert.ToInt64(dsReferBy.Tables[0].Rows[0]["PKReferID"]);
            char cMode;
            if (nUID > 0)
            {
                cMode = 'E';
            }
            else
            {
                cMode = 'A';
            }
            dsReferBy.ExtendedProperties["Tag"] = (int)SystemClass.General.Master.ReferByMaster;
            bool TranSeries = false;
            String strStatusMessage = "";
            return SystemClass.GlobalConnection.SetAddDataXML(SaveDataSP, dsReferBy, null, BrironexConvert.ToInt64(dsReferBy.Tables[0].Rows[0]["PKID"]), ref strStatusMessage,
                cMode, TranTableName, TranSeries, BrironexConvert.ToInt32(dsReferBy.ExtendedProperties["Tag"]), "", "", ConnectionString);
        }

        /// <summary>
        /// Returns the string from the OutParam output of the reference check. Any exception
        /// produces an empty string instead.
        /// </summary>
        public String blReferByDeleteChk(Int64 ReferByID)
        {
            try
            {
                String strRetVal = "";
                String[] ParaN = { "ReferByID" };
                object[] ParaV = { ReferByID };
                strRetVal = SystemClass.GlobalConnection.ExecuteSPReturnString("uspReferByDeleteChk", ParaN, ParaV, "OutParam", ConnectionString);
                return BrironexConvert.ToString(strRetVal);
            }
            catch
            {
                return "";
            }
        }

        public Boolean blReferByDelete(long ReferByID)
        {
            String[] ParaN = { "ReferByID" };
            object[] ParaV = { ReferByID };
            return SystemClass.GlobalConnection.ExecuteSPReturn("uspReferByDelete", ParaN, ParaV, ConnectionString);
        }

        public bool blInserReferByLnk(Int64 FKID, Int64 SeriesID, Int64 FKReferByID)
        {

            String[] ParaN = { "FKID", "SeriesID", "FKReferByID" };
            object[] ParaV = { FKID, SeriesID, FKReferByID };
            return SystemClass.GlobalConnection.ExecuteSPReturn("uspInsertReferByLnk", ParaN, ParaV, ConnectionString);
        }

        public DataSet blGetReferByAll()
        {
            return SystemClass.GlobalConnection.GetDataSet("uspReferByGetAll", ConnectionString);
        }

        public DataSet blGetReferBycbo()
        {
            return SystemClass.GlobalConnection.GetDataSet("uspGetReferBycbo", ConnectionString);
        }

        /// <summary>
        /// When no date is given, today's date is sent as TrnDate. The result fills dsRefferByList.
        /// </summary>
        public void blGetAllReferBy(bool ExcludeHide, string ReferByFor, string Prefix, Int32 RecordCount, object TranDate = null)
        {
            string[] ParaN = { "ExcludeHide", "ReferByFor", "Prefix", "RecordCount", "TrnDate" };
            object[] ParaV = { ExcludeHide, ReferByFor, Prefix, RecordCount, TranDate == null ? DateTime.Today : TranDate };
            SystemClass.GlobalConnection.GetDataSet(dsRefferByList, "uspGetAllReferBy", ParaN, ParaV, ConnectionString);
        }

        public DataSet blGetAllReferByDateRange(string ReferByFor, DateTime FromDate, DateTime ToDate, bool IsModify)
        {
            string[] ParaN = { "ReferByFor", "CreationDate", "CreationDateTo", "IsModify" };
            object[] ParaV = { ReferByFor, FromDate, ToDate, IsModify };
            return SystemClass.GlobalConnection.GetDataSet("uspReferByGetAll", ParaN, ParaV, ConnectionString);
        }

        /// <summary>
        /// Unlike the overload above, TranDate is passed on unchanged, even when it is null.
        /// </summary>
        public void blGetAllReferBy(long PKID, object TranDate = null)
        {
            string[] ParaN = { "PKID", "TrnDate" };
            object[] ParaV = { PKID, TranDate };
            SystemClass.GlobalConnection.GetDataSet(dsRefferByList, "uspGetAllReferBy", ParaN, ParaV, ConnectionString);
        }
        
        /// <summary>
        /// Reads the ID from a column named "ReferBy ID", with a space. As in blSetReferBy, an ID
        /// above 0 means edit and anything else means add.
        /// </summary>
        public Int64 blSetReferByExl(DataSet dsReferBy, int nDevMode)
        {
            Int64 nUID = System.Convert.ToInt64(dsReferBy.Tables[0].Rows[0]["ReferBy ID"]);
            char cMode;
            if (nUID > 0)
            {
                cMode = 'E';
            }
            else
            {
                cMode = 'A';
            }
            return SystemClass.GlobalConnection.SetMappedDataSet("uspReferByAddUpd", dsReferBy, "tblReferBy_Mas", nUID, cMode, "tblReferBy_Mas", BrironexConvert.ToInt64(dsReferBy.ExtendedProperties["Tag"]), ConnectionString);
        }


        /// <summary>
        /// For each target row: clears the actual figures, fetches matching transactions from the
        /// stored procedure chosen by DataFlag, and sums the amount chosen by RateFlag plus the
        /// quantity. It then computes the qualifying and above-target incentives. AcceptChanges at
        /// the end marks every row of the dataset as unchanged.
        /// </summary>
        public void blTargetSheet()
        {
            dtTargetDtl dt = dsRefferBy.Target_Dtl;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                drTargetDtl dr = dt[i];
                Int64 ReferByID = dsRefferBy.Transaction[0].PKID;
                char Basis = dr.Basis;
                DateTime FromDate = BrironexConvert.ToDateTime(dr.TargetFromDate);
                DateTime ToDate = BrironexConvert.ToDateTime(dr.TargetToDate);
                Int64 ProdID = 0, MktGrpID = 0, CatgID = 0;
                string Brand = "", Product = "";
                // Basis decides which single filter is sent to the stored procedure. The others
                // stay at 0 or empty.
                switch (Basis)
                {
                    case 'N':
                        ProdID = dr.FKProdID;
                        break;
                    case 'M':
                        MktGrpID = dr.FKMktGroupID;
                        break;
                    case 'C':
                        CatgID = dr.FKProdCatgID;
                        break;
                    case 'B':
                        // An "all" placeholder becomes an empty string, which is passed as the
                        // Brand or Product filter.
                        Brand = dr.Brand == "--All Brands--" ? "" : dr.Brand;
                        break;
                    case 'P':
                        Product = dr.Product == "--All 'Products'--" ? "" : dr.Product;
                        break;
                }
                // The reset means a row with no matching data keeps zero actuals and zero
                // incentives.
                dr.ActualValue = 0.00M;
                dr.ActualQty = 0.00M;
                dr.ActualQtyUnit = '1';
                dr.ActualQtyUnitDesc = "";
                dr.QualIncentiveAmount = 0.00M;
                dr.ATIncentiveAmount = 0.00M;
                string[] ParaName = { "FKReferByID", "BasisFlag", "FromDate", "ToDate", "FKProdID", "FKMktGroupID", "FKProdCatgID", "Brand", "Product" };
                object[] ParaVValue = { ReferByID, Basis, FromDate, ToDate, ProdID, MktGrpID, CatgID, Brand, Product };
                // When DataFlag is not "S", "C" or "A", dt1 stays an empty table and the row keeps
                // the zeros set above.
                DataTable dt1 = new DataTable();
                switch (DataFlag)
                {
                    case "S":
                        dt1 = SystemClass.GlobalConnection.GetDataTable("uspTargetGetSalesInvDtl", ParaName, ParaVValue, ConnectionString);
                        break;
                    case "C":
                        dt1 = SystemClass.GlobalConnection.GetDataTable("uspTargetGetCustomerDtl", ParaName, ParaVValue, ConnectionString);
                        break;
                    case "A":
                        dt1 = SystemClass.GlobalConnection.GetDataTable("uspTargetGetAreaAllocationDtl", ParaName, ParaVValue, ConnectionString);
                        break;
                }
                if (dt1.Rows.Count > 0)
                {
                    // Compute sums the chosen column over every returned row, because the filter
                    // is empty, and the total is rounded with the system amount rounding factor. A
                    // RateFlag outside the listed cases leaves ActualValue at 0.
                    switch (RateFlag)
                    {
                        case "B":
                            dr.ActualValue = BrironexConvert.Round(BrironexConvert.ToDecimal(dt1.Compute("Sum(BillingAmt)", "")), objSystemDef.AmountRoundOfFactor);
                            break;
                        case "S":
                            dr.ActualValue = BrironexConvert.Round(BrironexConvert.ToDecimal(dt1.Compute("Sum(SalesAmt)", "")), objSystemDef.AmountRoundOfFactor);
                            break;
                        case "T":
                            dr.ActualValue = BrironexConvert.Round(BrironexConvert.ToDecimal(dt1.Compute("Sum(TradeAmt)", "")), objSystemDef.AmountRoundOfFactor);
                            break;
                        case "D":
                            dr.ActualValue = BrironexConvert.Round(BrironexConvert.ToDecimal(dt1.Compute("Sum(DistributionAmt)", "")), objSystemDef.AmountRoundOfFactor);
                            break;
                        case "P":
                            dr.ActualValue = BrironexConvert.Round(BrironexConvert.ToDecimal(dt1.Compute("Sum(PurchaseAmt)", "")), objSystemDef.AmountRoundOfFactor);
                            break;
                        case "M":
                            dr.ActualValue = BrironexConvert.Round(BrironexConvert.ToDecimal(dt1.Compute("Sum(MRPAmt)", "")), objSystemDef.AmountRoundOfFactor);
                            break;
                        case "C":
                            dr.ActualValue = BrironexConvert.Round(BrironexConvert.ToDecimal(dt1.Compute("Sum(CostAmt)", "")), objSystemDef.AmountRoundOfFactor);
                            break;
                        default:
                            dr.ActualValue = 0.00M;
                            break;
                    }
                    dr.ActualQty = BrironexConvert.ToDecimal(dt1.Compute("Sum(Qty)", ""));
                    // Only the product basis takes its unit from the first result row. Every other
                    // basis reports unit '1', described by the Unit1 setting or by "Unit1" when
                    // that setting is blank.
                    if (Basis == 'N')
                    {
                        dr.ActualQtyUnit = BrironexConvert.ToChar(dt1.Rows[0]["QtyUnit"]);
                        dr.ActualQtyUnitDesc = BrironexConvert.ToString(dt1.Rows[0]["QtyUnitDesc"]);
                    }
                    else
                    {
                        dr.ActualQtyUnit = '1';
                        dr.ActualQtyUnitDesc = objSystemDef.Unit1.Trim().Length > 0 ? objSystemDef.Unit1 : "Unit1";
                    }
                    // The quantity test applies only when TargetQty is above 0.
                    if ((dr.TargetQty > 0 && dr.ActualQty >= dr.TargetQty)
                        || (dr.TargetValue > 0 && dr.ActualValue >= dr.TargetValue)
                        || (dr.QualQty > 0 && dr.ActualQty >= dr.QualQty)
                        || (dr.QualValue > 0 && dr.ActualValue >= dr.QualValue))
                    {
                        // The conversion factor comes from the first result row. Any quantity
                        // entered in unit '2' is divided by it: a target of 24 with a factor of 12
                        // becomes 2. A factor of 0 combined with a unit '2' quantity makes the
                        // decimal division throw.
                        decimal ConvFactor = BrironexConvert.ToDecimal(dt1.Rows[0]["ProdConv1"]);
                        decimal tqty = dr.TargetQty;
                        char tqtyunit = dr.TargetQtyUnit;
                        decimal tvalue = dr.TargetValue;
                        decimal Qqty = dr.QualQty;
                        char Qqtyunit = dr.QualQtyUnit;
                        decimal Qvalue = dr.QualValue;
                        decimal Iqty = dr.IncentiveQty;
                        char IqtyUnit = dr.IncentiveQtyUnit;
                        decimal Ivalue = dr.IncentiveValue;
                        decimal ATqty = dr.ATQty;
                        char ATqtyunit = dr.ATQtyUnit;
                        decimal ATvalue = dr.ATValue;
                        decimal ActQty = dr.ActualQty;
                        decimal ActValue = dr.ActualValue;
                        char IValueType = dr.IncentiveValueType;
                        char ATValueType = dr.ATValueType;
                        Boolean IsCalcIncentive = dr.IsCalcIncentive;
                        //Target Qty
                        tqty = tqtyunit == '2' ? tqty / ConvFactor : tqty;
                        Qqty = Qqtyunit == '2' ? Qqty / ConvFactor : Qqty;
                        Iqty = IqtyUnit == '2' ? Iqty / ConvFactor : Iqty;
                        ATqty = ATqtyunit == '2' ? ATqty / ConvFactor : ATqty;

                        // Average value per unit, used by the percentage rules. For example, 5000
                        // over 100 gives 50. It is 0 when no quantity was sold.
                        decimal ActAvgRate = ActQty != 0 ? ActValue / ActQty : 0.00M;

                        decimal Amt = 0.00M;
                        decimal AdditionalATAmt = 0.00M;
                        // The branches are tried in order and the first match wins. The order is:
                        // quantity target with a per-unit incentive quantity, quantity target with
                        // a fixed value, quantity target with a percentage, value target with a
                        // fixed value, and value target with a percentage.
                        if (tqty > 0 && Iqty > 0)
                        {
                            // The above-target amount is the excess quantity times ATqty when
                            // ATqty is set. Otherwise it is a fixed ATvalue for 'R', or a
                            // percentage of the excess at the average rate for 'P'. For example,
                            // actual 120, target 100 and ATqty 2 give 40.
                            if (ATqty > 0) AdditionalATAmt = (ActQty - tqty) * ATqty;
                            else if (ATValueType == 'R') AdditionalATAmt = ATvalue;
                            else if (ATValueType == 'P')
                            {
                                AdditionalATAmt = (ActQty - tqty) * ActAvgRate * (ATvalue / 100);
                            }
                            if (AdditionalATAmt > 0)
                            {
                                if (IsCalcIncentive)
                                {
                                    // ActQty minus (ActQty minus tqty) equals tqty, so the
                                    // incentive covers only the target quantity. For example,
                                    // target 100 and Iqty 1.5 give 150. Without IsCalcIncentive,
                                    // the qualifying quantity is taken off first: (100 - 20) * 1.5
                                    // = 120.
                                    Amt = ((ActQty - (ActQty - tqty)) * Iqty);
                                }
                                else
                                {
                                    Amt = ((ActQty - (ActQty - tqty) - Qqty) * Iqty);
                                }
                            }
                            else 
                            {
                                if (IsCalcIncentive)
                                {
                                    // With no above-target amount, the whole actual quantity earns
                                    // the incentive, less the qualifying quantity when
                                    // IsCalcIncentive is false.
                                    Amt = (ActQty * Iqty);
                                }
                                else
                                {
                                    Amt = ((ActQty - Qqty) * Iqty);
                                }
                            }
                        }
                        else if (tqty > 0 && Ivalue > 0 && IValueType == 'R')
                        {
                            // The fixed incentive is paid as it stands. The above-target amount is
                            // added only when the actual quantity is above the target.
                            if (ActQty - tqty > 0)
                            {
                                if (ATqty > 0) AdditionalATAmt = (ActQty - tqty) * ATqty;
                                else if (ATValueType == 'R') AdditionalATAmt = ATvalue;
                                else if (ATValueType == 'P')
                                {
                                    AdditionalATAmt = (ActQty - tqty) * ActAvgRate * (ATvalue / 100);
                                }
                            }
                            Amt = Ivalue;
                        }
                        else if (tqty > 0 && Ivalue > 0 && IValueType == 'P')
                        {
                            if (ATqty > 0) AdditionalATAmt = (ActQty - tqty) * ATqty;
                            else if (ATValueType == 'R') AdditionalATAmt = ATvalue;
                            else if (ATValueType == 'P')
                            {
                                AdditionalATAmt = (ActQty - tqty) * ActAvgRate * (ATvalue / 100);
                            }
                            if (AdditionalATAmt > 0)
                            {
                                if (IsCalcIncentive)
                                {
                                    // Percentage of the target quantity at the average rate. For
                                    // example, target 100, rate 50 and 2 percent give 100 * 50 *
                                    // 0.02 = 100.
                                    Amt = ((ActQty - (ActQty - tqty)) * ActAvgRate * (Ivalue / 100));
                                }
                                else
                                {
                                    Amt = ((ActQty - (ActQty - tqty) - Qqty) * ActAvgRate * (Ivalue / 100));
                                }
                            }
                            else
                            {
                                if (IsCalcIncentive)
                                {
                                    Amt = (ActQty * ActAvgRate * (Ivalue / 100));
                                }
                                else
                                {
                                    Amt = ((ActQty - Qqty) * ActAvgRate * (Ivalue / 100));
                                }
                            }
                        }
                        else if (tvalue > 0 && Ivalue > 0 && IValueType == 'R')
                        {
                            // A value target ignores ATqty. A fixed 'R' bonus or a 'P' percentage
                            // of the excess value applies only when the actual value is above the
                            // target.
                            if (ActValue - tvalue > 0)
                            {
                                if (ATValueType == 'R') AdditionalATAmt = ATvalue;
                                else if (ATValueType == 'P') AdditionalATAmt = (ActValue - tvalue) * (ATvalue / 100);
                            }
                            Amt = Ivalue;
                        }
                        else if (tvalue > 0 && Ivalue > 0 && IValueType == 'P')
                        {
                            // This case has no excess check, so a 'P' rate below target gives a
                            // negative amount, which the greater-than-zero tests below treat as no
                            // bonus. For example, actual 12000, target 10000 and 5 percent give
                            // 100 above target, and a 3 percent incentive on the target gives 300.
                            if (ATValueType == 'R') AdditionalATAmt = ATvalue;
                            else if (ATValueType == 'P') AdditionalATAmt = (ActValue - tvalue) * (ATvalue / 100);
                            if (AdditionalATAmt > 0)
                            {
                                if (IsCalcIncentive)
                                {
                                    Amt = ((ActValue - (ActValue - tvalue)) * (Ivalue / 100));
                                }
                                else
                                {
                                    Amt = (((ActValue - (ActValue - tvalue) - Qvalue) * (Ivalue / 100)));
                                }
                            }
                            else
                            {
                                if (IsCalcIncentive)
                                {
                                    Amt = (ActValue * (Ivalue / 100));
                                }
                                else
                                {
                                    Amt = (((ActValue - Qvalue) * (Ivalue / 100)));
                                }
                            }
                        }
                        // Negative or zero results are stored as 0, and positive ones are rounded
                        // with the system amount rounding factor.
                        dr.QualIncentiveAmount = (Amt > 0) ? BrironexConvert.Round(Amt, objSystemDef.AmountRoundOfFactor) : 0.00M;
                        dr.ATIncentiveAmount = (AdditionalATAmt > 0) ? BrironexConvert.Round(AdditionalATAmt, objSystemDef.AmountRoundOfFactor) : 0.00M;
                    }
                    else
                    {
                        // None of the quantity or value thresholds was reached, so neither
                        // incentive is paid.
                        dr.QualIncentiveAmount = 0.00M;
                        dr.ATIncentiveAmount = 0.00M;
                    }
                }
            }
            // Marks every row in the dataset as unchanged, including the rows whose actual figures
            // were just written.
            dsRefferBy.AcceptChanges();
        }

        public DataSet blGetReferByAllCatg()
        {
            return SystemClass.GlobalConnection.GetDataSet("uspGetReferByAllCatg", ConnectionString);
        }

        /// <summary>
        /// Copies the invoice's ReferBy table into a new dataset and sends it as XML in the AddData
        /// parameter. Discount and SchemeDisc are read from the first result row. When there are no
        /// rows, 0 is returned and SchemeDisc keeps the value the caller passed in.
        /// </summary>
        public decimal blGetReferByDiscount(DataSet dsInvoice, Int64 FKProdID, Int64 FKMktGroupID, Int64 FKProdCatgID, bool ConsiderDeleted, ref decimal SchemeDisc)
        {
            decimal Disc = new decimal();
            DataSet dsr = new DataSet();
            dsr.Tables.Add(dsInvoice.Tables["ReferBy"].Copy());

            string[] ParamN = { "AddData", "FKProdID", "FKMktGroupID", "FKProdCatgID", "ConsiderDeleted" };
            object[] ParamV = { dsr.GetXml().ToString(), FKProdID, FKMktGroupID, FKProdCatgID, ConsiderDeleted };
            dsr = SystemClass.GlobalConnection.GetDataSet("uspGetReferByDiscount", ParamN, ParamV, ConnectionString);
            if (dsr.Tables.Count > 0 && dsr.Tables[0].Rows.Count > 0)
            {
                Disc = BrironexConvert.ToDecimal(dsr.Tables[0].Rows[0]["Discount"]);
                SchemeDisc = BrironexConvert.ToDecimal(dsr.Tables[0].Rows[0]["SchemeDisc"]);
            }
            return Disc;
        }

        /// <summary>
        /// Merges detail rows from another refer-by record and from the selected filter products
        /// into this instance's Detail table. It returns a dataset of the products that could not
        /// be added because they were already present. A separate instance loads the other record,
        /// so this instance's dsRefferBy is not overwritten.
        /// </summary>
        public dsReferBy blCopyFromDoctorOrFilter(Int64 DoctorID, DataSet dsFilterServices)
        {
            blReferBy objReferBy = new blReferBy(ConnectionString, objSystemDef, objReturnTypes);
            dsReferBy dsComm = new dsReferBy();
            dsReferBy dsNotPresent = new dsReferBy();
            if (DoctorID > 0)
            {
                objReferBy.blGetUniqueData(DoctorID, SystemClass.General.FormMode.Print);
                dsComm = objReferBy.dsRefferBy;
                if (dsComm.Detail.Rows.Count > 0)
                {
                    foreach (drReferByDtl dr in dsComm.Detail.Rows)
                    {
                        // The two conditions together select only rows with ModeForm 1 for this
                        // product.
                        DataRow[] Rows = dsRefferBy.Detail.Select("ModeForm<>2 And ModeForm= 1 And FKProdID=" + dr.FKProdID);
                        // Clears the mode and the parent link so the copied row counts as a new
                        // entry for this record.
                        dr.ModeForm = 0;
                        dr.PrevModeForm = 0;
                        dr.FKReferId = 0;
                        if (Rows.Length == 0)
                        {
                            // When any row for the product already exists, only its commission is
                            // overwritten. Otherwise the values are added through ItemArray,
                            // because the source row belongs to another table.
                            drReferByDtl[] drc = dsRefferBy.Detail.GetSelectedRows("FKProdID = " + dr.FKProdID);
                            if (drc.Length != 0)
                            {
                                drc[0].Commission = dr.Commission;
                            }
                            else
                            {
                                dsRefferBy.Detail.Rows.Add(dr.ItemArray);
                            }
                        }
                        else
                        {
                            // Products that already have a ModeForm 1 row are not merged and are
                            // listed in the returned dataset instead.
                            dsNotPresent.Detail.Rows.Add(dr.ItemArray);
                        }
                    }
                }
            }

            if (dsFilterServices.Tables.Count > 0 && dsFilterServices.Tables[0].Rows.Count > 0)
            {
                // Only rows whose Selected column is true are taken from the first table.
                System.Data.DataRow[] rows = dsFilterServices.Tables[0].Select("Selected =True");
                if (rows.Length != 0)
                {
                    foreach (DataRow drSelected in rows)
                    {
                        //---To Check Duplication
                        DataRow[] SelectedRows = dsRefferBy.Detail.Select("ModeForm <>2 And FKProdID=" + BrironexConvert.ToInt64(drSelected["PKProdID"]));

                        // The new row only holds values. It is added to whichever table is chosen
                        // below by copying its ItemArray.
                        drReferByDtl dr;
                        if (SelectedRows.Length == 0)
                        {
                            dr = dsRefferBy.Detail.GetNewRow();
                        }
                        else
                        {
                            dr = dsNotPresent.Detail.GetNewRow();
                        }
                        dr.FKProdID = BrironexConvert.ToInt64(drSelected["PKProdID"]);
                        dr.NameToDisplay = BrironexConvert.ToString(drSelected["NameToDisplay"]);
                        dr.ModeForm = 0;
                        dr.PrevModeForm = 0;
                        dr.FKReferId = 0;
                        dr.Commission = 0;
                        // A product not yet active in Detail is added with commission 0.
                        if (SelectedRows.Length == 0)
                        {
                            dsRefferBy.Detail.Rows.Add(dr.ItemArray);     //---To Insert New Row
                        }
                        else
                        {
                            //---To Check Selected Rows Is Present Or Not
                            drReferByDtl[] dr1 = dsRefferBy.Detail.GetSelectedRows("FKProdID=" + dr.FKProdID + " And ModeForm =0 And ModeForm <>2");
                            // A product already active is listed only when it has no ModeForm 0
                            // row and is not already in dsNotPresent. This keeps duplicates out of
                            // the returned list.
                            if (dr1.Length == 0)
                            {
                                drReferByDtl[] drlst = dsNotPresent.Detail.GetSelectedRows("FKProdID=" + dr.FKProdID);
                                if (drlst.Length == 0)
                                {
                                    dsNotPresent.Detail.Rows.Add(dr.ItemArray);     //---To Insert New Row
                                }
                            }
                        }
                    }
                }
            }
            return dsNotPresent;
        }

        /// <summary>
        /// Returns the result of the alias lookup stored procedure for the given alias.
        /// </summary>
        public DataSet blGetReferGetByAlias(string Alias) {
            DataSet dsReferBy = new DataSet();
            string[] ParaN = { "Alias" };
            object[] ParaV = { Alias };
            dsReferBy = SystemClass.GlobalConnection.GetDataSet("uspReferByGetByAlias", ParaN, ParaV, ConnectionString);
            return dsReferBy;
        }
    }
}
