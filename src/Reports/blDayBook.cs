/*
 * Builds day-book reports from stored-procedure results. For Type 'D' it calls one procedure per
 * account in AccountFilter and builds a two-sided cash-book table, with receipts on the Dr side
 * and payments on the Cr side. Each account gets its own amount column. Receipt and payment rows
 * of the same date are paired onto one line, and every date block ends with balance c/f, Total and
 * balance b/f rows. Any other Type reads a register through uspRegister, which
 * blSalesDayBookDetail then tidies. GetDataTableDayBook defines the table shape that SetColumnList
 * lays out for display, and GetDataSP is shared with the base class and must be set before
 * blGetReportData runs.
 */
using System;
using System.Data;
using GeneralClass;
using SystemClass;

namespace BL.Reports
{
    /// <summary>
    /// Day-book report logic built on blReports. Every query uses the inherited ConnectionString,
    /// and most also use objSystemDef.UserID. The column and parameter helpers (AddDateColumn,
    /// AddParam and the rest) also come from the base class.
    /// </summary>
    class blDayBook : blReports
    {
        /// <summary>
        /// GetDataSP starts empty. The non-'D' path of blDayBookViewData sets it to uspRegister
        /// just before calling blGetReportData, so no procedure name is needed at construction.
        /// </summary>
        public blDayBook()
        {
            this.GetDataSP = "";
        }

        /// <summary>
        /// Hands the connection string and system objects to blReports. ConnectionString and
        /// objSystemDef.UserID from the base are what every report query below sends.
        /// </summary>
        public blDayBook(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            this.GetDataSP = "";
        }

        /// <summary>
        /// Keeps the shorter signature and forwards every argument unchanged. It fixes IsGroupWs to
        /// false and leaves Count at 0, so each account in AccountFilter gets a separate amount
        /// column.
        /// </summary>
        public DataSet blViewData(DateTime FromDate, DateTime ToDate, Int64 DayBookID, char ReportType, Int64 intAccID, DataTable SeriesFilter, DataTable AccountFilter, bool MonthWiseTotal, bool DayWiseTotal, Char Type, Boolean PrintNaration, bool IsConsolidated)
        {
            return blDayBookViewData(FromDate, ToDate, DayBookID, ReportType, intAccID, SeriesFilter, AccountFilter, MonthWiseTotal, DayWiseTotal, Type, PrintNaration, IsConsolidated, false);
        }

        /// <summary>
        /// Type 'D' yields the two-sided cash book and any other Type yields the processed
        /// register. Within 'D', a SeriesFilter with rows selects uspCashBookSummary with
        /// range-compressed particulars, and an empty one selects uspCashBokDtl with one line per
        /// voucher. IsGroupWs keeps every account in amount column 0 and takes the column count
        /// from Count instead of from AccountFilter.
        /// </summary>
        public DataSet blDayBookViewData(DateTime FromDate, DateTime ToDate, Int64 DayBookID, char ReportType, Int64 intAccID, DataTable SeriesFilter, DataTable AccountFilter, bool MonthWiseTotal, bool DayWiseTotal, Char Type, Boolean PrintNaration, bool IsConsolidated, bool IsGroupWs = false, long Count = 0)
        {
            if (Type == 'D')
            {
                DataSet MyDataSet = new DataSet();

                // Series branch. Each uspCashBookSummary result must have at least one row,
                // because row 0 is read with no count check. Row 0 is treated as the opening entry
                // and rows from index 1 as dated entries.
                if (SeriesFilter.Rows.Count > 0)
                {

                    DataTable dt1 = null;
                    // dt1 is the single output table. Every entry, balance and total row goes into
                    // it, and its DrReceiptN and CrPaymentN columns are indexed by ind.
                    dt1 = GetDataTableDayBook(AccountFilter, IsGroupWs, Count);

                    DataRow Rw = null;
                    string NewAccount = "";
                    string CashType = "0";
                    string Account = "";
                    string Type8 = "";
                    // ind is the amount-column index for the account being processed. It advances
                    // once per account unless the report is group-wise, in which case it stays 0.
                    int ind = 0;

                    // One procedure call per filtered account. The account key is read from the
                    // filter row's PKID and sent as FKAccountID, together with the series table
                    // and the user.
                    foreach (DataRow dr1 in AccountFilter.Rows)
                    {

                        string[] strParam1 = { "FromDate", "ToDate", "FKAccountID", "SeriesFilter", "PrintNaration", "FKUserID", "IsConsolidated" };
                        object[] objParam1 = { FromDate, ToDate, dr1["PKID"], SeriesFilter, PrintNaration, objSystemDef.UserID, IsConsolidated };

                        DataTable dtCashBook = GlobalConnection.GetDataTable("uspCashBookSummary", strParam1, objParam1, ConnectionString);

                        // CashType "0" places a row on the receipt (Dr) side and any other value
                        // on the payment (Cr) side. Every row written below follows the same rule.
                        CashType = dtCashBook.Rows[0]["CashType"].ToString();
                        // Row 0 becomes an opening line only while ind is 0. That is the first
                        // account, or every account when group-wise, since ind then never
                        // advances. An opening payment is stored as an absolute value. The opening
                        // row has no Account value, so the pairing searches below, which require a
                        // non-empty Account, never match it.
                        if (ind == 0 || IsGroupWs)
                        {
                            Rw = dt1.NewRow();
                            if (CashType == "0")
                            {
                                Rw["DrVDate"] = dtCashBook.Rows[0]["Date"];
                                Rw["DrVNo"] = dtCashBook.Rows[0]["V.No"];
                                Rw["DrParticulars"] = dtCashBook.Rows[0]["Particulars"];
                                Rw["DrReceipt0"] = dtCashBook.Rows[0]["Receipt"];

                            }
                            else
                            {
                                Rw["CrVDate"] = dtCashBook.Rows[0]["Date"];
                                Rw["CrVNo"] = dtCashBook.Rows[0]["V.No"];
                                Rw["CrParticulars"] = dtCashBook.Rows[0]["Particulars"];
                                Rw["CrPayment0"] = Math.Abs(BrironexConvert.ToDecimal(dtCashBook.Rows[0]["Payment"]));
                            }
                            dt1.Rows.Add(Rw);
                        }
                        int j = 1;

                        int i = 1;
                        // Rows from index 1 are grouped by their Date text, and NewAccount holds
                        // that date. Type8 and Account are read once from the first row of a date
                        // group and reused for every row of the group.
                        while (i < dtCashBook.Rows.Count)
                        {
                            NewAccount = BrironexConvert.ToString(dtCashBook.Rows[i]["Date"]);
                            Type8 = BrironexConvert.ToString(dtCashBook.Rows[i]["ReportType"]);
                            Account = BrironexConvert.ToString(dtCashBook.Rows[i]["Account"]);
                            // Each row of the date group produces its own output row. The inner
                            // loop ends when the date text changes, or at the break once the last
                            // row is used.
                            while (NewAccount == BrironexConvert.ToString(dtCashBook.Rows[i]["Date"]))
                            {
                                Rw = dt1.NewRow();
                                Rw["Account"] = Account;
                                CashType = dtCashBook.Rows[i]["CashType"].ToString();
                                if (CashType == "0")
                                {
                                    Rw["DrVDate"] = dtCashBook.Rows[i]["Date"];
                                    // Voucher numbers are copied only when the group's first row
                                    // has ReportType "D". Otherwise the VNo cells stay null for
                                    // the whole date group.
                                    if (Type8 == "D")
                                    {
                                        Rw["DrVNo"] = dtCashBook.Rows[i]["V.No"];
                                    }
                                }
                                else
                                {
                                    Rw["CrVDate"] = dtCashBook.Rows[i]["Date"];
                                    if (Type8 == "D")
                                    {
                                        Rw["CrVNo"] = dtCashBook.Rows[i]["V.No"];
                                    }
                                }
                                string Part = "";

                                // First is the text before the first ':'. Par is the rest of the
                                // trimmed particulars with every ':' removed, and it is split on
                                // ',' into items for range compression. For example, "Bill:
                                // 5,6,7,9" gives First "Bill" and the items " 5", "6", "7" and
                                // "9".
                                string[] str1 = BrironexConvert.ToString(dtCashBook.Rows[i]["Particulars"]).Split(':');
                                string First = str1[0].ToString().Trim();
                                string Par = BrironexConvert.ToString(dtCashBook.Rows[i]["Particulars"]).Trim().Substring(First.Length, BrironexConvert.ToString(dtCashBook.Rows[i]["Particulars"]).Trim().Length - First.Length);
                                Par = Par.Replace(":", "");

                                string[] bktno = Par.Split(',');


                                if (bktno.Length == 0)
                                {
                                    Part = BrironexConvert.ToString(dtCashBook.Rows[i]["Particulars"]);
                                }
                                else
                                {
                                    string pre = null;
                                    string curr = "";
                                    string nextPre = "";
                                    string nextVal = "";
                                    string currVal = "";

                                    // Each item may carry a prefix ending at the first "\r\n" (the
                                    // prefix keeps the '\r'). Items with no "\r\n" get an empty
                                    // prefix because IndexOf returns -1. pre is null before the
                                    // first item and after each emitted piece, so the next item
                                    // starts a run even with an empty prefix. Runs where the next
                                    // item has the same prefix and a number one higher are
                                    // skipped, so a run is emitted once as "prefix start-end".
                                    // Each emitted piece ends with ','.
                                    for (int ii = 0; ii < bktno.Length; ii++)
                                    {
                                        if (pre != bktno[ii].Trim().Substring(0, bktno[ii].Trim().IndexOf("\r\n") + 1))
                                        {
                                            pre = bktno[ii].Trim().Substring(0, bktno[ii].Trim().IndexOf("\r\n") + 1);
                                            curr = bktno[ii].Trim().Substring(bktno[ii].Trim().IndexOf("\r\n") + 1).Trim();
                                        }
                                        if (pre != "")
                                        {
                                            currVal = bktno[ii].Trim().Replace(pre, "").Trim();
                                        }
                                        else
                                        {
                                            currVal = bktno[ii].Trim();
                                        }

                                        // Trace for the items 5, 6, 7, 9 with no prefixes. The
                                        // first item sets curr to 5. The checks 6 = 5 + 1 and 7 =
                                        // 6 + 1 emit nothing. At 7 the next value 9 is not 8, so
                                        // "5-7," is emitted and pre is reset. 9 then opens a new
                                        // run and, as the last item, emits "9,". Part becomes
                                        // "5-7,9" once the trailing comma is trimmed.
                                        if (ii + 1 < bktno.Length)
                                        {
                                            nextPre = bktno[ii + 1].Trim().Substring(0, bktno[ii + 1].IndexOf("\r\n") + 1);

                                            if (pre == nextPre)
                                            {
                                                if (nextPre != "")
                                                {
                                                    nextVal = bktno[ii + 1].Replace(nextPre, "").Trim();
                                                }
                                                else
                                                {
                                                    nextVal = bktno[ii + 1].Trim();
                                                }
                                                // Non-numeric values convert through
                                                // BrironexConvert.ToInt64, so runs only form for numeric
                                                // items.
                                                if (BrironexConvert.ToInt64(nextVal) == BrironexConvert.ToInt64(currVal) + 1)
                                                {
                                                }
                                                else
                                                {
                                                    // When currVal equals curr the run holds a single
                                                    // value, so it is written without a dash. An empty
                                                    // currVal is treated the same way.
                                                    if (currVal != string.Empty && curr != currVal)
                                                        Part = Part + pre + curr + "-" + currVal + ",";
                                                    else
                                                        Part = Part + pre + curr + ",";
                                                    pre = null;
                                                }
                                            }
                                            else
                                            {
                                                // When the next item has a different prefix, the
                                                // run's end value comes from nextVal, which the
                                                // previous iteration's comparison left holding the
                                                // current value. For items 1 and 2 under one prefix
                                                // followed by 5 under another, this emits "1-2,".
                                                // nextVal is then cleared, so a single value under a
                                                // new prefix writes only curr.
                                                if (nextVal != string.Empty && curr != nextVal)
                                                    Part = Part + pre + curr + "-" + nextVal + ",";
                                                else
                                                    Part = Part + pre + curr + ",";
                                                pre = null; nextVal = "";
                                            }
                                        }
                                        else
                                        {
                                            // The last item closes whatever run is still open,
                                            // using its own value as the end of the run.
                                            if (currVal != string.Empty && curr != currVal)
                                                Part = Part + pre + curr + "-" + currVal + ",";
                                            else
                                                Part = Part + pre + curr + ",";
                                        }
                                    }

                                }


                                // The trailing comma is trimmed only when Part actually ends with
                                // ','. After trimming, each 'Ê' in Part is turned into a line
                                // break for display.
                                if (Part.Length > 0 && Part.Substring(Part.Length - 1) == ",")
                                {
                                    Part = Part.Substring(0, Part.Length - 1);

                                    if (Part.IndexOf('Ê') < 0)
                                    { }
                                    else
                                    {
                                        Part = Part.Replace('Ê', '\n');
                                    }

                                }

                                // The amount is Receipt + Payment, written to the current
                                // account's column. The signs from the procedure carry through
                                // until the final pass at the end turns negative values positive.
                                if (dtCashBook.Rows[i]["CashType"].ToString() == "0")
                                {
                                    Rw["DrParticulars"] = ("To " + First + " " + Part);
                                    Rw["DrReceipt" + ind.ToString().Trim()] = BrironexConvert.ToDecimal(dtCashBook.Rows[i]["Receipt"]) + BrironexConvert.ToDecimal(dtCashBook.Rows[i]["Payment"]);
                                }
                                else
                                {
                                    Rw["CrParticulars"] = ("By " + First + " " + Part);
                                    Rw["CrPayment" + ind.ToString().Trim()] = BrironexConvert.ToDecimal(dtCashBook.Rows[i]["Receipt"]) + BrironexConvert.ToDecimal(dtCashBook.Rows[i]["Payment"]);
                                }

                                // Pairing for a payment row. It first looks for an existing row of
                                // the same date that has an empty payment side and a non-empty
                                // Account, and fills that side, so receipts and payments of one
                                // date share lines. Failing that, it is inserted before the
                                // earliest row with a later CrVDate to keep dates ascending, or
                                // appended at the end.
                                if (Rw["CrVDate"].ToString() != "")
                                {
                                    DataRow[] tmpdr = dt1.Select("DrVDate='" + Rw["CrVDate"] + "' And CrVDate is Null And Account<>''");
                                    if (tmpdr.Length != 0)
                                    {
                                        tmpdr[0]["CrVDate"] = Rw["CrVDate"];
                                        tmpdr[0]["CrVNo"] = Rw["CrVNo"];
                                        tmpdr[0]["CrParticulars"] = Rw["CrParticulars"];
                                        tmpdr[0]["CrPayment" + ind.ToString().Trim()] = Rw["CrPayment" + ind.ToString().Trim()];
                                    }
                                    else
                                    {
                                        tmpdr = dt1.Select("CrVDate>'" + Rw["CrVDate"] + "'", "CrVDate");
                                        if (tmpdr.Length != 0)
                                        {
                                            dt1.Rows.InsertAt(Rw, dt1.Rows.IndexOf(tmpdr[0]));
                                        }
                                        else
                                        {
                                            dt1.Rows.Add(Rw);
                                        }
                                    }
                                }
                                else if (Rw["DrVDate"].ToString() != "")
                                {
                                    // Mirror of the payment case for a receipt row. It fills the
                                    // receipt side of a same-date row whose DrVDate is null, or
                                    // else inserts the row in DrVDate order.
                                    DataRow[] tmpdr = dt1.Select("CrVDate='" + Rw["DrVDate"] + "' And DrVDate is Null And Account<>''");
                                    if (tmpdr.Length != 0)
                                    {
                                        tmpdr[0]["DrVDate"] = Rw["DrVDate"];
                                        tmpdr[0]["DrVNo"] = Rw["DrVNo"];
                                        tmpdr[0]["DrParticulars"] = Rw["DrParticulars"];
                                        tmpdr[0]["DrReceipt" + ind.ToString().Trim()] = Rw["DrReceipt" + ind.ToString().Trim()];
                                    }
                                    else
                                    {
                                        tmpdr = dt1.Select("DrVDate>'" + Rw["DrVDate"] + "'", "DrVDate");
                                        if (tmpdr.Length != 0)
                                        {
                                            dt1.Rows.InsertAt(Rw, dt1.Rows.IndexOf(tmpdr[0]));
                                        }
                                        else
                                        {
                                            dt1.Rows.Add(Rw);
                                        }
                                    }
                                }


                                j++;
                                i++;
                                // Stops both loops once the last row has been used. Without this
                                // check the date comparison in the inner loop would index past the
                                // end of the table.
                                if (i >= dtCashBook.Rows.Count) break;
                            }
                        }
                        // With separate accounts, each account moves on to the next amount column.
                        // When group-wise, every account keeps writing to column 0.
                        if (!IsGroupWs)
                        ind = ind + 1;
                    }

                    // dt2 is a snapshot in which each row carries its date on both sides. One
                    // Select on DrVDate then counts all rows of a date, whichever side they sit
                    // on. It is taken before any balance or total rows exist, so its counts cover
                    // entries only.
                    DataTable dt2 = dt1.Copy();
                    for (int i = 0; i < dt2.Rows.Count; i++)
                    {
                        if (dt2.Rows[i]["DrVDate"] == DBNull.Value && dt2.Rows[i]["CrVDate"] != DBNull.Value)
                        {
                            dt2.Rows[i]["DrVDate"] = dt2.Rows[i]["CrVDate"];
                        }
                        if (dt2.Rows[i]["CrVDate"] == DBNull.Value && dt2.Rows[i]["DrVDate"] != DBNull.Value)
                        {
                            dt2.Rows[i]["CrVDate"] = dt2.Rows[i]["DrVDate"];
                        }
                    }


                    // Walks dt1 one date block at a time. This relies on the rows of a date being
                    // contiguous and on i starting at the first row of each block. After each
                    // block it inserts, in order, a c/f row, a Total row and, when more rows
                    // follow, a b/f row for the next date.
                    for (int i = 0; i < dt1.Rows.Count; i++)
                    {
                        DataRow[] Drw;

                        DataRow Rw1 = dt1.NewRow();
                        DataRow Rw2 = dt1.NewRow();
                        DataRow Rw3 = dt1.NewRow();
                        DateTime VoucherDate =new DateTime();
                        decimal TotAmount = 0;
                        decimal TotReceipt = 0;
                        decimal TotPayment = 0;

                        if (dt1.Rows[i]["DrVDate"].ToString() != DBNull.Value.ToString())
                            VoucherDate = BrironexConvert.ToDateTime(dt1.Rows[i]["DrVDate"]);
                        else
                            VoucherDate = BrironexConvert.ToDateTime(dt1.Rows[i]["CrVDate"]);

                        // i jumps to just past the date's entries. For example, a block starting
                        // at row 4 with three entries on that date gives i = 7, where the c/f row
                        // goes.
                        Drw = dt2.Select("DrVDate = '" + VoucherDate.ToString() + "'");
                        i = i + Drw.Length;
                        

                        // Balance uses column 0 only. In the data, receipts sum negative and
                        // payments sum positive. For example, receipts −500 and payments 200 give
                        // a c/f of 300 on the payment side.
                        TotReceipt = BrironexConvert.ToDecimal(dt1.Compute("sum(DrReceipt0)", "DrVDate = '" + VoucherDate.ToString() + "'"));
                        // Both sums include the b/f row inserted at the end of the previous block.
                        // That row shares this date, so the balance runs on from one date to the
                        // next.
                        TotPayment = BrironexConvert.ToDecimal(dt1.Compute("sum(CrPayment0)", "CrVDate = '" + VoucherDate.ToString() + "'"));

                        // If receipts outweigh payments, the closing balance goes on the payment
                        // side. Otherwise it goes on the receipt side, where it is stored negative
                        // like any receipt, so that the totals below agree, and is made positive
                        // later.
                        if (Math.Abs(TotReceipt) > TotPayment)
                        {
                            Rw1["CrVDate"] = VoucherDate;
                            Rw1["CrParticulars"] = "By Balance c/f";
                            Rw1["CrPayment0"] = Math.Abs(TotReceipt + TotPayment);
                        }
                        else
                        {
                            Rw1["DrVDate"] = VoucherDate;
                            Rw1["DrParticulars"] = "To Balance c/f";
                            // Example with receipts −100 and payments 400: 100 is not greater than
                            // 400, so the receipt side gets −(−100 + 400) = −300 as "To Balance
                            // c/f". It is later shown as 300.
                            Rw1["DrReceipt0"] = -(TotReceipt + TotPayment);
                        }
                        // The c/f row is placed right after the date's entries, and i++ steps past
                        // it to where the Total row goes.
                        dt1.Rows.InsertAt(Rw1, i);
                        i++;

                        TotAmount = BrironexConvert.ToDecimal(dt1.Compute("sum(CrPayment0)", "CrVDate = '" + VoucherDate.ToString() + "'"));
                        // The Total row sums each account column for the date, now including the
                        // c/f row, so both sides match in size. Receipts −100 plus c/f −300 give
                        // −400, against payments of 400. A zero sum leaves the cell null.
                        Rw3["DrParticulars"] = "Total";
                        // ind restarts at 0 so this loop walks the same column indices as the
                        // build loop. It again advances only when the report is not group-wise.
                        ind = 0;
                        foreach (DataRow dr1 in AccountFilter.Rows)
                        {
                            TotAmount = BrironexConvert.ToDecimal(dt1.Compute("sum(CrPayment" + ind.ToString().Trim() + ")", "CrVDate = '" + VoucherDate.ToString() + "'"));

                            if (TotAmount != 0)
                            {
                                Rw3["CrPayment" + ind.ToString().Trim()] = TotAmount;
                            }

                            TotAmount = BrironexConvert.ToDecimal(dt1.Compute("sum(DrReceipt" + ind.ToString().Trim() + ")", "DrVDate = '" + VoucherDate.ToString() + "'"));

                            if (TotAmount != 0)
                            {
                                Rw3["DrReceipt" + ind.ToString().Trim()] = TotAmount;
                            }

                            if (!IsGroupWs)
                            {
                                ind = ind + 1;
                            }
                        }
                        // The Total follows the c/f row. After i++, i points at the first entry of
                        // the next date, or past the end of the table.
                        dt1.Rows.InsertAt(Rw3, i);
                        i++;

                        // No b/f row is written after the last date, because no later row exists
                        // to take its date from.
                        if (i < dt1.Rows.Count)
                        {
                            // The b/f row goes on the side opposite the c/f row, dated with the
                            // next row's date, and stores TotReceipt + TotPayment with its sign.
                            // Receipts −500 and payments 200 give −300 on the receipt side, shown
                            // as 300.
                            if (Math.Abs(TotReceipt) > TotPayment)
                            {
                                if (dt1.Rows[i]["DrVDate"].ToString() != DBNull.Value.ToString())
                                {
                                    Rw2["DrVDate"] = BrironexConvert.ToDateTime(dt1.Rows[i]["DrVDate"]);
                                }
                                else
                                {
                                    Rw2["DrVDate"] = BrironexConvert.ToDateTime(dt1.Rows[i]["CrVDate"]);
                                }
                                Rw2["DrParticulars"] = "To Balance b/f";
                                Rw2["DrReceipt0"] = TotReceipt + TotPayment;
                            }
                            else
                            {
                                if (dt1.Rows[i]["CrVDate"].ToString() != DBNull.Value.ToString())
                                {
                                    Rw2["CrVDate"] = BrironexConvert.ToDateTime(dt1.Rows[i]["CrVDate"]);
                                }
                                else
                                {
                                    Rw2["CrVDate"] = BrironexConvert.ToDateTime(dt1.Rows[i]["DrVDate"]);
                                }
                                Rw2["CrParticulars"] = "By Balance b/f";
                                Rw2["CrPayment0"] = TotReceipt + TotPayment;
                            }
                            // Inserted at i. The for loop's i++ then moves onto the first real
                            // entry of the next date, which is where the next block's count
                            // starts.
                            dt1.Rows.InsertAt(Rw2, i);
                        }
                    }
                    // The table is added before the sign pass. The pass below edits the same
                    // DataTable object, so the DataSet returns the positive values.
                    MyDataSet.Tables.Add(dt1);

                    // Final pass over every row and every account column. It turns each negative
                    // amount positive, so receipts, receipt-side balances and totals all display
                    // as positive figures.
                    foreach (DataRow dr in dt1.Rows)
                    {
                        ind = 0;
                        foreach (DataRow dr1 in AccountFilter.Rows)
                        {
                            if (BrironexConvert.ToDecimal(dr["CrPayment" + ind.ToString().Trim()]) < 0)
                                dr["CrPayment" + ind.ToString().Trim()] = Math.Abs(BrironexConvert.ToDecimal(dr["CrPayment" + ind.ToString().Trim()]));
                            if (BrironexConvert.ToDecimal(dr["DrReceipt" + ind.ToString().Trim()]) < 0)
                                dr["DrReceipt" + ind.ToString().Trim()] = Math.Abs(BrironexConvert.ToDecimal(dr["DrReceipt" + ind.ToString().Trim()]));

                            if (!IsGroupWs)
                            {
                                ind = ind + 1;
                            }
                        }
                    }
                    // Marks every row unchanged, so the returned table carries no pending added or
                    // modified states.
                    MyDataSet.AcceptChanges();
                    return MyDataSet;
                }
                else
                {
                    // Detail branch. Each voucher, keyed by PKVoucherID plus FKSeriesID, becomes
                    // one output line whose particulars list the counterpart accounts. As in the
                    // series branch, every result must have at least one row.
                    DataTable dt1 = GetDataTableDayBook(AccountFilter, IsGroupWs,Count);
                    DataRow Rw = null;
                    // Voucher_id and Series_id hold the key of the voucher being read. Account and
                    // Type8 receive the filtered account's own particulars and amount text from
                    // within that voucher.
                    Int64 Voucher_id = -1;
                    Int64 Series_id = -1;
                    string VoucherNo = "";
                    string CashType = "0";
                    string AccountType = "";
                    string Account = "";
                    string Type8 = "0";

                    int ind = 0;

                    foreach (DataRow dr1 in AccountFilter.Rows)
                    {
                        string[] strParam = { "FromDate", "ToDate", "FKAccountID", "FKUserID", "IsConsolidated" };
                        object[] objParam = { FromDate, ToDate, dr1["PKID"], objSystemDef.UserID, IsConsolidated };
                        DataTable dtCashBook = GlobalConnection.GetDataTable("uspCashBokDtl", strParam, objParam, ConnectionString);

                        CashType = dtCashBook.Rows[0]["CashType"].ToString();

                        Rw = dt1.NewRow();
                        // Row 0 becomes the opening line only while ind is 0: the first account,
                        // or every account when group-wise, since ind then never advances. Rw is
                        // created on every pass but added to dt1 only here.
                        if (ind == 0)
                        {
                            if (CashType == "0")
                            {
                                Rw["DrVDate"] = dtCashBook.Rows[0]["Date"];
                                Rw["DrVNo"] = dtCashBook.Rows[0]["V.No"];
                                Rw["DrParticulars"] = dtCashBook.Rows[0]["Particulars"];
                                Rw["DrReceipt0"] = dtCashBook.Rows[0]["Receipt"];

                            }
                            else
                            {
                                Rw["CrVDate"] = dtCashBook.Rows[0]["Date"];
                                Rw["CrVNo"] = dtCashBook.Rows[0]["V.No"];
                                Rw["CrParticulars"] = dtCashBook.Rows[0]["Particulars"];
                                Rw["CrPayment0"] = Math.Abs(BrironexConvert.ToDecimal(dtCashBook.Rows[0]["Payment"]));

                            }
                            dt1.Rows.Add(Rw);
                        }

                        int i = 1;
                        // Each pass of this loop handles one voucher. The inner while consumes all
                        // of that voucher's rows and leaves i at the next voucher.
                        while (i < dtCashBook.Rows.Count)
                        {
                            string v = "";
                            Rw = dt1.NewRow();
                            Voucher_id = GeneralClass.BrironexConvert.ToInt64(dtCashBook.Rows[i]["PKVoucherID"]);
                            Series_id = GeneralClass.BrironexConvert.ToInt64(dtCashBook.Rows[i]["FKSeriesID"]);
                            CashType = dtCashBook.Rows[i]["CashType"].ToString();
                            AccountType = dtCashBook.Rows[i]["TranName"].ToString();

                            if (CashType == "0")
                            {
                                Rw["DrVDate"] = dtCashBook.Rows[i]["Date"];
                                Rw["DrVNo"] = dtCashBook.Rows[i]["V.No"];
                                VoucherNo = BrironexConvert.ToString(dtCashBook.Rows[i]["V.No"]);
                            }
                            else
                            {
                                Rw["CrVDate"] = dtCashBook.Rows[i]["Date"];
                                Rw["CrVNo"] = dtCashBook.Rows[i]["V.No"];
                                VoucherNo = BrironexConvert.ToString(dtCashBook.Rows[i]["V.No"]);
                            }

                            // dr holds every row of the voucher and only decides the particulars
                            // format. With exactly 2 rows the single counterpart is listed by
                            // name. With more rows, each counterpart is listed with its amount and
                            // the text gets a header line.
                            DataRow[] dr = dtCashBook.Select(" PKVoucherID = " + Voucher_id + " And FKSeriesID = " + Series_id);

                            // Consumes consecutive rows that share the voucher key, so a voucher's
                            // rows must be adjacent in the result. The output row's date, number
                            // and side all come from the voucher's first row.
                            while (Voucher_id == GeneralClass.BrironexConvert.ToInt64(dtCashBook.Rows[i]["PKVoucherID"]) && Series_id == GeneralClass.BrironexConvert.ToInt64(dtCashBook.Rows[i]["FKSeriesID"]))
                            {
                                // Rows of other accounts are counterparts and are appended to v.
                                // The row whose FKAccountID equals the filtered account's PKID
                                // supplies Account and the amount in Type8.
                                if (dtCashBook.Rows[i]["FKAccountID"].ToString() != dr1["PKID"].ToString())
                                {
                                    if (dr.Length == 2)
                                    {
                                        v = v + dtCashBook.Rows[i]["Particulars"].ToString() + "\n";
                                    }
                                    else
                                    {
                                        // For vouchers with three or more rows, each counterpart
                                        // line is its particulars, a space, then Receipt + Payment
                                        // as text, ending with a newline.
                                        v = v + dtCashBook.Rows[i]["Particulars"].ToString() + " " + BrironexConvert.ToString(BrironexConvert.ToDecimal(dtCashBook.Rows[i]["Receipt"]) + BrironexConvert.ToDecimal(dtCashBook.Rows[i]["Payment"])) + "\n";
                                    }

                                }
                                else
                                {

                                    Account = dtCashBook.Rows[i]["Particulars"].ToString();
                                    Type8 = BrironexConvert.ToString(BrironexConvert.ToDecimal(dtCashBook.Rows[i]["Receipt"]) + BrironexConvert.ToDecimal(dtCashBook.Rows[i]["Payment"]));

                                }
                                i++;
                                // Stops at the end of the table. The outer while then ends as
                                // well, since i is no longer below the row count.
                                if (!(i < dtCashBook.Rows.Count)) break;
                            }
                            if (dr.Length > 2)
                            {
                                // Example: for three or more rows the text becomes the TranName,
                                // the voucher number and " \n", followed by one line per
                                // counterpart.
                                v = AccountType + " " + VoucherNo + " \n" + v;
                            }
                            if (CashType == "0")
                            {
                                Rw["DrParticulars"] = "To " + v;
                                Rw["DrReceipt" + ind.ToString().Trim()] = Type8;
                            }
                            else
                            {
                                Rw["CrParticulars"] = "By " + v;
                                Rw["CrPayment" + ind.ToString().Trim()] = Type8;
                            }
                            Rw["Account"] = Account;


                            // Same pairing and date-ordered insertion as in the series branch. A
                            // payment fills a same-date row's empty Cr side, and a receipt fills
                            // an empty Dr side.
                            if (Rw["CrVDate"].ToString() != "")
                            {
                                DataRow[] tmpdr = dt1.Select("DrVDate='" + Rw["CrVDate"] + "' And CrVDate is Null And Account<>''");
                                if (tmpdr.Length != 0)
                                {
                                    tmpdr[0]["CrVDate"] = Rw["CrVDate"];
                                    tmpdr[0]["CrVNo"] = Rw["CrVNo"];
                                    tmpdr[0]["CrParticulars"] = Rw["CrParticulars"];
                                    tmpdr[0]["CrPayment" + ind.ToString().Trim()] = Rw["CrPayment" + ind.ToString().Trim()];
                                }
                                else
                                {
                                    tmpdr = dt1.Select("CrVDate>'" + Rw["CrVDate"] + "'", "CrVDate");
                                    if (tmpdr.Length != 0)
                                    {
                                        dt1.Rows.InsertAt(Rw, dt1.Rows.IndexOf(tmpdr[0]));
                                    }
                                    else
                                    {
                                        dt1.Rows.Add(Rw);
                                    }
                                }
                            }
                            else if (Rw["DrVDate"].ToString() != "")
                            {
                                DataRow[] tmpdr = dt1.Select("CrVDate='" + Rw["DrVDate"] + "' And DrVDate is Null And Account<>''");
                                if (tmpdr.Length != 0)
                                {
                                    tmpdr[0]["DrVDate"] = Rw["DrVDate"];
                                    tmpdr[0]["DrVNo"] = Rw["DrVNo"];
                                    tmpdr[0]["DrParticulars"] = Rw["DrParticulars"];
                                    tmpdr[0]["DrReceipt" + ind.ToString().Trim()] = Rw["DrReceipt" + ind.ToString().Trim()];
                                }
                                else
                                {
                                    tmpdr = dt1.Select("DrVDate>'" + Rw["DrVDate"] + "'", "DrVDate");
                                    if (tmpdr.Length != 0)
                                    {
                                        dt1.Rows.InsertAt(Rw, dt1.Rows.IndexOf(tmpdr[0]));
                                    }
                                    else
                                    {
                                        dt1.Rows.Add(Rw);
                                    }
                                }
                            }

                        }
                        if (!IsGroupWs)
                            ind = ind + 1;
                    }


                    // Same both-sides date snapshot as in the series branch, taken before any
                    // balance rows are added, so Select counts cover entries only.
                    DataTable dt2 = dt1.Copy();
                    for (int i = 0; i < dt2.Rows.Count; i++)
                    {
                        if (dt2.Rows[i]["DrVDate"].ToString() == DBNull.Value.ToString() && dt2.Rows[i]["CrVDate"].ToString() != DBNull.Value.ToString())
                        {
                            dt2.Rows[i]["DrVDate"] = BrironexConvert.ToDateTime(dt2.Rows[i]["CrVDate"]);
                        }
                        if (dt2.Rows[i]["CrVDate"].ToString() == DBNull.Value.ToString() && dt2.Rows[i]["DrVDate"].ToString() != DBNull.Value.ToString())
                        {
                            dt2.Rows[i]["CrVDate"] = BrironexConvert.ToDateTime(dt2.Rows[i]["DrVDate"]);
                        }
                    }

                    // Same per-date c/f, Total and b/f insertion as in the series branch. The
                    // balance uses column 0, and the b/f row's date comes from the next block.
                    for (int i = 0; i < dt1.Rows.Count; i++)
                    {
                        DataRow[] Drw;

                        DataRow Rw1 = dt1.NewRow();
                        DataRow Rw2 = dt1.NewRow();
                        DataRow Rw3 = dt1.NewRow();
                        DateTime VoucherDate = new DateTime();
                        if (dt1.Rows[i]["DrVDate"].ToString() != DBNull.Value.ToString())

                            VoucherDate = BrironexConvert.ToDateTime(dt1.Rows[i]["DrVDate"]);
                        else
                            VoucherDate = BrironexConvert.ToDateTime(dt1.Rows[i]["CrVDate"]);

                        Drw = dt2.Select("DrVDate = '" + VoucherDate.ToString() + "'");
                        i = i + Drw.Length;
                        decimal TotAmount = 0;
                        decimal TotReceipt = 0;
                        decimal TotPayment = 0;

                        TotReceipt = BrironexConvert.ToDecimal(dt1.Compute("sum(DrReceipt0)", "DrVDate = '" + VoucherDate.ToString() + "'"));
                        TotPayment = BrironexConvert.ToDecimal(dt1.Compute("sum(CrPayment0)", "CrVDate = '" + VoucherDate.ToString() + "'"));

                        if (Math.Abs(TotReceipt) > TotPayment)
                        {
                            Rw1["CrVDate"] = VoucherDate;
                            Rw1["CrParticulars"] = "By Balance c/f";
                            Rw1["CrPayment0"] = Math.Abs(TotReceipt + TotPayment);
                        }
                        else
                        {
                            Rw1["DrVDate"] = VoucherDate;
                            Rw1["DrParticulars"] = "To Balance c/f";
                            Rw1["DrReceipt0"] = -(TotReceipt + TotPayment);
                        }
                        dt1.Rows.InsertAt(Rw1, i);
                        i++;

                        Rw3["DrParticulars"] = "Total";
                        ind = 0;
                        foreach (DataRow dr1 in AccountFilter.Rows)
                        {
                            TotAmount = BrironexConvert.ToDecimal(dt1.Compute("sum(CrPayment" + ind.ToString().Trim() + ")", "CrVDate = '" + VoucherDate.ToString() + "'"));

                            if (TotAmount != 0)
                            {
                                Rw3["CrPayment" + ind.ToString().Trim()] = TotAmount;
                            }

                            TotAmount = BrironexConvert.ToDecimal(dt1.Compute("sum(DrReceipt" + ind.ToString().Trim() + ")", "DrVDate = '" + VoucherDate.ToString() + "'"));

                            if (TotAmount != 0)
                            {
                                Rw3["DrReceipt" + ind.ToString().Trim()] = TotAmount;
                            }

                            if (!IsGroupWs)
                            {
                                ind = ind + 1;
                            }
                        }
                        dt1.Rows.InsertAt(Rw3, i);
                        i++;

                        if (i < dt1.Rows.Count)
                        {
                            if (Math.Abs(TotReceipt) > TotPayment)
                            {
                                if (dt1.Rows[i]["DrVDate"].ToString() != DBNull.Value.ToString())
                                {
                                    Rw2["DrVDate"] = BrironexConvert.ToDateTime(dt1.Rows[i]["DrVDate"]);
                                }
                                else
                                {
                                    Rw2["DrVDate"] = BrironexConvert.ToDateTime(dt1.Rows[i]["CrVDate"]);
                                }
                                Rw2["DrParticulars"] = "To Balance b/f";
                                Rw2["DrReceipt0"] = TotReceipt + TotPayment;
                            }
                            else
                            {
                                if (dt1.Rows[i]["CrVDate"].ToString() != DBNull.Value.ToString())
                                {
                                    Rw2["CrVDate"] = BrironexConvert.ToDateTime(dt1.Rows[i]["CrVDate"]);
                                }
                                else
                                {
                                    Rw2["CrVDate"] = BrironexConvert.ToDateTime(dt1.Rows[i]["DrVDate"]);
                                }
                                Rw2["CrParticulars"] = "By Balance b/f";
                                Rw2["CrPayment0"] = TotReceipt + TotPayment;
                            }
                            dt1.Rows.InsertAt(Rw2, i);
                        }
                    }

                    MyDataSet.Tables.Add(dt1);

                    // Same final pass as in the series branch: each negative amount in every
                    // account column becomes positive before the DataSet is returned.
                    foreach (DataRow dr in dt1.Rows)
                    {
                        ind = 0;
                        foreach (DataRow dr1 in AccountFilter.Rows)
                        {
                            if (BrironexConvert.ToDecimal(dr["CrPayment" + ind.ToString().Trim()]) < 0)
                                dr["CrPayment" + ind.ToString().Trim()] = Math.Abs(BrironexConvert.ToDecimal(dr["CrPayment" + ind.ToString().Trim()]));
                            if (BrironexConvert.ToDecimal(dr["DrReceipt" + ind.ToString().Trim()]) < 0)
                                dr["DrReceipt" + ind.ToString().Trim()] = Math.Abs(BrironexConvert.ToDecimal(dr["DrReceipt" + ind.ToString().Trim()]));


                            if (!IsGroupWs)
                            {
                                ind = ind + 1;
                            }
                        }
                    }
                    MyDataSet.AcceptChanges();
                    return MyDataSet;
                }

            }
            else
            {
                // GetDataSP is set to uspRegister before blGetReportData runs with these
                // parameters. The resulting register goes through blSalesDayBookDetail, with
                // ReportType passed as text.
                DataSet DSsales = new DataSet();
                string[] strParam1 = { "FromDate", "ToDate", "FKDayBookID", "ReportType", "AccountFilter", "FKUserID", "IsConsolidated" };
                object[] objParam1 = { FromDate, ToDate, DayBookID, ReportType, AccountFilter, objSystemDef.UserID, IsConsolidated };
                GetDataSP = "uspRegister";

                DataSet dsRegister = blGetReportData(strParam1, objParam1);


                DSsales = blSalesDayBookDetail(dsRegister, ReportType.ToString());

                return DSsales;
            }


        }

        public DataSet blDayBooJounralGetDtl(DateTime FromDate, DateTime ToDate, DataTable FKSeriesID)
        {
            DataSet DSsales = new DataSet();
            string[] strParam1 = { "FromDate", "ToDate", "@FKSeriesID" };
            object[] objParam1 = { FromDate, ToDate, FKSeriesID };

            DSsales = (GlobalConnection.GetDataSet("uspDayBookJounralDtl", strParam1, objParam1, ConnectionString));

            return DSsales;
        }

        /// <summary>
        /// Single-parameter call returning the day-book type data for PKDayBookID.
        /// </summary>
        public DataSet blGetDayBookType(Int64 PKDayBookID)
        {

            string ParamName = "PKDayBookID";
            DataSet dsDayBooks = GlobalConnection.GetDataSet("uspGetDayBookType", ParamName, PKDayBookID, ConnectionString);

            return dsDayBooks;
        }

        /// <summary>
        /// Post-processes the first register table. The columns after VoucherAmt are read in groups
        /// of four: flags at offsets 0 and 1, and the amount at offset 3. It zeroes suppressed
        /// amounts, removes rows whose group amounts are all zero, and shows each voucher's shared
        /// values on only one of its rows.
        /// </summary>
        private DataSet blSalesDayBookDetail(DataSet dsSaleDayBook, string RptType)
        {
            int rCnt = dsSaleDayBook.Tables[0].Rows.Count;
            int ColCnt = dsSaleDayBook.Tables[0].Columns.IndexOf("VoucherAmt");
            int ColCnts = dsSaleDayBook.Tables[0].Columns.Count;
            if (rCnt > 0)
            {

                // Flag rule per group. An "N" in the first flag zeroes a positive amount, and an
                // "N" in the second zeroes a negative one. With flags "N" and "Y", 250 becomes 0
                // while −250 is kept. The columns after VoucherAmt must come in whole groups of
                // four, or i + 3 runs past the last column.
                for (int i = ColCnt + 1; i < ColCnts; i = i + 4)
                {
                    foreach (DataRow drBody in dsSaleDayBook.Tables[0].Rows)
                    {
                        if (((BrironexConvert.ToString(drBody[i]) == "N") && (BrironexConvert.ToDecimal(drBody[i + 3]) > 0)))
                            drBody[i + 3] = 0;
                        else if (((BrironexConvert.ToString(drBody[i + 1]) == "N") && (BrironexConvert.ToDecimal(drBody[i + 3]) < 0)))
                            drBody[i + 3] = 0;
                    }
                }

                string ColumnName = "";
                for (int i = ColCnt + 4; i < ColCnts; i = i + 4)
                {
                    ColumnName = ColumnName + " [" + dsSaleDayBook.Tables[0].Columns[i].Caption.ToString() + "] = 0 And";
                }

                ColumnName = ColumnName.Substring(0, (ColumnName.Length - 4));

                // Select returns a separate array, so removing the matching rows one by one does
                // not disturb the iteration.
                DataRow[] drValue = dsSaleDayBook.Tables[0].Select(ColumnName);
                for (int i = 0; i < drValue.Length; i++)
                {
                    dsSaleDayBook.Tables[0].Rows.Remove(drValue[i]);
                }
            }


            // Rows sharing FKVoucherID and FKSeriesID are treated as one voucher. Its values in
            // columns ColCnt+2, ColCnt+4 and so on are kept on a single row. For report types
            // other than "A" that row is the last one; for "A" it is the first.
            if (dsSaleDayBook.Tables[0].Columns.Contains("FKVoucherID"))
            {
                if (RptType != "A")
                {
                    // i advances by the voucher's row count, so a voucher's rows must be adjacent
                    // and i must land on each voucher's first row. For example, with rows 0 to 2
                    // forming one voucher, row 0's values are copied to row 2, rows 0 and 1 are
                    // cleared, and i becomes 3.
                    int i = 0;
                    while (i < dsSaleDayBook.Tables[0].Rows.Count)
                    {
                        Int64 vID = BrironexConvert.ToInt64(dsSaleDayBook.Tables[0].Rows[i]["FKVoucherID"]);
                        Int64 sID = BrironexConvert.ToInt64(dsSaleDayBook.Tables[0].Rows[i]["FKSeriesID"]);
                        DataRow[] drValue = dsSaleDayBook.Tables[0].Select("FKVoucherID = " + vID + " And FKSeriesID = " + sID);
                        if (drValue.Length > 1)
                        {
                            for (int col = 0; col < drValue.Length - 1; col++)
                            {
                                DataRow row = drValue[col];

                                // Every second column from ColCnt+2 is handled. With VoucherAmt at
                                // 5 and 14 columns that is 7, 9, 11 and 13, which includes the
                                // amount columns 9 and 13.
                                for (int colc = ColCnt + 2; colc < ColCnts; colc = colc + 2)
                                {
                                    if (col == 0)
                                    {
                                        drValue[drValue.Length - 1][colc] = row[colc];
                                    }
                                    row[colc] = DBNull.Value;
                                }
                            }
                        }
                        i = i + drValue.Length;
                    }

                }
                else
                {

                    // The Select repeats for every row of a voucher. Clearing the rows after the
                    // first is idempotent, so the repeats change nothing further.
                    for (int i = 0; i < dsSaleDayBook.Tables[0].Rows.Count; i++)
                    {
                        Int64 vID = BrironexConvert.ToInt64(dsSaleDayBook.Tables[0].Rows[i]["FKVoucherID"]);
                        Int64 sID = BrironexConvert.ToInt64(dsSaleDayBook.Tables[0].Rows[i]["FKSeriesID"]);
                        DataRow[] drValue = dsSaleDayBook.Tables[0].Select("FKVoucherID = " + vID + " And FKSeriesID = " + sID);
                        for (int col = 1; col < drValue.Length; col++)
                        {
                            DataRow row = drValue[col];

                            for (int colc = ColCnt + 2; colc < ColCnts; colc = colc + 2)
                            {
                                row[colc] = DBNull.Value;
                            }
                        }
                    }
                }
            }

            return dsSaleDayBook;

        }

        /// <summary>
        /// Creates the empty cash-book table. Count is used only when group-wise and is otherwise
        /// replaced by the number of filter rows. With 3 accounts the columns are DrVDate, DrVNo,
        /// DrParticulars, DrReceipt0 to DrReceipt2, CrVDate, CrVNo, CrParticulars, CrPayment0 to
        /// CrPayment2 and Account, 13 in all.
        /// </summary>
        private DataTable GetDataTableDayBook(DataTable AccountFilter, bool IsGroupWs, Int64 Count)
        {


            DataTable dt1 = new DataTable();
            if (IsGroupWs)
            {
            }
            else
            {
                Count = AccountFilter.Rows.Count;
            }

            dt1.Columns.Add("DrVDate", typeof(DateTime));
            dt1.Columns.Add("DrVNo", typeof(string));
            dt1.Columns.Add("DrParticulars", typeof(string));
            for (int colcount = 0; colcount < Count; colcount++)
            {
                dt1.Columns.Add("DrReceipt" + colcount.ToString().Trim(), typeof(decimal));
            }

            dt1.Columns.Add("CrVDate", typeof(DateTime));
            dt1.Columns.Add("CrVNo", typeof(string));
            dt1.Columns.Add("CrParticulars", typeof(string));
            for (int colcount = 0; colcount < Count; colcount++)
            {
                dt1.Columns.Add("CrPayment" + colcount.ToString().Trim(), typeof(decimal));
            }

            // Account is filled only on entry rows. Opening, balance and Total rows leave it null,
            // and the pairing filters depend on that.
            dt1.Columns.Add("Account", typeof(string));

            return dt1;
        }

        /// <summary>
        /// Returns the accounts for a day book, sending PKDayBookID under the parameter name
        /// FKDayBookID.
        /// </summary>
        public DataSet blGetAccount(Int64 PKDayBookID)
        {


            string ParamName = "FKDayBookID";

            DataSet dsDayBooks = GlobalConnection.GetDataSet("uspGetAccount", ParamName, PKDayBookID, ConnectionString);

            return dsDayBooks;
        }

        /// <summary>
        /// For flag "D" it calls the base first, then declares the display columns in order, with j
        /// giving each position. The names match GetDataTableDayBook's columns for indices 0 to 9
        /// only. "Blank" separates the two sides and has no matching column in the data table.
        /// Every other flag uses the base list unchanged.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            if (ReportFlag == "D")
            {
                int j = 0;
                base.SetColumnList(ReportFlag);

                AddDateColumn("DrVDate", "Date", 12, true, true, j++, DBNull.Value, false);
                AddStringColumn("DrVNo", "DrVNo", 12, true, true, j++, DBNull.Value, false);
                AddStringColumn("DrParticulars", "Particulars", 35, true, true, j++, DBNull.Value, false);
                AddAmountColumn("DrReceipt0", "Receipt(Dr)", 20, true, true, j++, false, false, 'y', false);
                AddAmountColumn("DrReceipt1", "Receipt(Dr)", 20, true, true, j++, false, false, 'y', false);
                AddAmountColumn("DrReceipt2", "Receipt(Dr)", 20, true, true, j++, false, false, 'y', false);
                AddAmountColumn("DrReceipt3", "Receipt(Dr)", 20, true, true, j++, false, false, 'y', false);
                AddAmountColumn("DrReceipt4", "Receipt(Dr)", 20, true, true, j++, false, false, 'y', false);
                AddAmountColumn("DrReceipt5", "Receipt(Dr)", 20, true, true, j++, false, false, 'y', false);
                AddAmountColumn("DrReceipt6", "Receipt(Dr)", 20, true, true, j++, false, false, 'y', false);
                AddAmountColumn("DrReceipt7", "Receipt(Dr)", 20, true, true, j++, false, false, 'y', false);
                AddAmountColumn("DrReceipt8", "Receipt(Dr)", 20, true, true, j++, false, false, 'y', false);
                AddAmountColumn("DrReceipt9", "Receipt(Dr)", 20, true, true, j++, false, false, 'y', false);

                AddStringColumn("Blank", "", 1, true, true, j++, DBNull.Value, true);

                AddDateColumn("CrVDate", "Date", 12, true, true, j++, DBNull.Value, false);
                AddStringColumn("CrVNo", "CrVNo", 12, true, true, j++, DBNull.Value, false);
                AddStringColumn("CrParticulars", "Particulars", 35, true, true, j++, DBNull.Value, false);
                AddAmountColumn("CrPayment0", "Payment(Cr)", 20, true, true, j++, false, false, 'y', false);
                AddAmountColumn("CrPayment1", "Payment(Cr)", 20, true, true, j++, false, false, 'y', false);
                AddAmountColumn("CrPayment2", "Payment(Cr)", 20, true, true, j++, false, false, 'y', false);
                AddAmountColumn("CrPayment3", "Payment(Cr)", 20, true, true, j++, false, false, 'y', false);
                AddAmountColumn("CrPayment4", "Payment(Cr)", 20, true, true, j++, false, false, 'y', false);
                AddAmountColumn("CrPayment5", "Payment(Cr)", 20, true, true, j++, false, false, 'y', false);
                AddAmountColumn("CrPayment6", "Payment(Cr)", 20, true, true, j++, false, false, 'y', false);
                AddAmountColumn("CrPayment7", "Payment(Cr)", 20, true, true, j++, false, false, 'y', false);
                AddAmountColumn("CrPayment8", "Payment(Cr)", 20, true, true, j++, false, false, 'y', false);
                AddAmountColumn("CrPayment9", "Payment(Cr)", 20, true, true, j++, false, false, 'y', false);

                // Account differs from every other column here by passing false for the two
                // leading flags.
                AddStringColumn("Account", "Account", 15, false, false, j++, DBNull.Value, false);
            }
            else
            {
                base.SetColumnList(ReportFlag);
            }
        }

        /// <summary>
        /// Adds seven parameters after the base ones, each tied to a control name, tab and group.
        /// ParamCount is then set to 12.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 100, 100, true, null, 0);
            AddParam("DayBook", "cboDayBook", typeof(Int64), "rtabHome", "rgb1", 2, 2, "Day Book", 100, 180, true, null, 0);
            AddParam("ReportType", "cboDayBookType", typeof(char), "rtabHome", "rgb1", 3, 3, "Report Type", 100, 180, true, null, 0);
            AddParam("MonthWiseTotal", "CheckBox", typeof(bool), "rtabHome", "rgb2", 4, 7, "Month Wise Total", 130, 20, true, null, 0);
            AddParam("DayWiseTotal", "CheckBox", typeof(bool), "rtabHome", "rgb2", 5, 8, "Day Wise Total", 130, 20, true, null, 0);
            AddParam("Account", "btnAccountFilter", typeof(string), "rtabHome", "rgb3", 6, 6, "Account", 100, 100, true, null, 0);
            AddParam("PrintNarration", "CheckBox", typeof(bool), "rtabHome", "rgb2", 6, 10, "Print Narration", 130, 20, true, null, 0);
            ParamCount = 12;
        }
    }
}
