/*
 * Moves accounting data in both directions between this system and an XML envelope of
 * ENVELOPE/BODY/IMPORTDATA/REQUESTDATA/TALLYMESSAGE elements. blImportData reads such a file and
 * saves either vouchers, through blJournalVoucher, or account groups and ledgers, through
 * blAccGroup and blLedgerAccount. blExportData writes vouchers or masters into a new file. For
 * vouchers it runs GetSeriesData once per selected series, which loads vouchers and
 * bill-adjustment tables into fields and sends each voucher to a Get*XML builder chosen by its
 * TranAlias; for masters it writes groups through SetAccGroup and ledgers through SetAccount.
 * Every builder appends to the shared StringBuilder fields InnerXmlVoucher or InnerXmlMaster, so
 * the envelope head, the body and the closing tags must be written in that order, and GetLocation
 * must run just before the Alias field is read for the same row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BL.Utilities;
using System.Xml;
using System.Data;
using GeneralClass; //Class to Operate N-tier
using BrironexDataControls.DataSets; //DataSet
using System.IO;
using SystemClass;
using BL.Account;

namespace BL.Utilities
{
    /// <summary>
    /// Keeps its working data in instance fields that one export call fills and the private
    /// builders read. The public methods therefore reset what they use before the builders run, and
    /// two calls running on one instance at the same time would overwrite each other's data.
    /// </summary>
    class blExpImpVoucher : blBase
    {
        /// <summary>
        /// Suffix such as "(RJ)" that GetLocation sets for a row whose party Type is 'C' when
        /// aliases are requested, and resets to empty otherwise. Builders append it to LEDGERNAME
        /// right after calling GetLocation, so it always belongs to the last row passed there.
        /// </summary>
        string Alias = "";
        /// <summary>
        /// Receives the whole voucher export. blExportData writes the envelope head, every Get*XML
        /// builder and the bill-allocation helpers append voucher messages, and blExportData then
        /// closes the envelope and writes the text to the file.
        /// </summary>
        private StringBuilder InnerXmlVoucher;
        /// <summary>
        /// Receives the masters export in the same way: Starting's currency message first, then
        /// SetAccGroup and SetAccount output, then the closing tags from blExportData.
        /// </summary>
        private StringBuilder InnerXmlMaster;
        /// <summary>
        /// Suffix "-&lt;start year&gt;-&lt;end year&gt;" built in SetDefaults and appended to every
        /// voucher REMOTEID and GUID, so the same entry number in different financial years yields
        /// different ids.
        /// </summary>
        string FinancialYear = "";
        /// <summary>
        /// Account ids from blCrCardAccountsGet, placed inside an IN (...) filter when sales
        /// invoices are split into receipts; it is therefore expected to be a comma-separated id
        /// list, and an empty value adds no accounts to the filter.
        /// </summary>
        string CreditCardAccount = "";
        /// <summary>
        /// Date range for the voucher export: a DateTime when blExportData received a value, or an
        /// empty string when it received DBNull. Both are passed unchanged to the voucher query and
        /// the adjustment procedures.
        /// </summary>
        object FromDate = null;
        object ToDate = null;

        /// <summary>
        /// Gates the stock-value blocks in SetAccount. SetAccount turns it off after a COMMON stock
        /// ledger has written its daily closing values, which stops later stock ledgers in the same
        /// export from writing stock values; blExportData sets it back to true after each masters
        /// export.
        /// </summary>
        bool IsClosingBalance = true;
        /// <summary>
        /// Financial-year start read from objSystemDef.FRDate inside SetAccount; the opening-stock
        /// query in the closing-balance branch uses it as both ends of its date range.
        /// </summary>
        DateTime FYSDate;

        /// <summary>
        /// Voucher_Trn and Voucher_Dtl rows for the series being exported, replaced on every
        /// GetSeriesData call. The sales-invoice split in GetSeriesData edits Voucher_Dtl in place
        /// before the builders read it.
        /// </summary>
        DataSet dsExportTable = new DataSet();
        /// <summary>
        /// Pending bills per account and location; SetAccount writes the matching rows as opening
        /// BILLALLOCATIONS under a ledger when opening balances are exported.
        /// </summary>
        DataSet dsOpeningBills = new DataSet();
        /// <summary>
        /// Party lookup used by every builder: a ledger counts as a party when its id appears in
        /// FKPostingID here, and the Type of the first match decides the location and alias
        /// suffixes.
        /// </summary>
        DataSet dsAcccustVendor = new DataSet();
        /// <summary>
        /// License rows per account: a description containing LICENSE 1 becomes the sales tax
        /// number, 'License 4' becomes the dealer nature, and the others are written into the
        /// ledger's address block.
        /// </summary>
        DataSet dsAccLicDetail = new DataSet();

        /// <summary>
        /// Adjustment rows for receipts (RcptAmt), keyed by FKSeriesID and PKVoucherID, which
        /// become Agst Ref bill allocations in GetReceiptXML. The sales-invoice split also adds
        /// rows here so split-off receipts can refer to their invoice.
        /// </summary>
        DataTable dtAdjInvInRcptGet = new DataTable();
        /// <summary>
        /// Payment adjustments (PayAmt), keyed the same way and read by GetPaymentXML for party
        /// entries.
        /// </summary>
        DataTable dtAdjInvInPaymentGet = new DataTable();
        /// <summary>
        /// Adjustments read by SAddAdjBillDetail and PAddAdjBillDetail for credit and debit notes.
        /// </summary>
        DataTable dtAdjInInvoiceAndCrNoteGet = new DataTable();
        /// <summary>
        /// Adjustments read by SCrNoteAdjBillDetail and PCrNoteAdjBillDetail for sales and purchase
        /// invoices; filled from blAdjCrNoteInPInvoiceGet for both kinds.
        /// </summary>
        DataTable dtAdjCrNoteInInvoiceGet = new DataTable();
        /// <summary>
        /// Copied from objSystemDef by SetDefaults; given to every imported voucher detail row as
        /// its location.
        /// </summary>
        public long UserDefLocationID;
        /// <summary>
        /// Group ids for bank and cash ledgers. A bank row can exclude a voucher from export, and
        /// payments or receipts whose rows are all in these two groups are written as Contra.
        /// </summary>
        public long BankGroup;
        public long CashGroup;
        /// <summary>
        /// Stock valuation setting passed to blGetOpClStockDtl when stock-in-hand ledgers get
        /// opening or closing values.
        /// </summary>
        public string StockValCalcOn;

        /// <summary>
        /// Relies on the base default constructor to provide objSystemDef, which SetDefaults reads
        /// straight away.
        /// </summary>
        public blExpImpVoucher()
        {
            SetDefaults();
        }
        /// <summary>
        /// Copies settings from objSystemDef into fields. Both constructors call it after the base
        /// constructor has run, so objSystemDef is already set when it is read.
        /// </summary>
        void SetDefaults()
        {
            UserDefLocationID = objSystemDef.UserDefLocationID;
            BankGroup = objSystemDef.BankGroup;
            CashGroup = objSystemDef.CashGroup;
            StockValCalcOn = objSystemDef.StockValCalcOn;
            // Both years are parsed with SystemClass.General.objGl as the format provider. For a
            // start year Y1 and an end year Y2 the result is "-Y1-Y2"; the day and month do not
            // take part.
            FinancialYear = "-" + Convert.ToDateTime(objSystemDef.CurrFRDate, SystemClass.General.objGl).Year.ToString() + "-" + Convert.ToDateTime(objSystemDef.CurrTODate, SystemClass.General.objGl).Year.ToString();
        }

        /// <summary>
        /// Passes the connection and system settings to the base and then reads them in
        /// SetDefaults; the helper objects created inside this class are built with the same three
        /// values.
        /// </summary>
        public blExpImpVoucher(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        /// <summary>
        /// Returns true only when the import finished: for vouchers, when the file has a VOUCHER
        /// table and no exception occurred; for masters, when no group or ledger save reported an
        /// error. ErrorMsg is passed by reference and receives either a file-format message
        /// (vouchers) or one line per failed save (masters). The master path also logs and rethrows
        /// exceptions, while the voucher path swallows them.
        /// </summary>
        public bool blImportData(bool ImportMaster, bool ImpClosingBalance, string FileName, ref string ErrorMsg)
        {
            // Each helper is built from this instance's connection string and settings, so lookups
            // and saves go to the same database with the same user context.
            blJournalVoucher blJVMaster = new blJournalVoucher(ConnectionString, objSystemDef, objReturnTypes);
            Inventory.blSeriesMaster blSeriesMaster = new Inventory.blSeriesMaster(ConnectionString, objSystemDef, objReturnTypes);
            Account.blLedgerAccount blLedgerAccount = new Account.blLedgerAccount(ConnectionString, objSystemDef, objReturnTypes);
            Account.blAccGroup objAccGroup = new Account.blAccGroup(ConnectionString, objSystemDef, objReturnTypes);
            // Stays false on every path that does not reach its explicit assignment, including an
            // ImportMaster false file without VOUCHER elements.
            bool IsExported = false;

            // ImportMaster false means the file holds vouchers; true means it holds groups and
            // ledgers. ImpClosingBalance matters only in the second case and does not change what
            // is read.
            if (!ImportMaster)
            {
                try
                {
                    DataSet dsTally = new DataSet();
                    // ReadXml infers one DataTable per repeated element, so the file yields a
                    // VOUCHER table and an ALLLEDGERENTRIES.LIST table, linked by the key column
                    // that the inference adds to nested rows.
                    dsTally.ReadXml(FileName);

                    DataSet dsVoucher = new DataSet();
                    // Called with zeros to obtain an empty DataSet with the Voucher_Trn and
                    // Voucher_Dtl schemas. It is cleared and refilled for every voucher and then
                    // handed to blVoucherMasAddUpd.
                    dsVoucher = blJVMaster.blVoucherMasGetById(0, 0);

                    // Series and ledgers are loaded once and then looked up in memory for each
                    // voucher, so series or ledgers created during the import are not seen.
                    DataSet dsSeries = blSeriesMaster.blGetAllSeriesNew();
                    DataSet dsLedger = blLedgerAccount.blGetAllLedger();

                    // A file without VOUCHER elements imports nothing and returns false without
                    // setting ErrorMsg.
                    if (dsTally.Tables.Contains("VOUCHER"))
                    {
                        // Each VOUCHER becomes one Voucher_Trn row plus one Voucher_Dtl row per
                        // ledger entry that matches an existing ledger. The DataSet is cleared at
                        // the start of each pass so rows from the previous voucher are not sent
                        // again, and the series is found by TRANALIAS among series with PKID above
                        // zero.
                        foreach (DataRow dr in dsTally.Tables["VOUCHER"].Rows)
                        {
                            //Clear Table Each Time
                            dsVoucher.Clear();
                            //Get SeriesTypeName From Series Mas
                            DataRow[] drSeries = dsSeries.Tables[0].Select("TranAlias='" + dr["TRANALIAS"].ToString() + "' And PKID>0");

                            // Adding values in main table starts
                            DataRow drVoucher = dsVoucher.Tables["Voucher_Trn"].NewRow();
                            // Header and detail rows are built with id 0 for the voucher; the real
                            // id, if any, comes from blVoucherMasAddUpd.
                            drVoucher["PKInvID"] = 0;
                            // An unknown TRANALIAS does not stop the import; the voucher is passed
                            // on with FKSeriesID 0.
                            if (drSeries.Length > 0)
                                drVoucher["FKSeriesID"] = BrironexConvert.ToInt64(drSeries[0]["PKID"]);
                            else
                                drVoucher["FKSeriesID"] = 0;
                            drVoucher["TranName"] = dr["VOUCHERTYPENAME"];
                            drVoucher["EntryNo"] = SystemClass.General.GetNumber(BrironexConvert.ToString(dr["VOUCHERNUMBER"]));
                            drVoucher["VoucherNarration"] = BrironexConvert.ToString(dr["Narration"]);
                            string sDate = BrironexConvert.ToString(dr["DATE"]);
                            // DATE must be an 8-character yyyyMMdd string, rearranged into
                            // MM/dd/yyyy text: digits YYYYMMDD come out as MM/DD/YYYY. A shorter
                            // value throws, which ends the whole import in the catch below.
                            drVoucher["EntryDate"] = sDate.Substring(4, 2) + "/" + sDate.Substring(6, 2) + "/" + sDate.Substring(0, 4);
                            drVoucher["FKUserID"] = objSystemDef.UserID;
                            drVoucher["DATE_MODIFIED"] = System.DateTime.Now.ToString();
                            // Adding values in main table ends
                            //Adding values in other table starts
                            int srNo = 0;
                            // Entries belong to the current voucher through its Voucher_ID value.
                            // The value is written into the filter without quotes, so it has to be
                            // numeric, which the inferred key column is.
                            DataRow[] drLedgerAcc = dsTally.Tables["ALLLEDGERENTRIES.LIST"].Select("Voucher_ID=" + dr["Voucher_ID"].ToString());
                            foreach (DataRow drAcc in drLedgerAcc)
                            {
                                // Apostrophes are removed from the ledger name so it fits inside
                                // the quoted filter literal; a ledger stored with an apostrophe in
                                // its name therefore never matches. Entries without a matching
                                // ledger are dropped.
                                DataRow[] drLedger = dsLedger.Tables[0].Select("Account='" + drAcc["LEDGERNAME"].ToString().Replace("'","") + "'");
                                if (drLedger.Length > 0)
                                {
                                    // SrNo counts only kept entries, so it runs from 0 without
                                    // gaps even when unknown ledgers were dropped in between.
                                    DataRow drVoucherDtl = dsVoucher.Tables["Voucher_Dtl"].NewRow();
                                    drVoucherDtl["FKVoucherID"] = "0";
                                    drVoucherDtl["SrNo"] = srNo;
                                    drVoucherDtl["Account"] = drAcc["LEDGERNAME"];
                                    drVoucherDtl["FKAccountID"] = BrironexConvert.ToInt64(drLedger[0]["PKAccountID"]);
                                    // AMOUNT keeps the sign found in the file; the total below
                                    // looks only at positive amounts.
                                    drVoucherDtl["VoucherAmt"] = BrironexConvert.ToDecimal(drAcc["AMOUNT"]);
                                    drVoucherDtl["FKLocationID"] = UserDefLocationID;
                                    drVoucherDtl["ModeForm"] = 0;
                                    dsVoucher.Tables["Voucher_Dtl"].Rows.Add(drVoucherDtl);
                                    srNo++;
                                }
                               
                            }
                           // Adding Total amount for master entry
                           if (dsVoucher.Tables["Voucher_Dtl"].Rows.Count > 0)
                           {
                               // NetAmt is the sum of the positive amounts only, one side of the
                               // entry: entries of 500, -300 and -200 give 500.
                               drVoucher["NetAmt"] = dsVoucher.Tables["Voucher_Dtl"].Compute("Sum(VoucherAmt)","VoucherAmt>0");
                               // The header row is added only when at least one entry matched, so
                               // a voucher whose ledgers are all unknown is skipped without any
                               // message.
                               dsVoucher.Tables["Voucher_Trn"].Rows.Add(drVoucher);
                               // One save per voucher; a failure here throws into the catch below
                               // and stops the remaining vouchers.
                               blJVMaster.blVoucherMasAddUpd(dsVoucher);
                           }

                            // Adding values in main table ends

                            
                        }
                        // Set after the loop, so an exception in any voucher leaves it false even
                        // though blVoucherMasAddUpd has already been called for the earlier ones.
                        IsExported = true;

                    }
                }
                catch
                {

                    // Any failure, such as a missing column, a bad date or a save error, is
                    // reduced to the FiltNtProp message; the exception itself is not kept.
                    ErrorMsg = GlobalError.GetMessage("FiltNtProp");

                }
            }
            else
            {
                // Inside this else ImportMaster is already true, so this branch runs for every
                // master import.
                if (ImportMaster | ImpClosingBalance)
                {
                    try
                    {
                        // Collects the message of one save; cleared before each group and each
                        // ledger so an old message is not reported twice.
                        string SaveError = "";
                        XmlDocument doc = new XmlDocument();

                        // The master file is walked with XPath rather than ReadXml. Names, parents
                        // and sort positions are collected in separate passes over the document
                        // and joined by position.
                        doc.Load(FileName);

                        XmlNodeList xnList;
                        XmlElement root = doc.DocumentElement;

                        dsExportTable = blJVMaster.blVoucherMasGetById(0, 0);
                        DataTable dtAccGroup = new DataTable();
                        DataTable dtAccount = new DataTable();

                        // Staging tables hold what the file says before anything is compared with
                        // or saved to the database.
                        dtAccGroup.Columns.Add("GroupName", typeof(string));
                        dtAccGroup.Columns.Add("ParentName", typeof(string));
                        dtAccGroup.Columns.Add("SortPos", typeof(int));

                        dtAccount.Columns.Add("LedgerName", typeof(string));
                        dtAccount.Columns.Add("ParentName", typeof(string));

                        // First pass: one row per GROUP in document order, named by the first
                        // child of its NAME.LIST. The next two passes index these rows by
                        // position, so every GROUP needs exactly one NAME.LIST and one PARENT, or
                        // names and parents go out of step.
                        xnList = root.SelectNodes("/ENVELOPE/BODY/IMPORTDATA/REQUESTDATA/TALLYMESSAGE/GROUP/LANGUAGENAME.LIST/NAME.LIST");
                        foreach (XmlNode xn in xnList)
                        {
                            DataRow dr = dtAccGroup.NewRow();
                            dr["GroupName"] = xn.ChildNodes[0].InnerText;
                            dtAccGroup.Rows.Add(dr);
                        }
                        // Index into the staging rows, reset before each pass that fills columns
                        // of rows created earlier.
                        int i = 0;
                        // Second pass: the i-th PARENT fills the i-th group row.
                        xnList = root.SelectNodes("/ENVELOPE/BODY/IMPORTDATA/REQUESTDATA/TALLYMESSAGE/GROUP/PARENT");
                        foreach (XmlNode xn in xnList)
                        {
                            // An empty PARENT element leaves ParentName null, which reads as an
                            // empty string later and means the new group gets no master group.
                            if (xn.FirstChild == null)
                            {
                                dtAccGroup.Rows[i]["ParentName"] = null;
                            }
                            else
                            {
                                dtAccGroup.Rows[i]["ParentName"] = xn.FirstChild.InnerText;
                            }
                            i++;
                        }
                        i = 0;
                        // Third pass over the GROUP elements themselves, in the same order as the
                        // name pass.
                        xnList = root.SelectNodes("/ENVELOPE/BODY/IMPORTDATA/REQUESTDATA/TALLYMESSAGE/GROUP");
                        foreach (XmlNode xn in xnList)
                        {
                            // The sort position is taken from the fourteenth child of GROUP (index
                            // 13) by position, not by tag name, so a file with a different child
                            // order feeds some other element's text here.
                            dtAccGroup.Rows[i]["SortPos"] = BrironexConvert.ToInt16(xn.ChildNodes[13].InnerText);
                            i++;
                        }
                        // Ledger names come from the NAME element itself; ChildNodes[0] is its
                        // text node.
                        xnList = root.SelectNodes("/ENVELOPE/BODY/IMPORTDATA/REQUESTDATA/TALLYMESSAGE/LEDGER/LANGUAGENAME.LIST/NAME.LIST/NAME");
                        foreach (XmlNode xn in xnList)
                        {
                            DataRow dr = dtAccount.NewRow();
                            dr["LedgerName"] = xn.ChildNodes[0].InnerText;
                            dtAccount.Rows.Add(dr);
                        }
                        i = 0;
                        // Ledger parents are matched to ledger rows by position as with groups.
                        // Here the first child of PARENT is read directly, so each ledger is
                        // expected to carry a parent name.
                        xnList = root.SelectNodes("/ENVELOPE/BODY/IMPORTDATA/REQUESTDATA/TALLYMESSAGE/LEDGER/PARENT");
                        foreach (XmlNode xn in xnList)
                        {
                            dtAccount.Rows[i]["ParentName"] = xn.ChildNodes[0].InnerText;

                            i++;
                        }

                        // DS is the group list loaded by blGetDataToExport before any save; the
                        // existence checks and parent lookups in the group loop below read this
                        // snapshot.
                        BrironexDataControls.DataSets.dsAccountGrp DS = objAccGroup.dsAccountGrpList;
                        objAccGroup.blGetDataToExport();

                        // DS1 is the ledger list loaded by blGetData; it is only read, to skip
                        // ledgers that already exist by name.
                        BrironexDataControls.DataSets.dsLedgerAccount DS1 = blLedgerAccount.dsLedgerAccountList;
                        blLedgerAccount.blGetData();
                        BrironexDataControls.DataSets.dsLedgerAccount DS2 = new BrironexDataControls.DataSets.dsLedgerAccount();
                        // Only groups whose name is not already in DS are created; existing groups
                        // are left as they are, including their parent.
                        foreach (DataRow dr in dtAccGroup.Rows)
                        {
                            SaveError = "";
                            // The row is added to objAccGroup.dsAccountGrp, and blSaveData then
                            // saves from that object.
                            BrironexDataControls.DataSets.dsAccountGrp DSAccountGroup = objAccGroup.dsAccountGrp;

                            DataRow[] drAccGrp = DS.Tables["AccGrp_Mas"].Select("AccountGroup='" + dr["GroupName"].ToString() + "'");
                            if (drAccGrp.Length == 0)
                            {
                                // PKID 0 is given to every new group row before the save; No
                                // receives the sort position read from the file.
                                DataRow drAccGrpNew = DSAccountGroup.Tables["AccGrp_Mas"].NewRow();
                                drAccGrpNew["AccountGroup"] = dr["GroupName"];
                                drAccGrpNew["PKID"] = 0;
                                drAccGrpNew["PrintDtl"] = 0;
                                drAccGrpNew["No"] = dr["SortPos"];
                                // A parent name that is not found in DS leaves AccountGroupMaster
                                // unset on the new row.
                                if (dr["ParentName"].ToString() != "")
                                {
                                    DataRow[] drAccGrpMas = DS.Tables["AccGrp_Mas"].Select("AccountGroup='" + dr["ParentName"].ToString() + "'");
                                    if (drAccGrpMas.Length > 0)
                                        drAccGrpNew["AccountGroupMaster"] = drAccGrpMas[0]["PKID"];
                                }
                                // New groups are created with fixed Type "B" and FKUserID "1".
                                drAccGrpNew["Type"] = "B";
                                drAccGrpNew["FKUserID"] = "1";

                                DSAccountGroup.Tables["AccGrp_Mas"].Rows.Add(drAccGrpNew);
                                
                                // Each group is saved on its own; a failure only adds its message
                                // to ErrorMsg and the loop continues with the next group.
                                objAccGroup.blSaveData(ref SaveError);
                                if (!string.IsNullOrEmpty(SaveError))
                                {
                                    ErrorMsg = ErrorMsg + SaveError + "\r\n";
                                }
                            }
                        }
                        // To refresh all group data after saving
                        DS = objAccGroup.dsAccountGrpList;
                        // Reloading the list lets the ledger loop below find parent groups that
                        // the loop above has just created.
                        objAccGroup.blGetData();
                        // Start of ledger save
                        foreach (DataRow dr in dtAccount.Rows)
                        {
                            // DS2 is taken from blLedgerAccount.dsLedgerAccount for each ledger,
                            // and blSaveData saves from that object.
                            SaveError = "";
                            DS2 = blLedgerAccount.dsLedgerAccount;

                            // Existence is checked against the ledger list loaded before the loop,
                            // with apostrophes removed from the name as in the voucher import.
                            DataRow[] drAccount = DS1.Tables["Transaction"].Select("Account='" + BrironexConvert.ToString(dr["LedgerName"]).Replace("'", "") + "'");
                            if (drAccount.Length == 0)
                            {
                                // New ledgers get fixed FKStationID 1, Pincode 0 and FKUserID 1.
                                // FKAccGrpID is set only when the parent group name is found in
                                // the refreshed group list; otherwise it stays unset.
                                DataRow drAccNew = DS2.Tables["Transaction"].NewRow();
                                drAccNew["Account"] = dr["LedgerName"];
                                drAccNew["PKID"] = 0;
                                drAccNew["FKStationID"] = 1;
                                drAccNew["Pincode"] = 0;                               
                                if (dr["ParentName"].ToString() != "")
                                {
                                    DataRow[] drAccGrp = DS.Tables["AccGrp_Mas"].Select("AccountGroup='" + dr["ParentName"].ToString() + "'");
                                    if (drAccGrp.Length > 0)
                                        drAccNew["FKAccGrpID"] = drAccGrp[0]["PKID"];
                                }
                                drAccNew["FKUserID"] = 1;
                                DS2.Tables["Transaction"].Rows.Add(drAccNew);
                                // As with groups, a failed ledger save only adds a line to
                                // ErrorMsg and the remaining ledgers are still tried.
                                blLedgerAccount.blSaveData(ref SaveError);
                                if (!string.IsNullOrEmpty(SaveError))
                                {
                                    ErrorMsg = ErrorMsg + SaveError + "\r\n";
                                }
                            }
                        }
                        // Success needs ErrorMsg to be empty, which includes any text the caller
                        // passed in.
                        if (ErrorMsg == "")
                        {
                            IsExported = true;
                        }
                    }
                    catch (Exception exc)
                    {

                        // The error is logged under this method's tag and then rethrown to the
                        // caller, unlike the voucher path, which only sets ErrorMsg.
                        GlobalError.ErrorHandling(100, exc, false, "", "blExportImportVoucher_blImportData");
                        throw exc;
                    }
                }
            }

            return IsExported;
        }

        /// <summary>
        /// Writes one XML file and returns true once it has been written. ExportMaster false
        /// exports vouchers for DateFrom to DateTo, series by series; true exports account groups
        /// and ledgers, with opening balances (ExpOpeningBalance) or limited to those used in the
        /// date range. AddLocation adds "(location)" suffixes to names, ExportForTally false adds a
        /// TRANALIAS element to each voucher, ExcludeBankAc drops vouchers with bank rows,
        /// AliasInCustAc adds aliases to names of Type 'C' parties, and IsSummary goes to the
        /// voucher query and turns off the sales-invoice receipt split.
        /// </summary>
        public bool blExportData(bool ExportMaster, bool ExpOpeningBalance, bool ExpClosingBalance, object DateFrom, object DateTo, bool AddLocation,bool ExportForTally, bool ExcludeBankAc, string strFilterLocation, DataSet dsLocation, DataSet dsSeriesFilter, string FileName,string RupeesSymbol,bool AliasInCustAc,bool IsSummary)
        {
            // Both helpers share this instance's connection and settings; objAccGroup is only used
            // by the masters branch.
            blLedgerAccount objLedgerAccount = new blLedgerAccount(ConnectionString, objSystemDef, objReturnTypes);
            blAccGroup objAccGroup = new blAccGroup(ConnectionString, objSystemDef, objReturnTypes);
            // Set only after a file has been written, so it stays false if any step before the
            // write throws.
            bool IsConverted = false;

            // Vouchers when ExportMaster is false; masters otherwise.
            if (!ExportMaster)
            {
                // Loaded once per export and used by every sales-invoice split in GetSeriesData.
                CreditCardAccount = blCrCardAccountsGet();
                long FKSeriesID = 0;
                // Stays null when no series table is given, which sends the export down the
                // single-call path below.
                DataRow[] drSeriesFilter=null;

                // DBNull becomes an empty string rather than null; these object fields are passed
                // as they are to the voucher and adjustment queries.
                if (DateFrom != System.DBNull.Value)
                {
                    FromDate = BrironexConvert.ToDateTime(DateFrom);
                }
                else
                {
                    FromDate = "";
                }
                if (DateTo != System.DBNull.Value)
                {
                    ToDate = BrironexConvert.ToDateTime(DateTo);
                }
                else
                {
                    ToDate = "";
                }

                // Party and license lookups are loaded once here and read by every builder through
                // the fields.
                dsAcccustVendor = objLedgerAccount.blIsAccCustVend();
                dsAccLicDetail = objLedgerAccount.blGetLicDetail();

                if (dsSeriesFilter != null && dsSeriesFilter.Tables.Count>0 &&  dsSeriesFilter.Tables[0].Rows.Count>0)
                {
                    // Only series rows with CheckIt true are exported; each needs a PKSeriesID
                    // column.
                    drSeriesFilter = dsSeriesFilter.Tables[0].Select("CheckIt=True");
                }

                //BOM
                InnerXmlVoucher = new StringBuilder();
                // Envelope head for a voucher import request; the series loop appends one
                // TALLYMESSAGE per voucher inside REQUESTDATA, and the matching closing tags
                // follow the loop.
                InnerXmlVoucher = InnerXmlVoucher.Append("<ENVELOPE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<HEADER>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<TALLYREQUEST>Import Data</TALLYREQUEST>");
                InnerXmlVoucher = InnerXmlVoucher.Append("</HEADER>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<BODY>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<IMPORTDATA>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<REQUESTDESC>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<REPORTNAME>Vouchers</REPORTNAME>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<STATICVARIABLES>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<SVCURRENTCOMPANY>ZenneNex</SVCURRENTCOMPANY>");
                InnerXmlVoucher = InnerXmlVoucher.Append("</STATICVARIABLES>");
                InnerXmlVoucher = InnerXmlVoucher.Append("</REQUESTDESC>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<REQUESTDATA>");
                // Each checked series is loaded and written separately, all into the same
                // InnerXmlVoucher.
                if (drSeriesFilter!=null && drSeriesFilter.Length>0)
                {
                    foreach(DataRow dr in drSeriesFilter)
                    {
                        FKSeriesID = BrironexConvert.ToInt64(dr["PKSeriesID"]);
                        GetSeriesData(FKSeriesID, strFilterLocation, ExportForTally, ExcludeBankAc, AddLocation, AliasInCustAc,IsSummary);
                    }
                }
                else
                {
                    // When no series table is given or nothing is checked, GetSeriesData runs once
                    // with FKSeriesID 0, which is passed on to the procedures as it is.
                    GetSeriesData(FKSeriesID, strFilterLocation, ExportForTally, ExcludeBankAc, AddLocation, AliasInCustAc,IsSummary);
                }
                // Closing tags in reverse order of the head above, so the file has a single
                // well-formed ENVELOPE.
                InnerXmlVoucher = InnerXmlVoucher.Append("</REQUESTDATA>");
                InnerXmlVoucher = InnerXmlVoucher.Append("</IMPORTDATA>");
                InnerXmlVoucher = InnerXmlVoucher.Append("</BODY>");
                InnerXmlVoucher = InnerXmlVoucher.Append("</ENVELOPE>");
                // The file is replaced if it exists; WriteAllText writes UTF-8 without a
                // byte-order mark.
                File.WriteAllText(FileName, InnerXmlVoucher.ToString());

                IsConverted = true;
            }
            else
            {
                // Inside this else ExportMaster is true, so the branch runs for every master
                // export; ExpClosingBalance only changes what is written.
                if (ExportMaster | ExpClosingBalance)
                {
                    // dsAccGrpID is filled only when opening balances are not exported; the
                    // located-group loop that reads it is guarded the same way.
                    DataSet dsAccount = new DataSet();
                    DataSet dsAccGroup = new DataSet();
                    DataSet dsAccGrpID = new DataSet();

                    dsAcccustVendor = objLedgerAccount.blIsAccCustVend();
                    dsAccGroup = objAccGroup.dsAccountGrpList;
                    objAccGroup.blGetData();

                    dsAccLicDetail = objLedgerAccount.blGetLicDetail();
                    // Pending bills feed the opening BILLALLOCATIONS written by SetAccount.
                    dsOpeningBills = objLedgerAccount.blGetPendingBillsForExp();

                    // With opening balances every ledger is exported with its balance; otherwise
                    // groups and ledgers are limited to those used by transactions between
                    // DateFrom and DateTo, which then need to be real dates.
                    if (ExpOpeningBalance)
                    {
                        dsAccount = blGetAllLedgerAccWithOpBal(strFilterLocation);
                    }
                    else
                    {
                        // dsAccGrpID supplies the per-location group rows used when AddLocation is
                        // set.
                        dsAccGrpID = objLedgerAccount.blGetFilterAccGrpByTran(BrironexConvert.ToDateTime(DateFrom), BrironexConvert.ToDateTime(DateTo), strFilterLocation, ExpClosingBalance);
                        dsAccount = objLedgerAccount.blGetFilterAccByTran(BrironexConvert.ToDateTime(DateFrom), BrironexConvert.ToDateTime(DateTo), strFilterLocation, ExpClosingBalance);
                    }

                    //BOM
                    InnerXmlMaster = new StringBuilder();
                    // Same envelope head as for vouchers, but the report is named All Masters;
                    // SetAccGroup and SetAccount append inside REQUESTDATA.
                    InnerXmlMaster = InnerXmlMaster.Append("<ENVELOPE>");
                    InnerXmlMaster = InnerXmlMaster.Append("<HEADER>");
                    InnerXmlMaster = InnerXmlMaster.Append("<TALLYREQUEST>Import Data</TALLYREQUEST>");
                    InnerXmlMaster = InnerXmlMaster.Append("</HEADER>");
                    InnerXmlMaster = InnerXmlMaster.Append("<BODY>");
                    InnerXmlMaster = InnerXmlMaster.Append("<IMPORTDATA>");
                    InnerXmlMaster = InnerXmlMaster.Append("<REQUESTDESC>");
                    InnerXmlMaster = InnerXmlMaster.Append("<REPORTNAME>All Masters</REPORTNAME>");
                    InnerXmlMaster = InnerXmlMaster.Append("<STATICVARIABLES>");
                    InnerXmlMaster = InnerXmlMaster.Append("<SVCURRENTCOMPANY>ZenneNex</SVCURRENTCOMPANY>");
                    InnerXmlMaster = InnerXmlMaster.Append("</STATICVARIABLES>");
                    InnerXmlMaster = InnerXmlMaster.Append("</REQUESTDESC>");
                    InnerXmlMaster = InnerXmlMaster.Append("<REQUESTDATA>");

                    //Adding Symbol For Rupees
                    StringBuilder StartingString = Starting(RupeesSymbol);
                    // The currency message from Starting goes first, so ledgers that name
                    // RupeesSymbol as CURRENCYNAME refer to a currency defined earlier in the
                    // file.
                    InnerXmlMaster = InnerXmlMaster.Append(StartingString);
                    InnerXmlMaster = InnerXmlMaster.Append(StartingString);

                    bool IsPartyAccount = false;
                    //Adding Account Group

                    if (!ExpClosingBalance)
                    {
                        // Unlocated groups are written whenever closing balances are not
                        // requested, including when located copies follow below.
                        foreach (DataRow dr in dsAccGroup.Tables["AccGrp_Mas"].Rows)
                        {
                            // Adding values
                            SetAccGroup(dr, "");
                        }
                    }

                    // Without locations each ledger row is written once under its plain name, with
                    // LocationID 0.
                    if (!AddLocation)
                    {
                        foreach (DataRow AccountRow in dsAccount.Tables[0].Rows)
                        {
                            // A ledger is a party when its id appears as FKPostingID in the party
                            // lookup; only the first match's Type is used.
                            DataRow[] drAcccustVendor = dsAcccustVendor.Tables[0].Select("FKPostingID=" + BrironexConvert.ToInt64(AccountRow["PKAccountId"]).ToString());
                            IsPartyAccount = drAcccustVendor.Length > 0 ? true : false;

                            char PartyType = ' ';
                            if (drAcccustVendor.Length > 0)
                            {
                                PartyType = BrironexConvert.ToChar(drAcccustVendor[0]["Type"]);
                            }
                            else
                                PartyType = ' ';

                            //Adding account values
                            SetAccount(AccountRow, "",0, IsPartyAccount,PartyType, ExpOpeningBalance,DateFrom,DateTo,RupeesSymbol,AliasInCustAc); // Adding values
                        }
                    }
                    else
                    {
                        // Account remembers the previous ledger name so that repeated COMMON rows
                        // can be skipped.
                        string Location = "";
                        long LocationID = 0;
                        string Account = "";
                        if (ExpOpeningBalance)
                        {
                            // With opening balances every group is repeated for each location that
                            // is checked, or for every location when strFilterLocation is empty;
                            // each copy is named "Group(Location)".
                            foreach (DataRow dr in dsLocation.Tables[0].Rows)
                            {
                                if ((strFilterLocation == "") || (BrironexConvert.ToBoolean(dr["CheckIt"]) == true))
                                {
                                    foreach (DataRow drAccountGroup in dsAccGroup.Tables[0].Rows)
                                    {
                                        Location = "(" + BrironexConvert.ToString(dr["StockLocation"])+ ")";
                                        SetAccGroup(drAccountGroup, Location); // Adding values
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Otherwise the located groups come from dsAccGrpID, one row per group
                            // and location used in the date range.
                            foreach (DataRow dr in dsAccGrpID.Tables[0].Rows)
                            {
                                Location = "(" + BrironexConvert.ToString(dr["StockLocation"]) + ")";
                                SetAccGroup(dr, Location); // Adding values
                            }
                        }
                        foreach (DataRow AccountRow in dsAccount.Tables[0].Rows)
                        {
                            // A ledger whose name contains COMMON in any case and equals the
                            // previous row's name is skipped, so a common ledger listed once per
                            // location is written once, from its first row. The rows must arrive
                            // grouped by name for this to hold.
                            if ((Account == BrironexConvert.ToString(AccountRow["Account"])) && BrironexConvert.ToString(AccountRow["Account"]).ToUpper().Contains("COMMON") == true)
                            {
                            }
                            else
                            {
                                // Recorded before the location is worked out, so the comparison
                                // above always uses the last written ledger's raw name.
                                Account = BrironexConvert.ToString(AccountRow["Account"]);

                                // Location, LocationID, PartyType and IsPartyAccount are reset for
                                // every row so nothing carries over from the previous ledger.
                                Location = "";
                                LocationID = 0;
                                char PartyType = ' ';
                                IsPartyAccount = false;

                                DataRow[] drAcccustVendor = dsAcccustVendor.Tables[0].Select("FKPostingID=" + BrironexConvert.ToInt64(AccountRow["PKAccountId"]).ToString());
                                if (drAcccustVendor.Length > 0)
                                {
                                    PartyType = BrironexConvert.ToChar(drAcccustVendor[0]["Type"]);
                                    IsPartyAccount = true;
                                }
                                
                                // Other ledgers, except parties of Type 'C', are written per
                                // location with the "(location)" suffix and that location's id,
                                // which SetAccount uses for bills and stock values.
                                if (BrironexConvert.ToString(AccountRow["Account"]).ToUpper().Contains("COMMON") == false && PartyType!='C')
                                {
                                    Location = "(" + BrironexConvert.ToString(AccountRow["StockLocation"]) + ")";
                                    LocationID = BrironexConvert.ToInt64(AccountRow["FKLocationID"]);
                                }
                                else if (ExpOpeningBalance)
                                {
                                    // COMMON ledgers and Type 'C' parties take the sum of
                                    // opBalCommonAcc over all rows with their account id: rows of
                                    // 300 and -500 sum to -200, so OpCrDr becomes "Dr" and OpBal
                                    // 200. A sum of exactly zero counts as "Cr".
                                    AccountRow["opBalCommonAcc"] = BrironexConvert.ToDecimal(dsAccount.Tables[0].Compute("Sum(opBalCommonAcc)", "PKAccountID="+ BrironexConvert.ToInt64(AccountRow["PKAccountId"]).ToString()));
                                    AccountRow["OpCrDr"] = BrironexConvert.ToDecimal(AccountRow["opBalCommonAcc"]) >= 0 ? "Cr" : "Dr";
                                    AccountRow["OpBal"] = Math.Abs(BrironexConvert.ToDecimal(AccountRow["opBalCommonAcc"]));
                                }

                                //Adding account values
                                SetAccount(AccountRow, Location, LocationID, IsPartyAccount,PartyType,ExpOpeningBalance,DateFrom,DateTo,RupeesSymbol, AliasInCustAc); // Adding values
                                
                            }
                        }
                    }
                    
                    // Closing tags for the master envelope, written after every group and ledger
                    // message.
                    InnerXmlMaster = InnerXmlMaster.Append("</REQUESTDATA>");
                    InnerXmlMaster = InnerXmlMaster.Append("</IMPORTDATA>");
                    InnerXmlMaster = InnerXmlMaster.Append("</BODY>");
                    InnerXmlMaster = InnerXmlMaster.Append("</ENVELOPE>");
                    File.WriteAllText(FileName, InnerXmlMaster.ToString());

                    // Resets the flag that SetAccount may have turned off for a COMMON stock
                    // ledger, ready for the next export on this instance.
                    IsClosingBalance = true;
                    IsConverted = true;
                }
            }
            return IsConverted;
        }

        /// <summary>
        /// Loads the vouchers of one series and appends their XML to InnerXmlVoucher. The
        /// adjustment tables are reloaded for the same range and series before any builder runs,
        /// because the builders read them through fields. Sales invoices settled at once are split:
        /// their cash, bank and card rows move into a receipt that is written after every other
        /// voucher of the series.
        /// </summary>
        private void GetSeriesData(long FKSeriesID, string strFilterLocation, bool ExportForTally, bool ExcludeBankAc, bool AddLocation, bool AliasInCustAc,bool IsSummary)
        {
            blJournalVoucher blJVMaster = new blJournalVoucher(ConnectionString, objSystemDef, objReturnTypes);
            // A new DataSet on every call, so rows from an earlier series are never written twice.
            dsExportTable = new DataSet();

            // The voucher query fills dsExportTable in place; IsSummary is passed through to it.
            blJVMaster.blVoucherMasGetById(dsExportTable, FromDate, ToDate, FKSeriesID, strFilterLocation, true,IsSummary);

            // Receipt and payment adjustments for the same range, series and location filter as
            // the vouchers.
            dtAdjInvInRcptGet = blAdjInvInRcptGet(FromDate, ToDate, FKSeriesID, strFilterLocation);
            dtAdjInvInPaymentGet = blAdjInvInPaymentGet(FromDate, ToDate, FKSeriesID, strFilterLocation);

            // Credit/debit-note adjustments and invoice adjustments, again for the same filters.
            dtAdjInInvoiceAndCrNoteGet = blAdjInInvoiceAndCrNoteGet(FromDate, ToDate, FKSeriesID, strFilterLocation);
            dtAdjCrNoteInInvoiceGet = blAdjCrNoteInPInvoiceGet(FromDate, ToDate, FKSeriesID, strFilterLocation);

            // Cancelled and zero-amount sales invoices are added only when ExportForTally is set
            // and the export is not a summary.
            if (ExportForTally && !IsSummary)
            {
                //Canceled and Zero Amount Sales Invoice
                DataSet dsInvZeroAmountDtl = blGetCanceledAndZeroAmtSalesInvDtl(FromDate, ToDate, FKSeriesID, strFilterLocation);
                // Merged by position: table 0 of the result into table 0 here and table 1 into
                // table 1, appending their headers and detail rows.
                dsExportTable.Tables[0].Merge(dsInvZeroAmountDtl.Tables[0]);
                dsExportTable.Tables[1].Merge(dsInvZeroAmountDtl.Tables[1]);
            }

            //Set Receipt
            DataSet dsSalesReceipt = dsExportTable.Clone();

            // dsSalesReceipt, cloned above, has the same schema but no rows; the sales split fills
            // it with receipt headers and detail rows.
            string SeriesType = "";
            DataRow[] drDtl = null;
            // Each voucher header is routed by TranAlias; aliases not listed below produce no
            // output.
            foreach (DataRow drTrn in dsExportTable.Tables["Voucher_Trn"].Rows)
            {
                // Looks for any detail row of this voucher whose group or master group is the bank
                // group; only the count of matches is used.
                if (ExcludeBankAc)
                {
                    drDtl = dsExportTable.Tables["Voucher_Dtl"].Select("FKSeriesID=" + BrironexConvert.ToInt64(drTrn["FKSeriesID"]).ToString() + " And FKVoucherID=" + BrironexConvert.ToInt64(drTrn["PKInvID"]).ToString() + " And (FKAccGrpID=" + BankGroup.ToString() + " Or FKMasterGroupID=" + this.BankGroup.ToString() + ")", "SrNo");
                }
                // With ExcludeBankAc the whole voucher is skipped if it has a bank row. When
                // ExcludeBankAc is false the condition is decided by its first test, so drDtl is
                // not read.
                if (ExcludeBankAc == false || (ExcludeBankAc == true && drDtl.Length == 0))
                {

                    SeriesType = BrironexConvert.ToString(drTrn["TranAlias"]);

                    // Payment aliases: when every detail row is in the cash group or the bank
                    // group, the voucher has no other ledger and is written as Contra instead of
                    // Payment.
                    if (SeriesType == "V_PY" || SeriesType == "PYMT" || SeriesType == "CHDH" || SeriesType == "PYMH")
                    {
                        drDtl = dsExportTable.Tables["Voucher_Dtl"].Select("FKSeriesID=" + BrironexConvert.ToInt64(drTrn["FKSeriesID"]).ToString() + " And FKVoucherID=" + BrironexConvert.ToInt64(drTrn["PKInvID"]).ToString() + "And (FKAccGrpID<>" + CashGroup.ToString() + " And FKAccGrpID<>" + BankGroup.ToString() + ")", "SrNo");
                        if (drDtl.Length == 0)
                        {
                            // Contra receives the payment alias, which selects the letter P in its
                            // id and number.
                            InnerXmlVoucher = GetContraXML(drTrn, SeriesType, !ExportForTally, AddLocation, AliasInCustAc);
                        }
                        else
                        {
                            // Payment vouchers with at least one row outside cash and bank go
                            // through the merging payment builder.
                            InnerXmlVoucher = GetPaymentXML(drTrn, SeriesType, !ExportForTally, AddLocation, AliasInCustAc);
                        }
                    }
                    else if (SeriesType == "PINV")
                    {
                        // Purchase invoices go straight to their builder; no split is made for
                        // them.
                        InnerXmlVoucher = GetPurchaseXML(drTrn, SeriesType, !ExportForTally, AddLocation, AliasInCustAc);
                    }
                    else if (SeriesType == "V_RC" || SeriesType == "RCPT" || SeriesType == "RCPH")
                    {
                        // Receipt aliases use the same test: only cash and bank rows means Contra,
                        // otherwise Receipt.
                        drDtl = dsExportTable.Tables["Voucher_Dtl"].Select("FKSeriesID=" + BrironexConvert.ToInt64(drTrn["FKSeriesID"]).ToString() + " And FKVoucherID=" + BrironexConvert.ToInt64(drTrn["PKInvID"]).ToString() + "And (FKAccGrpID<>" + CashGroup.ToString() + " And FKAccGrpID<>" + BankGroup.ToString() + ")", "SrNo");
                        if (drDtl.Length == 0)
                        {
                            InnerXmlVoucher = GetContraXML(drTrn, SeriesType, !ExportForTally, AddLocation, AliasInCustAc);
                        }
                        else
                        {
                            // Stored receipts are read from dsExportTable; split-off receipts use
                            // dsSalesReceipt further down.
                            InnerXmlVoucher = GetReceiptXML(drTrn, SeriesType, dsExportTable, !ExportForTally, AddLocation, AliasInCustAc);
                        }
                    }
                    else if (SeriesType == "SINV")
                    {
                        // Remove Location related single entry in Cr. from dsExportTable Start

                        if (ExportForTally && BrironexConvert.ToString(drTrn["TrnStatus"]) == "A")
                        {
                            // For an active sales invoice, selects cash-group rows, bank-group
                            // rows, the party posting row (FKPostingID above zero and equal to
                            // FKAccountID) and, when defined, rows in the card accounts. The
                            // closing parentheses are added below depending on whether card
                            // accounts exist.
                            string strSQL = "FKSeriesID=" + BrironexConvert.ToInt64(drTrn["FKSeriesID"]).ToString() + " And FKVoucherID=" + BrironexConvert.ToInt64(drTrn["PKInvID"]).ToString() + " And (FKAccGrpID=" + CashGroup.ToString() + " Or FKAccGrpID= " + this.BankGroup.ToString() + " Or ((FKPostingID > 0 And FKAccountID=FKPostingID)";
                            // The party posting row alone, used to tell whether the invoice
                            // already carries the party's row.
                            string strPartyPostSQL = "FKSeriesID=" + BrironexConvert.ToInt64(drTrn["FKSeriesID"]).ToString() + " And FKVoucherID=" + BrironexConvert.ToInt64(drTrn["PKInvID"]).ToString() + " And FKAccountID=FKPostingID";
                            decimal Amt = 0.0M;

                            // With card accounts, the card test joins the inner group and the
                            // string gets three closing parentheses; without them it gets two.
                            if (CreditCardAccount != string.Empty)
                                strSQL = strSQL + "Or FKAccountID In (" + CreditCardAccount + ")))";
                            else
                                strSQL += "))";

                            // Sorted by SrNo so that drDtl[0] is the first matching row in entry
                            // order.
                            drDtl = dsExportTable.Tables["Voucher_Dtl"].Select(strSQL, "SrNo Asc");

                            // PartyAmt is the sum over every selected row; it becomes the amount
                            // of the party row and of the synthetic rows below.
                            decimal PartyAmt = BrironexConvert.ToDecimal(dsExportTable.Tables["Voucher_Dtl"].Compute("Sum(VoucherAmt)", strSQL));
                            DataRow[] drPartyPostDtl = dsExportTable.Tables["Voucher_Dtl"].Select(strPartyPostSQL);

                            // The split happens only when at least two rows match and the export
                            // is not a summary; a single matching row stays in the sales voucher.
                            if (drDtl.Length > 1 && !IsSummary)
                            {
                                // Without a party row, a Dr row for the first matched row's
                                // posting account is put at the top of the sales rows, and the
                                // matching Cr row at the top of the receipt rows, both for
                                // PartyAmt. Example: cash 600 and bank 400 give PartyAmt 1000; the
                                // sales voucher gains Dr 1000, the receipt gets Cr -1000, and the
                                // cash and bank rows moved below balance it.
                                if (drPartyPostDtl.Length == 0)
                                {
                                    // SrNo -1 also sorts the synthetic row first when builders
                                    // order by SrNo.
                                    DataRow drNew = dsExportTable.Tables["Voucher_Dtl"].NewRow();
                                    drNew["SRNO"] = -1;
                                    drNew["FKvoucherID"] = BrironexConvert.ToInt64(drTrn["PKInvID"]);
                                    drNew["FKSeriesID"] = BrironexConvert.ToInt64(drTrn["FKSeriesID"]);
                                    drNew["FKAccountID"] = BrironexConvert.ToInt64(drDtl[0]["FKPostingID"]);
                                    drNew["Account"] = BrironexConvert.ToString(drDtl[0]["PostAccount"]);
                                    drNew["Alias"] = BrironexConvert.ToString(drDtl[0]["PostAlias"]);
                                    drNew["VoucherAmt"] = PartyAmt;
                                    drNew["VoucherAmtCrDr"] = "Dr";
                                    drNew["CurrentBalance"] = 0;
                                    drNew["CreditDebit"] = "Dr";
                                    drNew["Debit"] = PartyAmt;
                                    drNew["Credit"] = 0;

                                    // InsertAt 0 places the new row first in the table itself.
                                    dsExportTable.Tables["Voucher_Dtl"].Rows.InsertAt(drNew, 0);

                                    // The receipt's Cr row also carries the invoice header's
                                    // location, which the other synthetic row does not set.
                                    DataRow drCrNew = dsSalesReceipt.Tables[1].NewRow();

                                    drCrNew["SRNO"] = -1;
                                    drCrNew["FKvoucherID"] = BrironexConvert.ToInt64(drTrn["PKInvID"]);
                                    drCrNew["FKSeriesID"] = BrironexConvert.ToInt64(drTrn["FKSeriesID"]);
                                    drCrNew["FKAccountID"] = BrironexConvert.ToInt64(drDtl[0]["FKPostingID"]);
                                    drCrNew["Account"] = BrironexConvert.ToString(drDtl[0]["PostAccount"]);
                                    drCrNew["Alias"] = BrironexConvert.ToString(drDtl[0]["PostAlias"]);
                                    drCrNew["VoucherAmt"] = -1 * PartyAmt;
                                    drCrNew["VoucherAmtCrDr"] = "Cr";
                                    drCrNew["CurrentBalance"] = 0;
                                    drCrNew["CreditDebit"] = "Cr";
                                    drCrNew["Debit"] = 0;
                                    drCrNew["Credit"] = -1 * PartyAmt;
                                    drCrNew["FKLocationID"] = BrironexConvert.ToInt64(drTrn["FKLocationID"]);

                                    // Placed at the top of the receipt detail rows, ahead of the
                                    // moved rows added below.
                                    dsSalesReceipt.Tables[1].Rows.InsertAt(drCrNew, 0);
                                }

                                // Amt is the first matched row in SrNo order; when the invoice has
                                // its own party row, the receipt adjustment and the party's
                                // receipt row use PartyAmt - Amt.
                                Amt = BrironexConvert.ToDecimal(drDtl[0]["VoucherAmt"]);

                                // The receipt header copies the invoice header, keeping the
                                // PKInvID and FKSeriesID that tie it to the moved rows. Series
                                // gets the prefix "SINV", which changes the receipt's entry number
                                // and REMOTEID, and TranAlias "RCPT" selects the default receipt
                                // id prefix.
                                DataRow drRcpt = dsSalesReceipt.Tables[0].NewRow();
                                drRcpt.ItemArray = drTrn.ItemArray;
                                drRcpt["Series"] = "SINV" + BrironexConvert.ToString(drRcpt["Series"]);
                                drRcpt["TranAlias"] = "RCPT";

                                dsSalesReceipt.Tables[0].Rows.Add(drRcpt);

                                //Adding Adj. In Receipt
                                DataRow drAdjRcpt = dtAdjInvInRcptGet.NewRow();
                                // The adjustment lets GetReceiptXML write an Agst Ref against the
                                // invoice's own number, Series + EntryNo, for the party entry of
                                // the receipt.
                                drAdjRcpt["PKVoucherID"] = BrironexConvert.ToInt64(drTrn["PKInvID"]);
                                drAdjRcpt["FKSeriesID"] = BrironexConvert.ToInt64(drTrn["FKSeriesID"]);
                                drAdjRcpt["EntryNo"] = BrironexConvert.ToString(drTrn["Series"]) + BrironexConvert.ToString(drTrn["EntryNo"]);
                                drAdjRcpt["FKLocationID"] = BrironexConvert.ToInt64(drTrn["FKLocationID"]);
                                // RcptAmt is negative: -PartyAmt without a party row, -1000 in the
                                // example above, otherwise -(PartyAmt - Amt).
                                if (drPartyPostDtl.Length == 0)
                                    drAdjRcpt["RcptAmt"] = -1 * PartyAmt;
                                else
                                    drAdjRcpt["RcptAmt"] = -1 * (PartyAmt - Amt);
                                // Added to the shared receipt adjustment table, so GetReceiptXML
                                // finds it by the same FKSeriesID and PKVoucherID as the copied
                                // header.
                                dtAdjInvInRcptGet.Rows.Add(drAdjRcpt);
                                //End

                                foreach (DataRow dr in drDtl)
                                {
                                    // Every matched row takes the header's location, so the
                                    // location filters in GetReceiptXML match its adjustment row.
                                    dr["FKLocationID"] = BrironexConvert.ToInt64(drTrn["FKLocationID"]);
                                    // Cash, bank and card rows move to the receipt: a copy is
                                    // added there and the original removed from the sales rows.
                                    // Removing is possible inside the loop because it walks the
                                    // drDtl array, not the table.
                                    if (BrironexConvert.ToInt64(dr["FKPostingID"]) != BrironexConvert.ToInt64(dr["FKAccountID"]))
                                    {
                                        // Rows.Add with ItemArray copies the values, so the copy
                                        // survives the removal of the original on the next
                                        // statement.
                                        dsSalesReceipt.Tables[1].Rows.Add(dr.ItemArray);
                                        dsExportTable.Tables["Voucher_Dtl"].Rows.Remove(dr);
                                    }
                                    else
                                    {
                                        // The party row stays in the sales voucher but its amount
                                        // becomes PartyAmt; its receipt copy becomes a Cr row of
                                        // -(PartyAmt - Amt).
                                        dr["VoucherAmt"] = PartyAmt;

                                        dsSalesReceipt.Tables[1].Rows.Add(dr.ItemArray);

                                        // The copy is the last row added, found through the
                                        // table's row count.
                                        int cnt = dsSalesReceipt.Tables[1].Rows.Count - 1;

                                        dsSalesReceipt.Tables[1].Rows[cnt]["VoucherAmtCrDr"] = "Cr";

                                        dsSalesReceipt.Tables[1].Rows[cnt]["VoucherAmt"] = -1 * (PartyAmt - Amt);
                                    }
                                }
                            }
                        }
                        // Called for every SINV, split or not, and after the split so it reads the
                        // edited rows.
                        InnerXmlVoucher = GetSalesXML(drTrn, SeriesType, !ExportForTally, AddLocation, AliasInCustAc);
                    }
                    else if (SeriesType == "V_CT")
                    {
                        // V_CT vouchers are always Contra, with no test of their rows.
                        InnerXmlVoucher = GetContraXML(drTrn, SeriesType, !ExportForTally, AddLocation, AliasInCustAc);
                    }
                    else if (SeriesType == "V_JR" || SeriesType == "LTRN")
                    {
                        // LTRN vouchers are written with the journal builder too.
                        InnerXmlVoucher = GetJournalXML(drTrn, SeriesType, !ExportForTally, AddLocation, AliasInCustAc);
                    }
                    else if (SeriesType == "SCRN" || SeriesType == "PCRN")
                    {
                        // Credit notes for both sides; the builder tells sales from purchases by
                        // the first letter of the alias.
                        InnerXmlVoucher = GetCreditNoteXML(drTrn, SeriesType, !ExportForTally, AddLocation, AliasInCustAc);
                    }
                    // Debit notes are tested after the else-if chain, but SeriesType can match
                    // only one alias, so each voucher still reaches a single builder.
                    if (SeriesType == "SDRN" || SeriesType == "PDRN")
                    {
                        InnerXmlVoucher = GetDebitNoteXML(drTrn, SeriesType, !ExportForTally, AddLocation, AliasInCustAc);
                    }

                }
            }

            // Split-off receipts are written after all vouchers of the series, each read from
            // dsSalesReceipt instead of dsExportTable.
            foreach (DataRow dr in dsSalesReceipt.Tables[0].Rows)
            {
                InnerXmlVoucher = GetReceiptXML(dr, "RCPT", dsSalesReceipt, !ExportForTally, AddLocation, AliasInCustAc);
            }
        }
        
        /// <summary>
        /// Builds a currency message whose name and original symbol are RupeesSymbol, returned as a
        /// new builder that the caller appends; SetAccount writes the same symbol as each ledger's
        /// CURRENCYNAME.
        /// </summary>
        private StringBuilder Starting(string RupeesSymbol)
        {
            StringBuilder InnerXml = new StringBuilder();
            InnerXml = InnerXml.Append("<TALLYMESSAGE xmlns:UDF='TallyUDF'>");
            // The symbol is inserted without escaping, so it must not contain an apostrophe or
            // other XML markup characters.
            InnerXml = InnerXml.Append("<CURRENCY NAME='" + RupeesSymbol + "' RESERVEDNAME=''>");
            InnerXml = InnerXml.Append("<MAILINGNAME>Indian Rupees</MAILINGNAME>");
            InnerXml = InnerXml.Append("<EXPANDEDSYMBOL>Indian Rupees</EXPANDEDSYMBOL>");
            InnerXml = InnerXml.Append("<DECIMALSYMBOL>paise</DECIMALSYMBOL>");
            InnerXml = InnerXml.Append("<ORIGINALSYMBOL>" + RupeesSymbol + "</ORIGINALSYMBOL>");
            InnerXml = InnerXml.Append("<ISSUFFIX>No</ISSUFFIX>");
            InnerXml = InnerXml.Append("<HASSPACE>Yes</HASSPACE>");
            InnerXml = InnerXml.Append("<INMILLIONS>No</INMILLIONS>");
            // Amounts in the exported vouchers are written with their default decimal formatting,
            // independent of this setting.
            InnerXml = InnerXml.Append("<DECIMALPLACES>2</DECIMALPLACES>");
            InnerXml = InnerXml.Append("<DECIMALPLACESFORPRINTING>2</DECIMALPLACESFORPRINTING>");           
            InnerXml = InnerXml.Append("</CURRENCY>");
            InnerXml = InnerXml.Append("</TALLYMESSAGE>");
            return InnerXml;
        }

        /// <summary>
        /// Appends one Purchase voucher for a PINV header that has detail rows and returns the
        /// shared builder. Rows are written in SrNo order with their signed amounts; party rows
        /// also get bill allocations from PCrNoteAdjBillDetail, and rows with a tax classification
        /// carry a VAT assessable value and dealer nature. A header without detail rows writes
        /// nothing.
        /// </summary>
        private StringBuilder GetPurchaseXML(DataRow drTrn, string TranAlias, bool ExporForOthers,bool AddLocation,bool AliasInCustAc)
        {
            long FKSeriesID = BrironexConvert.ToInt64(drTrn["FKSeriesID"]);
            long PKInvID = BrironexConvert.ToInt64(drTrn["PKInvID"]);

            // Used both as VCHTYPE and as VOUCHERTYPENAME.
            string InvType = "Purchase";
            // Every text field is escaped by hand. An apostrophe becomes " &apos; " with spaces
            // around it, and names on both master and voucher exports depend on this exact form.
            string Narration = BrironexConvert.ToString(drTrn["VoucherNarration"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;");
            // EntryNo joins Series and EntryNo; it is the voucher number and, padded, part of the
            // id.
            String EntryNo = BrironexConvert.ToString(drTrn["Series"]) + BrironexConvert.ToString(drTrn["EntryNo"]);
            bool IsPartyAccount = false;
           
            // RefNo (GRNo) is the REFERENCE and also the bracketed part of the purchase bill
            // names.
            string RefNo = BrironexConvert.ToString(drTrn["GRNo"]);
             
            // Detail rows for this header in SrNo order, read from dsExportTable as GetSeriesData
            // left it.
            DataRow[] drDtl = dsExportTable.Tables["Voucher_Dtl"].Select("FKSeriesID=" + FKSeriesID.ToString() + " And FKVoucherID=" + PKInvID.ToString(), "SrNO");
            if (drDtl.Length != 0)
            {
                InnerXmlVoucher = InnerXmlVoucher.Append("<TALLYMESSAGE xmlns:UDF='TallyUDF'>");
                // REMOTEID and GUID repeat one value: a fixed prefix, EntryNo padded on the left
                // with zeros to eight characters, and FinancialYear. EntryNo "PI42" becomes
                // "0000PI42"; longer numbers are not cut. Exporting the same voucher again gives
                // the same id.
                InnerXmlVoucher = InnerXmlVoucher.Append("<VOUCHER REMOTEID='1337a224-acd6-45a6-8496-6f8e6dd474ab-" + BrironexConvert.ToString(EntryNo).PadLeft(8, '0') + FinancialYear + "' VCHTYPE='" + InvType + "' ACTION='Create'>");
                // Dates are written as yyyyMMdd with zero-padded month and day.
                InnerXmlVoucher = InnerXmlVoucher.Append("<DATE>" + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Year.ToString() + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Month.ToString().PadLeft(2, '0') + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Day.ToString().PadLeft(2, '0') + "</DATE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<GUID>1337a224-acd6-45a6-8496-6f8e6dd474ab-" + BrironexConvert.ToString(EntryNo).PadLeft(8, '0') + FinancialYear + "</GUID>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<Narration>" + Narration + "</Narration>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<VOUCHERTYPENAME>" + InvType + "</VOUCHERTYPENAME>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<VOUCHERNUMBER>" + EntryNo + "</VOUCHERNUMBER>");
                // The reference is escaped by hand like every other text field.
                InnerXmlVoucher = InnerXmlVoucher.Append("<REFERENCE>" + RefNo.Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + "</REFERENCE>");
                // PARTYLEDGERNAME is always Cash here; the party ledgers appear only in the
                // entries below.
                InnerXmlVoucher = InnerXmlVoucher.Append("<PARTYLEDGERNAME>Cash</PARTYLEDGERNAME>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<CSTFORMISSUETYPE/>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<CSTFORMRECVTYPE/>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<FBTPAYMENTTYPE>Default</FBTPAYMENTTYPE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<VCHGSTCLASS/>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<DIFFACTUALQTY>No</DIFFACTUALQTY>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<AUDITED>No</AUDITED>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<FORJOBCOSTING>No</FORJOBCOSTING>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISOPTIONAL>No</ISOPTIONAL>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<EFFECTIVEDATE>" + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Year.ToString() + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Month.ToString().PadLeft(2, '0') + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Day.ToString().PadLeft(2, '0') + "</EFFECTIVEDATE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORINTEREST>No</USEFORINTEREST>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORGAINLOSS>No</USEFORGAINLOSS>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORGODOWNTRANSFER>No</USEFORGODOWNTRANSFER>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORCOMPOUND>No</USEFORCOMPOUND>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ALTERID>2</ALTERID>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<EXCISEOPENING>No</EXCISEOPENING>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORFINALPRODUCTION>No</USEFORFINALPRODUCTION>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISCANCELLED>No</ISCANCELLED>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<HASCASHFLOW>Yes</HASCASHFLOW>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISPOSTDATED>No</ISPOSTDATED>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USETRACKINGNUMBER>No</USETRACKINGNUMBER>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISINVOICE>No</ISINVOICE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<MFGJOURNAL>No</MFGJOURNAL>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<HASDISCOUNTS>No</HASDISCOUNTS>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ASPAYSLIP>No</ASPAYSLIP>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISCOSTCENTRE>No</ISCOSTCENTRE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISDELETED>No</ISDELETED>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ASORIGINAL>No</ASORIGINAL>");
                // ExporForOthers is the inverse of ExportForTally, so this element appears only
                // when ExportForTally was false.
                if (ExporForOthers) InnerXmlVoucher = InnerXmlVoucher.Append("<TRANALIAS>" + TranAlias + "</TRANALIAS>");
                
                foreach (DataRow dr in drDtl)
                {
                    char PartyType = ' ';
                    // A row is a party when its FKAccountID appears as FKPostingID in the party
                    // lookup.
                    DataRow[] drAcccustVendor=dsAcccustVendor.Tables[0].Select("FKPostingID=" + BrironexConvert.ToInt64(dr["FKAccountID"]).ToString());
                    string TaxClassification = BrironexConvert.ToString(dr["TaxClassification"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;");

                    // The assessable value is negated for purchases; see SetVAT.
                    string AssessablevAlue = SetVAT(BrironexConvert.ToDecimal(dr["TaxableAmt"]), TranAlias);
                    
                    if (drAcccustVendor.Length > 0)
                    {
                        PartyType = BrironexConvert.ToChar(drAcccustVendor[0]["Type"]);
                        IsPartyAccount = true;
                    }
                    // Must run before the LEDGERNAME below, which reads the Alias field this call
                    // sets.
                    string Location = GetLocation(dr, PartyType, AddLocation, AliasInCustAc);

                    InnerXmlVoucher = InnerXmlVoucher.Append("<ALLLEDGERENTRIES.LIST>");
                    if (TaxClassification != "")
                    {
                        InnerXmlVoucher = InnerXmlVoucher.Append("<TAXCLASSIFICATIONNAME>" + TaxClassification + "</TAXCLASSIFICATIONNAME>"); // Required for Vat
                    }
                    // The ledger name is escaped, stripped of the Common markers and given the
                    // suffixes from GetLocation and Alias.
                    InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERNAME>" + BrironexConvert.ToString(dr["Account"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;").Replace("(Common)", "").Replace("(common)", "").Replace("common", "").Replace("Common", "") + Location + Alias + "</LEDGERNAME>");
                    InnerXmlVoucher = InnerXmlVoucher.Append("<GSTCLASS/>");
                    // Negative amounts get ISDEEMEDPOSITIVE Yes; zero and positive amounts get No,
                    // and ISPARTYLEDGER uses the same test the other way round.
                    InnerXmlVoucher = InnerXmlVoucher.Append("<ISDEEMEDPOSITIVE>" + (BrironexConvert.ToDecimal(dr["VoucherAmt"]) < 0 ? "Yes" : "No") + "</ISDEEMEDPOSITIVE>"); // For Cr it is Yes
                    InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERFROMITEM>No</LEDGERFROMITEM>");
                    InnerXmlVoucher = InnerXmlVoucher.Append("<REMOVEZEROENTRIES>No</REMOVEZEROENTRIES>");
                    InnerXmlVoucher = InnerXmlVoucher.Append("<ISPARTYLEDGER>" + (BrironexConvert.ToDecimal(dr["VoucherAmt"]) < 0 ? "No" : "Yes") + "</ISPARTYLEDGER>"); // For Cr it is blank or No
                    // The amount is written in its default text form with its stored sign.
                    InnerXmlVoucher = InnerXmlVoucher.Append("<AMOUNT>" + BrironexConvert.ToString(dr["VoucherAmt"]) + "</AMOUNT>");

                    if (IsPartyAccount)
                    {
                        //Adding against ref in Payment if any Sales entry doesn't have corresponding Payment amount
                        PCrNoteAdjBillDetail(FKSeriesID, PKInvID, dr, EntryNo, TranAlias, RefNo);
                    }

                    // Only rows with a tax classification get VAT elements; the dealer nature
                    // comes from the account's 'License 4' row.
                    if (TaxClassification != "")
                    {
                        InnerXmlVoucher = InnerXmlVoucher.Append("<UDF:VATDEALERNATURE.LIST DESC='`VATDealerNature`' ISLIST='YES' TYPE='String'>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<UDF:VATDEALERNATURE DESC='`VATDealerNature`'>" + SetDealerType(BrironexConvert.ToInt64(dr["FKAccountID"])) + "</UDF:VATDEALERNATURE>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("</UDF:VATDEALERNATURE.LIST>");
                        // The value is written after a leading space inside the element.
                        InnerXmlVoucher = InnerXmlVoucher.Append("<VATASSESSABLEVALUE> " + AssessablevAlue + "</VATASSESSABLEVALUE>");
                    }
                    InnerXmlVoucher = InnerXmlVoucher.Append("</ALLLEDGERENTRIES.LIST>");

                }
                // The reference date block is written from GRDate for every purchase, so the
                // header needs a GRDate that BrironexConvert can read.
                InnerXmlVoucher = InnerXmlVoucher.Append("<UDF:REFERENCEDATE.LIST DESC=\"`ReferenceDate`\" ISLIST=\"YES\" TYPE=\"Date\">");
                InnerXmlVoucher = InnerXmlVoucher.Append("<UDF:REFERENCEDATE DESC=\"`ReferenceDate`\">" + BrironexConvert.ToDateTime(drTrn["GRDate"]).Year.ToString() + BrironexConvert.ToDateTime(drTrn["GRDate"]).Month.ToString().PadLeft(2, '0') + BrironexConvert.ToDateTime(drTrn["GRDate"]).Day.ToString().PadLeft(2, '0') + "</UDF:REFERENCEDATE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("</UDF:REFERENCEDATE.LIST>");
                InnerXmlVoucher = InnerXmlVoucher.Append("</VOUCHER>");
                InnerXmlVoucher = InnerXmlVoucher.Append("</TALLYMESSAGE>");
            }
            return InnerXmlVoucher;
        }

        /// <summary>
        /// Appends one Sales voucher for a SINV header; unlike purchases, the header is written
        /// even when there are no detail rows. Rows are written only for TrnStatus "A"; status "Z"
        /// writes a single entry with the first row's ledger and no amount, and any other status,
        /// such as "C", writes only the header, with ISCANCELLED Yes for "C".
        /// </summary>
        private StringBuilder GetSalesXML(DataRow drTrn, string TranAlias, bool ExporForOthers, bool AddLocation, bool AliasInCustAc)
        {
            long FKSeriesID = BrironexConvert.ToInt64(drTrn["FKSeriesID"]);
            long PKInvID = BrironexConvert.ToInt64(drTrn["PKInvID"]);
            // Used both as VCHTYPE and as VOUCHERTYPENAME.
            string InvType = "Sales";
            string Narration = BrironexConvert.ToString(drTrn["VoucherNarration"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;");

            String EntryNo = BrironexConvert.ToString(drTrn["Series"]) + BrironexConvert.ToString(drTrn["EntryNo"]);
            bool IsPartyAccount = false;
            InnerXmlVoucher = InnerXmlVoucher.Append("<TALLYMESSAGE xmlns:UDF='TallyUDF'>");
            // The id prefix differs from the purchase prefix, so a sales and a purchase voucher
            // with the same entry number get different ids.
            InnerXmlVoucher = InnerXmlVoucher.Append("<VOUCHER REMOTEID='1337e224-acd6-45a6-8496-6f8e6dd474ab-" + BrironexConvert.ToString(EntryNo).PadLeft(8, '0') + FinancialYear + "' VCHTYPE='" + InvType + "' ACTION='Create'>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<DATE>" + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Year.ToString() + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Month.ToString().PadLeft(2, '0') + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Day.ToString().PadLeft(2, '0') + "</DATE>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<GUID>1337e224-acd6-45a6-8496-6f8e6dd474ab-" + BrironexConvert.ToString(EntryNo).PadLeft(8, '0') + FinancialYear + "</GUID>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<Narration>" + Narration + "</Narration>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<VOUCHERTYPENAME>" + InvType + "</VOUCHERTYPENAME>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<VOUCHERNUMBER>" + EntryNo + "</VOUCHERNUMBER>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<REFERENCE>" + BrironexConvert.ToString(drTrn["GrNo"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + "</REFERENCE>");
            // The party, buyer and base party names are all fixed to Cash at header level.
            InnerXmlVoucher = InnerXmlVoucher.Append("<PARTYLEDGERNAME>Cash</PARTYLEDGERNAME>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<PARTYNAME>Cash</PARTYNAME>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<BASICBASEPARTYNAME>Cash</BASICBASEPARTYNAME>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<CSTFORMISSUETYPE/>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<CSTFORMRECVTYPE/>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<FBTPAYMENTTYPE>Default</FBTPAYMENTTYPE>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<BASICBUYERNAME>Cash</BASICBUYERNAME>");
            // Day, hour and minute are not padded and "at" has no spaces around it: day 5 at 9:07
            // gives "5-<month>-<year>at9:7", with the month text from MonthName.
            InnerXmlVoucher = InnerXmlVoucher.Append("<BASICDATETIMEOFINVOICE>" + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Day.ToString() + "-" + SystemClass.General.MonthName(BrironexConvert.ToDateTime(drTrn["EntryDate"]).Month, true) + "-" + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Year.ToString() + "at" + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Hour.ToString() + ":" + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Minute.ToString() + "</BASICDATETIMEOFINVOICE>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<BASICDATETIMEOFREMOVAL>" + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Day.ToString() + "-" + SystemClass.General.MonthName(BrironexConvert.ToDateTime(drTrn["EntryDate"]).Month, true) + "-" + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Year.ToString() + "at" + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Hour.ToString() + ":" + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Minute.ToString() + "</BASICDATETIMEOFREMOVAL>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<VCHGSTCLASS/>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<DIFFACTUALQTY>No</DIFFACTUALQTY>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<AUDITED>No</AUDITED>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<FORJOBCOSTING>No</FORJOBCOSTING>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<ISOPTIONAL>No</ISOPTIONAL>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<EFFECTIVEDATE>" + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Year.ToString() + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Month.ToString().PadLeft(2, '0') + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Day.ToString().PadLeft(2, '0') + "</EFFECTIVEDATE>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORINTEREST>No</USEFORINTEREST>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORGAINLOSS>No</USEFORGAINLOSS>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORGODOWNTRANSFER>No</USEFORGODOWNTRANSFER>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORCOMPOUND>No</USEFORCOMPOUND>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<ALTERID>5</ALTERID>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<EXCISEOPENING>No</EXCISEOPENING>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORFINALPRODUCTION>No</USEFORFINALPRODUCTION>");
            // Only "C" marks the voucher cancelled; every other status, including "Z", writes No.
            if (BrironexConvert.ToString(drTrn["TrnStatus"]) == "C")
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISCANCELLED>Yes</ISCANCELLED>");
            else
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISCANCELLED>No</ISCANCELLED>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<HASCASHFLOW>Yes</HASCASHFLOW>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<ISPOSTDATED>No</ISPOSTDATED>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<USETRACKINGNUMBER>No</USETRACKINGNUMBER>");
            if (BrironexConvert.ToString(drTrn["TrnStatus"]) == "Z")
            {
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISINVOICE>YES</ISINVOICE>"); //For Zero Invoice Amt, to avoid error in import
              
            }
            else
            {
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISINVOICE>No</ISINVOICE>");
               
            }
            InnerXmlVoucher = InnerXmlVoucher.Append("<MFGJOURNAL>No</MFGJOURNAL>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<HASDISCOUNTS>No</HASDISCOUNTS>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<ASPAYSLIP>No</ASPAYSLIP>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<ISCOSTCENTRE>No</ISCOSTCENTRE>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<ISDELETED>No</ISDELETED>");
            InnerXmlVoucher = InnerXmlVoucher.Append("<ASORIGINAL>No</ASORIGINAL>");
            if (ExporForOthers) InnerXmlVoucher = InnerXmlVoucher.Append("<TRANALIAS>" + TranAlias + "</TRANALIAS>");

            // Rows are read after GetSeriesData's split, so a split invoice shows its party row
            // with PartyAmt and no cash, bank or card rows.
            DataRow[] drDtl = dsExportTable.Tables["Voucher_Dtl"].Select("FKSeriesID=" + FKSeriesID.ToString() + " And FKVoucherID=" + PKInvID.ToString(), "SrNO");

            // Amounts and allocations are written only for active vouchers.
            if (BrironexConvert.ToString(drTrn["TrnStatus"]) == "A")
            {
                foreach (DataRow dr in drDtl)
                {
                    char PartyType = ' ';
                    
                    // Party test and type come from the first match in the party lookup.
                    DataRow[] drAcccustVendor = dsAcccustVendor.Tables[0].Select("FKPostingID=" + BrironexConvert.ToInt64(dr["FKAccountID"]).ToString());
                    if (drAcccustVendor.Length > 0)
                    {
                        PartyType = BrironexConvert.ToChar(drAcccustVendor[0]["Type"]);
                        IsPartyAccount = true;
                    }

                    // Must run before LEDGERNAME is built, because it sets the Alias field read
                    // there.
                    string Location = GetLocation(dr, PartyType, AddLocation, AliasInCustAc);

                    string TaxClassification = BrironexConvert.ToString(dr["TaxClassification"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;");
                    // For SINV the assessable value keeps its sign; see SetVAT.
                    string AssessablevAlue = SetVAT(BrironexConvert.ToDecimal(dr["TaxableAmt"]), TranAlias);

                    InnerXmlVoucher = InnerXmlVoucher.Append("<ALLLEDGERENTRIES.LIST>");
                    if (TaxClassification != "")
                    {
                        InnerXmlVoucher = InnerXmlVoucher.Append("<TAXCLASSIFICATIONNAME>" + TaxClassification + "</TAXCLASSIFICATIONNAME>"); // Required for Vat
                    }
                    InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERNAME>" + BrironexConvert.ToString(dr["Account"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;").Replace("(Common)", "").Replace("(common)", "").Replace("common", "").Replace("Common", "") + Location + Alias + "</LEDGERNAME>");
                    InnerXmlVoucher = InnerXmlVoucher.Append("<GSTCLASS/>");
                    // The sign test runs the other way from purchases: positive amounts get No,
                    // zero and negative get Yes, and ISPARTYLEDGER follows the same test.
                    InnerXmlVoucher = InnerXmlVoucher.Append("<ISDEEMEDPOSITIVE>" + (BrironexConvert.ToDecimal(dr["VoucherAmt"]) > 0 ? "No" : "Yes") + "</ISDEEMEDPOSITIVE>"); // For Cr it is Yes
                    InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERFROMITEM>No</LEDGERFROMITEM>");
                    InnerXmlVoucher = InnerXmlVoucher.Append("<REMOVEZEROENTRIES>No</REMOVEZEROENTRIES>");
                    InnerXmlVoucher = InnerXmlVoucher.Append("<ISPARTYLEDGER>" + (BrironexConvert.ToDecimal(dr["VoucherAmt"]) > 0 ? "No" : "Yes") + "</ISPARTYLEDGER>"); // For Cr it is blank or No
                    InnerXmlVoucher = InnerXmlVoucher.Append("<AMOUNT> " + BrironexConvert.ToString(dr["VoucherAmt"]) + "</AMOUNT>");

                    if (IsPartyAccount)
                    {
                        //Adding against ref in Receipt if any Sales entry doesn't have corresponding Receipt amount
                        SCrNoteAdjBillDetail(FKSeriesID, PKInvID, dr, EntryNo, TranAlias);
                    }
                    if (TaxClassification != "")
                    {
                        // In sales the assessable value is written before the dealer nature, the
                        // reverse of the purchase order.
                        InnerXmlVoucher = InnerXmlVoucher.Append("<VATASSESSABLEVALUE> " + AssessablevAlue + "</VATASSESSABLEVALUE>"); // Required for Vat
                        InnerXmlVoucher = InnerXmlVoucher.Append("<UDF:VATDEALERNATURE.LIST DESC='`VATDealerNature`' ISLIST='YES' TYPE='String'>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<UDF:VATDEALERNATURE DESC='`VATDealerNature`'>" + SetDealerType(BrironexConvert.ToInt64(dr["FKAccountID"])) + "</UDF:VATDEALERNATURE>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("</UDF:VATDEALERNATURE.LIST>");
                    }
                    InnerXmlVoucher = InnerXmlVoucher.Append("</ALLLEDGERENTRIES.LIST>");

                }
            }
            else if (BrironexConvert.ToString(drTrn["TrnStatus"]) == "Z")//For Zero InvoiceAmt, To Avoid Error in import.
            {
                // The placeholder entry is written even without detail rows, then with no
                // LEDGERNAME at all.
                InnerXmlVoucher = InnerXmlVoucher.Append("<ALLLEDGERENTRIES.LIST>");
                if (drDtl.Length != 0)
                {
                   char PartyType = ' ';

                    DataRow[] drAcccustVendor = dsAcccustVendor.Tables[0].Select("FKPostingID=" + BrironexConvert.ToInt64(drDtl[0]["FKAccountID"]).ToString());
                    if (drAcccustVendor.Length > 0)
                    {
                        PartyType = BrironexConvert.ToChar(drAcccustVendor[0]["Type"]);
                    }
                    string Location = GetLocation(drDtl[0], PartyType, AddLocation, AliasInCustAc);
                    // The placeholder uses the first row's ledger name with the usual suffixes.
                    InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERNAME>" + BrironexConvert.ToString(drDtl[0]["Account"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;").Replace("(Common)", "").Replace("(common)", "").Replace("common", "").Replace("Common", "") + Location + Alias + "</LEDGERNAME>");
                }
                InnerXmlVoucher = InnerXmlVoucher.Append("<GSTCLASS/>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISDEEMEDPOSITIVE>YES</ISDEEMEDPOSITIVE>"); // For Cr it is Yes
                InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERFROMITEM>No</LEDGERFROMITEM>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<REMOVEZEROENTRIES>No</REMOVEZEROENTRIES>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISPARTYLEDGER>YES</ISPARTYLEDGER>"); // For Cr it is blank or No
                InnerXmlVoucher = InnerXmlVoucher.Append("</ALLLEDGERENTRIES.LIST>");
            }
            InnerXmlVoucher = InnerXmlVoucher.Append("</VOUCHER>");
            InnerXmlVoucher = InnerXmlVoucher.Append("</TALLYMESSAGE>");
            return InnerXmlVoucher;
        }
        
        /// <summary>
        /// Appends one Payment voucher. Detail rows are sorted by VoucherAmt ascending, and
        /// neighbouring rows of the same ledger merge into one entry when that ledger has no
        /// location suffix. Party entries get bill allocations: an Agst Ref for each payment
        /// adjustment and a New Ref for the rest, or, for CHDH, a New Ref for each adjustment with
        /// an amount and one Agst Ref for the remainder.
        /// </summary>
        private StringBuilder GetPaymentXML(DataRow drTrn, string TranAlias, bool ExporForOthers, bool AddLocation, bool AliasInCustAc)
        {
            long FKSeriesID = BrironexConvert.ToInt64(drTrn["FKSeriesID"]);
            long PKInvID = BrironexConvert.ToInt64(drTrn["PKInvID"]);
            // Used both as VCHTYPE and as VOUCHERTYPENAME.
            string InvType = "Payment";
            string Narration = BrironexConvert.ToString(drTrn["VoucherNarration"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;");

            String EntryNo = BrironexConvert.ToString(drTrn["Series"]) + BrironexConvert.ToString(drTrn["EntryNo"]);

            // RefNo (GRNo) is the bracketed part of the New Ref name written for the uncovered
            // amount.
            string RefNo = BrironexConvert.ToString(drTrn["GRNo"]);

            string CancelledGUIDCode = "";
            string GlobalCode = "";
            // Each alias gets its own fixed id prefix, with PYMT using the last one; CHDH also
            // adds the letter H after its prefix.
            if (TranAlias == "CHDH")
            {
                GlobalCode = "0b679fc5-e70b-425f-aa64-11af60hcdea2-";
                CancelledGUIDCode = "H";
            }
            else if (TranAlias == "V_PY")
            {
                GlobalCode = "0b679fc5-e70b-428f-aa64-11af60dcdea2-";
            }
            else if (TranAlias == "PYMH")
            {
                GlobalCode = "0b679fc5-e70b-445f-aa64-11af60dcdea2-";
            }
            else
            {
                GlobalCode = "0b679fc5-e70b-473f-aa64-11af60dcdea2-";
            }
            // Ascending order puts the most negative rows first; the merging below depends on this
            // order.
            DataRow[] drDtl = dsExportTable.Tables["Voucher_Dtl"].Select("FKSeriesID=" + FKSeriesID.ToString() + " And FKVoucherID=" + PKInvID.ToString(), "VoucherAmt Asc");
            if (drDtl.Length != 0)
            {
                InnerXmlVoucher = InnerXmlVoucher.Append("<TALLYMESSAGE xmlns:UDF='TallyUDF'>");
                // The id is the prefix, the optional letter, the zero-padded EntryNo and
                // FinancialYear.
                InnerXmlVoucher = InnerXmlVoucher.Append("<VOUCHER REMOTEID='" + GlobalCode + CancelledGUIDCode + BrironexConvert.ToString(EntryNo).PadLeft(8, '0') + FinancialYear + "' VCHTYPE= '" + InvType + "' ACTION='Create'>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<DATE>" + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Year.ToString() + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Month.ToString().PadLeft(2, '0') + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Day.ToString().PadLeft(2, '0') + "</DATE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<GUID>" + GlobalCode + CancelledGUIDCode + BrironexConvert.ToString(EntryNo).PadLeft(8, '0') + FinancialYear + "</GUID>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<Narration>" + Narration + "</Narration>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<VOUCHERTYPENAME>" + InvType + "</VOUCHERTYPENAME>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<VOUCHERNUMBER>" + EntryNo + "</VOUCHERNUMBER>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<REFERENCE>" + BrironexConvert.ToString(drTrn["GrNo"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + "</REFERENCE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<PARTYLEDGERNAME>Cash</PARTYLEDGERNAME>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<CSTFORMISSUETYPE/>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<CSTFORMRECVTYPE/>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<FBTPAYMENTTYPE>Default</FBTPAYMENTTYPE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<VCHGSTCLASS/>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<DIFFACTUALQTY>No</DIFFACTUALQTY>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<AUDITED>No</AUDITED>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<FORJOBCOSTING>No</FORJOBCOSTING>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISOPTIONAL>No</ISOPTIONAL>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<EFFECTIVEDATE>" + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Year.ToString() + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Month.ToString().PadLeft(2, '0') + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Day.ToString().PadLeft(2, '0') + "</EFFECTIVEDATE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORINTEREST>No</USEFORINTEREST>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORGAINLOSS>No</USEFORGAINLOSS>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORGODOWNTRANSFER>No</USEFORGODOWNTRANSFER>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORCOMPOUND>No</USEFORCOMPOUND>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ALTERID> 12</ALTERID>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<EXCISEOPENING>No</EXCISEOPENING>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORFINALPRODUCTION>No</USEFORFINALPRODUCTION>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISCANCELLED>No</ISCANCELLED>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<HASCASHFLOW>Yes</HASCASHFLOW>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISPOSTDATED>No</ISPOSTDATED>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USETRACKINGNUMBER>No</USETRACKINGNUMBER>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISINVOICE>No</ISINVOICE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<MFGJOURNAL>No</MFGJOURNAL>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<HASDISCOUNTS>No</HASDISCOUNTS>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ASPAYSLIP>No</ASPAYSLIP>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISCOSTCENTRE>No</ISCOSTCENTRE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISDELETED>No</ISDELETED>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ASORIGINAL>No</ASORIGINAL>");
                if (ExporForOthers) InnerXmlVoucher = InnerXmlVoucher.Append("<TRANALIAS>" + TranAlias + "</TRANALIAS>");
                decimal PartyAmt = 0;
                PartyAmt = 0;
                // PartyAmt collects the amounts of a run of merged rows; CashDtlDtlPaid says the
                // current row continues into the next; cnt is the index of the next row in drDtl.
                bool CashDtlDtlPaid = false;
                int cnt = 1;
                foreach (DataRow dr in drDtl)
                {
                    char PartyType = ' ';
                    bool IsPartyAccount = false;

                    // Party test and type come from the first match in the party lookup, as in the
                    // other builders.
                    DataRow[] drAcccustVendor = dsAcccustVendor.Tables[0].Select("FKPostingID=" + BrironexConvert.ToInt64(dr["FKAccountID"]).ToString());
                    if (drAcccustVendor.Length  > 0)
                    {
                        PartyType = BrironexConvert.ToChar(drAcccustVendor[0]["Type"]);
                        IsPartyAccount = true;
                    }
                    // Also sets Alias, which the LEDGERNAME below reads.
                    string Location = GetLocation(dr, PartyType, AddLocation, AliasInCustAc);

                    // A row merges into the next when it has no location suffix, a next row exists
                    // and that row has the same Account name. Example with no suffixes: A -100, A
                    // -50, B 150 write A -150 and then B 150. Only neighbours in the sorted order
                    // merge, and the next row's location is not checked.
                    if (Location == "" && drDtl.Length > cnt && BrironexConvert.ToString(drDtl[cnt]["Account"]) == BrironexConvert.ToString(dr["Account"]))
                    {
                        CashDtlDtlPaid = true;
                        PartyAmt += BrironexConvert.ToDecimal(dr["VoucherAmt"]);
                    }
                    else
                    {
                        CashDtlDtlPaid = false;
                        PartyAmt += BrironexConvert.ToDecimal(dr["VoucherAmt"]);
                    }

                    // Advanced for every row, so it always points one past the current row.
                    cnt++;

                    // An entry is written only at the end of a run; its amount and sign come from
                    // the merged total.
                    if (CashDtlDtlPaid == false)
                    {
                        InnerXmlVoucher = InnerXmlVoucher.Append("<ALLLEDGERENTRIES.LIST>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERNAME>" + BrironexConvert.ToString(dr["Account"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;").Replace("(Common)", "").Replace("(common)", "").Replace("common", "").Replace("Common", "") + Location + Alias + "</LEDGERNAME>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<GSTCLASS/>");
                        // A zero total is written with Yes.
                        InnerXmlVoucher = InnerXmlVoucher.Append("<ISDEEMEDPOSITIVE>" + (PartyAmt > 0 ? "No" : "Yes") + " </ISDEEMEDPOSITIVE>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERFROMITEM>No</LEDGERFROMITEM>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<REMOVEZEROENTRIES>No</REMOVEZEROENTRIES>");
                        // The party flag comes from the last row of the run.
                        if (IsPartyAccount)
                        {
                            InnerXmlVoucher = InnerXmlVoucher.Append("<ISPARTYLEDGER>Yes</ISPARTYLEDGER>"); // For Cr it is blank or No

                        }
                        else
                        {
                            InnerXmlVoucher = InnerXmlVoucher.Append("<ISPARTYLEDGER>No</ISPARTYLEDGER>"); // For Cr it is blank or No
                        }
                        InnerXmlVoucher = InnerXmlVoucher.Append("<AMOUNT> " + PartyAmt.ToString() + "</AMOUNT>");

                        // Bill allocations run only for party entries; RefAmt starts as the
                        // absolute total.
                        if (IsPartyAccount)
                        {
                            decimal RefAmt = Math.Abs(PartyAmt);
                            DataRow[] drAdj;
                            // For payments other than CHDH every adjustment of this voucher is an
                            // Agst Ref of -PayAmt named "EntryNo(RefNo)".
                            if (TranAlias != "CHDH")
                            {
                                if (Location == "")
                                {
                                    // Without a suffix all adjustments of the voucher are used;
                                    // with one, only those of the current row's location.
                                    drAdj = dtAdjInvInPaymentGet.Select("FKSeriesID=" + FKSeriesID.ToString() + " And PKVoucherID=" + PKInvID.ToString());
                                }
                                else
                                {
                                    drAdj = dtAdjInvInPaymentGet.Select("FKSeriesID=" + FKSeriesID.ToString() + " And PKVoucherID=" + PKInvID.ToString() + " And FKLocationID=" + BrironexConvert.ToInt64(dr["FKLocationID"]).ToString());
                                }
                                if (drAdj.Length != 0)
                                {
                                    foreach (DataRow drRcpt in drAdj)
                                    {

                                        InnerXmlVoucher = InnerXmlVoucher.Append("<BILLALLOCATIONS.LIST>");
                                        InnerXmlVoucher = InnerXmlVoucher.Append("<NAME> " + BrironexConvert.ToString(drRcpt["EntryNo"]).Trim().Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + "(" + BrironexConvert.ToString(drRcpt["RefNo"]).Trim().Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + ")</NAME>");
                                        InnerXmlVoucher = InnerXmlVoucher.Append("<BILLTYPE>Agst Ref</BILLTYPE>");
                                        InnerXmlVoucher = InnerXmlVoucher.Append("<AMOUNT> " + (-1 * BrironexConvert.ToDecimal(drRcpt["PayAmt"])).ToString() + "</AMOUNT>"); // For Cr it is blank or No
                                        InnerXmlVoucher = InnerXmlVoucher.Append("</BILLALLOCATIONS.LIST>");
                                        // Each written adjustment is taken off the amount still to
                                        // allocate.
                                        RefAmt = RefAmt - BrironexConvert.ToDecimal(drRcpt["PayAmt"]);
                                    }
                                }
                                // What the adjustments do not cover becomes a New Ref named after
                                // this voucher. Example: a total of 1000 with adjustments of 600
                                // and 300 leaves RefAmt 100, written as -100.
                                if (RefAmt > 0)
                                {
                                    InnerXmlVoucher = InnerXmlVoucher.Append("<BILLALLOCATIONS.LIST>");
                                    InnerXmlVoucher = InnerXmlVoucher.Append("<NAME> " + EntryNo.Trim() + "(" + RefNo.Trim().Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + ")</NAME>");
                                    InnerXmlVoucher = InnerXmlVoucher.Append("<BILLTYPE>NEW Ref</BILLTYPE>");
                                    InnerXmlVoucher = InnerXmlVoucher.Append("<AMOUNT> " + (-1 * RefAmt).ToString() + "</AMOUNT>"); // For Cr it is blank or No
                                    InnerXmlVoucher = InnerXmlVoucher.Append("</BILLALLOCATIONS.LIST>");
                                }
                            }
                            else
                            {
                                // CHDH first writes each non-zero adjustment as a New Ref, named
                                // without a bracketed reference.
                                if (Location == "")
                                {
                                    drAdj = dtAdjInvInPaymentGet.Select("PayAmt<>0 And FKSeriesID=" + FKSeriesID.ToString() + " And PKVoucherID=" + PKInvID.ToString());
                                }
                                else
                                {
                                    drAdj = dtAdjInvInPaymentGet.Select("PayAmt<>0 And FKSeriesID=" + FKSeriesID.ToString() + " And PKVoucherID=" + PKInvID.ToString() + " And FKLocationID=" + BrironexConvert.ToInt64(dr["FKLocationID"]).ToString());
                                }
                                foreach (DataRow drRcpt in drAdj)
                                {
                                    if (BrironexConvert.ToDecimal(drRcpt["PayAmt"]) != 0.00M)
                                    {
                                        InnerXmlVoucher = InnerXmlVoucher.Append("<BILLALLOCATIONS.LIST>");
                                        InnerXmlVoucher = InnerXmlVoucher.Append("<NAME> " + BrironexConvert.ToString(drRcpt["EntryNo"]).Trim().Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + "</NAME>");
                                        InnerXmlVoucher = InnerXmlVoucher.Append("<BILLTYPE>NEW Ref</BILLTYPE>");
                                        InnerXmlVoucher = InnerXmlVoucher.Append("<AMOUNT> " + (-1 * BrironexConvert.ToDecimal(drRcpt["PayAmt"])).ToString() + "</AMOUNT>"); // For Cr it is blank or No
                                        InnerXmlVoucher = InnerXmlVoucher.Append("</BILLALLOCATIONS.LIST>");
                                        RefAmt = RefAmt - BrironexConvert.ToDecimal(drRcpt["PayAmt"]);
                                    }
                                }
                                // Any remainder goes to the first zero-amount adjustment row as an
                                // Agst Ref, and RefAmt is then cleared; with no such row the
                                // remainder is not written.
                                if (RefAmt > 0)
                                {
                                    if (Location == "")
                                    {
                                        drAdj = dtAdjInvInPaymentGet.Select("PayAmt=0 And FKSeriesID=" + FKSeriesID.ToString() + " And PKVoucherID=" + PKInvID.ToString());
                                    }
                                    else
                                    {
                                        drAdj = dtAdjInvInPaymentGet.Select("PayAmt=0 And FKSeriesID=" + FKSeriesID.ToString() + " And PKVoucherID=" + PKInvID.ToString() + " And FKLocationID=" + BrironexConvert.ToInt64(dr["FKLocationID"]).ToString());
                                    }
                                    if (drAdj.Length > 0)
                                    {
                                        DataRow drRcpt = drAdj[0];
                                        InnerXmlVoucher = InnerXmlVoucher.Append("<BILLALLOCATIONS.LIST>");
                                        InnerXmlVoucher = InnerXmlVoucher.Append("<NAME> " + BrironexConvert.ToString(drRcpt["EntryNo"]).Trim().Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + "</NAME>");
                                        InnerXmlVoucher = InnerXmlVoucher.Append("<BILLTYPE>Agst Ref</BILLTYPE>");
                                        InnerXmlVoucher = InnerXmlVoucher.Append("<AMOUNT> " + (-1 * RefAmt).ToString() + "</AMOUNT>"); // For Cr it is blank or No
                                        InnerXmlVoucher = InnerXmlVoucher.Append("</BILLALLOCATIONS.LIST>");
                                        RefAmt = 0;
                                    }
                                }
                            }
                        }

                        InnerXmlVoucher = InnerXmlVoucher.Append("</ALLLEDGERENTRIES.LIST>");
                        // The total is cleared after each written entry so the next run starts at
                        // zero.
                        PartyAmt = 0;
                    }
                }
                InnerXmlVoucher = InnerXmlVoucher.Append("</VOUCHER>");
                InnerXmlVoucher = InnerXmlVoucher.Append("</TALLYMESSAGE>");
            }
            return InnerXmlVoucher;
        }

        /// <summary>
        /// Appends one Receipt voucher from the given DataSet: dsExportTable for stored receipts
        /// and dsSalesReceipt for receipts split off sales invoices; the parameter hides the field
        /// of the same name. Detail rows are sorted by VoucherAmt descending and merged as in
        /// payments. Only TrnStatus "A" writes amounts; "Z" writes one entry with no amount, and
        /// other statuses write only the header.
        /// </summary>
        private StringBuilder GetReceiptXML(DataRow drTrn, string TranAlias, DataSet dsExportTable, bool ExporForOthers, bool AddLocation, bool AliasInCustAc)
        {
            // Letter placed after the id prefix and in front of the voucher number; set only for
            // CHDP.
            string CancelledGUIDCode = "";
            long FKSeriesID = BrironexConvert.ToInt64(drTrn["FKSeriesID"]);
            long PKInvID = BrironexConvert.ToInt64(drTrn["PKInvID"]);
            string InvType = "Receipt";
            string Narration = BrironexConvert.ToString(drTrn["VoucherNarration"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;");

            String EntryNo = BrironexConvert.ToString(drTrn["Series"]) + BrironexConvert.ToString(drTrn["EntryNo"]);
            // Default prefix, used for RCPT including split-off receipts; CHDP, RCPH and V_RC use
            // their own, and CHDP also adds the letter C.
            string GlobalCode = "0c679fc5-e70b-473f-aa64-11af60dcdea2-";
            if (TranAlias == "CHDP")
            {
                GlobalCode = "0z679fc5-e70b-473f-aa64-11af60dcdea2-";
                CancelledGUIDCode = "C";
            }
            else if (TranAlias == "RCPH")
            {
                GlobalCode = "0w679fc5-e70b-473f-aa64-11af60dcdea2-";
            }
            else if (TranAlias == "V_RC")
            {
                GlobalCode = "0x679fc5-e70b-473f-aa64-11af60dcdea2-";
            }
            // Descending order puts positive rows before negative rows.
            DataRow[] drDtl = dsExportTable.Tables["Voucher_Dtl"].Select("FKSeriesID=" + FKSeriesID.ToString() + " And FKVoucherID=" + PKInvID.ToString(), "VoucherAmt Desc");

            if (drDtl.Length != 0)
            {
                InnerXmlVoucher = InnerXmlVoucher.Append("<TALLYMESSAGE xmlns:UDF='TallyUDF'>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<VOUCHER REMOTEID='" + GlobalCode + CancelledGUIDCode + BrironexConvert.ToString(EntryNo).PadLeft(8, '0') + FinancialYear + "' VCHTYPE='" + InvType + "' ACTION='Create'>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<DATE>" + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Year.ToString() + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Month.ToString().PadLeft(2, '0') + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Day.ToString().PadLeft(2, '0') + "</DATE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<GUID>" + GlobalCode + CancelledGUIDCode + BrironexConvert.ToString(EntryNo).PadLeft(8, '0') + FinancialYear + "</GUID>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<Narration>" + Narration + "</Narration>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<VOUCHERTYPENAME>" + InvType + "</VOUCHERTYPENAME>");
                // The CHDP letter is put in front of the voucher number too, so such receipts are
                // numbered "C" + EntryNo.
                InnerXmlVoucher = InnerXmlVoucher.Append("<VOUCHERNUMBER>" + CancelledGUIDCode + EntryNo + "</VOUCHERNUMBER>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<REFERENCE>" + BrironexConvert.ToString(drTrn["GrNo"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + "</REFERENCE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<PARTYLEDGERNAME>Cash</PARTYLEDGERNAME>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<CSTFORMISSUETYPE/>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<CSTFORMRECVTYPE/>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<FBTPAYMENTTYPE>Default</FBTPAYMENTTYPE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<VCHGSTCLASS/>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<DIFFACTUALQTY>No</DIFFACTUALQTY>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<AUDITED>No</AUDITED>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<FORJOBCOSTING>No</FORJOBCOSTING>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISOPTIONAL>No</ISOPTIONAL>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<EFFECTIVEDATE>" + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Year.ToString() + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Month.ToString().PadLeft(2, '0') + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Day.ToString().PadLeft(2, '0') + "</EFFECTIVEDATE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORINTEREST>No</USEFORINTEREST>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORGAINLOSS>No</USEFORGAINLOSS>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORGODOWNTRANSFER>No</USEFORGODOWNTRANSFER>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORCOMPOUND>No</USEFORCOMPOUND>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ALTERID>9</ALTERID>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<EXCISEOPENING>No</EXCISEOPENING>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORFINALPRODUCTION>No</USEFORFINALPRODUCTION>");
                // "C" marks the receipt cancelled; it still gets no entries, because only "A"
                // writes them.
                if (BrironexConvert.ToString(drTrn["TrnStatus"]) == "C")
                    InnerXmlVoucher = InnerXmlVoucher.Append("<ISCANCELLED>YES</ISCANCELLED>");
                else
                    InnerXmlVoucher = InnerXmlVoucher.Append("<ISCANCELLED>No</ISCANCELLED>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<HASCASHFLOW>Yes</HASCASHFLOW>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISPOSTDATED>No</ISPOSTDATED>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USETRACKINGNUMBER>No</USETRACKINGNUMBER>");
                if (BrironexConvert.ToString(drTrn["TrnStatus"]) == "Z")
                {
                    InnerXmlVoucher = InnerXmlVoucher.Append("<ISINVOICE>YES</ISINVOICE>"); //For Zero Invoice Amt, to avoid error in import
                   
                }
                else
                {
                    InnerXmlVoucher = InnerXmlVoucher.Append("<ISINVOICE>No</ISINVOICE>");
                   
                }
                InnerXmlVoucher = InnerXmlVoucher.Append("<MFGJOURNAL>No</MFGJOURNAL>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<HASDISCOUNTS>No</HASDISCOUNTS>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ASPAYSLIP>No</ASPAYSLIP>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISCOSTCENTRE>No</ISCOSTCENTRE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISDELETED>No</ISDELETED>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ASORIGINAL>No</ASORIGINAL>");
                if (ExporForOthers) InnerXmlVoucher = InnerXmlVoucher.Append("<TRANALIAS>" + TranAlias + "</TRANALIAS>");
                // Split-off receipts copy their invoice header, so they carry the invoice's
                // TrnStatus, which GetSeriesData requires to be "A".
                if (BrironexConvert.ToString(drTrn["TrnStatus"]) == "A")
                {
                    decimal PartyAmt;
                    PartyAmt = 0;
                    bool CashDtlDtlPaid = false;
                    int cnt = 1;
                    foreach (DataRow dr in drDtl)
                    {
                        char PartyType = ' ';
                        bool IsPartyAccount = false;

                        // A row is a party when its FKAccountID appears as FKPostingID in the
                        // party lookup.
                        DataRow[] drAcccustVendor = dsAcccustVendor.Tables[0].Select("FKPostingID=" + BrironexConvert.ToInt64(dr["FKAccountID"]).ToString());
                        if (drAcccustVendor.Length > 0)
                        {
                            PartyType = BrironexConvert.ToChar(drAcccustVendor[0]["Type"]);
                            IsPartyAccount = true;
                        }

                        // Also sets Alias, read by the LEDGERNAME below.
                        string Location = GetLocation(dr, PartyType, AddLocation, AliasInCustAc);

                        // Same merge rule as payments: neighbouring rows with the same Account and
                        // no location suffix add up into one entry.
                        if (Location == "" && drDtl.Length > cnt && BrironexConvert.ToString(drDtl[cnt]["Account"]) == BrironexConvert.ToString(dr["Account"]))
                        {
                            CashDtlDtlPaid = true;
                            PartyAmt += BrironexConvert.ToDecimal(dr["VoucherAmt"]);
                        }
                        else
                        {
                            CashDtlDtlPaid = false;
                            PartyAmt += BrironexConvert.ToDecimal(dr["VoucherAmt"]);
                        }

                        cnt++;

                        if (CashDtlDtlPaid == false)
                        {
                            // Positive totals are written with ISDEEMEDPOSITIVE No, negative
                            // totals with Yes; a total of exactly zero writes no entry at all.
                            if (PartyAmt > 0)
                            {
                                InnerXmlVoucher = InnerXmlVoucher.Append("<ALLLEDGERENTRIES.LIST>");
                                InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERNAME>" + BrironexConvert.ToString(dr["Account"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;").Replace("(Common)", "").Replace("(common)", "").Replace("common", "").Replace("Common", "") + Location + Alias + "</LEDGERNAME>");
                                InnerXmlVoucher = InnerXmlVoucher.Append("<GSTCLASS/>");
                                InnerXmlVoucher = InnerXmlVoucher.Append("<ISDEEMEDPOSITIVE>No</ISDEEMEDPOSITIVE>");
                                InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERFROMITEM>No</LEDGERFROMITEM>");
                                InnerXmlVoucher = InnerXmlVoucher.Append("<REMOVEZEROENTRIES>No</REMOVEZEROENTRIES>");
                                if (IsPartyAccount)
                                {
                                    InnerXmlVoucher = InnerXmlVoucher.Append("<ISPARTYLEDGER>Yes</ISPARTYLEDGER>"); // For Cr it is Yes

                                }
                                else
                                {
                                    InnerXmlVoucher = InnerXmlVoucher.Append("<ISPARTYLEDGER>No</ISPARTYLEDGER>"); // For Cr it is Yes
                                }
                                InnerXmlVoucher = InnerXmlVoucher.Append("<AMOUNT> " + PartyAmt.ToString() + "</AMOUNT>");

                                if (IsPartyAccount)
                                {

                                    DataRow[] drAdj;
                                    // Receipt adjustments for this voucher, limited to the row's
                                    // location when it has a suffix; this includes the rows added
                                    // by the sales split.
                                    if (Location == "")
                                    {
                                        drAdj = dtAdjInvInRcptGet.Select("FKSeriesID=" + FKSeriesID.ToString() + " And PKVoucherID=" + PKInvID.ToString());
                                    }
                                    else
                                    {
                                        drAdj = dtAdjInvInRcptGet.Select("FKSeriesID=" + FKSeriesID.ToString() + " And PKVoucherID=" + PKInvID.ToString() + " And FKLocationID=" + BrironexConvert.ToInt64(dr["FKLocationID"]).ToString());
                                    }
                                    // RcptAmt is written with its own sign and subtracted from the
                                    // total; a New Ref appears only when more than zero remains.
                                    // Example: a total of 1000 with one adjustment of 700 leaves
                                    // 300 as a New Ref.
                                    decimal RefAmt = PartyAmt;
                                    if (drAdj.Length != 0)
                                    {
                                        foreach (DataRow drRcpt in drAdj)
                                        {
                                            InnerXmlVoucher = InnerXmlVoucher.Append("<BILLALLOCATIONS.LIST>");
                                            InnerXmlVoucher = InnerXmlVoucher.Append("<NAME> " + BrironexConvert.ToString(drRcpt["EntryNo"]).Trim().Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + "</NAME>");
                                            InnerXmlVoucher = InnerXmlVoucher.Append("<BILLTYPE>Agst Ref</BILLTYPE>");
                                            InnerXmlVoucher = InnerXmlVoucher.Append("<AMOUNT> " + BrironexConvert.ToString(drRcpt["RcptAmt"]) + "</AMOUNT>"); // For Cr it is blank or No
                                            InnerXmlVoucher = InnerXmlVoucher.Append("</BILLALLOCATIONS.LIST>");
                                            RefAmt = RefAmt - BrironexConvert.ToDecimal(drRcpt["RcptAmt"]);
                                        }
                                    }
                                    if (RefAmt > 0)
                                    {
                                        InnerXmlVoucher = InnerXmlVoucher.Append("<BILLALLOCATIONS.LIST>");
                                        // The New Ref is named after this receipt's number alone,
                                        // without a bracketed reference.
                                        InnerXmlVoucher = InnerXmlVoucher.Append("<NAME> " + EntryNo.Trim() + "</NAME>");
                                        InnerXmlVoucher = InnerXmlVoucher.Append("<BILLTYPE>NEW Ref</BILLTYPE>");
                                        InnerXmlVoucher = InnerXmlVoucher.Append("<AMOUNT> " + RefAmt.ToString() + "</AMOUNT>"); // For Cr it is blank or No
                                        InnerXmlVoucher = InnerXmlVoucher.Append("</BILLALLOCATIONS.LIST>");
                                    }
                                }
                                InnerXmlVoucher = InnerXmlVoucher.Append("</ALLLEDGERENTRIES.LIST>");
                            }

                            // For a negative total the same allocation runs: RefAmt starts
                            // negative, so a total of -1000 against a RcptAmt of -1000 leaves 0
                            // and writes no New Ref.
                            if (PartyAmt < 0)
                            {

                                InnerXmlVoucher = InnerXmlVoucher.Append("<ALLLEDGERENTRIES.LIST>");
                                InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERNAME>" + BrironexConvert.ToString(dr["Account"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;").Replace("(Common)", "").Replace("(common)", "").Replace("common", "").Replace("Common", "") + Location + Alias + "</LEDGERNAME>");
                                InnerXmlVoucher = InnerXmlVoucher.Append("<GSTCLASS/>");
                                InnerXmlVoucher = InnerXmlVoucher.Append("<ISDEEMEDPOSITIVE>Yes</ISDEEMEDPOSITIVE>");
                                InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERFROMITEM>No</LEDGERFROMITEM>");
                                InnerXmlVoucher = InnerXmlVoucher.Append("<REMOVEZEROENTRIES>No</REMOVEZEROENTRIES>");
                                if (IsPartyAccount)
                                {
                                    InnerXmlVoucher = InnerXmlVoucher.Append("<ISPARTYLEDGER>Yes</ISPARTYLEDGER>"); // For Cr it is Yes

                                }
                                else
                                {
                                    InnerXmlVoucher = InnerXmlVoucher.Append("<ISPARTYLEDGER>No</ISPARTYLEDGER>"); // For Cr it is Yes
                                }
                                // The negative merged total is written as it is, with its minus
                                // sign.
                                InnerXmlVoucher = InnerXmlVoucher.Append("<AMOUNT> " + PartyAmt.ToString() + "</AMOUNT>");

                                if (IsPartyAccount)
                                {

                                    DataRow[] drAdj;
                                    if (Location == "")
                                    {
                                        drAdj = dtAdjInvInRcptGet.Select("FKSeriesID=" + FKSeriesID.ToString() + " And PKVoucherID=" + PKInvID.ToString());
                                    }
                                    else
                                    {
                                        drAdj = dtAdjInvInRcptGet.Select("FKSeriesID=" + FKSeriesID.ToString() + " And PKVoucherID=" + PKInvID.ToString() + " And FKLocationID=" + BrironexConvert.ToInt64(dr["FKLocationID"]).ToString());
                                    }
                                    decimal RefAmt = PartyAmt;
                                    if (drAdj.Length != 0)
                                    {
                                        foreach (DataRow drRcpt in drAdj)
                                        {
                                            InnerXmlVoucher = InnerXmlVoucher.Append("<BILLALLOCATIONS.LIST>");
                                            InnerXmlVoucher = InnerXmlVoucher.Append("<NAME> " + BrironexConvert.ToString(drRcpt["EntryNo"]).Trim().Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + "</NAME>");
                                            InnerXmlVoucher = InnerXmlVoucher.Append("<BILLTYPE>Agst Ref</BILLTYPE>");
                                            InnerXmlVoucher = InnerXmlVoucher.Append("<AMOUNT> " + BrironexConvert.ToString(drRcpt["RcptAmt"]) + "</AMOUNT>"); // For Cr it is blank or No
                                            InnerXmlVoucher = InnerXmlVoucher.Append("</BILLALLOCATIONS.LIST>");
                                            RefAmt = RefAmt - BrironexConvert.ToDecimal(drRcpt["RcptAmt"]);
                                        }
                                    }
                                    if (RefAmt > 0)
                                    {
                                        InnerXmlVoucher = InnerXmlVoucher.Append("<BILLALLOCATIONS.LIST>");
                                        InnerXmlVoucher = InnerXmlVoucher.Append("<NAME> " + EntryNo.Trim() + "</NAME>");
                                        InnerXmlVoucher = InnerXmlVoucher.Append("<BILLTYPE>NEW Ref</BILLTYPE>");
                                        InnerXmlVoucher = InnerXmlVoucher.Append("<AMOUNT> " + RefAmt.ToString() + "</AMOUNT>"); // For Cr it is blank or No
                                        InnerXmlVoucher = InnerXmlVoucher.Append("</BILLALLOCATIONS.LIST>");
                                    }
                                }
                                InnerXmlVoucher = InnerXmlVoucher.Append("</ALLLEDGERENTRIES.LIST>");
                            }

                            // Cleared after each completed run so the next ledger starts from
                            // zero.
                            PartyAmt = 0;
                        }
                    }
                    
                }
                else if (BrironexConvert.ToString(drTrn["TrnStatus"]) == "Z") //For Zero InvoiceAmt, To Avoid Error in import.
                {
                    // Placeholder entry as in GetSalesXML: the first row's ledger, no amount, and
                    // YES for ISDEEMEDPOSITIVE and ISPARTYLEDGER.
                    InnerXmlVoucher = InnerXmlVoucher.Append("<ALLLEDGERENTRIES.LIST>");
                    if (drDtl.Length != 0)
                    {
                        if (drDtl.Length != 0)
                        {
                            char PartyType = ' ';

                            DataRow[] drAcccustVendor = dsAcccustVendor.Tables[0].Select("FKPostingID=" + BrironexConvert.ToInt64(drDtl[0]["FKAccountID"]).ToString());
                            if (drAcccustVendor.Length > 0)
                            {
                                PartyType = BrironexConvert.ToChar(drAcccustVendor[0]["Type"]);
                            }

                            string Location = GetLocation(drDtl[0], PartyType, AddLocation, AliasInCustAc);
                            InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERNAME>" + BrironexConvert.ToString(drDtl[0]["Account"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;").Replace("(Common)", "").Replace("(common)", "").Replace("common", "").Replace("Common", "") + Location + Alias + "</LEDGERNAME>");
                        }
                    }
                    InnerXmlVoucher = InnerXmlVoucher.Append("<GSTCLASS/>");
                    InnerXmlVoucher = InnerXmlVoucher.Append("<ISDEEMEDPOSITIVE>YES</ISDEEMEDPOSITIVE>"); // For Cr it is Yes
                    InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERFROMITEM>No</LEDGERFROMITEM>");
                    InnerXmlVoucher = InnerXmlVoucher.Append("<REMOVEZEROENTRIES>No</REMOVEZEROENTRIES>");
                    InnerXmlVoucher = InnerXmlVoucher.Append("<ISPARTYLEDGER>YES</ISPARTYLEDGER>"); // For Cr it is blank or No
                    InnerXmlVoucher = InnerXmlVoucher.Append("</ALLLEDGERENTRIES.LIST>");
                }
                InnerXmlVoucher = InnerXmlVoucher.Append("</VOUCHER>");
                InnerXmlVoucher = InnerXmlVoucher.Append("</TALLYMESSAGE>");
            }
            return InnerXmlVoucher;
        }

        /// <summary>
        /// Appends one Credit Note for SCRN or PCRN. Only detail rows with a non-zero amount are
        /// written: negative rows as non-party entries, positive rows as party entries. Party
        /// accounts get bill allocations from SAddAdjBillDetail when the alias starts with S,
        /// otherwise from PAddAdjBillDetail with the "EntryNo(GrNo)" name; PCRN also writes a
        /// reference date from GRDate.
        /// </summary>
        private StringBuilder GetCreditNoteXML(DataRow drTrn, string TranAlias, bool ExporForOthers, bool AddLocation, bool AliasInCustAc)
        {
            string CancelledGUIDCode = "";
            long FKSeriesID = BrironexConvert.ToInt64(drTrn["FKSeriesID"]);
            long PKInvID = BrironexConvert.ToInt64(drTrn["PKInvID"]);
            string InvType = "Credit Note";
            string Narration = BrironexConvert.ToString(drTrn["VoucherNarration"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;");

            String EntryNo = BrironexConvert.ToString(drTrn["Series"]) + BrironexConvert.ToString(drTrn["EntryNo"]);
            string RefNo = BrironexConvert.ToString(drTrn["GRNo"]);
            // Purchase-side bills are named "EntryNo(GrNo)", the same form that purchase vouchers
            // use for their bill names.
            string RefNoForSales = BrironexConvert.ToString(drTrn["Series"]) + BrironexConvert.ToString(drTrn["EntryNo"]) + "(" + BrironexConvert.ToString(drTrn["GrNo"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + ")";

            // PCRN switches to a second prefix and adds the letter P, so its ids differ from those
            // of SCRN.
            string GlobalCode = "4k289b04-3fb7-4706-9ab8-67c9ae431a1f-";
            if (TranAlias == "PCRN")
            {
                GlobalCode = "4k289b04-3fb7-4706-9ab8-67c9ae439a1f-";
                CancelledGUIDCode = "P";
            }

            // Rows are read in SrNo order from dsExportTable.
            DataRow[] drDtl = dsExportTable.Tables["Voucher_Dtl"].Select("FKSeriesID=" + FKSeriesID.ToString() + " And FKVoucherID=" + PKInvID.ToString(), "SrNO");
            if (drDtl.Length != 0)
            {
                InnerXmlVoucher = InnerXmlVoucher.Append("<TALLYMESSAGE xmlns:UDF='TallyUDF'>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<VOUCHER REMOTEID='" + GlobalCode + CancelledGUIDCode + BrironexConvert.ToString(EntryNo).PadLeft(8, '0') + FinancialYear + "' VCHTYPE='" + InvType + "' ACTION='Create'>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<DATE>" + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Year.ToString() + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Month.ToString().PadLeft(2, '0') + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Day.ToString().PadLeft(2, '0') + "</DATE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<GUID>" + GlobalCode + CancelledGUIDCode + BrironexConvert.ToString(EntryNo).PadLeft(8, '0') + FinancialYear + "</GUID>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<Narration>" + Narration + "</Narration>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<VOUCHERTYPENAME>" + InvType + "</VOUCHERTYPENAME>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<VOUCHERNUMBER>" + EntryNo + "</VOUCHERNUMBER>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<REFERENCE>" + BrironexConvert.ToString(drTrn["GrNo"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + "</REFERENCE>");
                // PARTYLEDGERNAME is Bank here, while the other builders write Cash.
                InnerXmlVoucher = InnerXmlVoucher.Append("<PARTYLEDGERNAME>Bank</PARTYLEDGERNAME>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<CSTFORMRECVTYPE/>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<FBTPAYMENTTYPE>Default</FBTPAYMENTTYPE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<VCHGSTCLASS/>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<DIFFACTUALQTY>No</DIFFACTUALQTY>");
                InnerXmlVoucher = InnerXmlVoucher.Append(" <AUDITED>No</AUDITED>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<FORJOBCOSTING>No</FORJOBCOSTING>");
                InnerXmlVoucher = InnerXmlVoucher.Append(" <ISOPTIONAL>No</ISOPTIONAL>");
                // Year goes through BrironexConvert and month/day through Convert. A value Convert
                // cannot read throws here.
                InnerXmlVoucher = InnerXmlVoucher.Append("<EFFECTIVEDATE>" + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Year.ToString() + Convert.ToDateTime(drTrn["EntryDate"]).Month.ToString().PadLeft(2, '0') + Convert.ToDateTime(drTrn["EntryDate"]).Day.ToString().PadLeft(2, '0') + "</EFFECTIVEDATE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORINTEREST>No</USEFORINTEREST>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORGAINLOSS>No</USEFORGAINLOSS>");
                InnerXmlVoucher = InnerXmlVoucher.Append(" <USEFORGODOWNTRANSFER>No</USEFORGODOWNTRANSFER>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORCOMPOUND>No</USEFORCOMPOUND>");
                InnerXmlVoucher = InnerXmlVoucher.Append(" <ALTERID> 26</ALTERID>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<EXCISEOPENING>No</EXCISEOPENING>");
                InnerXmlVoucher = InnerXmlVoucher.Append(" <USEFORFINALPRODUCTION>No</USEFORFINALPRODUCTION>");
                if (BrironexConvert.ToString(drTrn["TrnStatus"]) == "C")
                    InnerXmlVoucher = InnerXmlVoucher.Append("<ISCANCELLED>YES</ISCANCELLED>");
                else
                    InnerXmlVoucher = InnerXmlVoucher.Append("<ISCANCELLED>No</ISCANCELLED>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<HASCASHFLOW>Yes</HASCASHFLOW>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISPOSTDATED>No</ISPOSTDATED>");
                InnerXmlVoucher = InnerXmlVoucher.Append(" <USETRACKINGNUMBER>No</USETRACKINGNUMBER>");
                // Zero-amount credit notes are marked as invoices, as in sales and receipts.
                if (BrironexConvert.ToString(drTrn["TrnStatus"]) == "Z")
                {
                    InnerXmlVoucher = InnerXmlVoucher.Append("<ISINVOICE>YES</ISINVOICE>"); //For Zero Invoice Amt, to avoid error in import
                   
                }
                else
                {
                    InnerXmlVoucher = InnerXmlVoucher.Append("<ISINVOICE>No</ISINVOICE>");
                }
                InnerXmlVoucher = InnerXmlVoucher.Append("<MFGJOURNAL>No</MFGJOURNAL>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<HASDISCOUNTS>No</HASDISCOUNTS>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ASPAYSLIP>No</ASPAYSLIP>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISCOSTCENTRE>No</ISCOSTCENTRE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISDELETED>No</ISDELETED>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ASORIGINAL>No</ASORIGINAL>");
                if (ExporForOthers) InnerXmlVoucher = InnerXmlVoucher.Append("<TRANALIAS>" + TranAlias + "</TRANALIAS>");
                // Same status rule as sales: "A" writes rows, "Z" writes a placeholder, any other
                // status writes only the header.
                if (BrironexConvert.ToString(drTrn["TrnStatus"]) == "A")
                {
                    foreach (DataRow dr in drDtl)
                    {
                        char PartyType = ' ';
                        bool IsPartyAccount = false;
                        

                        // The tax classification decides whether TAXCLASSIFICATIONNAME and the VAT
                        // elements are written.
                        string TaxClassification = BrironexConvert.ToString(dr["TaxClassification"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;");
                        // Credit notes of both kinds get a negated assessable value; see SetVAT.
                        string AssessablevAlue = SetVAT(BrironexConvert.ToDecimal(dr["TaxableAmt"]), TranAlias);

                        DataRow[] drAcccustVendor = dsAcccustVendor.Tables[0].Select("FKPostingID=" + BrironexConvert.ToInt64(dr["FKAccountID"]).ToString());
                        if (drAcccustVendor.Length > 0)
                        {
                            PartyType = BrironexConvert.ToChar(drAcccustVendor[0]["Type"]);
                            IsPartyAccount = true;
                        }
                        // Also sets Alias, read by both LEDGERNAME variants below.
                        string Location = GetLocation(dr, PartyType, AddLocation, AliasInCustAc);

                        // Zero-amount rows match neither this test nor the next and are left out.
                        if (BrironexConvert.ToDecimal(dr["VoucherAmt"]) < 0)
                        {
                            InnerXmlVoucher = InnerXmlVoucher.Append(" <ALLLEDGERENTRIES.LIST>");
                            if (TaxClassification != "")
                            {
                                InnerXmlVoucher = InnerXmlVoucher.Append("<TAXCLASSIFICATIONNAME>" + TaxClassification + "</TAXCLASSIFICATIONNAME>"); // Required for Vat
                            }
                            InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERNAME>" + BrironexConvert.ToString(dr["Account"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;").Replace("(Common)", "").Replace("(common)", "").Replace("common", "").Replace("Common", "") + Location + Alias + "</LEDGERNAME>");
                            InnerXmlVoucher = InnerXmlVoucher.Append("<GSTCLASS/>");
                            InnerXmlVoucher = InnerXmlVoucher.Append("<ISDEEMEDPOSITIVE>Yes</ISDEEMEDPOSITIVE>"); // For Cr it is Yes
                            InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERFROMITEM>No</LEDGERFROMITEM>");
                            InnerXmlVoucher = InnerXmlVoucher.Append("<REMOVEZEROENTRIES>No</REMOVEZEROENTRIES>");
                            InnerXmlVoucher = InnerXmlVoucher.Append(" <ISPARTYLEDGER>No</ISPARTYLEDGER>");
                            InnerXmlVoucher = InnerXmlVoucher.Append("<AMOUNT> " + BrironexConvert.ToString(dr["VoucherAmt"]) + "</AMOUNT>");
                            if (IsPartyAccount)
                            {
                                // The first letter of the alias picks the sales or the purchase
                                // bill helper.
                                if (TranAlias.Substring(0, 1) == "S")
                                    SAddAdjBillDetail(FKSeriesID, PKInvID, dr, EntryNo, TranAlias);
                                else
                                    PAddAdjBillDetail(FKSeriesID, PKInvID, dr, RefNoForSales, TranAlias, RefNo);
                            }
                            if (TaxClassification != "")
                            {
                                InnerXmlVoucher = InnerXmlVoucher.Append("<VATASSESSABLEVALUE> " + AssessablevAlue + "</VATASSESSABLEVALUE>"); // Required for Vat
                                InnerXmlVoucher = InnerXmlVoucher.Append("<UDF:VATDEALERNATURE.LIST DESC='`VATDealerNature`' ISLIST='YES' TYPE='String'>");
                                InnerXmlVoucher = InnerXmlVoucher.Append("<UDF:VATDEALERNATURE DESC='`VATDealerNature`'>" + SetDealerType(BrironexConvert.ToInt64(dr["FKAccountID"])) + "</UDF:VATDEALERNATURE>");
                                InnerXmlVoucher = InnerXmlVoucher.Append("</UDF:VATDEALERNATURE.LIST>");
                            }
                            InnerXmlVoucher = InnerXmlVoucher.Append("</ALLLEDGERENTRIES.LIST>");
                        }
                        // Positive rows differ from negative ones only in ISDEEMEDPOSITIVE No and
                        // ISPARTYLEDGER Yes.
                        if (BrironexConvert.ToDecimal(dr["VoucherAmt"]) > 0)
                        {
                            InnerXmlVoucher = InnerXmlVoucher.Append(" <ALLLEDGERENTRIES.LIST>");
                            if (TaxClassification != "")
                            {
                                InnerXmlVoucher = InnerXmlVoucher.Append("<TAXCLASSIFICATIONNAME>" + TaxClassification + "</TAXCLASSIFICATIONNAME>"); // Required for Vat
                            }
                            InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERNAME>" + BrironexConvert.ToString(dr["Account"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;").Replace("(Common)", "").Replace("(common)", "").Replace("common", "").Replace("Common", "") + Location + Alias + "</LEDGERNAME>");
                            InnerXmlVoucher = InnerXmlVoucher.Append("<GSTCLASS/>");
                            InnerXmlVoucher = InnerXmlVoucher.Append("<ISDEEMEDPOSITIVE>No</ISDEEMEDPOSITIVE>"); // For Cr it is Yes
                            InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERFROMITEM>No</LEDGERFROMITEM>");
                            InnerXmlVoucher = InnerXmlVoucher.Append("<REMOVEZEROENTRIES>No</REMOVEZEROENTRIES>");
                            InnerXmlVoucher = InnerXmlVoucher.Append(" <ISPARTYLEDGER>Yes</ISPARTYLEDGER>");
                            InnerXmlVoucher = InnerXmlVoucher.Append("<AMOUNT> " + BrironexConvert.ToString(dr["VoucherAmt"]) + "</AMOUNT>");
                            if (IsPartyAccount)
                            {
                                if (TranAlias.Substring(0, 1) == "S")
                                    SAddAdjBillDetail(FKSeriesID, PKInvID, dr, EntryNo, TranAlias);
                                else
                                    PAddAdjBillDetail(FKSeriesID, PKInvID, dr, RefNoForSales, TranAlias, RefNo);
                            }
                            if (TaxClassification != "")
                            {
                                InnerXmlVoucher = InnerXmlVoucher.Append("<VATASSESSABLEVALUE> " + AssessablevAlue + "</VATASSESSABLEVALUE>"); // Required for Vat
                                InnerXmlVoucher = InnerXmlVoucher.Append("<UDF:VATDEALERNATURE.LIST DESC='`VATDealerNature`' ISLIST='YES' TYPE='String'>");
                                InnerXmlVoucher = InnerXmlVoucher.Append("<UDF:VATDEALERNATURE DESC='`VATDealerNature`'>" + SetDealerType(BrironexConvert.ToInt64(dr["FKAccountID"])) + "</UDF:VATDEALERNATURE>");
                                InnerXmlVoucher = InnerXmlVoucher.Append("</UDF:VATDEALERNATURE.LIST>");
                            }
                            InnerXmlVoucher = InnerXmlVoucher.Append("</ALLLEDGERENTRIES.LIST>");
                        }
                    }
                }//For Zero InvoiceAmt, To Avoid Error in import.
                else if (BrironexConvert.ToString(drTrn["TrnStatus"]) == "Z")
                {
                    // The placeholder entry is written even without detail rows, then with no
                    // LEDGERNAME.
                    InnerXmlVoucher = InnerXmlVoucher.Append("<ALLLEDGERENTRIES.LIST>");
                    if (drDtl.Length != 0)
                    {
                        char PartyType = ' ';

                        DataRow[] drAcccustVendor = dsAcccustVendor.Tables[0].Select("FKPostingID=" + BrironexConvert.ToInt64(drDtl[0]["FKAccountID"]).ToString());
                        if (drAcccustVendor.Length > 0)
                        {
                            PartyType = BrironexConvert.ToChar(drAcccustVendor[0]["Type"]);
                        }

                        string Location = GetLocation(drDtl[0], PartyType, AddLocation, AliasInCustAc);

                        InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERNAME>" + BrironexConvert.ToString(drDtl[0]["Account"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;").Replace("(Common)", "").Replace("(common)", "").Replace("common", "").Replace("Common", "") + Location + Alias + "</LEDGERNAME>");
                    }
                    InnerXmlVoucher = InnerXmlVoucher.Append("<GSTCLASS/>");
                    InnerXmlVoucher = InnerXmlVoucher.Append("<ISDEEMEDPOSITIVE>YES</ISDEEMEDPOSITIVE>"); // For Cr it is Yes
                    InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERFROMITEM>No</LEDGERFROMITEM>");
                    InnerXmlVoucher = InnerXmlVoucher.Append("<REMOVEZEROENTRIES>No</REMOVEZEROENTRIES>");
                    InnerXmlVoucher = InnerXmlVoucher.Append("<ISPARTYLEDGER>YES</ISPARTYLEDGER>"); // For Cr it is blank or No
                    InnerXmlVoucher = InnerXmlVoucher.Append("</ALLLEDGERENTRIES.LIST>");
                }
                // Only purchase credit notes carry the reference date, read from GRDate.
                if (TranAlias == "PCRN")
                {
                    InnerXmlVoucher = InnerXmlVoucher.Append("<UDF:REFERENCEDATE.LIST DESC=\"`ReferenceDate`\" ISLIST=\"YES\" TYPE=\"Date\">");
                    InnerXmlVoucher = InnerXmlVoucher.Append("<UDF:REFERENCEDATE DESC=\"`ReferenceDate`\">" + BrironexConvert.ToDateTime(drTrn["GRDate"]).Year.ToString() + BrironexConvert.ToDateTime(drTrn["GRDate"]).Month.ToString().PadLeft(2, '0') + BrironexConvert.ToDateTime(drTrn["GRDate"]).Day.ToString().PadLeft(2, '0') + "</UDF:REFERENCEDATE>");
                    InnerXmlVoucher = InnerXmlVoucher.Append("</UDF:REFERENCEDATE.LIST>");
                }
                InnerXmlVoucher = InnerXmlVoucher.Append("</VOUCHER>");
                InnerXmlVoucher = InnerXmlVoucher.Append("</TALLYMESSAGE>");
            }
            return InnerXmlVoucher;
        }

        /// <summary>
        /// Appends one Debit Note for SDRN or PDRN. Unlike credit notes, every non-zero row is
        /// written whatever the TrnStatus, and ISCANCELLED is always No. Positive rows are
        /// non-party entries and negative rows party entries; bill allocations and the PDRN
        /// reference date follow the credit-note pattern.
        /// </summary>
        private StringBuilder GetDebitNoteXML(DataRow drTrn, string TranAlias, bool ExporForOthers, bool AddLocation, bool AliasInCustAc)
        {
            string CancelledGUIDCode = "";
            long FKSeriesID = BrironexConvert.ToInt64(drTrn["FKSeriesID"]);
            long PKInvID = BrironexConvert.ToInt64(drTrn["PKInvID"]);
            string InvType = "Debit Note";
            string Narration = BrironexConvert.ToString(drTrn["VoucherNarration"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;");

            String EntryNo = BrironexConvert.ToString(drTrn["Series"]) + BrironexConvert.ToString(drTrn["EntryNo"]);
            string RefNo = BrironexConvert.ToString(drTrn["GRNo"]);
            string RefNoForSales = BrironexConvert.ToString(drTrn["Series"]) + BrironexConvert.ToString(drTrn["EntryNo"]) + "(" + BrironexConvert.ToString(drTrn["GrNo"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + ")";

            // SDRN switches to a second prefix and adds the letter S.
            string GlobalCode = "4l289b04-3fb7-4706-9ab8-67c9ae431a1f-";
            if (TranAlias == "SDRN")
            {
                GlobalCode = "4l289b04-3fb7-4706-9ab8-67c9ae431b2g-";
                CancelledGUIDCode = "S";
            }

            // Rows are read in SrNo order; a header without rows writes nothing.
            DataRow[] drDtl = dsExportTable.Tables["Voucher_Dtl"].Select("FKSeriesID=" + FKSeriesID.ToString() + " And FKVoucherID=" + PKInvID.ToString(), "SrNO");
            if (drDtl.Length != 0)
            {
                InnerXmlVoucher = InnerXmlVoucher.Append("<TALLYMESSAGE xmlns:UDF='TallyUDF'>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<VOUCHER REMOTEID='" + GlobalCode + CancelledGUIDCode + BrironexConvert.ToString(EntryNo).PadLeft(8, '0') + FinancialYear + "' VCHTYPE='" + InvType + "' ACTION='Create'>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<DATE>" + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Year.ToString() + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Month.ToString().PadLeft(2, '0') + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Day.ToString().PadLeft(2, '0') + "</DATE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<GUID>" + GlobalCode + CancelledGUIDCode + BrironexConvert.ToString(EntryNo).PadLeft(8, '0') + FinancialYear + "</GUID>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<Narration>" + Narration + "</Narration>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<VOUCHERTYPENAME>" + InvType + "</VOUCHERTYPENAME>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<VOUCHERNUMBER>" + EntryNo + "</VOUCHERNUMBER>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<REFERENCE>" + BrironexConvert.ToString(drTrn["GrNo"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + "</REFERENCE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<PARTYLEDGERNAME>Cash</PARTYLEDGERNAME>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<CSTFORMISSUETYPE/>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<CSTFORMRECVTYPE/>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<FBTPAYMENTTYPE>Default</FBTPAYMENTTYPE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<VCHGSTCLASS/>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<DIFFACTUALQTY>No</DIFFACTUALQTY>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<AUDITED>No</AUDITED>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<FORJOBCOSTING>No</FORJOBCOSTING>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISOPTIONAL>No</ISOPTIONAL>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<EFFECTIVEDATE>" + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Year.ToString() + Convert.ToDateTime(drTrn["EntryDate"]).Month.ToString().PadLeft(2, '0') + Convert.ToDateTime(drTrn["EntryDate"]).Day.ToString().PadLeft(2, '0') + "</EFFECTIVEDATE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORINTEREST>No</USEFORINTEREST>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORGAINLOSS>No</USEFORGAINLOSS>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORGODOWNTRANSFER>No</USEFORGODOWNTRANSFER>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORCOMPOUND>No</USEFORCOMPOUND>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ALTERID> 27</ALTERID>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<EXCISEOPENING>No</EXCISEOPENING>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORFINALPRODUCTION>No</USEFORFINALPRODUCTION>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISCANCELLED>No</ISCANCELLED>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<HASCASHFLOW>Yes</HASCASHFLOW>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISPOSTDATED>No</ISPOSTDATED>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USETRACKINGNUMBER>No</USETRACKINGNUMBER>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISINVOICE>No</ISINVOICE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<MFGJOURNAL>No</MFGJOURNAL>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<HASDISCOUNTS>No</HASDISCOUNTS>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ASPAYSLIP>No</ASPAYSLIP>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISCOSTCENTRE>No</ISCOSTCENTRE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISDELETED>No</ISDELETED>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ASORIGINAL>No</ASORIGINAL>");
                if (ExporForOthers) InnerXmlVoucher = InnerXmlVoucher.Append("<TRANALIAS>" + TranAlias + "</TRANALIAS>");
                foreach (DataRow dr in drDtl)
                {
                    char PartyType = ' ';
                    bool IsPartyAccount = false;
                    
                    string TaxClassification = BrironexConvert.ToString(dr["TaxClassification"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;");
                    // SDRN and PDRN keep the sign of the assessable value; see SetVAT.
                    string AssessablevAlue = SetVAT(BrironexConvert.ToDecimal(dr["TaxableAmt"]), TranAlias);

                    DataRow[] drAcccustVendor = dsAcccustVendor.Tables[0].Select("FKPostingID=" + BrironexConvert.ToInt64(dr["FKAccountID"]).ToString());
                    if (drAcccustVendor.Length > 0)
                    {
                        PartyType = BrironexConvert.ToChar(drAcccustVendor[0]["Type"]);
                        IsPartyAccount = true;
                    }

                    // Also sets Alias, read by the LEDGERNAME variants below.
                    string Location = GetLocation(dr, PartyType, AddLocation, AliasInCustAc);

                    // Positive rows get ISDEEMEDPOSITIVE No and ISPARTYLEDGER No, the reverse of
                    // the credit-note party flag.
                    if (BrironexConvert.ToDecimal(dr["VoucherAmt"]) > 0)
                    {
                        InnerXmlVoucher = InnerXmlVoucher.Append("<ALLLEDGERENTRIES.LIST>");
                        if (TaxClassification != "")
                        {
                            InnerXmlVoucher = InnerXmlVoucher.Append("<TAXCLASSIFICATIONNAME>" + TaxClassification + "</TAXCLASSIFICATIONNAME>"); // Required for Vat
                        }
                        InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERNAME>" + BrironexConvert.ToString(dr["Account"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;").Replace("(Common)", "").Replace("(common)", "").Replace("common", "").Replace("Common", "") + Location + Alias + "</LEDGERNAME>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<GSTCLASS/>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<ISDEEMEDPOSITIVE>No</ISDEEMEDPOSITIVE>"); // For Cr it is Yes
                        InnerXmlVoucher = InnerXmlVoucher.Append(" <LEDGERFROMITEM>No</LEDGERFROMITEM>");
                        InnerXmlVoucher = InnerXmlVoucher.Append(" <REMOVEZEROENTRIES>No</REMOVEZEROENTRIES>");
                        InnerXmlVoucher = InnerXmlVoucher.Append(" <ISPARTYLEDGER>No</ISPARTYLEDGER>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<AMOUNT> " + BrironexConvert.ToString(dr["VoucherAmt"]) + "</AMOUNT>");
                        if (IsPartyAccount)
                        {
                            if (TranAlias.Substring(0, 1) == "S")
                                SAddAdjBillDetail(FKSeriesID, PKInvID, dr, EntryNo, TranAlias);
                            else
                                PAddAdjBillDetail(FKSeriesID, PKInvID, dr, RefNoForSales, TranAlias, RefNo);
                        }
                        if (TaxClassification != "")
                        {
                            InnerXmlVoucher = InnerXmlVoucher.Append("<VATASSESSABLEVALUE> " + AssessablevAlue + "</VATASSESSABLEVALUE>"); // Required for Vat
                            InnerXmlVoucher = InnerXmlVoucher.Append("<UDF:VATDEALERNATURE.LIST DESC='`VATDealerNature`' ISLIST='YES' TYPE='String'>");
                            InnerXmlVoucher = InnerXmlVoucher.Append("<UDF:VATDEALERNATURE DESC='`VATDealerNature`'>" + SetDealerType(BrironexConvert.ToInt64(dr["FKAccountID"])) + "</UDF:VATDEALERNATURE>");
                            InnerXmlVoucher = InnerXmlVoucher.Append("</UDF:VATDEALERNATURE.LIST>");
                        }
                        InnerXmlVoucher = InnerXmlVoucher.Append(" </ALLLEDGERENTRIES.LIST>");
                    }
                    // Negative rows get Yes for both flags; zero rows are skipped.
                    if (BrironexConvert.ToDecimal(dr["VoucherAmt"]) < 0)
                    {
                        InnerXmlVoucher = InnerXmlVoucher.Append("<ALLLEDGERENTRIES.LIST>");
                        if (TaxClassification != "")
                        {
                            InnerXmlVoucher = InnerXmlVoucher.Append("<TAXCLASSIFICATIONNAME>" + TaxClassification + "</TAXCLASSIFICATIONNAME>"); // Required for Vat
                        }
                        InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERNAME>" + BrironexConvert.ToString(dr["Account"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;").Replace("(Common)", "").Replace("(common)", "").Replace("common", "").Replace("Common", "") + Location + Alias + "</LEDGERNAME>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<GSTCLASS/>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<ISDEEMEDPOSITIVE>Yes</ISDEEMEDPOSITIVE>"); // For Cr it is Yes
                        InnerXmlVoucher = InnerXmlVoucher.Append(" <LEDGERFROMITEM>No</LEDGERFROMITEM>");
                        InnerXmlVoucher = InnerXmlVoucher.Append(" <REMOVEZEROENTRIES>No</REMOVEZEROENTRIES>");
                        InnerXmlVoucher = InnerXmlVoucher.Append(" <ISPARTYLEDGER>Yes</ISPARTYLEDGER>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<AMOUNT> " + BrironexConvert.ToString(dr["VoucherAmt"]) + "</AMOUNT>");
                        if (IsPartyAccount)
                        {
                            // For SDRN and PDRN the helpers write allocations with a negative
                            // sign.
                            if (TranAlias.Substring(0, 1) == "S")
                                SAddAdjBillDetail(FKSeriesID, PKInvID, dr, EntryNo, TranAlias);
                            else
                                PAddAdjBillDetail(FKSeriesID, PKInvID, dr, RefNoForSales, TranAlias, RefNo);
                        }
                        if (TaxClassification != "")
                        {
                            InnerXmlVoucher = InnerXmlVoucher.Append("<VATASSESSABLEVALUE> " + AssessablevAlue + "</VATASSESSABLEVALUE>"); // Required for Vat
                            InnerXmlVoucher = InnerXmlVoucher.Append("<UDF:VATDEALERNATURE.LIST DESC='`VATDealerNature`' ISLIST='YES' TYPE='String'>");
                            InnerXmlVoucher = InnerXmlVoucher.Append("<UDF:VATDEALERNATURE DESC='`VATDealerNature`'>" + SetDealerType(BrironexConvert.ToInt64(dr["FKAccountID"])) + "</UDF:VATDEALERNATURE>");
                            InnerXmlVoucher = InnerXmlVoucher.Append("</UDF:VATDEALERNATURE.LIST>");
                        }
                        InnerXmlVoucher = InnerXmlVoucher.Append(" </ALLLEDGERENTRIES.LIST>");
                    }
                }
                // Only purchase debit notes carry the reference date.
                if (TranAlias == "PDRN")
                {
                    InnerXmlVoucher = InnerXmlVoucher.Append("<UDF:REFERENCEDATE.LIST DESC=\"`ReferenceDate`\" ISLIST=\"YES\" TYPE=\"Date\">");
                    InnerXmlVoucher = InnerXmlVoucher.Append("<UDF:REFERENCEDATE DESC=\"`ReferenceDate`\">" + BrironexConvert.ToDateTime(drTrn["GRDate"]).Year.ToString() + BrironexConvert.ToDateTime(drTrn["GRDate"]).Month.ToString().PadLeft(2, '0') + BrironexConvert.ToDateTime(drTrn["GRDate"]).Day.ToString().PadLeft(2, '0') + "</UDF:REFERENCEDATE>");
                    InnerXmlVoucher = InnerXmlVoucher.Append("</UDF:REFERENCEDATE.LIST>");
                }
                InnerXmlVoucher = InnerXmlVoucher.Append("  </VOUCHER>");
                InnerXmlVoucher = InnerXmlVoucher.Append("  </TALLYMESSAGE>");
            }
            return InnerXmlVoucher;
        }

        /// <summary>
        /// Appends one Contra voucher. GetSeriesData sends here V_CT vouchers and payments or
        /// receipts whose rows all belong to the cash or bank group. Every non-zero row is written
        /// with its own amount as a party entry, with no bill allocations.
        /// </summary>
        private StringBuilder GetContraXML(DataRow drTrn, string TranAlias, bool ExporForOthers, bool AddLocation, bool AliasInCustAc)
        {
            string CancelledGUIDCode = "";
            long FKSeriesID = BrironexConvert.ToInt64(drTrn["FKSeriesID"]);
            long PKInvID = BrironexConvert.ToInt64(drTrn["PKInvID"]);
            string InvType = "Contra";
            string Narration = BrironexConvert.ToString(drTrn["VoucherNarration"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;");

            // The voucher number below puts the source letter in front of this value.
            String EntryNo = BrironexConvert.ToString(drTrn["Series"]) + BrironexConvert.ToString(drTrn["EntryNo"]);

            DataRow[] drDtl = dsExportTable.Tables["Voucher_Dtl"].Select("FKSeriesID=" + FKSeriesID.ToString() + " And FKVoucherID=" + PKInvID.ToString(), "SrNO");
            string GlobalCode = "";
            // The letter depends on the source: R for receipt aliases, P for payment aliases, C
            // for V_CT and anything else. It goes into the id and in front of the voucher number,
            // so a receipt numbered RC15 becomes contra number RRC15.
            if (TranAlias == "V_RC" || TranAlias == "RCPT" || TranAlias == "RCPH")
            {
                GlobalCode = "0f679fc5-e70b-473f-aa64-11af60dcdea2-";
                CancelledGUIDCode = "R";
            }
            else if (TranAlias == "V_PY" || TranAlias == "PYMT" || TranAlias == "PYMH")
            {
                GlobalCode = "0ef679fc5-e70b-483SQ-aa64-11ar60fcgea2-";
                CancelledGUIDCode = "P";
            }
            else
            {
                GlobalCode = "0ef679fc5-e70b-483SR-aa64-11ar60fcgea2-";
                CancelledGUIDCode = "C";
            }
            // A header without detail rows writes nothing.
            if (drDtl.Length != 0)
            {
                InnerXmlVoucher = InnerXmlVoucher.Append("<TALLYMESSAGE xmlns:UDF='TallyUDF'>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<VOUCHER REMOTEID='" + GlobalCode + CancelledGUIDCode + BrironexConvert.ToString(EntryNo).PadLeft(8, '0') + FinancialYear + "' VCHTYPE='" + InvType + "' ACTION='Create'>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<DATE>" + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Year.ToString() + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Month.ToString().PadLeft(2, '0') + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Day.ToString().PadLeft(2, '0') + "</DATE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<GUID>" + GlobalCode + CancelledGUIDCode + BrironexConvert.ToString(EntryNo).PadLeft(8, '0') + FinancialYear + "</GUID>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<Narration>" + Narration + "</Narration>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<VOUCHERTYPENAME>" + InvType + "</VOUCHERTYPENAME>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<VOUCHERNUMBER>" + CancelledGUIDCode + EntryNo + "</VOUCHERNUMBER>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<REFERENCE>" + BrironexConvert.ToString(drTrn["GrNo"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + "</REFERENCE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<PARTYLEDGERNAME>Cash</PARTYLEDGERNAME>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<CSTFORMISSUETYPE/>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<CSTFORMRECVTYPE/>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<FBTPAYMENTTYPE>Default</FBTPAYMENTTYPE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<VCHGSTCLASS/>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<DIFFACTUALQTY>No</DIFFACTUALQTY>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<AUDITED>No</AUDITED>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<FORJOBCOSTING>No</FORJOBCOSTING>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISOPTIONAL>No</ISOPTIONAL>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<EFFECTIVEDATE>" + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Year.ToString() + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Month.ToString().PadLeft(2, '0') + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Day.ToString().PadLeft(2, '0') + "</EFFECTIVEDATE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORINTEREST>No</USEFORINTEREST>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORGAINLOSS>No</USEFORGAINLOSS>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORGODOWNTRANSFER>No</USEFORGODOWNTRANSFER>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORCOMPOUND>No</USEFORCOMPOUND>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ALTERID>5</ALTERID>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<EXCISEOPENING>No</EXCISEOPENING>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORFINALPRODUCTION>No</USEFORFINALPRODUCTION>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISCANCELLED>No</ISCANCELLED>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<HASCASHFLOW>Yes</HASCASHFLOW>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISPOSTDATED>No</ISPOSTDATED>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USETRACKINGNUMBER>No</USETRACKINGNUMBER>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISINVOICE>No</ISINVOICE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<MFGJOURNAL>No</MFGJOURNAL>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<HASDISCOUNTS>No</HASDISCOUNTS>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ASPAYSLIP>No</ASPAYSLIP>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISCOSTCENTRE>No</ISCOSTCENTRE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISDELETED>No</ISDELETED>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ASORIGINAL>No</ASORIGINAL>");
                if (ExporForOthers) InnerXmlVoucher = InnerXmlVoucher.Append("<TRANALIAS>" + TranAlias + "</TRANALIAS>");
                foreach (DataRow dr in drDtl)
                {
                    char PartyType = ' ';
                    
                    // The party lookup only feeds GetLocation here; every written entry is flagged
                    // as a party.
                    DataRow[] drAcccustVendor = dsAcccustVendor.Tables[0].Select("FKPostingID=" + BrironexConvert.ToInt64(dr["FKAccountID"]).ToString());
                    if (drAcccustVendor.Length > 0)
                    {
                        PartyType = BrironexConvert.ToChar(drAcccustVendor[0]["Type"]);
                    }                   

                    // Also sets Alias, read by the LEDGERNAME below.
                    string Location = GetLocation(dr, PartyType, AddLocation, AliasInCustAc);

                    // Zero rows are skipped; positive rows get ISDEEMEDPOSITIVE No and negative
                    // rows Yes.
                    if (BrironexConvert.ToDecimal(dr["VoucherAmt"]) > 0)
                    {
                        InnerXmlVoucher = InnerXmlVoucher.Append("<ALLLEDGERENTRIES.LIST>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERNAME>" + BrironexConvert.ToString(dr["Account"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;").Replace("(Common)", "").Replace("(common)", "").Replace("common", "").Replace("Common", "") + Location + Alias + "</LEDGERNAME>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<GSTCLASS/>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<ISDEEMEDPOSITIVE>No</ISDEEMEDPOSITIVE>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERFROMITEM>No</LEDGERFROMITEM>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<REMOVEZEROENTRIES>No</REMOVEZEROENTRIES>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<ISPARTYLEDGER>Yes</ISPARTYLEDGER>"); // For Cr it is blank or No
                        InnerXmlVoucher = InnerXmlVoucher.Append("<AMOUNT> " + BrironexConvert.ToString(dr["VoucherAmt"]) + "</AMOUNT>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("</ALLLEDGERENTRIES.LIST>");
                    }
                    if (BrironexConvert.ToDecimal(dr["VoucherAmt"]) < 0)
                    {
                        InnerXmlVoucher = InnerXmlVoucher.Append("<ALLLEDGERENTRIES.LIST>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERNAME>" + BrironexConvert.ToString(dr["Account"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;").Replace("(Common)", "").Replace("(common)", "").Replace("common", "").Replace("Common", "") + Location + Alias + "</LEDGERNAME>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<GSTCLASS/>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<ISDEEMEDPOSITIVE>Yes</ISDEEMEDPOSITIVE>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERFROMITEM>No</LEDGERFROMITEM>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<REMOVEZEROENTRIES>No</REMOVEZEROENTRIES>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<ISPARTYLEDGER>Yes</ISPARTYLEDGER>"); // For Cr it is blank or No
                        InnerXmlVoucher = InnerXmlVoucher.Append("<AMOUNT> " + BrironexConvert.ToString(dr["VoucherAmt"]) + "</AMOUNT>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("</ALLLEDGERENTRIES.LIST>");
                    }
                }
                InnerXmlVoucher = InnerXmlVoucher.Append("</VOUCHER>");
                InnerXmlVoucher = InnerXmlVoucher.Append("</TALLYMESSAGE>");
            }
            return InnerXmlVoucher;
        }

        /// <summary>
        /// Appends one Journal voucher for V_JR or LTRN: every non-zero row in SrNo order as a
        /// non-party entry with its own signed amount, marked as having no cash flow.
        /// </summary>
        private StringBuilder GetJournalXML(DataRow drTrn, string TranAlias, bool ExporForOthers, bool AddLocation, bool AliasInCustAc)
        {
            long FKSeriesID = BrironexConvert.ToInt64(drTrn["FKSeriesID"]);
            long PKInvID = BrironexConvert.ToInt64(drTrn["PKInvID"]);
            string InvType = "Journal";
            string Narration = BrironexConvert.ToString(drTrn["VoucherNarration"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;");

            String EntryNo = BrironexConvert.ToString(drTrn["Series"]) + BrironexConvert.ToString(drTrn["EntryNo"]);

            // A header without detail rows writes nothing.
            DataRow[] drDtl = dsExportTable.Tables["Voucher_Dtl"].Select("FKSeriesID=" + FKSeriesID.ToString() + " And FKVoucherID=" + PKInvID.ToString(), "SrNO");
            if (drDtl.Length != 0)
            {
                InnerXmlVoucher = InnerXmlVoucher.Append("<TALLYMESSAGE xmlns:UDF='TallyUDF'>");
                // One fixed prefix for all journals, followed by the padded EntryNo and
                // FinancialYear, with no letter.
                InnerXmlVoucher = InnerXmlVoucher.Append("<VOUCHER REMOTEID='4q289b04-3fb7-4706-9ab8-67c9ae431a1f-" + BrironexConvert.ToString(EntryNo).PadLeft(8, '0') + FinancialYear + "' VCHTYPE='" + InvType + "' ACTION='Create'>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<DATE>" + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Year.ToString() + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Month.ToString().PadLeft(2, '0') + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Day.ToString().PadLeft(2, '0') + "</DATE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<GUID>4q289b04-3fb7-4706-9ab8-67c9ae431a1f-" + BrironexConvert.ToString(EntryNo).PadLeft(8, '0') + FinancialYear + "</GUID>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<Narration>" + Narration + "</Narration>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<VOUCHERTYPENAME>" + InvType + "</VOUCHERTYPENAME>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<VOUCHERNUMBER>" + EntryNo + "</VOUCHERNUMBER>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<REFERENCE>" + BrironexConvert.ToString(drTrn["GrNo"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + "</REFERENCE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<CSTFORMISSUETYPE/>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<CSTFORMRECVTYPE/>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<FBTPAYMENTTYPE>Default</FBTPAYMENTTYPE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<VCHGSTCLASS/>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<DIFFACTUALQTY>No</DIFFACTUALQTY>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<AUDITED>No</AUDITED>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<FORJOBCOSTING>No</FORJOBCOSTING>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISOPTIONAL>No</ISOPTIONAL>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<EFFECTIVEDATE>" + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Year.ToString() + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Month.ToString().PadLeft(2, '0') + BrironexConvert.ToDateTime(drTrn["EntryDate"]).Day.ToString().PadLeft(2, '0') + "</EFFECTIVEDATE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORINTEREST>No</USEFORINTEREST>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORGAINLOSS>No</USEFORGAINLOSS>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORGODOWNTRANSFER>No</USEFORGODOWNTRANSFER>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORCOMPOUND>No</USEFORCOMPOUND>");
                InnerXmlVoucher = InnerXmlVoucher.Append(" <ALTERID> 1</ALTERID>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<EXCISEOPENING>No</EXCISEOPENING>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USEFORFINALPRODUCTION>No</USEFORFINALPRODUCTION>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISCANCELLED>No</ISCANCELLED>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<HASCASHFLOW>No</HASCASHFLOW>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISPOSTDATED>No</ISPOSTDATED>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<USETRACKINGNUMBER>No</USETRACKINGNUMBER>");
                InnerXmlVoucher = InnerXmlVoucher.Append(" <ISINVOICE>No</ISINVOICE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<MFGJOURNAL>No</MFGJOURNAL>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<HASDISCOUNTS>No</HASDISCOUNTS>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ASPAYSLIP>No</ASPAYSLIP>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISCOSTCENTRE>No</ISCOSTCENTRE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ISDELETED>No</ISDELETED>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<ASORIGINAL>No</ASORIGINAL>");
                if (ExporForOthers) InnerXmlVoucher = InnerXmlVoucher.Append("<TRANALIAS>" + TranAlias + "</TRANALIAS>");
                // The party lookup only feeds GetLocation here; journal entries are always
                // non-party.
                foreach (DataRow dr in drDtl)
                {
                    char PartyType = ' ';
                    
                    DataRow[] drAcccustVendor = dsAcccustVendor.Tables[0].Select("FKPostingID=" + BrironexConvert.ToInt64(dr["FKAccountID"]).ToString());
                    if (drAcccustVendor.Length > 0)
                    {
                        PartyType = BrironexConvert.ToChar(drAcccustVendor[0]["Type"]);
                    }

                    string Location = GetLocation(dr, PartyType, AddLocation, AliasInCustAc);

                    // Zero rows are skipped; positive rows get ISDEEMEDPOSITIVE No and negative
                    // rows Yes.
                    if (BrironexConvert.ToDecimal(dr["VoucherAmt"]) > 0)
                    {
                        InnerXmlVoucher = InnerXmlVoucher.Append("<ALLLEDGERENTRIES.LIST>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERNAME>" + BrironexConvert.ToString(dr["Account"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;").Replace("(Common)", "").Replace("(common)", "").Replace("common", "").Replace("Common", "") + Location + Alias + "</LEDGERNAME>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<GSTCLASS/>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<ISDEEMEDPOSITIVE>No</ISDEEMEDPOSITIVE>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERFROMITEM>No</LEDGERFROMITEM>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<REMOVEZEROENTRIES>No</REMOVEZEROENTRIES>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<ISPARTYLEDGER>No</ISPARTYLEDGER>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<AMOUNT> " + BrironexConvert.ToString(dr["VoucherAmt"]) + "</AMOUNT>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("</ALLLEDGERENTRIES.LIST>");
                    }
                    if (BrironexConvert.ToDecimal(dr["VoucherAmt"]) < 0)
                    {
                        InnerXmlVoucher = InnerXmlVoucher.Append("<ALLLEDGERENTRIES.LIST>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERNAME>" + BrironexConvert.ToString(dr["Account"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;").Replace("(Common)", "").Replace("(common)", "").Replace("common", "").Replace("Common", "") + Location + Alias + "</LEDGERNAME>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<GSTCLASS/>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<ISDEEMEDPOSITIVE>Yes</ISDEEMEDPOSITIVE>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<LEDGERFROMITEM>No</LEDGERFROMITEM>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<REMOVEZEROENTRIES>No</REMOVEZEROENTRIES>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("<ISPARTYLEDGER>No</ISPARTYLEDGER>"); // For Cr it is blank or No
                        InnerXmlVoucher = InnerXmlVoucher.Append("<AMOUNT> " + BrironexConvert.ToString(dr["VoucherAmt"]) + "</AMOUNT>");
                        InnerXmlVoucher = InnerXmlVoucher.Append("</ALLLEDGERENTRIES.LIST>");
                    }
                }
                InnerXmlVoucher = InnerXmlVoucher.Append(" </VOUCHER>");
                InnerXmlVoucher = InnerXmlVoucher.Append("</TALLYMESSAGE>");
            }
            return InnerXmlVoucher;
        }

        /// <summary>
        /// Appends one LEDGER message for an account row. The name is the account name without the
        /// Common markers, plus the location suffix and, for Type 'C' parties with AliasInCustAc,
        /// the escaped alias. It writes address and license details, the parent group with the same
        /// location suffix and bill-wise tracking for parties, then balances: OpBal and pending
        /// bills when ExpOpeningBalance is set, and stock values for stock ledgers.
        /// </summary>
        private void SetAccount(DataRow drTrn, string Location, long LocationID,bool IsPartyAccount,char PartyType,bool ExpOpeningBalance,object DateFrom,object DateTo, string RupeesSymbol,bool AliasInCustAc)
        {
            // Only used by the stock-value queries below.
            blAccReports objAccReports = new blAccReports(ConnectionString, objSystemDef, objReturnTypes);
            // License rows for this account; each row's Description decides where its number goes.
            DataRow[] drLicense = dsAccLicDetail.Tables[0].Select("FKAccountID=" + BrironexConvert.ToInt64(drTrn["PKAccountID"]).ToString());
            string strLicense2 = "";
            string strLicense1 = "";
            string strPartyAliasName = "";
            foreach (DataRow dr in drLicense)
            {
                // A description containing LICENSE 1 in any case becomes SALESTAXNUMBER; if
                // several match, the last one wins.
                if (dr["Description"].ToString().ToUpper().Contains("LICENSE 1"))
                {
                    strLicense1 = dr["No"].ToString().Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;");
                }
                else
                {
                    // Every other license is appended as an ADDRESS element holding description,
                    // number, issue date and valid-till date, the dates in their default string
                    // form; all of them end up inside the third ADDRESS of the list.
                    strLicense2 = strLicense2 + "<ADDRESS>" + dr["Description"].ToString().Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + ":" + dr["No"].ToString().Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + " IssueDate:" + dr["IssueDate"].ToString() + " ValidTill:" + dr["ValidTill"].ToString() + " </ADDRESS>";
                }

            }
            
            // The alias suffix is built here rather than through GetLocation, so this method
            // leaves the Alias field untouched.
            if (PartyType == 'C' & AliasInCustAc && BrironexConvert.ToString(drTrn["Alias"]) != string.Empty)
            {
                strPartyAliasName = "(" + BrironexConvert.ToString(drTrn["Alias"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + ")";
            }
           
            InnerXmlMaster = InnerXmlMaster.Append("<TALLYMESSAGE xmlns:UDF='TallyUDF'>");
            // Replacements run in order: "(Common)" and "(common)" go first with their brackets,
            // then bare "common" and "Common". "Freight (Common)" becomes "Freight " with the
            // space left; an upper-case "COMMON" is kept.
            InnerXmlMaster = InnerXmlMaster.Append("<LEDGER NAME='" + drTrn["Account"].ToString().Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;").Replace("(Common)", "").Replace("(common)", "").Replace("common", "").Replace("Common", "") + Location + strPartyAliasName + "' RESERVEDNAME=''>");
            // The address list always has three ADDRESS elements: address, station and the license
            // block.
            InnerXmlMaster = InnerXmlMaster.Append("<ADDRESS.LIST TYPE='String'><ADDRESS>" + drTrn["Address"].ToString().Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + "</ADDRESS><ADDRESS>" + drTrn["Station"].ToString().Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + "</ADDRESS><ADDRESS>" + strLicense2 + "</ADDRESS></ADDRESS.LIST>");
            InnerXmlMaster = InnerXmlMaster.Append("<MAILINGNAME.LIST TYPE='String'>");
            InnerXmlMaster = InnerXmlMaster.Append("<MAILINGNAME>" + drTrn["Account"].ToString().Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;").Replace("(Common)", "").Replace("(common)", "").Replace("common", "").Replace("Common", "") + "</MAILINGNAME>");
            InnerXmlMaster = InnerXmlMaster.Append("</MAILINGNAME.LIST>");
            // STARTINGFROM is objSystemDef.FRDate as yyyyMMdd, parsed with Convert.ToDateTime
            // under the current culture.
            InnerXmlMaster = InnerXmlMaster.Append("<STARTINGFROM>" + Convert.ToDateTime(objSystemDef.FRDate).Year.ToString() + Convert.ToDateTime(objSystemDef.FRDate).Month.ToString().PadLeft(2, '0') + Convert.ToDateTime(objSystemDef.FRDate).Day.ToString().PadLeft(2, '0') + "</STARTINGFROM>");
            // Must equal the name given to the currency message written by Starting.
            InnerXmlMaster = InnerXmlMaster.Append("<CURRENCYNAME>" + RupeesSymbol + "</CURRENCYNAME>");
            // A state of "NOT DEFINE" in any case leaves STATENAME out.
            if (drTrn["State"].ToString().ToUpper() != "NOT DEFINE")
                InnerXmlMaster = InnerXmlMaster.Append("<STATENAME>" + drTrn["State"].ToString().Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + "</STATENAME>");
            InnerXmlMaster = InnerXmlMaster.Append("<PINCODE>" + drTrn["Pincode"].ToString() + "</PINCODE>");
            InnerXmlMaster = InnerXmlMaster.Append("<SALESTAXNUMBER>" + strLicense1 + "</SALESTAXNUMBER>");
            InnerXmlMaster = InnerXmlMaster.Append("<COUNTRYNAME>" + drTrn["Country"] + "</COUNTRYNAME>");
            // U maps to Unregistered, C to Composition, and any other value, including empty, to
            // Regular.
            InnerXmlMaster = InnerXmlMaster.Append("<GSTREGISTRATIONTYPE>" + (drTrn["PartyGstType"].ToString() == "U" ? "Unregistered" : drTrn["PartyGstType"].ToString() == "C" ? "Composition" : "Regular") + "</GSTREGISTRATIONTYPE>");
            // The parent gets the same location suffix, so it points at the located group copy
            // that SetAccGroup writes.
            InnerXmlMaster = InnerXmlMaster.Append("<PARENT>" + drTrn["AccountGroup"].ToString().Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + Location + "</PARENT>");
            InnerXmlMaster = InnerXmlMaster.Append("<BILLCREDITPERIOD></BILLCREDITPERIOD>");
            InnerXmlMaster = InnerXmlMaster.Append("<GSTTYPE/>");
            InnerXmlMaster = InnerXmlMaster.Append("<APPROPRIATEFOR/>");
            InnerXmlMaster = InnerXmlMaster.Append("<PARTYGSTIN>" + drTrn["GSTNo"] + "</PARTYGSTIN>");
            InnerXmlMaster = InnerXmlMaster.Append("<SERVICECATEGORY/>");
            InnerXmlMaster = InnerXmlMaster.Append("<EXCISEDUTYTYPE/>");
            InnerXmlMaster = InnerXmlMaster.Append("<EXCISENATUREOFPURCHASE/>");
            InnerXmlMaster = InnerXmlMaster.Append("<LEDGERFBTCATEGORY/>");
            // Only party ledgers are bill-wise, which the BILLALLOCATIONS below and in voucher
            // entries rely on.
            if (IsPartyAccount)
                InnerXmlMaster = InnerXmlMaster.Append("<ISBILLWISEON>Yes</ISBILLWISEON>");
            else
                InnerXmlMaster = InnerXmlMaster.Append("<ISBILLWISEON>No</ISBILLWISEON>");
            InnerXmlMaster = InnerXmlMaster.Append("<ISCOSTCENTRESON>No</ISCOSTCENTRESON>");
            InnerXmlMaster = InnerXmlMaster.Append("<ISINTERESTON>No</ISINTERESTON>");
            InnerXmlMaster = InnerXmlMaster.Append("<ALLOWINMOBILE>No</ALLOWINMOBILE>");
            InnerXmlMaster = InnerXmlMaster.Append("<ISCONDENSED>No</ISCONDENSED>");
            InnerXmlMaster = InnerXmlMaster.Append("<AFFECTSSTOCK>No</AFFECTSSTOCK>");
            InnerXmlMaster = InnerXmlMaster.Append("<FORPAYROLL>No</FORPAYROLL>");
            InnerXmlMaster = InnerXmlMaster.Append("<INTERESTONBILLWISE>No</INTERESTONBILLWISE>");
            InnerXmlMaster = InnerXmlMaster.Append("<OVERRIDEINTEREST>No</OVERRIDEINTEREST>");
            InnerXmlMaster = InnerXmlMaster.Append("<OVERRIDEADVINTEREST>No</OVERRIDEADVINTEREST>");
            InnerXmlMaster = InnerXmlMaster.Append("<USEFORVAT>No</USEFORVAT>");
            InnerXmlMaster = InnerXmlMaster.Append("<IGNORETDSEXEMPT>No</IGNORETDSEXEMPT>");
            InnerXmlMaster = InnerXmlMaster.Append("<ISTCSAPPLICABLE>No</ISTCSAPPLICABLE>");
            InnerXmlMaster = InnerXmlMaster.Append("<ISTDSAPPLICABLE>No</ISTDSAPPLICABLE>");
            InnerXmlMaster = InnerXmlMaster.Append("<ISFBTAPPLICABLE>No</ISFBTAPPLICABLE>");
            InnerXmlMaster = InnerXmlMaster.Append("<ISGSTAPPLICABLE>No</ISGSTAPPLICABLE>");
            InnerXmlMaster = InnerXmlMaster.Append("<ISEXCISEAPPLICABLE>No</ISEXCISEAPPLICABLE>");
            InnerXmlMaster = InnerXmlMaster.Append("<ISTDSEXPENSE>No</ISTDSEXPENSE>");
            InnerXmlMaster = InnerXmlMaster.Append("<ISEDLIAPPLICABLE>No</ISEDLIAPPLICABLE>");
            InnerXmlMaster = InnerXmlMaster.Append("<ISRELATEDPARTY>No</ISRELATEDPARTY>");
            InnerXmlMaster = InnerXmlMaster.Append("<SHOWINPAYSLIP>No</SHOWINPAYSLIP>");
            InnerXmlMaster = InnerXmlMaster.Append("<USEFORGRATUITY>No</USEFORGRATUITY>");
            InnerXmlMaster = InnerXmlMaster.Append("<FORSERVICETAX>No</FORSERVICETAX>");
            InnerXmlMaster = InnerXmlMaster.Append("<ISINPUTCREDIT>No</ISINPUTCREDIT>");
            InnerXmlMaster = InnerXmlMaster.Append("<ISEXEMPTED>No</ISEXEMPTED>");
            InnerXmlMaster = InnerXmlMaster.Append("<ISABATEMENTAPPLICABLE>No</ISABATEMENTAPPLICABLE>");
            InnerXmlMaster = InnerXmlMaster.Append("<TDSDEDUCTEEISSPECIALRATE>No</TDSDEDUCTEEISSPECIALRATE>");
            InnerXmlMaster = InnerXmlMaster.Append("<AUDITED>No</AUDITED>");
            // SORTPOSITION is the account's own id.
            InnerXmlMaster = InnerXmlMaster.Append("<SORTPOSITION>" + drTrn["PKAccountID"] + "</SORTPOSITION>");
            // With opening balances, OpBal is written as a decimal with its stored sign.
            if (ExpOpeningBalance)
            {
                InnerXmlMaster = InnerXmlMaster.Append("<OPENINGBALANCE>" + BrironexConvert.ToDecimal(drTrn["OpBal"]).ToString() + "</OPENINGBALANCE>");
            }
            else if ((drTrn["AccountGroup"].ToString().TrimEnd().ToUpper() == "OPENING STOCK" || drTrn["AccountGroup"].ToString().TrimEnd().ToUpper() == "STOCK-IN-HAND") & (!ExpOpeningBalance) & IsClosingBalance && DateFrom != System.DBNull.Value && DateTo != System.DBNull.Value) // Closing SH will retain SOH
            {
                // Without opening balances, stock ledgers (group OPENING STOCK or STOCK-IN-HAND,
                // ignoring case and trailing spaces) get the stock value at the financial-year
                // start, provided IsClosingBalance is on and both dates are given. A COMMON ledger
                // queries location 0; the others use their own LocationID.
                long FKLocationID = LocationID;
                if (BrironexConvert.ToString(drTrn["Account"]).ToUpper().Contains("COMMON") == true)
                {
                    FKLocationID = 0;
                }
                // FYSDate is parsed with SystemClass.General.objGl as the format provider.
                FYSDate = Convert.ToDateTime(objSystemDef.FRDate, SystemClass.General.objGl);

                // Both ends of the range are FYSDate's date, so the query covers a single day.
                DataSet dsOpCL = objAccReports.blGetOpClStockDtl(BrironexConvert.ToDateTime(FYSDate).Date, BrironexConvert.ToDateTime(FYSDate).Date, FKLocationID, StockValCalcOn);

                if (dsOpCL.Tables.Count > 0 && dsOpCL.Tables[0].Rows.Count > 0)
                {
                    // The values of all returned rows are summed; nothing is written when no rows
                    // come back.
                    decimal CLStockVal = BrironexConvert.ToDecimal(dsOpCL.Tables[0].Compute("Sum(CLStockVal)", ""));
                    InnerXmlMaster = InnerXmlMaster.Append("<OPENINGBALANCE>" + CLStockVal.ToString() + "</OPENINGBALANCE>");
                }
            }
            // The NAME here must match the LEDGER NAME attribute above, so both use the same
            // suffixes.
            InnerXmlMaster = InnerXmlMaster.Append("<LANGUAGENAME.LIST>");
            InnerXmlMaster = InnerXmlMaster.Append("<NAME.LIST TYPE='String'>");
            InnerXmlMaster = InnerXmlMaster.Append("<NAME>" + drTrn["Account"].ToString().Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;").Replace("(Common)", "").Replace("(common)", "").Replace("common", "").Replace("Common", "") + Location + strPartyAliasName + "</NAME>");
            InnerXmlMaster = InnerXmlMaster.Append("</NAME.LIST>");
            InnerXmlMaster = InnerXmlMaster.Append("<LANGUAGEID>1033</LANGUAGEID>");
            InnerXmlMaster = InnerXmlMaster.Append("</LANGUAGENAME.LIST>");
            if (ExpOpeningBalance)
            {
                // Pending bills for this account; LocationID 0 turns the location test into "(0=0
                // Or ...)", which matches every location, while 3 gives "(3=0 Or FKLocationID=3)".
                DataRow[] drBill = dsOpeningBills.Tables[0].Select("FKAccountID=" + BrironexConvert.ToInt64(drTrn["PKAccountID"]).ToString() + " And (" + LocationID.ToString() + "=0 Or FKLocationID=" + LocationID.ToString() + ")");
                foreach (DataRow dr in drBill)
                {
                    InnerXmlMaster = InnerXmlMaster.Append("<BILLALLOCATIONS.LIST>");
                    // Bill and due dates are parsed with Convert.ToDateTime and written as
                    // yyyyMMdd.
                    InnerXmlMaster = InnerXmlMaster.Append("<BILLDATE>" + Convert.ToDateTime(dr["DATE"]).Year.ToString() + Convert.ToDateTime(dr["DATE"]).Month.ToString().PadLeft(2, '0') + Convert.ToDateTime(dr["DATE"]).Day.ToString().PadLeft(2, '0') + "</BILLDATE>");
                    InnerXmlMaster = InnerXmlMaster.Append("<NAME>" + dr["EntryNo"].ToString() + "</NAME>");
                    InnerXmlMaster = InnerXmlMaster.Append("<BILLCREDITPERIOD>" + Convert.ToDateTime(dr["DueDate"]).Year.ToString() + Convert.ToDateTime(dr["DueDate"]).Month.ToString().PadLeft(2, '0') + Convert.ToDateTime(dr["DueDate"]).Day.ToString().PadLeft(2, '0') + "</BILLCREDITPERIOD>");
                    InnerXmlMaster = InnerXmlMaster.Append("<ISADVANCE>No</ISADVANCE>");
                    // DueAmt is written with its sign flipped.
                    InnerXmlMaster = InnerXmlMaster.Append("<OPENINGBALANCE>" + (-1 * BrironexConvert.ToDecimal(dr["DueAmt"])).ToString() + "</OPENINGBALANCE>");

                    InnerXmlMaster = InnerXmlMaster.Append("</BILLALLOCATIONS.LIST>");
                }
            }

            // With opening balances, stock ledgers instead get one closing value per day from
            // DateFrom to DateTo inclusive: a 31-day range makes 31 stock queries.
            if ((drTrn["AccountGroup"].ToString().TrimEnd().ToUpper() == "OPENING STOCK" || drTrn["AccountGroup"].ToString().TrimEnd().ToUpper() == "STOCK-IN-HAND") & (ExpOpeningBalance) & IsClosingBalance && DateFrom != System.DBNull.Value && DateTo != System.DBNull.Value)
            {
                long FKLocationID = LocationID;
                // A COMMON stock ledger uses location 0 and turns IsClosingBalance off, so no
                // later stock ledger in this export writes stock values.
                if (BrironexConvert.ToString(drTrn["Account"]).ToUpper().Contains("COMMON") == true)
                {
                    FKLocationID = 0;
                    IsClosingBalance = false;
                }
                // Starts from DateFrom as given, time part included.
                DateTime InvDate = BrironexConvert.ToDateTime(DateFrom);
                FYSDate = Convert.ToDateTime(objSystemDef.FRDate, SystemClass.General.objGl);
                // Runs while the day is not later than DateTo's date; the day advances by one at
                // the end of each pass.
                while (InvDate <= BrironexConvert.ToDateTime(DateTo).Date)
                {
                    // FYSDate steps back a year at a time until it is not after the day being
                    // processed.
                    while (FYSDate > BrironexConvert.ToDateTime(InvDate))
                    {
                        FYSDate = BrironexConvert.ToDateTime(FYSDate).AddYears(-1);
                    }
                    // Each day is queried as a one-day range; days without rows are skipped.
                    DataSet dsOpCL = objAccReports.blGetOpClStockDtl(BrironexConvert.ToDateTime(InvDate).Date, BrironexConvert.ToDateTime(InvDate).Date, FKLocationID, StockValCalcOn);

                    if (dsOpCL.Tables.Count > 0 && dsOpCL.Tables[0].Rows.Count > 0)
                    {
                        // Sum of CLStockVal over every row returned for that day.
                        decimal CLStockVal = BrironexConvert.ToDecimal(dsOpCL.Tables[0].Compute("Sum(CLStockVal)", ""));
                        InnerXmlMaster = InnerXmlMaster.Append("<LEDGERCLOSINGVALUES.LIST>");
                        InnerXmlMaster = InnerXmlMaster.Append("<DATE>" + BrironexConvert.ToDateTime(InvDate).Year.ToString() + BrironexConvert.ToDateTime(InvDate).Month.ToString().PadLeft(2, '0') + BrironexConvert.ToDateTime(InvDate).Day.ToString().PadLeft(2, '0') + "</DATE>");
                        InnerXmlMaster = InnerXmlMaster.Append("<Amount>" + CLStockVal.ToString() + "</Amount>");
                        InnerXmlMaster = InnerXmlMaster.Append("</LEDGERCLOSINGVALUES.LIST>");
                    }

                    InvDate = InvDate.AddDays(1.0);
                }
            }
            // Fixed empty lists that close every ledger message.
            InnerXmlMaster = InnerXmlMaster.Append("<LEDGERAUDITCLASS.LIST>");
            InnerXmlMaster = InnerXmlMaster.Append("<LEDAUDITPERIOD.LIST/>");
            InnerXmlMaster = InnerXmlMaster.Append("</LEDGERAUDITCLASS.LIST>");
            InnerXmlMaster = InnerXmlMaster.Append("<AUDITENTRIES.LIST/>");
            InnerXmlMaster = InnerXmlMaster.Append("<TDSEXEMPTIONRULES.LIST/> ");
            InnerXmlMaster = InnerXmlMaster.Append("<DEDUCTINSAMEVCHRULES.LIST/>");
            InnerXmlMaster = InnerXmlMaster.Append("<LOWERDEDUCTION.LIST>");
            InnerXmlMaster = InnerXmlMaster.Append("<LOWERDEDUCTIONDETAILS.LIST/>");
            InnerXmlMaster = InnerXmlMaster.Append("</LOWERDEDUCTION.LIST>");
            InnerXmlMaster = InnerXmlMaster.Append("</LEDGER>");
            InnerXmlMaster = InnerXmlMaster.Append("</TALLYMESSAGE>");
        }

        /// <summary>
        /// Appends one GROUP message. Without a location the group is named as stored and its
        /// parent is MasterGroupName; with one, the name and reserved name get the suffix and the
        /// parent is the plain group, so each located copy sits under its unlocated group.
        /// </summary>
        private void SetAccGroup(DataRow dr, string Location)
        {
            InnerXmlMaster = InnerXmlMaster.Append("<TALLYMESSAGE xmlns:UDF='TallyUDF'>");
            // The name is escaped by hand and used unchanged as both NAME and RESERVEDNAME.
            InnerXmlMaster = InnerXmlMaster.Append("<GROUP NAME='" + dr["AccountGroup"].ToString().Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + Location + "' RESERVEDNAME='" + dr["AccountGroup"].ToString().Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + Location + "'>");
            if (Location == "")
                InnerXmlMaster = InnerXmlMaster.Append("<PARENT>" + dr["MasterGroupName"].ToString().Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + "</PARENT>");
            else
                InnerXmlMaster = InnerXmlMaster.Append("<PARENT>" + dr["AccountGroup"].ToString().Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + "</PARENT>");
            InnerXmlMaster = InnerXmlMaster.Append("<ISBILLWISEON>No</ISBILLWISEON>");
            InnerXmlMaster = InnerXmlMaster.Append("<ISCOSTCENTRESON>No</ISCOSTCENTRESON>");
            InnerXmlMaster = InnerXmlMaster.Append("<ISADDABLE>No</ISADDABLE>");
            InnerXmlMaster = InnerXmlMaster.Append("<ISSUBLEDGER>No</ISSUBLEDGER>");
            InnerXmlMaster = InnerXmlMaster.Append("<ISREVENUE>No</ISREVENUE>");
            InnerXmlMaster = InnerXmlMaster.Append("<AFFECTSGROSSPROFIT>No</AFFECTSGROSSPROFIT>");
            InnerXmlMaster = InnerXmlMaster.Append("<ISDEEMEDPOSITIVE>No</ISDEEMEDPOSITIVE>");
            InnerXmlMaster = InnerXmlMaster.Append("<TRACKNEGATIVEBALANCES>No</TRACKNEGATIVEBALANCES>");
            InnerXmlMaster = InnerXmlMaster.Append("<ISCONDENSED>No</ISCONDENSED>");
            InnerXmlMaster = InnerXmlMaster.Append("<AFFECTSSTOCK>No</AFFECTSSTOCK>");
            InnerXmlMaster = InnerXmlMaster.Append("<ISGROUPFORLOANRCPT>No</ISGROUPFORLOANRCPT>");
            InnerXmlMaster = InnerXmlMaster.Append("<ISGROUPFORLOANPYMNT>No</ISGROUPFORLOANPYMNT>");
            // SORTPOSITION comes from the No column.
            InnerXmlMaster = InnerXmlMaster.Append("<SORTPOSITION>" + dr["No"] + "</SORTPOSITION>");
            InnerXmlMaster = InnerXmlMaster.Append("<LANGUAGENAME.LIST>");
            InnerXmlMaster = InnerXmlMaster.Append("<NAME.LIST TYPE='String'>");
            // Must match the NAME attribute above, suffix included.
            InnerXmlMaster = InnerXmlMaster.Append("<NAME>" + dr["AccountGroup"].ToString().Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + Location + "</NAME>");
            InnerXmlMaster = InnerXmlMaster.Append("</NAME.LIST>");
            InnerXmlMaster = InnerXmlMaster.Append("<LANGUAGEID>1033</LANGUAGEID>");
            InnerXmlMaster = InnerXmlMaster.Append("</LANGUAGENAME.LIST>");
            InnerXmlMaster = InnerXmlMaster.Append("</GROUP>");
            InnerXmlMaster = InnerXmlMaster.Append("</TALLYMESSAGE>");
        }

        /// <summary>
        /// Returns the "(location)" suffix for a voucher row and, as a side effect, sets the Alias
        /// field for the same row. The suffix is given only when AddLocation is set, the account
        /// name does not contain COMMON in any case, and the party Type is not 'C'; the alias only
        /// for Type 'C' with AliasInCustAc and a non-empty alias. Example: a Type 'C' party with
        /// alias RJ gives Location "" and Alias "(RJ)".
        /// </summary>
        private string GetLocation(DataRow dr, char PartyType, bool AddLocation, bool AliasInCustAc)
        {
            string Location = "";
            // Cleared on every call, so a row without an alias never carries the previous row's
            // alias.
            Alias = "";

            if (AddLocation == true && BrironexConvert.ToString(dr["Account"]).ToUpper().Contains("COMMON") == false && PartyType!='C')
            {
                Location = BrironexConvert.ToString(dr["StockLocation"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;");
                // A blank location is returned without brackets.
                if (Location.Trim().Length != 0)
                {
                    Location = "(" + Location + ")";
                }
            }
            // The alias test does not look at AddLocation, so aliases are added whether or not
            // locations are.
            if (PartyType == 'C' & AliasInCustAc && BrironexConvert.ToString(dr["Alias"]) != string.Empty)
            {
                Alias = "(" + BrironexConvert.ToString(dr["Alias"]).Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + ")";
            }
            return Location;
        }

        private string SetDealerType(long FKAccountID)
        {
            // Looks for the account's 'License 4' row; without one, an empty dealer nature is
            // written.
            DataRow[] drLicense = dsAccLicDetail.Tables[0].Select("FKAccountID=" + FKAccountID.ToString() + "And Description='License 4'");
            if (drLicense.Length > 0)
            {
                // Spaces around the number are trimmed before it is written.
                return BrironexConvert.ToString(drLicense[0]["No"]).Trim();
            }
            else return "";
        }

        /// <summary>
        /// Returns the assessable value as text, keeping its sign for SINV, PDRN and SDRN and
        /// negating it for every other alias; a purchase value of 1000 becomes "-1000".
        /// </summary>
        private string SetVAT(decimal VATAssessableValue, string TranAlias)
        {
            if (TranAlias == "SINV" || TranAlias == "PDRN" || TranAlias == "SDRN")
            {
            }
            else
            {
                VATAssessableValue = -1 * VATAssessableValue;
            }
            return VATAssessableValue.ToString();
        }

        /// <summary>
        /// Writes bill allocations for a sales credit or debit note row. Each adjustment of the
        /// voucher becomes an Agst Ref of its absolute amount, and what is left of the row's
        /// absolute amount becomes a New Ref named VoucherNo; SDRN writes both with a negative
        /// sign. Example: a row of -1000 with one adjustment of 700 gives 700 and 300, or -700 and
        /// -300 for SDRN.
        /// </summary>
        private void SAddAdjBillDetail(long FKSeriesID, long FKVoucherID, DataRow dr, string VoucherNo, string TranAlias)
        {

            int Type = TranAlias == "SDRN" ? -1 : 1;
            decimal AdjAmtTot = System.Math.Abs(BrironexConvert.ToDecimal(dr["VoucherAmt"]));

            // Adjustments are matched by voucher only, so every party row of the voucher lists all
            // of them.
            DataRow[] drAdj = dtAdjInInvoiceAndCrNoteGet.Select("FKSeriesID=" + FKSeriesID.ToString() + " And PKVoucherID=" + FKVoucherID.ToString());
            if (drAdj.Length != 0)
            {
                foreach (DataRow drInv in drAdj)
                {
                    InnerXmlVoucher = InnerXmlVoucher.Append("<BILLALLOCATIONS.LIST>");
                    InnerXmlVoucher = InnerXmlVoucher.Append("<NAME> " + BrironexConvert.ToString(drInv["EntryNo"]).Trim().Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + "</NAME>");
                    InnerXmlVoucher = InnerXmlVoucher.Append("<BILLTYPE>Agst Ref</BILLTYPE>");

                    InnerXmlVoucher = InnerXmlVoucher.Append("<AMOUNT> " + (Type * (Math.Abs(BrironexConvert.ToDecimal(drInv["AdjAmt"])))).ToString() + "</AMOUNT>");

                    InnerXmlVoucher = InnerXmlVoucher.Append("</BILLALLOCATIONS.LIST>");
                    // The absolute adjustment is taken off, so the remainder can only shrink.
                    AdjAmtTot -= Math.Abs(BrironexConvert.ToDecimal(drInv["AdjAmt"]));
                }
            }

            // Nothing is written when the adjustments cover the whole amount or more.
            if (AdjAmtTot > 0)
            {
                InnerXmlVoucher = InnerXmlVoucher.Append("<BILLALLOCATIONS.LIST>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<NAME> " + VoucherNo.Trim() + "</NAME>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<BILLTYPE>New Ref</BILLTYPE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<AMOUNT> " + (Type * AdjAmtTot).ToString() + "</AMOUNT>");

                InnerXmlVoucher = InnerXmlVoucher.Append("</BILLALLOCATIONS.LIST>");
            }
        }

        /// <summary>
        /// Purchase counterpart of SAddAdjBillDetail: bill names carry the adjustment's RefNo in
        /// brackets, VoucherNo arrives already as "EntryNo(GrNo)", and PDRN flips the sign of both
        /// kinds of allocation.
        /// </summary>
        private void PAddAdjBillDetail(long FKSeriesID, long FKVoucherID, DataRow dr, string VoucherNo, string TranAlias, string RefNo)
        {

            int Type = TranAlias == "PDRN" ? -1 : 1;
            decimal AdjAmtTot = System.Math.Abs(BrironexConvert.ToDecimal(dr["VoucherAmt"]));

            DataRow[] drAdj = dtAdjInInvoiceAndCrNoteGet.Select("FKSeriesID=" + FKSeriesID.ToString() + " And PKVoucherID=" + FKVoucherID.ToString());
            if (drAdj.Length != 0)
            {
                foreach (DataRow drInv in drAdj)
                {
                    InnerXmlVoucher = InnerXmlVoucher.Append("<BILLALLOCATIONS.LIST>");
                    // Each adjustment is named "EntryNo(RefNo)" from its own row.
                    InnerXmlVoucher = InnerXmlVoucher.Append("<NAME> " + BrironexConvert.ToString(drInv["EntryNo"]).Trim().Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + "(" + BrironexConvert.ToString(drInv["RefNo"]).Trim().Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + ")</NAME>");
                    InnerXmlVoucher = InnerXmlVoucher.Append("<BILLTYPE>Agst Ref</BILLTYPE>");

                    InnerXmlVoucher = InnerXmlVoucher.Append("<AMOUNT> " + (Type * (Math.Abs(BrironexConvert.ToDecimal(drInv["AdjAmt"])))).ToString() + "</AMOUNT>");

                    InnerXmlVoucher = InnerXmlVoucher.Append("</BILLALLOCATIONS.LIST>");
                    AdjAmtTot -= Math.Abs(BrironexConvert.ToDecimal(drInv["AdjAmt"]));
                }
            }

            // The remainder is named with VoucherNo alone, which already holds the bracketed
            // reference.
            if (AdjAmtTot > 0)
            {
                InnerXmlVoucher = InnerXmlVoucher.Append("<BILLALLOCATIONS.LIST>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<NAME> " + VoucherNo.Trim() + "</NAME>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<BILLTYPE>New Ref</BILLTYPE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<AMOUNT> " + (Type * AdjAmtTot).ToString() + "</AMOUNT>");

                InnerXmlVoucher = InnerXmlVoucher.Append("</BILLALLOCATIONS.LIST>");
            }
        }

        /// <summary>
        /// Writes bill allocations for a sales invoice party row from dtAdjCrNoteInInvoiceGet,
        /// always with a negative sign. AdjAmt is used with its own sign rather than its absolute
        /// value: a row of 1000 with an adjustment of 400 writes -400 and a New Ref of -600.
        /// </summary>
        private void SCrNoteAdjBillDetail(long FKSeriesID, long FKVoucherID, DataRow dr, string VoucherNo, string TranAlias)
        {

            int Type = -1;
            decimal AdjAmtTot = System.Math.Abs(BrironexConvert.ToDecimal(dr["VoucherAmt"]));
            // Matched by series and voucher only, as in the other bill helpers.
            DataRow[] drAdj = dtAdjCrNoteInInvoiceGet.Select("FKSeriesID=" + FKSeriesID.ToString() + " And PKVoucherID=" + FKVoucherID.ToString());
            if (drAdj.Length != 0)
            {
                foreach (DataRow drInv in drAdj)
                {
                    InnerXmlVoucher = InnerXmlVoucher.Append("<BILLALLOCATIONS.LIST>");
                    InnerXmlVoucher = InnerXmlVoucher.Append("<NAME> " + BrironexConvert.ToString(drInv["EntryNo"]).Trim().Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + "</NAME>");
                    InnerXmlVoucher = InnerXmlVoucher.Append("<BILLTYPE>Agst Ref</BILLTYPE>");

                    InnerXmlVoucher = InnerXmlVoucher.Append("<AMOUNT> " + (Type * BrironexConvert.ToDecimal(drInv["AdjAmt"])).ToString() + "</AMOUNT>");

                    InnerXmlVoucher = InnerXmlVoucher.Append("</BILLALLOCATIONS.LIST>");
                    // A negative AdjAmt here raises the remainder instead of lowering it.
                    AdjAmtTot -= BrironexConvert.ToDecimal(drInv["AdjAmt"]);
                }
            }

            if (AdjAmtTot > 0)
            {
                InnerXmlVoucher = InnerXmlVoucher.Append("<BILLALLOCATIONS.LIST>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<NAME> " + VoucherNo.Trim() + "</NAME>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<BILLTYPE>New Ref</BILLTYPE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<AMOUNT> " + (Type * AdjAmtTot).ToString() + "</AMOUNT>");

                InnerXmlVoucher = InnerXmlVoucher.Append("</BILLALLOCATIONS.LIST>");
            }
        }

        /// <summary>
        /// Purchase counterpart with a positive sign; names carry RefNo in brackets, and the New
        /// Ref is named "VoucherNo(RefNo)".
        /// </summary>
        private void PCrNoteAdjBillDetail(long FKSeriesID, long FKVoucherID, DataRow dr, string VoucherNo, string TranAlias,string RefNo)
        {

            int Type = 1;
            decimal AdjAmtTot = System.Math.Abs(BrironexConvert.ToDecimal(dr["VoucherAmt"]));
            // Reads the same table as SCrNoteAdjBillDetail, filtered by this purchase invoice's
            // series and id.
            DataRow[] drAdj = dtAdjCrNoteInInvoiceGet.Select("FKSeriesID=" + FKSeriesID.ToString() + " And PKVoucherID=" + FKVoucherID.ToString());
            if (drAdj.Length != 0)
            {
                foreach (DataRow drInv in drAdj)
                {
                    InnerXmlVoucher = InnerXmlVoucher.Append("<BILLALLOCATIONS.LIST>");
                    InnerXmlVoucher = InnerXmlVoucher.Append("<NAME> " + BrironexConvert.ToString(drInv["EntryNo"]).Trim().Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + "(" + BrironexConvert.ToString(drInv["RefNo"]).Trim().Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + ")</NAME>");
                    InnerXmlVoucher = InnerXmlVoucher.Append("<BILLTYPE>Agst Ref</BILLTYPE>");

                    InnerXmlVoucher = InnerXmlVoucher.Append("<AMOUNT> " + (Type * BrironexConvert.ToDecimal(drInv["AdjAmt"])).ToString() + "</AMOUNT>");

                    InnerXmlVoucher = InnerXmlVoucher.Append("</BILLALLOCATIONS.LIST>");
                    AdjAmtTot -= BrironexConvert.ToDecimal(drInv["AdjAmt"]);
                }
            }

            if (AdjAmtTot > 0)
            {
                InnerXmlVoucher = InnerXmlVoucher.Append("<BILLALLOCATIONS.LIST>");
                // The purchase reference is escaped but not trimmed, unlike the adjustment names
                // above.
                InnerXmlVoucher = InnerXmlVoucher.Append("<NAME> " + VoucherNo.Trim() + "(" + RefNo.Replace("&", "&amp;").Replace("'", " &apos; ").Replace("<", "&lt;").Replace(">", "&gt;") + ")</NAME>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<BILLTYPE>New Ref</BILLTYPE>");
                InnerXmlVoucher = InnerXmlVoucher.Append("<AMOUNT> " + (Type * AdjAmtTot).ToString() + "</AMOUNT>");

                InnerXmlVoucher = InnerXmlVoucher.Append("</BILLALLOCATIONS.LIST>");
            }
        }

        /// <summary>
        /// Runs uspGetCanceledAndZeroAmtVoucher for the range, series and location filter;
        /// GetSeriesData merges its first two tables into the voucher and detail tables.
        /// </summary>
        public DataSet blGetCanceledAndZeroAmtSalesInvDtl(object FromDate, object ToDate, long FKSeriesID, string LocationID)
        {
            // Keys and values are matched by position, so the two arrays must stay in the same
            // order.
            string[] keysToUSP = { "FromDate", "ToDate", "FKSeriesID", "LocationID" };
            object[] valueToUSP = { FromDate, ToDate, FKSeriesID,LocationID };
            var dsExpTable = SystemClass.GlobalConnection.GetDataSet("uspGetCanceledAndZeroAmtVoucher", keysToUSP, valueToUSP, ConnectionString);
            return dsExpTable;
        }


        /// <summary>
        /// Runs uspCrCardAccountsGet and returns its single value as text; a null result becomes
        /// whatever BrironexConvert.ToString gives for it.
        /// </summary>
        public string blCrCardAccountsGet()
        {
            return BrironexConvert.ToString(SystemClass.GlobalConnection.GetScallerValue("uspCrCardAccountsGet", ConnectionString));
        }

        /// <summary>
        /// Receipt adjustments from uspAdjInvInRcptGet. VoucherType is passed as FKSeriesID and
        /// MainID is null, so the procedure is called with series, range and location only.
        /// </summary>
        public DataTable blAdjInvInRcptGet(object FromDate, object ToDate, long VoucherType, string LocationID)
        {
            string[] keysToUSP = { "FKSeriesID", "MainID", "FromDate", "ToDate", "LocationID" };
            object[] valueToUSP = { VoucherType, null, FromDate, ToDate, LocationID };
            DataTable dt = SystemClass.GlobalConnection.GetDataTable("uspAdjInvInRcptGet", keysToUSP, valueToUSP, ConnectionString);
            return dt;
        }
        /// <summary>
        /// Payment adjustments from uspAdjInvInPaymentGet, with the same parameter layout.
        /// </summary>
        public DataTable blAdjInvInPaymentGet(object FromDate, object ToDate, long VoucherType, string LocationID)
        {
            string[] keysToUSP = { "FKSeriesID", "MainID", "FromDate", "ToDate", "LocationID" };
            object[] valueToUSP = { VoucherType, null, FromDate, ToDate, LocationID };
            DataTable dt = SystemClass.GlobalConnection.GetDataTable("uspAdjInvInPaymentGet", keysToUSP, valueToUSP, ConnectionString);
            return dt;
        }
        /// <summary>
        /// Credit and debit note adjustments from uspAdjInInvoiceAndCrNoteGet, with the same
        /// parameter layout.
        /// </summary>
        public DataTable blAdjInInvoiceAndCrNoteGet(object FromDate, object ToDate, long VoucherType, string LocationID)
        {
            string[] keysToUSP = { "FKSeriesID", "MainID", "FromDate", "ToDate", "LocationID" };
            object[] valueToUSP = { VoucherType, null, FromDate, ToDate, LocationID };
            DataTable dt = SystemClass.GlobalConnection.GetDataTable("uspAdjInInvoiceAndCrNoteGet", keysToUSP, valueToUSP, ConnectionString);
            return dt;
        }
        /// <summary>
        /// Runs uspAdjCrNoteInSInvoiceGet with the same parameter layout.
        /// </summary>
        public DataTable blAdjCrNoteInSInvoiceGet(object FromDate, object ToDate, long VoucherType, string LocationID)
        {
            string[] keysToUSP = { "FKSeriesID", "MainID", "FromDate", "ToDate", "LocationID" };
            object[] valueToUSP = { VoucherType, null, FromDate, ToDate, LocationID };
            DataTable dt = SystemClass.GlobalConnection.GetDataTable("uspAdjCrNoteInSInvoiceGet", keysToUSP, valueToUSP, ConnectionString);
            return dt;
        }
        /// <summary>
        /// Fills dtAdjCrNoteInInvoiceGet through uspAdjCrNoteInInvoiceGet; the bill helpers for
        /// both sales and purchase invoices read that one table.
        /// </summary>
        public DataTable blAdjCrNoteInPInvoiceGet(object FromDate, object ToDate, long VoucherType, string LocationID)
        {
            string[] keysToUSP = { "FKSeriesID", "MainID", "FromDate", "ToDate", "LocationID" };
            object[] valueToUSP = { VoucherType, null, FromDate, ToDate, LocationID };
            DataTable dt = SystemClass.GlobalConnection.GetDataTable("uspAdjCrNoteInInvoiceGet", keysToUSP, valueToUSP, ConnectionString);
            return dt;
        }

        /// <summary>
        /// All ledgers with opening balances from uspLedgerGetAllWithOpBal, for the location filter
        /// and the current user; blExportData uses it when ExpOpeningBalance is set.
        /// </summary>
        public DataSet blGetAllLedgerAccWithOpBal(string Location)
        {
            string[] keysToUSP = { "LocationID", "FKUserID" };
            // The location filter is passed as the string the caller built, not as a single id.
            object[] valueToUSP = { Location, objSystemDef.UserID };
            var dsLedgerAcc = SystemClass.GlobalConnection.GetDataSet("uspLedgerGetAllWithOpBal", keysToUSP,valueToUSP, ConnectionString);
            return dsLedgerAcc;
        }

    }
}
