/*
 * Builds the data behind ledger-style account reports and describes their columns and filter
 * parameters. blViewData picks one of four stored procedures by a report-type code and passes
 * parallel name and value arrays through SystemClass.GlobalConnection.GetDataSet. It then computes
 * running Credit-minus-Debit balances, either inline for statements or through blCalculateBalance
 * for the voucher register, and appends a name-to-print column before committing row changes.
 * blAccLedgerDisplayDetail fetches detail rows and runs the same balance pass keyed by its GroupBy
 * code, and both balance passes delete the rows of zero-balance accounts when zero balances are
 * hidden. SetColumnList and SetParamList extend the base report's column and parameter lists per
 * report flag.
 */
using System;
using System.Data;
using BL.Custom_Controls;

namespace BL.Reports
{
    /// <summary>
    /// Report logic layered on blReports; every query uses the base's objSystemDef and
    /// ConnectionString.
    /// </summary>
    internal class blLedgerDisplayRpt : blReports
    {
        public blLedgerDisplayRpt()
        {
        }

        /// <summary>
        /// Hands the connection string and system objects to the base, whose members the methods
        /// below read.
        /// </summary>
        public blLedgerDisplayRpt(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) 
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        /// <summary>
        /// brife :- blViewData
        /// </summary>
        public DataSet blViewData(Int64 PKAccountID, DateTime fromDate, DateTime toDate, DataTable AccoutFilter, Boolean BetweenDate, Int64 FKLocationID, Boolean ShowZeroBalance, Boolean InclNilTran, Char RptType, Int64 FKBranchID, Boolean IsConsolidated)
        {
            DataSet dsLedgerDisplay = new DataSet();

            // Parsed once here; every branch sends it as the FromDate or FYSDate parameter, so the
            // 'A' branch starts from this date rather than from fromDate.
            DateTime FRDate = System.Convert.ToDateTime(objSystemDef.CurrFRDate, SystemClass.General.objGl);
            dcNameToPrint dcname;

            // Only the codes 'A', 'V', 'G' and 'S' fetch data; any other code leaves
            // dsLedgerDisplay as an empty DataSet with no tables.
            if (RptType == 'A')
            {
                // ParamName and ParamValue are matched by position, so an entry added to one must
                // go at the same index in the other.
                String[] ParamName =
                {
                    "AccountFilter",
                    "AsOnDate",
                    "FKLocationID",
                    "IsZeroBalance",
                    "FromDate",
                    "FKUserID",
                    "IsConsolidated",
                    "InclNilTran"
                };
                // The 'A' report is as-on: toDate goes to AsOnDate, while fromDate and BetweenDate
                // are not sent.
                object[] ParamValue =
                {
                     AccoutFilter,
                     toDate,
                     FKLocationID,
                     ShowZeroBalance,
                     FRDate,
                     objSystemDef.UserID,
                     IsConsolidated,
                     InclNilTran
                };
                // No client-side balance or zero-balance pass follows for this type;
                // ShowZeroBalance is left to the procedure.
                dsLedgerDisplay = SystemClass.GlobalConnection.GetDataSet("uspAccLegder", ParamName, ParamValue, ConnectionString);
            }
            else if (RptType == 'V') //Voucher Register Report
            {
                Boolean IsOtherLocation = false;
                // An account ID of -1 switches to other-location mode: the account filter is sent
                // as null, and blCalculateBalance then runs one balance over rows ordered by Seq
                // and LedgerDate instead of one balance per account.
                if (PKAccountID == -1)
                {
                    IsOtherLocation = true;
                    AccoutFilter = null;
                }
                String[] ParamName =
                {
                    "AccountFilter",
                    "FromDate",
                    "ToDate",
                    "BetweenDate",
                    "FKLocationID",
                    "FYSDate",
                    "IsOtherLocation",
                    "FKBranchID",
                    "FKUserID",
                    "IsConsolidated",
                    "InclNilTran"
                };
                object[] ParamValue =
                {
                     AccoutFilter,
                     fromDate,
                     toDate,
                     BetweenDate,
                     FKLocationID,
                     FRDate,
                     IsOtherLocation,
                     FKBranchID,
                     objSystemDef.UserID,
                     IsConsolidated,
                     InclNilTran
                };
                dsLedgerDisplay = SystemClass.GlobalConnection.GetDataSet("uspAccLegderDisplay", ParamName, ParamValue, ConnectionString);
                // May delete the rows of zero-balance accounts; those deletions are committed by
                // AcceptChanges at the end of this method.
                blCalculateBalance(dsLedgerDisplay, RptType, IsOtherLocation, ShowZeroBalance);
            }
            else if (RptType == 'G') //Group Ledger Report
            {
                String[] ParamName =
                {
                    "AccountFilter",
                    "FromDate",
                    "ToDate",
                    "BetweenDate",
                    "FKLocationID",
                    "InclNilTran",
                    "IsSummary",
                    "IsZeroBalance"
                };
                // Same procedure as 'S', but with IsSummary false and ShowZeroBalance sent as
                // IsZeroBalance, so the 'G' report gets no client-side pass.
                object[] ParamValue =
                {
                     AccoutFilter,
                     fromDate,
                     toDate,
                     BetweenDate,
                     FKLocationID,
                     InclNilTran,
                     false,
                     ShowZeroBalance
                };
                dsLedgerDisplay = SystemClass.GlobalConnection.GetDataSet("uspGeneralLedger", ParamName, ParamValue, ConnectionString);
            }
            else if (RptType == 'S') //Statement Report
            {
                String[] ParamName =
                {
                    "AccountFilter",
                    "FromDate",
                    "ToDate",
                    "BetweenDate",
                    "FKLocationID",
                    "InclNilTran",
                    "IsSummary"
                };
                // IsSummary is true and no zero-balance flag is sent; zero-balance accounts are
                // removed by the loop below instead.
                object[] ParamValue =
                {
                     AccoutFilter,
                     fromDate,
                     toDate,
                     BetweenDate,
                     FKLocationID,
                     InclNilTran,
                     true
                };
                dsLedgerDisplay = SystemClass.GlobalConnection.GetDataSet("uspGeneralLedger", ParamName, ParamValue, ConnectionString);

                // Bal and Balancetype are added here so the loop below has columns to write the
                // running balance into.
                if (dsLedgerDisplay != null && dsLedgerDisplay.Tables.Count>0)
                {
                    dsLedgerDisplay.Tables[0].Columns.Add("Bal", typeof(decimal));
                    dsLedgerDisplay.Tables[0].Columns.Add("Balancetype", typeof(string));
                }

                // MasterAccTmp tracks the group being summed and BalTmp its running balance; the
                // loop expects rows of one MasterAccount to arrive together, since a group met
                // again later starts from a fresh balance.
                String MasterAccTmp = "";
                Decimal BalTmp = 0;

                foreach (DataRow dr in dsLedgerDisplay.Tables[0].Rows)
                {
                    if (MasterAccTmp != dr["MasterAccount"].ToString())
                    {
                        // On a group change, if zero balances are hidden and the finished group
                        // closed at exactly 0, all of that group's rows are deleted.
                        if (MasterAccTmp != "" && ShowZeroBalance == false && BalTmp == 0)
                        {
                            // Single quotes in the name are doubled so the DataTable.Select filter
                            // stays a valid quoted literal.
                            DataRow[] drTemps = dsLedgerDisplay.Tables[0].Select("MasterAccount='" + MasterAccTmp.Replace("'", "''") + "'");
                            foreach (DataRow dr1 in drTemps)
                            {
                                dr1.Delete();
                            }
                        }
                        MasterAccTmp = dr["MasterAccount"].ToString();
                        BalTmp = 0;
                    }

                    // Example: Credit 100 followed by Debit 150 gives 100 and then -50, so the two
                    // rows show 100 Cr and then 50 Dr.
                    BalTmp = BalTmp + GeneralClass.BrironexConvert.ToDecimal(dr["Credit"]) - GeneralClass.BrironexConvert.ToDecimal(dr["Debit"]);

                    dr["Bal"] = Math.Abs(BalTmp);
                    // A balance of exactly 0 is labelled Dr here, whereas blCalculateBalance
                    // labels it Cr.
                    dr["Balancetype"] = (BalTmp > 0) ? "Cr" : "Dr";
                }
            }


            // The print settings are copied in and SetExpression is called with "Account" before
            // the column is attached to the first table, so every report type must return at least
            // one table.
            dcname = new dcNameToPrint();
            dcname.AddressToPrint = objSystemDef.AddressToPrint;
            dcname.StationToPrint = objSystemDef.StationToPrint;
            dcname.PincodeToPrint = objSystemDef.PincodeToPrint;
            dcname.Phone1ToPrint = objSystemDef.Phone1ToPrint;
            dcname.Phone2ToPrint = objSystemDef.Phone2ToPrint;
            dcname.SetExpression("Account");
            dsLedgerDisplay.Tables[0].Columns.Add(dcname);
            // AcceptChanges removes rows left in Deleted state by the balance passes and marks the
            // rest Unchanged, so callers see only the kept rows.
            dsLedgerDisplay.AcceptChanges();
            return dsLedgerDisplay;
        }
        /// <summary>
        /// brife :- blAccLedgerDisplayDetail
        /// </summary>
        public DataSet blAccLedgerDisplayDetail(Int64 PKAccountID, DateTime fromDate, DateTime toDate, DataTable AccoutFilter, Boolean BetweenDate, Char GroupBy, Int64 FKLocationID, Boolean ShowZeroBalance, Boolean InclNilTran, Int64 FKBranchID, Boolean IsConsolidated)
        {

            DateTime FRDate = System.Convert.ToDateTime(objSystemDef.CurrFRDate, SystemClass.General.objGl);

            DataSet dsLedgerDisplay = new DataSet();
            DataSet dsDocumentForOther = new DataSet();

            Boolean IsOtherLocation = false;
            // Same -1 rule as the 'V' branch of blViewData: the filter is sent as null and
            // other-location mode is on.
            if (PKAccountID == -1)
            {
                IsOtherLocation = true;
                AccoutFilter = null;
            }

            String[] ParamName =
            {
                "AccountFilter",
                "FromDate",
                "ToDate",
                "BetweenDate",
                "FKLocationID",
                "GroupBy",
                "FYSDate",
                "IsOtherLocation",
                "FKBranchID",
                "FKUserID",
                "IsConsolidated",
                "InclNilTran"
            };
            // GroupBy goes both to the procedure and, at the call below, to blCalculateBalance as
            // its RptType, so only a GroupBy of 'V' gets per-account balances and zero-balance
            // deletion.
            object[] ParamValue =
            {
                 AccoutFilter,
                fromDate,
                 toDate,
                 BetweenDate,
                 FKLocationID,
                 GroupBy,
                 FRDate,
                 IsOtherLocation,
                 FKBranchID,
                 objSystemDef.UserID,
                 IsConsolidated,
                 InclNilTran
            };
            dsLedgerDisplay = SystemClass.GlobalConnection.GetDataSet("uspAccLegderDisplayDtl", ParamName, ParamValue, ConnectionString);

            blCalculateBalance(dsLedgerDisplay, GroupBy, IsOtherLocation, ShowZeroBalance);

            // No AcceptChanges is called here, so rows deleted by the balance pass stay in the
            // table in Deleted state, and readers must skip them by RowState.
            return dsLedgerDisplay;
        }

        /// <summary>
        /// Writes running Credit-minus-Debit balances into the Bal and Balancetype columns of the
        /// first table, which it does not create, so the fetched result must already have them. For
        /// 'V' outside other-location mode, rows are walked in PKAccountID order and the balance
        /// restarts for each account; otherwise one balance runs over all rows. Negative balances
        /// are shown as Dr with the sign dropped, and zero or above as Cr: an opening row with
        /// Debit 200 gives Bal 200, Dr.
        /// </summary>
        public void blCalculateBalance(DataSet dsLedgerDisplay, Char RptType, Boolean IsOtherLocation, Boolean ShowZeroBalance)
        {
            Decimal Bal = 0;
            Int64 PKAccountID = 0;
            if (RptType == 'V')
            {
                DataRow[] drTemps;
                if (IsOtherLocation == false)
                {
                    // Select with an empty filter returns every row; sorting by PKAccountID groups
                    // each account together so the reset below meets it only once.
                    drTemps = dsLedgerDisplay.Tables[0].Select("", "PKAccountID");
                }
                else
                {
                    // In other-location mode PKAccountID stays 0, so no per-account reset or
                    // deletion happens and the balance runs over all rows in Seq, LedgerDate
                    // order.
                    drTemps = dsLedgerDisplay.Tables[0].Select("", "Seq , LedgerDate");
                }

                foreach (DataRow dr in drTemps)
                {
                    // Reading fields of a Deleted row throws, so rows already deleted are skipped.
                    if (dr.RowState != DataRowState.Deleted)
                    {
                        if (IsOtherLocation == false)
                        {
                            if (PKAccountID != GeneralClass.BrironexConvert.ToInt64(dr["PKAccountID"]))
                            {
                                // PKAccountID > 0 skips the first row, where no account has been
                                // summed yet.
                                if (PKAccountID > 0 && ShowZeroBalance == false && Bal == 0)
                                {
                                    // Example: account 12 with Credit 50 and Debit 50 closes at 0,
                                    // so all its rows are marked deleted when account 13 begins.
                                    DataRow[] drTemps2 = dsLedgerDisplay.Tables[0].Select("PKAccountID=" + PKAccountID.ToString());
                                    foreach (DataRow dr1 in drTemps2)
                                    {
                                        dr1.Delete();
                                    }
                                }
                                Bal = 0;
                                PKAccountID = GeneralClass.BrironexConvert.ToInt64(dr["PKAccountID"]);
                            }
                        }
                        // Rows whose Seq is "2" receive the current balance but do not change it.
                        if (GeneralClass.BrironexConvert.ToString(dr["Seq"]) != "2")
                        {
                            Bal = Bal + GeneralClass.BrironexConvert.ToDecimal(dr["Credit"]) - GeneralClass.BrironexConvert.ToDecimal(dr["Debit"]);
                        }

                        if (Bal < 0)
                        {
                            dr["Balancetype"] = "Dr";
                            dr["Bal"] = GeneralClass.BrironexConvert.ToDecimal(-1 * Bal);
                        }
                        else
                        {
                            dr["Balancetype"] = "Cr";
                            dr["Bal"] = GeneralClass.BrironexConvert.ToDecimal(Bal);
                        }
                    }
                }
                // Repeats the zero check for the final account, which no later account change
                // would reach.
                if (PKAccountID > 0 && ShowZeroBalance == false && Bal == 0)
                {
                    DataRow[] drTemps2 = dsLedgerDisplay.Tables[0].Select("PKAccountID=" + PKAccountID.ToString());
                    foreach (DataRow dr1 in drTemps2)
                    {
                        dr1.Delete();
                    }
                }
            }
            else
            {
                // Without a sort, rows are summed in table order and none are deleted, so
                // ShowZeroBalance has no effect on this path.
                foreach (DataRow dr in dsLedgerDisplay.Tables[0].Rows)
                {
                    if (dr.RowState != DataRowState.Deleted)
                    {
                        if (GeneralClass.BrironexConvert.ToString(dr["Seq"]) != "2")
                        {
                            Bal = Bal + GeneralClass.BrironexConvert.ToDecimal(dr["Credit"]) - GeneralClass.BrironexConvert.ToDecimal(dr["Debit"]);
                        }

                        if (Bal < 0)
                        {
                            dr["Balancetype"] = "Dr";
                            dr["Bal"] = GeneralClass.BrironexConvert.ToDecimal(-1 * Bal);
                        }
                        else
                        {
                            dr["Balancetype"] = "Cr";
                            dr["Bal"] = GeneralClass.BrironexConvert.ToDecimal(Bal);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Calls the base first, then adds columns by report flag; each flag test is independent,
        /// so one flag can collect columns from several blocks.
        /// </summary>
        public override void SetColumnList(String ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            if (ReportFlag == "A" || ReportFlag == "V" || ReportFlag == "G" || ReportFlag == "VM" || ReportFlag == "GM" || ReportFlag == "S" || ReportFlag == "SM")
            {
                AddStringColumn("Acc Group", "Acc Group", 30, false, false, 5, DBNull.Value, false);
                AddStringColumn("Alias", "Alias", 30, false, false, 7, DBNull.Value, false);
                AddStringColumn("Address", "Address", 30, false, false, 8, DBNull.Value, false);
                AddStringColumn("Pincode", "Pincode", 30, false, false, 9, DBNull.Value, false);
                AddStringColumn("Station", "Station", 30, false, false, 10, DBNull.Value, false);
                AddStringColumn("Phone1", "Phone1", 30, false, false, 11, DBNull.Value, false);
                AddStringColumn("Phone2", "Phone2", 30, false, false, 12, DBNull.Value, false);
                AddStringColumn("Area", "Area", 30, false, false, 13, DBNull.Value, false);
                AddStringColumn("Region", "Region", 30, false, false, 14, DBNull.Value, false);
                AddStringColumn("Locality", "Locality", 30, false, false, 14, DBNull.Value, false);
                AddStringColumn("NameToPrint", "NameToPrint", 30, false, false, 36, DBNull.Value, false);
            }
            if (ReportFlag == "A")
            {
                // Only "A" registers Account with its two true flags; the voucher, group and
                // statement flags add it with those flags false.
                AddStringColumn("Account", "Account", 30, true, true, 6, DBNull.Value, false);
            }
            if (ReportFlag == "V" || ReportFlag == "G" || ReportFlag == "S" || ReportFlag == "VM" || ReportFlag == "GM" || ReportFlag == "SM")
            {
                // The last argument is true only for "VM" among these flags.
                AddStringColumn("Account", "Account", 30, false, false, 6, DBNull.Value, ReportFlag=="VM");
                AddIDColumn("PKAccountID", "PKAccountID/N", 10, false, false, 0, false);
                AddIDColumn("FKSeriesID", "FKSeriesID/N", 10, false, false, 1, true);
                AddIDColumn("PKVoucherID", "PKVoucherID/N", 10, false, false, 2, true);
                AddIDColumn("PKAccGrpID", "PKAccGrpID/N", 10, false, false, 3, false);
                AddStringColumn("Entry No", "Entry No", 30, false, false, 16, DBNull.Value, false);
                AddStringColumn("TranAlias", "TranAlias", 30, false, false, 17, DBNull.Value, true);
                AddStringColumn("VoucherNarration", "Narration", 30, true, true, 18, DBNull.Value, false);
                AddStringColumn("VoucherType", "VoucherType", 30, false, false, 24, DBNull.Value, false);
                AddStringColumn("RefNo", "RefNo", 30, false, false, 25, DBNull.Value, false);
                AddDateColumn("RefDate", "RefDate", 15, false, false, 26, DBNull.Value, false);
                AddStringColumn("ChequeNo", "ChequeNo", 15, false, false, 27, DBNull.Value, false);
                AddStringColumn("ChequeDate", "ChequeDate", 15, false, false, 28, DBNull.Value, false);
                AddStringColumn("Remarks", "Remarks", 30, false, false, 29, DBNull.Value, false);
                AddStringColumn("UserName", "UserName", 20, false, false, 36, DBNull.Value, false);
            }
            if (ReportFlag == "MM" || ReportFlag == "DM")
            {
                AddStringColumn("Account", "Account", 30, false, false, 6, DBNull.Value, true);
            }
            if (ReportFlag == "M" || ReportFlag == "V" || ReportFlag == "G" || ReportFlag == "D" || ReportFlag == "S" || ReportFlag=="VM" || ReportFlag == "GM" || ReportFlag == "MM" || ReportFlag == "DM" || ReportFlag == "SM")
            {
                // The caption is "Month" only for flag "M"; the field is LedgerDate in every case.
                AddDateColumn("LedgerDate", (ReportFlag == "M") ? "Month" : "Date", 15, true, true, 4, DBNull.Value, false);
                AddStringColumn("Vch Type", "Particulars", 30, true, true, 15, DBNull.Value, false);
                AddAmountColumn("Bal", "Balance", 15, true, true, 21, false, false, 'y', false);
                AddStringColumn("Balancetype", "", 5, true, true, 22, DBNull.Value, false);
                AddColumn("Seq", "Seq", 20, false, false, DBNull.Value, typeof(int), 23, false, false, DBNull.Value, false);
            }
            // Debit and Credit are added for every flag, including flags that match none of the
            // blocks above.
            AddAmountColumn("Debit", "Debit", 12, true, true, 19, true, true, 'y', false);
            AddAmountColumn("Credit", "Credit", 12, true, true, 20, true, true, 'y', false);

            if (ReportFlag == "V" || ReportFlag =="VM")
            {
                AddStringColumn("Month", "Month", 15, false, false, 30, DBNull.Value, false);
                AddColumn("EntryDateMonthID", "EntryDateMonthID", 20, false, false, DBNull.Value, typeof(int), 31, false, false, DBNull.Value, false);
                AddColumn("EntryDateYearID", "EntryDateYearID", 20, false, false, DBNull.Value, typeof(int), 32, false, false, DBNull.Value, false);
                AddStringColumn("MasterGroup", "MasterGroup", 30, false, false, 33, DBNull.Value, false);
                AddStringColumn("MasterGroup1", "MasterGroup1", 30, false, false, 34, DBNull.Value, false);
                AddStringColumn("MasterGroup2", "MasterGroup2", 30, false, false, 35, DBNull.Value, false);


            }
            if (ReportFlag == "GM" || ReportFlag == "SM")
            {
                // MasterAccount gets the same position value 6 as Account for the "GM" and "SM"
                // flags.
                AddStringColumn("MasterAccount", "Master Account", 30, false, false, 6, DBNull.Value, true);
            }

        }

        /// <summary>
        /// Registers six filter inputs after the base ones, each tagged with the ReportFlag passed
        /// in: a date range, location and account combos, an account-filter button and two check
        /// boxes.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(DateTime), ReportFlag, "", 1, 1, "Date Range", 100, 100, true, null, 0);
            AddParam("Location", "cboLocation", typeof(Char), ReportFlag, "rgb1", 2, 5, "Location", 70, 180, true, null, 1);
            AddParam("Account", "cboAccount", typeof(String), ReportFlag, "rgb1", 3, 0, "Account", 70, 180, true, null, 0);
            AddParam("btnAccount", "btnAccountFilter", typeof(String), ReportFlag, "rgb2", 4, 3, "Select Account", 100, 100, true, null, 2);
            AddParam("Show0Balance", "CheckBox", typeof(Boolean), ReportFlag, "rgb2", 5, 6, "Show 0 Balance Account", 155, 20, true, null, 0);
            AddParam("InclNilTran", "CheckBox", typeof(Boolean), ReportFlag, "rgb2", 6, 7, "Include Nil Transaction A/c", 155, 20, true, null, 0);
            ParamCount = 11;
        }

    }
}
