/*
 * Builds a vendor ledger report. blViewData sends the caller's filters as named values to
 * blGetReportData. For report type 'L' only, it then rewrites the first returned table in place,
 * in row order, over several passes. It blanks repeated invoice header cells and all-zero amount
 * cells, writes a Balance on the last row of each invoice or payment run, drops rows left with no
 * amount and no remark, and fills a running DueBalance per vendor. SetColumnList and SetParamList
 * describe the columns and inputs of the same report; the ledger layout includes the ID columns
 * that blViewData groups on.
 */
using System;
using System.Data;
using SystemClass;
using GeneralClass;
using static SystemClass.General;

namespace BL.Reports
{
    /// <summary>
    /// Both constructors assign the same GetDataSP value, so it is set whichever way the object is
    /// created.
    /// </summary>
    class blVendorLedger : blReports
    {
        public blVendorLedger()
        {
            GetDataSP = "uspGetVendorLedger";
        }

        /// <summary>
        /// Forwards the connection string and settings objects to blReports unchanged, then sets
        /// GetDataSP as the parameterless constructor does.
        /// </summary>
        public blVendorLedger(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspGetVendorLedger";
        }

        /// <summary>
        /// Returns the DataSet from blGetReportData. For report types other than 'L' it is returned
        /// untouched; for 'L' the rows of the first table are edited, summed and pruned below, so
        /// callers receive the modified table.
        /// </summary>
        public DataSet blViewData(DateTime fromDate, DateTime toDate, DataTable PartyFilter, char ReportType, bool OnlyAdjustInAccount, long FKLocationID, long PartyID, long AccountID, bool PrintPDCRcpt, string ColumnString, bool PrintOpBal)
        {
            DataSet ds = new DataSet();
            // InvID and InvSrID hold the invoice keys of the run being tracked. Flag counts rows
            // so that the first row only records its keys and is never compared against the zero
            // start values.
            long InvID = 0, InvSrID = 0; long Flag = 1;
            // ParamName and ParamValue are matched by position, not by the method's argument
            // order: ColumnString sits before PrintPDCRcpt here, so reordering one array without
            // the other would send values under the wrong names.
            string[] ParamName = { "DateFrom", "DateUpto", "PartyFilter", "RptType", "OnlyAdjustInAccount", "FKLocationID", "PartyID", "AccountID", "ColumnString", "PrintPDCRcpt", "PrintOpBal" };
            object[] ParamValue = { fromDate, toDate, PartyFilter, ReportType, OnlyAdjustInAccount, FKLocationID, PartyID, AccountID, ColumnString, PrintPDCRcpt, PrintOpBal };

            ds = blGetReportData(ParamName, ParamValue);

            decimal Bal = 0.0M;
            if (ReportType == 'L') //Ledger
            {
                // The header-blanking pass runs only when the result has an FKInvoiceID column.
                if (ds.Tables[0].Columns.Contains("FKInvoiceID"))
                {
                    foreach (DataRow r in ds.Tables[0].Rows)
                    {
                        if (Flag == 1)
                        {
                            InvID = BrironexConvert.ToInt64(r["FKInvoiceID"]);
                            InvSrID = BrironexConvert.ToInt64(r["FKInvoiceSrID"]);
                        }
                        else if (InvID > 0 && InvID == BrironexConvert.ToInt64(r["FKInvoiceID"]) && InvSrID == BrironexConvert.ToInt64(r["FKInvoiceSrID"]))
                        {
                            // A row with the same positive FKInvoiceID and FKInvoiceSrID as the
                            // tracked run is a repeat line of that invoice. Its invoice numbers,
                            // dates and amounts are cleared so they show only on the run's first
                            // row; e.g. three rows for invoice 5 in series 2 keep the header on
                            // the first row and lose it on the other two.
                            r["PurchaseInvNo"] = DBNull.Value;
                            r["VendorInvNo"] = DBNull.Value;
                            r["NetAmt"] = DBNull.Value;
                            r["DueAmt"] = DBNull.Value;
                            r["PaidAmt"] = DBNull.Value;
                            r["PurchaseInvDate"] = DBNull.Value;
                            r["VendorInvDate"] = DBNull.Value;
                        }
                        else
                        {
                            // A different key pair starts a new run. The keys are not updated in
                            // the repeat branch, so a run stays open until the keys change.
                            InvID = BrironexConvert.ToInt64(r["FKInvoiceID"]);
                            InvSrID = BrironexConvert.ToInt64(r["FKInvoiceSrID"]);
                        }
                        // When PayAmt, Interest, Rebate and PDCAmt all convert to zero, those
                        // cells and PaymentMode are cleared so the row shows no payment at all.
                        if (BrironexConvert.ToInt64(r["PayAmt"]) == 0 && BrironexConvert.ToInt64(r["Interest"]) == 0 && BrironexConvert.ToInt64(r["Rebate"]) == 0 && BrironexConvert.ToInt64(r["PDCAmt"]) == 0)
                        {
                            r["PayAmt"] = DBNull.Value;
                            r["Interest"] = DBNull.Value;
                            r["Rebate"] = DBNull.Value;
                            r["PDCAmt"] = DBNull.Value;
                            r["PaymentMode"] = DBNull.Value;
                        }
                        // The same clearing applied to the invoice amounts; on a repeat row these
                        // cells were already cleared in the branch above.
                        if (BrironexConvert.ToInt64(r["NetAmt"]) == 0 && BrironexConvert.ToInt64(r["DueAmt"]) == 0 && BrironexConvert.ToInt64(r["PaidAmt"]) == 0)
                        {
                            r["NetAmt"] = DBNull.Value;
                            r["DueAmt"] = DBNull.Value;
                            r["PaidAmt"] = DBNull.Value;
                        }
                        Flag++;
                    }
                }
                if (ReportType == 'L') //Ledger
                {
                    // Balance pass: each iteration consumes one run of adjacent rows sharing an
                    // invoice key pair, or failing that a payment key pair. It sums DueAmt minus
                    // PayAmt over the run and writes the sum to the run's last row. Only adjacent
                    // rows form a run, so one invoice split by other rows gets separate balances.
                    for (Int32 i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        InvID = BrironexConvert.ToInt64(ds.Tables[0].Rows[i]["FKInvoiceID"]);
                        InvSrID = BrironexConvert.ToInt64(ds.Tables[0].Rows[i]["FKInvoiceSrID"]);
                        // An invoice run needs a positive FKInvoiceID and a non-zero
                        // FKInvoiceSrID; otherwise the row is tried as a payment run keyed by
                        // PKPayID and FKSeriesID.
                        if (InvID > 0 && InvSrID != 0)
                        {
                            while (BrironexConvert.ToInt64(ds.Tables[0].Rows[i]["FKInvoiceID"]) == BrironexConvert.ToInt64(InvID) && BrironexConvert.ToInt64(ds.Tables[0].Rows[i]["FKInvoiceSrID"]) == BrironexConvert.ToInt64(InvSrID))
                            {
                                Bal = Bal + BrironexConvert.ToDecimal(ds.Tables[0].Rows[i]["DueAmt"]) - BrironexConvert.ToDecimal(ds.Tables[0].Rows[i]["PayAmt"]);
                                // On the table's last row, i is advanced and the loop left at
                                // once, so the while condition never indexes past the end. After a
                                // key mismatch, i already points at the next run's first row.
                                if ((i + 1) == ds.Tables[0].Rows.Count)
                                {
                                    i++;
                                    break;
                                }
                                else
                                    i++;
                            }
                        }
                        else
                        {
                            InvID = BrironexConvert.ToInt64(ds.Tables[0].Rows[i]["PKPayID"]);
                            InvSrID = BrironexConvert.ToInt64(ds.Tables[0].Rows[i]["FKSeriesID"]);
                            if (InvID > 0 && InvSrID != 0)
                            {
                                while (BrironexConvert.ToInt64(ds.Tables[0].Rows[i]["PKPayID"]) == BrironexConvert.ToInt64(InvID) && BrironexConvert.ToInt64(ds.Tables[0].Rows[i]["FKSeriesID"]) == BrironexConvert.ToInt64(InvSrID))
                                {
                                    Bal = Bal + BrironexConvert.ToDecimal(ds.Tables[0].Rows[i]["DueAmt"]) - BrironexConvert.ToDecimal(ds.Tables[0].Rows[i]["PayAmt"]);
                                    if ((i + 1) == ds.Tables[0].Rows.Count)
                                    {
                                        i++;
                                        break;
                                    }
                                    else
                                        i++;
                                }
                            }
                            else
                            {
                                // A row with neither key pair forms a run of its own. This
                                // increment and the i-- below land back on it, and it gets Balance
                                // 0 because Bal is still 0.
                                i++;
                            }
                        }
                        // Steps back to the run's last row so Balance is written there and the for
                        // loop's i++ reaches the next run. Trace: rows 0 to 2 share an invoice and
                        // row 3 is a payment. The invoice loop stops with i = 3 and i-- gives 2;
                        // the payment loop hits the end with i = 4 and i-- gives 3.
                        i--;
                        ds.Tables[0].Rows[i]["Balance"] = BrironexConvert.ToDecimal(Bal);
                        Bal = 0.00M;
                    }

                    // Drops rows with no invoice amount, no payment and no remark, for example a
                    // repeat invoice row whose payments were all zero before the blanking above.
                    // Select gathers the matches first and they are removed afterwards, so the
                    // Rows collection is not changed while it is being looped over.
                    var drT = ds.Tables[0].Select(" NetAmt is Null  And PayAmt is Null And IsNull(Remark,'')=''");
                    for (Int32 i = 0; i < drT.Length; i++)
                    {
                        ds.Tables[0].Rows.Remove(drT[i]);
                    }

                    // Running DueBalance per vendor: Bal restarts at each new FKVendorID run, and
                    // every row in the run gets the cumulative DueAmt minus PayAmt so far. E.g.
                    // rows with Due 100/Pay 0 and then Due 0/Pay 40 show 100 and then 60.
                    for (Int32 i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        Bal = 0.00M;
                        DataRow dr = ds.Tables[0].Rows[i];
                        long PartyId = BrironexConvert.ToInt64(dr["FKVendorID"]);
                        // The i < Count test stops the inner loop at the table end. The i-- after
                        // it undoes the overshoot so the for loop resumes on the next vendor's
                        // first row.
                        while (i < ds.Tables[0].Rows.Count && BrironexConvert.ToInt64(ds.Tables[0].Rows[i]["FKVendorID"]) == BrironexConvert.ToInt64(PartyId))
                        {
                            Bal = Bal + BrironexConvert.ToDecimal(ds.Tables[0].Rows[i]["DueAmt"]) - BrironexConvert.ToDecimal(ds.Tables[0].Rows[i]["PayAmt"]);
                            ds.Tables[0].Rows[i]["DueBalance"] = Bal;
                            i++;
                        }
                        i--;
                    }
                }
            }
            return ds;
        }

        public override void SetColumnList(string ReportFlag)
        {
            Int32 I = 0;
            if (ReportFlag == "L")
            {
                base.SetColumnList(ReportFlag);
                AddVendorColumns(ref I, true, true, false);
                AddDateColumn("SortingDate", "SortingDate", 10, false, false, I++, DBNull.Value, false);
                AddStringColumn("TranName", "TranName", 10, false, false, I++, DBNull.Value, true);
                AddStringColumn("PurchaseInvNo", "PurchaseInvNo", 18,true, true, I++, DBNull.Value, false);
                AddDateColumn("PurchaseInvDate", "PurchaseInvDate", 18, true, true, I++, DBNull.Value, false);
                AddStringColumn("VendorInvNo", "Ref. No", 18, true, true, I++, DBNull.Value, false);
                AddDateColumn("VendorInvDate", "Ref. Date", 18, true, true, I++, DBNull.Value, false);
                AddAmountColumn("NetAmt", "NetAmt", 18, true, true, I++, true, true, 'y', false);
                AddAmountColumn("PaidAmt", "PaidAmt", 18, true, true, I++, true, true, 'y', false);
                AddAmountColumn("DueAmt", "DueAmt", 18, true, true, I++, true, true, 'y', false);
                AddDateColumn("PayDate", "PayDate", 15, true, true, I++, DBNull.Value, false);
                AddStringColumn("PayNo", "PayNo", 18, true, true, I++, DBNull.Value, false);
                AddStringColumn("PaymentMode", "PaymentMode", 18, true, true, I++, DBNull.Value, false);
                AddAmountColumn("PayAmt", "PayAmt", 18, true, true, I++, true, true, 'y', false);
                AddAmountColumn("Interest", "Interest", 18, true, true, I++, true, true, 'y', false);
                AddAmountColumn("Rebate", "Rebate", 18, true, true, I++, true, true, 'y', false);
                AddAmountColumn("PDCAmt", "PDCAmt", 18, true, true, I++, true, true, 'y', false);
                // Balance and DueBalance are the columns blViewData computes. They receive false
                // in the two arguments where the input amount columns above receive true.
                AddAmountColumn("Balance", "Balance", 18, true, true, I++, false, false, 'y', false);
                AddAmountColumn("DueBalance", "DueBalance", 18, true, true, I++, false, false, 'y', false);
                AddStringColumn("Remark", "Remark", 20, true, true, I++, DBNull.Value, false);
                ColumnStr colsc = null;
                // Remark is looked up by FieldName after it is added, then marked visible, printed
                // and mandatory. If no match is found, the column stays as added.
                colsc = ColumnList.Find(x => x.FieldName == "Remark");
                if (colsc != null)
                {
                    colsc.Visible = true;
                    colsc.Print = true;
                    colsc.IsMandatory = true;
                }
                // These four key columns are the ones blViewData groups rows by when it writes
                // Balance, so the ledger layout must keep them.
                AddIDColumn("FKInvoiceID", "FKInvoiceID", 10, false, false, I++, true);
                AddIDColumn("FKInvoiceSrID", "FKInvoiceSrID", 10, false, false, I++, true);
                AddIDColumn("PKPayID", "PKPayID", 20, false, false, I++, false);
                AddIDColumn("FKSeriesID", "FKSeriesID", 20, false, false, I++, false);
                AddStringColumn("PTranName", "PTranName", 20, false, false, I++, DBNull.Value, false);
                AddStringColumn("UserName", "UserName", 15, false, false, I++, DBNull.Value, false);
                AddStringColumn("CreatedBy", "Created By", 15, false, false, I++, DBNull.Value, false);
            }
            else
            {
                base.SetColumnList(ReportFlag);
                if (ReportFlag == "M")
                {
                    AddStringColumn("Month", "Month", 18, true, true, I++, DBNull.Value, false);
                }
                if (ReportFlag == "D")
                {
                    AddDateColumn("EntryDate", "EntryDate", 18, true, true, I++, DBNull.Value, false);
                }
                AddVendorColumns(ref I, true, true, false);
                AddAmountColumn("NetAmt", "NetAmt", 18, true, true, I++, true, true, 'y', false);
                AddAmountColumn("DueAmt", "DueAmt", 18, true, true, I++, true, true, 'y', false);
                AddAmountColumn("PayAmt", "PayAmt", 18, true, true, I++, true, true, 'y', false);
                AddAmountColumn("Balance", "Balance", 18, true, true, I++, true, true, 'y', false);
            }

        }

        /// <summary>
        /// Registers the report's input controls on rtabHome in groups rgb1 to rgb3. It then sets
        /// ParamCount to 11, the number of ParamName entries blViewData sends, although only nine
        /// parameters are added here.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(System.DateTime), "rtabHome", "", 1, 0, "Date Range", 0, 0, true, null);
            AddParam("Location", "cboLocation", typeof(System.Int64), "rtabHome", "rgb1", 2, 5, "Location", 100, 100, true, null);
            // The ReportType control is given "L", the flag under which the ledger columns and
            // blViewData's row processing apply.
            AddParam("ReportType", "cboReportType", typeof(System.Char), "rtabHome", "rgb1", 3, 3, "Report Type", 100, 100, true, "L");
            AddParam("ShowOnAccTrn", "CheckBox", typeof(bool), "rtabHome", "rgb3", 4, 4, "Only Unadjusted Transactions", 160, 25, true, true);
            AddParam("PrintPDCRcpt", "CheckBox", typeof(System.Boolean), "rtabHome", "rgb3", 5, 8, "Print PDC Entries", 110, 25, true, null);
            AddParam("PrintOpBal", "CheckBox", typeof(System.Boolean), "rtabHome", "rgb3", 6, 10, "Print Opening Balance", 170, 25, true, null);
            AddParam("Vendor", "cboVendor", typeof(System.Int64), "rtabHome", "rgb2", 7, 6, "Vendor", 100, 100, true, null);
            AddParam("PostingAcc", "cboAccount", typeof(System.Int64), "rtabHome", "rgb2", 8, 7, "Posting A/c", 100, 100, true, null);
            AddParam("Vendorbtn", "btnVendorFilter", typeof(string), "rtabHome", "rgb2", 9, 2, "Vendor", 75, 100, true, null);
            ParamCount = 11;
            ColumnStrPos = 9;
        }


    }
}
