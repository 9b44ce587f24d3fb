/*
 * Produces day book and purchase register reports. Public methods run stored procedures with
 * positional parameters and return their data sets, while private helpers reshape report tables.
 * blSalesDayBookDetail zeroes amounts by flag, drops all-zero rows and blanks repeated voucher
 * values. SetRegFormat collapses rows into per-period totals plus a grand total, and
 * GetDataTableDayBook builds an empty debit/credit table. Beyond the inherited ConnectionString,
 * nothing is shared.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SystemClass;
using GeneralClass;

namespace BL.Account
{
    class blDayBookJounral:blBase
    {
        public blDayBookJounral()
        {
            
        }
        public blDayBookJounral(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {

        }
       public DataSet blPurchaseRegister(object[] valArr)
       {
           string[] paraname = { "FromDate", "ToDate", "FKDayBookID"};
           // valArr is matched to the names by position, so it must hold the from date, to date
           // and day book id in that order.
           DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspPurchaseRegister", paraname, valArr, ConnectionString);
           return ds;
       }
       public DataSet blGetVchAmt(object[] valArr)
       {
           string[] paraname = {"FKAccountID","PKID" };
           DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspGetPurRegVchAmt", paraname, valArr, ConnectionString);
           return ds;
       }
       /// <summary>
       /// Expects a first table laid out as VoucherAmt followed by groups of four columns: two
       /// flags, then an amount three places after the group start. For example, with VoucherAmt at
       /// 4, groups start at 5 and 9, the flags are at 5,6 and 9,10, and the amounts are at 8 and
       /// 12.
       /// </summary>
       DataSet blSalesDayBookDetail(DataSet dsSaleDayBook)
        {
            int rows = dsSaleDayBook.Tables[0].Rows.Count;
            int DFI = dsSaleDayBook.Tables[0].Columns.IndexOf("VoucherAmt");
            int ColCount = dsSaleDayBook.Tables[0].Columns.Count;
            if (rows > 0 && (DFI + 2) < ColCount)
            {
                for (int DrIndex = DFI + 1; DrIndex < ColCount; DrIndex += 4)
                //DrIndex + 1 is the Debit\Credit Flay for the column
                //DrIndex + 3 is the Amount Collumn i.e. Dr\CR both coming in one column
                {
                    foreach (DataRow dr in dsSaleDayBook.Tables[0].Rows)
                    {
                        // A positive amount is kept only when the group's first flag is not N, and
                        // a negative one only when the second flag is not N. For example, a first
                        // flag of N with amount 120 gives 0, while -50 stays unless the second
                        // flag is N.
                        if ((BrironexConvert.ToString(dr[DrIndex]) == "N") && (BrironexConvert.ToDecimal(dr[DrIndex + 3]) > 0))
                            dr[DrIndex + 3] = 0;
                        else if ((BrironexConvert.ToString(dr[DrIndex + 1]) == "N") && (BrironexConvert.ToDecimal(dr[DrIndex + 3]) < 0))
                            dr[DrIndex + 3] = 0;
                    }
                }

                string str = "";

                // Starting at DFI + 4 and stepping by 4 visits the amount column of each group,
                // building a filter such as [c8] = 0 And [c12] = 0 once the trailing And is cut.
                for (int Amt = DFI + 4; Amt < ColCount; Amt += 4)
                {
                    str = str + " [" + dsSaleDayBook.Tables[0].Columns[Amt].Caption.ToString() + "] = 0 And";

                }
                str = str.Substring(0, str.Length - 4);
                // Rows whose group amounts are all zero after the zeroing above are removed; the
                // filter uses column captions, which equal the column names unless set otherwise.
                DataRow[] drCheck = dsSaleDayBook.Tables[0].Select(str);
                for (int delete = 0; delete < drCheck.Length; delete++)
                {
                    dsSaleDayBook.Tables[0].Rows.Remove(drCheck[delete]);
                }
            }
            if (dsSaleDayBook.Tables[0].Columns.Contains("FKVoucherID") && (DFI + 2) < ColCount)
            {
                int b = 0;
                // Walks blocks of rows that share a voucher and series. Within a block, every row
                // except the last has columns DFI + 2, DFI + 4 and so on set to DBNull, so those
                // values appear once per voucher.
                while (b < dsSaleDayBook.Tables[0].Rows.Count)
                {
                    long fkvoucher = BrironexConvert.ToInt64(dsSaleDayBook.Tables[0].Rows[b]["FKVoucherID"]);
                    long fkseries = BrironexConvert.ToInt64(dsSaleDayBook.Tables[0].Rows[b]["FKSeriesID"]);
                    DataRow[] drCheck = dsSaleDayBook.Tables[0].Select("FKVoucherID = " + fkvoucher.ToString() + " And FKSeriesID = " + fkseries.ToString());
                    if (drCheck.Length > 1)
                    {
                        for (int delete = 0; delete < drCheck.Length-1; delete++)
                        {
                            DataRow drNew = (DataRow)drCheck[delete];
                            for (int DrIndex = DFI + 2; DrIndex < ColCount; DrIndex +=2)
                            {
                                drNew[DrIndex] = DBNull.Value;
                            }
                        }
                    }
                    // Advancing b by the block size assumes that rows of one voucher and series
                    // sit next to each other in the table.
                    b = b + drCheck.Length;
                }
            }
            return dsSaleDayBook;
        }
        /// <summary>
        /// Columns are created without a type, which makes them strings. The date and amount
        /// columns are retyped afterwards, which is allowed because the table has no rows yet.
        /// </summary>
        DataTable GetDataTableDayBook()
        {
            DataTable dtTable = new DataTable();
            DataColumn dcDVNo = new DataColumn("DrVNo");
            DataColumn dcDParticulars = new DataColumn("DrParticulars");
            DataColumn dcDReceipt = new DataColumn("DrReciept");
            DataColumn dcCVNo = new DataColumn("CrVNo");
            DataColumn dcCParticulars = new DataColumn("CrParticulars");
            DataColumn dcCPayment = new DataColumn("CrPayment");
            DataColumn dcAccount = new DataColumn("Account");
            DataColumn dcDrEntryDate = new DataColumn("DrVDate");
            DataColumn dcCrEntryDate = new DataColumn("CrVDate");
            dtTable.Columns.Add(dcDrEntryDate);
            dtTable.Columns.Add(dcDVNo);
            dtTable.Columns.Add(dcDParticulars);
            dtTable.Columns.Add(dcDReceipt);
            dtTable.Columns.Add(dcCrEntryDate);
            dtTable.Columns.Add(dcCVNo);
            dtTable.Columns.Add(dcCParticulars);
            dtTable.Columns.Add(dcCPayment);
            dtTable.Columns.Add(dcAccount);

            dtTable.Columns["DrVDate"].DataType = typeof(DateTime);
            dtTable.Columns["CrVDate"].DataType = typeof(DateTime);
            dtTable.Columns["DrReciept"].DataType = typeof(decimal);
            dtTable.Columns["CrPayment"].DataType = typeof(decimal);
            return dtTable;
        }
       public DataSet blGetVoucher(long PKDayBookID)
       {
           string ParaName = "FKDayBookID";
           // Uses the single-parameter overload of GetDataSet with the day book id.
           DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspGetVoucher", ParaName, PKDayBookID, ConnectionString);
           return ds;
       }

       /// <summary>
       /// Returns a new data set that holds only summary rows: one Total row per day when Flag is
       /// 'D', or per month for any other Flag, then a Grand Total row if the source has rows.
       /// dsMain is copied, so it is left unchanged, and Clone gives the empty result table the
       /// same columns.
       /// </summary>
       DataSet SetRegFormat(DataSet dsMain, char Flag, bool IsTotal)
       {

           DataSet ds = new DataSet();
           string strMonthYear = "";
           DataTable dtGridSource = dsMain.Tables[0].Clone();
           DataTable dtCopy = dsMain.Tables[0].Copy();
           DataRow drTotal = dtGridSource.NewRow();
           int AmtColumnIndex = dtCopy.Columns.IndexOf("VoucherAmt");
           int ColCount = dtCopy.Columns.Count;
           int i = 0;
           while (i < dtCopy.Rows.Count)
           {
               DataRow drTotalRow = dtGridSource.NewRow();
               DateTime dtDate = new DateTime();
               
               int Count = 0;
               var MonthYear = 0;
               var MonthYear1 = 0;
               string StringYear = "";
               DataRow[] drArray;
               DataRow[] drArray1;
               if (Flag == 'D')
               {
                   dtDate = BrironexConvert.ToDateTime(dtCopy.Rows[i]["EntryDate"]);
                   // The two selects split the period's rows by the sign of VoucherAmt. Their
                   // combined length is the row count used to jump to the next period, which
                   // assumes rows of one period are contiguous.
                   drArray = dtCopy.Select("EntryDate = '" + dtDate.ToString() + "' And VoucherAmt >= 0");
                   drArray1 = dtCopy.Select("EntryDate = '" + dtDate.ToString()+"'And VoucherAmt <0");
               }
               else
               {
                   MonthYear = Convert.ToDateTime(dtCopy.Rows[i]["EntryDate"]).Month;
                   MonthYear1 = Convert.ToDateTime(dtCopy.Rows[i]["EntryDate"]).Year;
                   strMonthYear = BrironexConvert.ToDateTime(dtCopy.Rows[i]["EntryDate"]).ToString("MMM")+MonthYear1.ToString();
                   // StringYear is the month number followed by the year with no padding, so it
                   // matches only MMYYYY values written the same way; strMonthYear is the short
                   // month name plus the year, used as the row label.
                   StringYear = MonthYear.ToString() + MonthYear1.ToString();
                   drArray = dtCopy.Select("MMYYYY='" +StringYear+"'And VoucherAmt >= 0");
                   drArray1 = dtCopy.Select("MMYYYY='" + StringYear + "'And VoucherAmt < 0");
               }
               Count = drArray.Length + drArray1.Length;
               i += Count;

               #region SetTotal
               // Every second column from VoucherAmt onward is summed over the period; with
               // VoucherAmt at 6 in a 12-column table, columns 6, 8 and 10 get sums.
               for (int AmtCol = AmtColumnIndex; AmtCol < ColCount; AmtCol += 2)
               {
                   string strColumnName = dtCopy.Columns[AmtCol].ColumnName;
                   drTotalRow["Account"] = "Total";
                   if (Flag == 'D')
                       drTotalRow[AmtCol] = BrironexConvert.ToDecimal(dtCopy.Compute("Sum([" + strColumnName + "])", "EntryDate = '" + dtDate.ToString() + "'"));
                   else
                       drTotalRow[AmtCol] = BrironexConvert.ToDecimal(dtCopy.Compute("Sum([" + strColumnName + "])", "MMYYYY  = '" + StringYear + "'"));
               }
               if (Flag == 'D')
               {
                   drTotalRow["EntryDate"] = dtDate;
               }
               else
               {
                   drTotalRow["EntryDate"] = strMonthYear;
               }
               dtGridSource.Rows.Add(drTotalRow);
               dtGridSource.AcceptChanges();
               #endregion
           }
           if (dtCopy.Rows.Count > 0)
           {
               #region Grand Total
               for (int TotalCol = AmtColumnIndex; TotalCol < ColCount; TotalCol += 2)
               {
                   string strColumnName = dtGridSource.Columns[TotalCol].ColumnName;
                   // Only rows labelled Total are added up, so each column's grand total counts
                   // every period once.
                   drTotal[TotalCol] = BrironexConvert.ToDecimal(dtGridSource.Compute("Sum([" + strColumnName + "])", "Account = 'Total'"));
               }
               drTotal["Account"] = "Grand Total";
               dtGridSource.Rows.Add(drTotal);
               #endregion
           }
           ds.Tables.Add(dtGridSource);
           return ds;
       }
    }
}
