/*
 * Loads, validates and saves vendor master records, along with their licence details, on top of
 * the shared party logic in blParty. SetDefaults points the inherited dsMaster and dsParty at one
 * vendor data set, and dsMasterList and dsPartyList at another. It also fills in the procedure,
 * table and column names that the inherited load, save, delete and duplicate-check logic use.
 * blValidData checks the loaded row before a save and, when every blocking check passes, prepares
 * extra save parameters for a new posting account. The remaining methods are thin wrappers that
 * pass parameter arrays to GlobalConnection stored procedures, and several of them refill
 * dsPartyList in place.
 */
using Newtonsoft.Json;
using BrironexDataControls;
using BrironexDataControls.DataSets;
using System;
using System.Data;

using GeneralClass;
using SystemClass;

namespace BL.CommonUI
{
    class blVendorMaster : blParty
    {
        /// <summary>
        /// Holds only the LicDetail table that blGetLicDtl builds and refills, so the same instance
        /// is returned on every call.
        /// </summary>
        DataSet dsVendor = new DataSet();
        /// <summary>
        /// Record id read by blDeleteVendorData and blVendorDeleteChk, and written by
        /// blVendorAdUpExl; it must be set before a delete or delete check.
        /// </summary>
        public long nUID;

        public blVendorMaster()
        {
            SetDefaults();
        }

        public blVendorMaster(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        void SetDefaults()
        {
            // Chained assignment makes the inherited list member and the party list member the
            // same object, and likewise for dsMaster and dsParty on the next line, so a change
            // through either name is seen through the other.
            dsMasterList = dsPartyList = new dsCustVend('V');
            dsMaster = dsParty = new dsCustVend('V');
            GetDataSP = "uspVendorGetAll";
            GetDataForListSP = "uspVendorGetAll";
            GetUniqueDataSP = "uspVendorExlUniqueGet";
            SaveDataSP = "uspVendorAddUpd";
            DeleteDataSP = "uspVendorDelete";
            TranTableName = "tblVendor_Mas";
            UniqueColInTable = "Vendor";
            UniqueColumn = "Party";
            UniqueColumn1 = "Alias";
            PKIDColumn = "PKVendorID";
            CheckRefrencesSP = "uspVendorDeleteChk";
            GetUniqueDataSP = "uspVendorExlUniqueGet";
            CheckUpdate = true;
            // This Tag travels with dsMaster as well, since it is the same object, and
            // blSaveDataForPriceList reads it back as the form id for the master log.
            dsParty.ExtendedProperties["Tag"] = 204;
            // The column is dropped only if present, so running SetDefaults again does not throw.
            if (dsParty.ProdDtl.Columns.Contains("Discount")) dsParty.ProdDtl.Columns.Remove("Discount");
            SetSPConnectionProperties();
        }

        public override void blGetData()        // It get all the data required for List
        {
            string[] ParamArray = new string[] { "RecordCount", "FKUserID" };
            // The row limit is three times the configured product count; for example, ProductCount
            // 50 asks for up to 150 rows.
            object[] ValueArray = new object[] { objSystemDef.ProductCount * 3, objSystemDef.UserID };
            GlobalConnection.GetDataSet(dsMasterList, GetDataSP, ParamArray, ValueArray, ConnectionString);
        }

        /// <summary>
        /// The nUID parameter hides this class's nUID field, which is not assigned here.
        /// </summary>
        public override void blGetUniqueData(long nUID, General.FormMode ModeForm)
        {
            base.blGetUniqueData(nUID, ModeForm);
            // An id of 0 means a new vendor, so an empty licence row keyed on FKPartyID is added
            // after the base load.
            if (nUID == 0)
            {
                CreateNewLicRow("FKPartyID");
            }
        }

        /// <summary>
        /// Collects errors and warnings in a fresh dsMessages; flag drops to 0 on any error, while
        /// warnings leave it at 1. Costlier checks run only while flag is still 1, and the
        /// posting-account parameters are built only if it ends at 1.
        /// </summary>
        public override dsMessage blValidData()
        {
            string LicenceNo = "";
            dsMessages = new dsMessage();
            int flag = 1;
            // The format check runs first; the state-prefix comparison in the else branch is
            // reached only when the format is accepted.
            if (!General.ValidateGSTIN(dsParty.Tables[0].Rows[0]["GSTNo"].ToString(), objSystemDef))
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Invalid GSTIN/UIN Format"), "GSTIN");
                flag = 0;
            }
            else if (!string.IsNullOrWhiteSpace(dsParty.Tables[0].Rows[0]["GSTNo"].ToString()) && dsParty.Tables[0].Rows[0]["GSTNo"].ToString().Substring(0, 2) != dsParty.Tables[0].Rows[0]["StateCode"].ToString())
            {
                blSetwrnMess(dsMessages, GlobalError.GetMessage("GSTState"), "Station");
            }
            // The GST validity date may not be earlier than the GST date; unparseable values go
            // through BrironexConvert before comparing.
            if (GeneralClass.BrironexConvert.ToDateTime(dsParty.Tables[0].Rows[0]["GSTVDate"]) < GeneralClass.BrironexConvert.ToDateTime(dsParty.Tables[0].Rows[0]["GSTDate"]))
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("ValGSTIN"), "GSTIN");
                flag = 0;
            }
            if (dsParty.Transaction[0].Party.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Vendor Name"), "Vendor Name");
                flag = 0;
            }
            // The database duplicate-name lookup is skipped once an earlier error has been found;
            // a non-empty result string counts as a duplicate.
            if (flag == 1 && CheckDuplicate().Length != 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Unique", "Vendor Name"), dsParty.Transaction[0].Party);
                flag = 0;
            }

            // Alias uniqueness is enforced only when the system setting UniqueAlias is on, and
            // CheckDuplicateAlias can clear flag through the ref argument.
            if (flag == 1 && objSystemDef.UniqueAlias)
            {
                CheckDuplicateAlias(dsMessages, ref flag);
            }

            // A duplicate-account result is an error only when no posting account is chosen; a
            // vendor that already has FKPostingID above 0 passes.
            if (this.CheckDuplicateAccount() && dsParty.Transaction[0].FKPostingID <= 0)
            { 
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("NtSameAcc"), "Posting A/c");
                flag = 0;
            }
            // CheckLicenceValidDate fills LicenceNo through ref, so the message can name the
            // offending licence numbers.
            if (CheckLicenceValidDate(ref LicenceNo) != string.Empty)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("ValLicence"), "Licence No(s): " + LicenceNo);
                flag = 0;
            }
            // An inactive vendor ("I") must carry a DiscDate; a DBNull value blocks the save.
            if (dsParty.Transaction[0].StatusDesc == "I" && dsParty.Transaction[0].DiscDate == System.DBNull.Value)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Status Date"), "InActive Date");
                flag = 0;
            }
            // Splits the address on single spaces and compares each word to the station, ignoring
            // case. "12 Main Road Pune" with station "pune" warns, but "Pune," does not match
            // because of the comma. Only one warning is added however many words match.
            if (dsParty.Transaction[0].Address.Length > 0 && dsParty.Transaction[0].Station.Length > 0)
            {
                string[] stn = dsParty.Transaction[0].Address.Split(' ');
                foreach (string x in stn)
                {
                    if (x.ToUpper() == dsParty.Transaction[0].Station.ToUpper())
                    {
                        blSetwrnMess(dsMessages, GlobalError.GetMessage("StationInAddPart"), "Address");
                        break;
                    }
                }

            }

            if (flag == 1)
            {

                ValidateOtherTablesOfCustVend();
                // With no posting account, a ledger account is built under the vendor's
                // FKAccGrpID, or under SundryCreditors when that id is 0 or less. Its XML is then
                // handed to the save as @AccAddData.
                if (dsParty.Transaction[0].FKPostingID <= 0)
                {
                    dsLedgerAccount dsAcc = CreatePostingAcc(GeneralClass.BrironexConvert.ToInt64(dsParty.Transaction[0]["FKAccGrpID"]) > 0 ? GeneralClass.BrironexConvert.ToInt64(dsParty.Transaction[0]["FKAccGrpID"]) : objSystemDef.SundryCreditors);
                    ExtraParramArray = new string[] { "@AccAddData" };
                    ExtraValueArray = new object[] { dsAcc.GetXml() };
                }
                else
                {
                    // Clearing the extras means XML built by an earlier validation is not sent
                    // with a vendor that already has an account.
                    ExtraParramArray = null;
                    ExtraValueArray = null;
                }
            }


            return dsMessages;
        }

        /// <summary>
        /// Creates the Transaction and Detail tables only if they are missing, so repeated calls
        /// reuse the same tables in dsPartyList.
        /// </summary>
        public DataSet blGetAllVendor()         // It get all the data required for List
        {
            if (!dsPartyList.Tables.Contains("Transaction"))
            {
                dsPartyList.Tables.Add("Transaction");
            }
            GlobalConnection.GetDataTable(dsPartyList.Tables["Transaction"], "uspVendorGetAll", "FKUserID", objSystemDef.UserID, ConnectionString);

            if (!dsPartyList.Tables.Contains("Detail"))
            {
                dsPartyList.Tables.Add("Detail");
            }
            GlobalConnection.GetDataTable(dsPartyList.Tables["Detail"], "uspVendorLicGetAll", ConnectionString);
            return dsPartyList;
        }

        public DataSet blGetAllVendorExl(string VendorFilter)         // It get all the data required for List
        {
            string[] ParamArray = new string[] { "VendorFilter" };
            object[] ValueArray = new object[] { VendorFilter };
            // Both export reads call the same procedure, either with a filter string or, in
            // blGetAllVendorExlID, with a single id; results are mapped against tblVendorLic_Mas.
            return GlobalConnection.GetMappedDataSet("uspVendorExlGetAll", ParamArray, ValueArray, "tblVendorLic_Mas", ConnectionString);
        }

        public DataSet blGetAllVendorExlID(long PKID)         // It get all the data required for List
        {
            string[] ParamArray = new string[] { "PKID" };
            object[] ValueArray = new object[] { PKID };
            return GlobalConnection.GetMappedDataSet("uspVendorExlGetAll", ParamArray, ValueArray, "tblVendorLic_Mas", ConnectionString);
        }

        public long blVendorAdUpExl(DataSet dsExportVendor)
        {
            // Returns 0 and leaves nUID unchanged when the set has no tables or no rows.
            if (dsExportVendor.Tables.Count > 0 && dsExportVendor.Tables[0].Rows.Count > 0)
            {
                // A "Vendor ID" above 0 means an edit ('E'), otherwise an add ('A'). The first
                // table is renamed to Transaction before the save, and the id the save returns
                // replaces nUID.
                nUID = GeneralClass.BrironexConvert.ToInt64(dsExportVendor.Tables[0].Rows[0]["Vendor ID"]);
                dsExportVendor.Tables[0].TableName = "Transaction";
                char EditMode = nUID > 0 ? 'E' : 'A';
                nUID = GlobalConnection.SetMappedDataSet("uspVendorAddUpd", dsExportVendor,
                "tblVendorLic_Mas", nUID, EditMode, "tblVendor_Mas", GeneralClass.BrironexConvert.ToInt64(dsExportVendor.ExtendedProperties["Tag"]), ConnectionString);
                return nUID;
            }
            return 0;

        }

        public DataSet blGetVendorProduct(Int64 FKVendorID)
        {
            return GlobalConnection.GetDataSet("uspProdVendDtl", "MainID", FKVendorID, ConnectionString);
        }

        public bool blDeleteVendorData()
        {
            string[] ParamArray = new string[] { "PKVendorId" };
            object[] ValueArray = new object[] { nUID };
            return (GlobalConnection.ExecuteSPReturn("uspVendorDelete", ParamArray, ValueArray, ConnectionString));
        }

        /// <summary>
        /// Any exception is swallowed and yields an empty string, the same result as a check that
        /// returns no message.
        /// </summary>
        public string blVendorDeleteChk()
        {
            try
            {
                string Message = "";
                string[] ParamArray = new string[] { "PKVendorID" };
                object[] ValueArray = new object[] { nUID };
                Message = GlobalConnection.ExecuteSPReturnString("uspVendorDeleteChk", ParamArray, ValueArray, "OutParam", ConnectionString);
                return GeneralClass.BrironexConvert.ToString(Message);
            }
            catch
            { return ""; }
        }

        public void blGetVendorList(string Prefix, object TranDate, int RecordCount, char DocType)
        {
            DateTime tran = GeneralClass.BrironexConvert.ToDateTime(TranDate);
            string[] ParamArray = new string[] { "Prefix", "TranDate", "RecordCount", "FKUserID", "DocType" };
            // A TranDate that converts to DateTime.MinValue or earlier is sent as null; otherwise
            // the caller's original object is passed, not the converted value.
            object[] ValueArray = new object[] { Prefix, tran <= DateTime.MinValue ? null : TranDate, RecordCount, objSystemDef.UserID, DocType };
            GlobalConnection.GetDataSet(dsPartyList, "uspGetVendorList", ParamArray, ValueArray, ConnectionString);
        }

        /// <summary>
        /// Same procedure as the filtered overload, but selected by one id; it also refills
        /// dsPartyList.
        /// </summary>
        public void blGetVendorList(Int64 PKID)
        {
            string[] ParamArray = new string[] { "PKID" };
            object[] ValueArray = new object[] { PKID };
            GlobalConnection.GetDataSet(dsPartyList, "uspGetVendorList", ParamArray, ValueArray, ConnectionString);
        }

        public void blGetVendorListByPostingAc(string Prefix, object TranDate, int RecordCount, Int64 FKPostingID)
        {
            DateTime tran = GeneralClass.BrironexConvert.ToDateTime(TranDate);
            string[] ParamArray = new string[] { "Prefix", "TranDate", "RecordCount", "FKPostingID" };
            object[] ValueArray = new object[] { Prefix,
                tran <= DateTime.MinValue ? null : TranDate,
                RecordCount,
                FKPostingID
            };
            GlobalConnection.GetDataSet(dsPartyList, "uspGetVendorList", ParamArray, ValueArray, ConnectionString);
        }

        public DataSet blGetVendReferDtl(long VendorID)
        {
            return GlobalConnection.GetDataSet("uspGetVendReferDtl", "FKVendorID", VendorID, ConnectionString);
        }

        /// <summary>
        /// The procedure's scalar result is converted to decimal before it is returned.
        /// </summary>
        public decimal blGetVendorCurrBal(long VendorID)
        {
            string[] ParamArray = new string[] { "VendorID" };
            object[] ValueArray = new object[] { VendorID };
            return GeneralClass.BrironexConvert.ToDecimal(GlobalConnection.GetScallerValue("uspGetVendorCurrBal", ParamArray, ValueArray, ConnectionString));
        }

        public DataSet blGetVendorApprovedMktCo(long VendorID)
        {
            DataSet ds = new DataSet();
            ds = GlobalConnection.GetDataSet("uspGetVendorApprovedMktCo", "VendorID", VendorID, ConnectionString);
            // The first result table is renamed Marketing; a null or empty result is returned as
            // it is.
            if (ds != null && ds.Tables.Count > 0)
            {
                ds.Tables[0].TableName = "Marketing";
            }
            return ds;
        }

        public long blExpImpVendorIDGetBySeries(Int64 FKSeriesID, Int64 VendorID)
        {

            string[] ParamArray = new string[] { "FKSeriesID", "FKVendorID" };
            object[] ValueArray = new object[] { FKSeriesID, VendorID };
            return GeneralClass.BrironexConvert.ToInt64(GlobalConnection.GetScallerValue("uspExpImpVendorIDGetBySeries", ParamArray, ValueArray, ConnectionString));
        }

        /// <summary>
        /// The parameter hides the inherited dsParty. The link id comes from FKSeriesID in the
        /// first Detail row, and a value above 0 saves in edit mode, otherwise in add mode.
        /// </summary>
        public long blExpImpVendorLnkAddUpd(DataSet dsParty)
        {
            long nUIDLnk = GeneralClass.BrironexConvert.ToInt64(dsParty.Tables["Detail"].Rows[0]["FKSeriesID"]);
            char EditMode = nUIDLnk > 0 ? 'E' : 'A';
            nUIDLnk = GlobalConnection.SetAddDataXML("uspExpImpVendorLnkAddUpd", dsParty, EditMode, nUIDLnk, "tblExpImpVendor_Lnk", ConnectionString);
            return nUIDLnk;
        }

        public DataSet blGetLicDtl(long VendorID)
        {
            if (!dsVendor.Tables.Contains("LicDetail"))
            {
                dsVendor.Tables.Add("LicDetail");
            }            
            GlobalConnection.GetDataTable(dsVendor.Tables["LicDetail"], "uspVendorLicUniqueGet", "MainID", VendorID, ConnectionString);
            return dsVendor;
        }

        public DataSet blGetApprovedVendorList(long FKProdID)
        {
            string[] ParamArray = new string[] { "FKProdID" };
            object[] ValueArray = new object[] { FKProdID };
            return GlobalConnection.GetDataSet("uspVendorProdRelation", ParamArray, ValueArray, ConnectionString);
        }

        /// <summary>
        /// Stores Remarks on the first master row, adding the column if needed, and writes the log
        /// snapshot with blSetMasterLog before the save. The save is always sent in add mode, using
        /// that row's PKID.
        /// </summary>
        public bool blSaveDataForPriceList(string Remarks)
        {
            if (!dsMaster.Tables[0].Columns.Contains("Remarks"))
            {
                dsMaster.Tables[0].Columns.Add("Remarks");
            }
            if (dsMaster.Tables[0].Rows.Count > 0)
                dsMaster.Tables[0].Rows[0]["Remarks"] = Remarks;
            
             blSetMasterLog(false);

            long nUID = 0;
            nUID = GlobalConnection.SetAddDataXML("uspVendorPriceListAddUpd", dsMaster, 'A', GeneralClass.BrironexConvert.ToInt64(dsMaster.Tables[0].Rows[0]["PKID"]), TranTableName, ConnectionString);
            
            // The master log is written only after a successful save and only when log rows exist.
            // Its description is taken from the second column of the first master row.
            if (nUID > 0 && dsLogDtl != null && dsLogDtl.Tables.Count > 0 && dsLogDtl.Tables[0].Rows.Count > 0)
            {
                string[] ParamArray = new string[] { "AddData", "FKFormID", "FKID", "EntryDate", "IsMasterDelete", "pFKUserID", "pDATE_MODIFIED", "FKUserID", "Description" };
                object[] ValueArray = new object[] { dsLogDtl.GetXml(), GeneralClass.BrironexConvert.ToInt32(dsMaster.ExtendedProperties["Tag"]), nUID, DateTime.Now, false, dsLogDtl.Tables[0].Rows[0]["FKUserID"], dsLogDtl.Tables[0].Rows[0]["DATE_MODIFIED"], objSystemDef.UserID, GeneralClass.BrironexConvert.ToString(dsMaster.Tables[0].Rows[0][1]) };
                GlobalConnection.ExecuteSPReturn("uspMasterLogAddUpd", ParamArray, ValueArray, ConnectionString);
            }


            return (nUID > 0 ? true : false);
        }

        public void blGetDiscPartyListByPostingAc(string Prefix, object TranDate, int RecordCount, Int64 FKPostingID)
        {
            DateTime tran = GeneralClass.BrironexConvert.ToDateTime(TranDate);
            // Same as blGetVendorListByPostingAc, but with OnlyDiscontinue set to true.
            string[] ParamArray = new string[] { "Prefix", "TranDate", "RecordCount", "FKPostingID","OnlyDiscontinue" };
            object[] ValueArray = new object[] { Prefix,
                tran <= DateTime.MinValue ? null : TranDate,
                RecordCount,
                FKPostingID,
                true
            };
            GlobalConnection.GetDataSet(dsPartyList, "uspGetVendorList", ParamArray, ValueArray, ConnectionString);
        }
    }
}
