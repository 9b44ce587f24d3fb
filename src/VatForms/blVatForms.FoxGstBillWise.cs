/*
 * Builds GST bill-wise sales and purchase reports by passing a document type code to
 * GetGSTBillDetails. It also turns the combined sales and credit-note bills for a period into a
 * document summary. The six wrappers differ only in the code they pass: SI, SR, PI, PR, or the
 * combined SI/SR and PI/PR, which also set the last argument to true. Each wrapper passes on the
 * system date format, tax type, company and TIN flag. The summary method walks the sorted bills
 * once, keeps the open run's series, type, first and last numbers and counts in locals, and writes
 * one row each time a series or type run ends, plus one for the final run.
 */
using System;
using System.Data;
using System.Linq;
using GeneralClass;
using SystemClass;

namespace BL.VatForms
{
    partial class blVatForms : blBase
    {

        public DataSet blGetGSTBillWiseSalesFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr
            , DataTable LocationFilter, string pComp)
        {
            return GetGSTBillDetails("SI", DateFrom, DateUpto, objSystemDef.DateFormat, TaxTypeStr, pComp, TinFlag, false);
        }

        public DataSet blGetGSTBillWiseSalesReturnFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr
            , DataTable LocationFilter, string pComp)
        {
            return GetGSTBillDetails("SR", DateFrom, DateUpto, objSystemDef.DateFormat, TaxTypeStr, pComp, TinFlag, false);
        }

        public DataSet blGetGSTBillWiseNetSalesFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr
            , DataTable LocationFilter, string pComp)
        {
            return GetGSTBillDetails("SI/SR", DateFrom, DateUpto, objSystemDef.DateFormat, TaxTypeStr, pComp, TinFlag, true);
        }



        public DataSet blGetGSTBillWisePurchFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr
            , DataTable LocationFilter, string pComp)
        {
            return GetGSTBillDetails("PI", DateFrom, DateUpto, objSystemDef.DateFormat, TaxTypeStr, pComp, TinFlag, false);
        }

        public DataSet blGetGSTBillWisePurchReturnFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr
            , DataTable LocationFilter, string pComp)
        {
            return GetGSTBillDetails("PR", DateFrom, DateUpto, objSystemDef.DateFormat, TaxTypeStr, pComp, TinFlag, false);
        }

        public DataSet blGetGSTBillWiseNetPurchFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr
            , DataTable LocationFilter, string pComp)
        {
            return GetGSTBillDetails("PI/PR", DateFrom, DateUpto, objSystemDef.DateFormat, TaxTypeStr, pComp, TinFlag, true);
        }

        /// <summary>
        /// Unlike the wrappers, this call passes empty strings for the date format, tax type,
        /// company and TIN flag instead of the caller's values.
        /// </summary>
        public DataSet blGetMonthWiseDetailFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            DataSet dsBills = GetGSTBillDetails("SI/SR", DateFrom, DateUpto, "", "", "", "", true);
            DataSet dsMonthWiseBills = new DataSet();
            // Holds one row per run of bills that share a series and type: the first and last
            // numbers prefixed by the series, the count of distinct bills and the count of skipped
            // numbers.
            DataTable dt = new DataTable();

            dt.Columns.Add("DocType", typeof(System.String));
            dt.Columns.Add("FromBillNo", typeof(System.String));
            dt.Columns.Add("ToBillNo", typeof(System.String));
            dt.Columns.Add("TotBills", typeof(System.Int32));
            dt.Columns.Add("TotCancelled", typeof(System.Int32));
            dsMonthWiseBills.Tables.Add(dt);
            // These locals carry the open run from one row to the next. TranName and series start
            // empty, so the first SI or SR row always opens a new run.
            string InvNo = "";
            string series = "";
            string TranName = "";
            string DocType = "";
            string FromBillNo = "";
            string LastBillNo = "";
            string DocTypeDesc = "";


            int TotBills = 0;
            int TotCancelled = 0;

            // Sorting by series, type and then number keeps each run together, so a change of
            // series or type marks the end of a run.
            foreach (DataRow rowBill in dsBills.Tables[0].Select("", "Series,TranName,InvNo,EntryDate"))
            {
                    // Rows of any other type are passed over without touching the running state.
                    if (BrironexConvert.ToString(rowBill["TranName"]) == "SI" || BrironexConvert.ToString(rowBill["TranName"]) == "SR")
                    {
                        // A repeated number, such as several lines of one bill, is counted once,
                        // because only a change of InvNo, series or type gets past this check.
                        if (InvNo != BrironexConvert.ToString(rowBill["InvNo"]) || series != BrironexConvert.ToString(rowBill["Series"]) || TranName != BrironexConvert.ToString(rowBill["TranName"]))
                        {
                            InvNo = BrironexConvert.ToString(rowBill["InvNo"]);
                            if (series != BrironexConvert.ToString(rowBill["Series"]) || TranName != BrironexConvert.ToString(rowBill["TranName"]))
                            {
                                // At this point TranName still holds the type of the run that just
                                // ended, so the description matches the row being written, not the
                                // new bill.
                                if (TranName == "SI")
                                {
                                    DocTypeDesc = "Invoice for outward supply";
                                }
                                else
                                {
                                    DocTypeDesc = "Credit Note";
                                }
                                // FromBillNo is empty before the first run opens, which keeps a
                                // blank row from being written when the first bill arrives.
                                if (FromBillNo != "")
                                {
                                    DataRow drRow = dt.NewRow();

                                    drRow["DocType"] = DocTypeDesc;
                                    drRow["FromBillNo"] = series + "/" + FromBillNo;
                                    drRow["ToBillNo"] = series + "/" + LastBillNo;
                                    drRow["TotBills"] = TotBills;
                                    drRow["TotCancelled"] = TotCancelled;
                                    dt.Rows.Add(drRow);
                                }

                                series = BrironexConvert.ToString(rowBill["Series"]);
                                TranName = BrironexConvert.ToString(rowBill["TranName"]);
                                TotBills = 0;
                                TotCancelled = 0;
                                FromBillNo = BrironexConvert.ToString(rowBill["InvNo"]);
                                // Clearing LastBillNo makes the new run's first bill skip the gap
                                // test, so it is never compared with a number from the previous
                                // series or type.
                                LastBillNo = "";
                            }
                            if (LastBillNo != "")
                            {
                                // Each number skipped by a jump counts as a cancellation. For
                                // example, going from 5 to 9 adds 3. This step needs numeric InvNo
                                // values.
                                if (BrironexConvert.ToInt32(rowBill["InvNo"]) - BrironexConvert.ToInt32(LastBillNo) > 1)
                                {
                                    TotCancelled = TotCancelled + BrironexConvert.ToInt32(rowBill["InvNo"]) - BrironexConvert.ToInt32(LastBillNo) - 1;
                                }
                            }
                            LastBillNo = BrironexConvert.ToString(rowBill["InvNo"]);
                            // For one series with SI numbers 1, 2, 2 and 5, the run ends with
                            // TotBills 3, TotCancelled 2, FromBillNo 1 and LastBillNo 5. These are
                            // written as series/1 and series/5.
                            TotBills++;
                        }
                    }
            }

                // The loop writes a run only when the next run begins, so the last open run is
                // written here after the loop ends.
                if (FromBillNo != "")
                {
                    if (TranName == "SI")
                    {
                        DocTypeDesc = "Invoice for outward supply";
                    }
                    else
                    {
                        DocTypeDesc = "Credit Note";
                    }
                    DataRow drRow = dt.NewRow();

                    drRow["DocType"] = DocTypeDesc;
                    drRow["FromBillNo"] = series + "/" + FromBillNo;
                    drRow["ToBillNo"] = series + "/" + LastBillNo;
                    drRow["TotBills"] = TotBills;
                    drRow["TotCancelled"] = TotCancelled;
                    dt.Rows.Add(drRow);
                }
            return dsMonthWiseBills;
        }
    }
}
