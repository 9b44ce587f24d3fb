/*
 * Builds the purchase ledger, in which each row carries a lot and product plus two transaction
 * sides whose columns end in 1 and 2. blViewData fetches the rows from uspPurchaseLedger with the
 * date range, report basis and current user. It then makes two passes over the first table that
 * blank repeated side-1 and side-2 values on consecutive rows, and accepts the edits.
 * SetColumnList orders the two sides by ReportFlag through SetColumns, which carries one running
 * column sequence through both calls.
 */
using System;
using System.Data;
using GeneralClass;

namespace BL.Reports
{
    class blPurchaseLedger : blReports
    {
        public blPurchaseLedger()
        {
            GetDataSP = "uspPurchaseLedger";
        }
        public blPurchaseLedger(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            :
            base(ConnectionString, objSystemDef, objReturnTypes)
        {
            // Both constructors name the same procedure, so either can fetch data without further
            // setup.
            GetDataSP = "uspPurchaseLedger";
        }
        public DataSet blViewData(DateTime FromDate, DateTime ToDate, char RptBasis)
        {
            DataSet dsPurLed = new DataSet();
            string[] ParamName ={ "FromDate", "ToDate", "RptBasis", "FKUserID" };
            
            // The current user's ID from objSystemDef is sent as FKUserID alongside the caller's
            // arguments.
            object[] value ={ FromDate, ToDate, RptBasis, objSystemDef.UserID };
            dsPurLed = blGetReportData(ParamName, value);

            // LotID, ProdID and EntryNo1 hold the key of the last row that started a run. They
            // start at 0, 0 and empty, so a first row whose values convert to those is treated as
            // a repeat.
            Int64 LotID = 0, ProdID = 0;
            string EntryNo1 = "";
            foreach (DataRow tmpDR in dsPurLed.Tables[0].Rows)
            {
                // A row is a repeat when its lot, product and EntryNo1 equal the tracked key. The
                // key changes only on a mismatch, so every row in a run compares to the run's
                // first row. Example: keys (5,9,P1), (5,9,P1), (5,9,P1), (5,9,P2) clear side 1 on
                // rows two and three, and row four starts a new run. Equal keys separated by a
                // different row are not merged, so this relies on the procedure's row order.
                if (BrironexConvert.ToInt64(tmpDR["FKLotID"]) == LotID &&
                    BrironexConvert.ToInt64(tmpDR["FKProdID"]) == ProdID &&
                    BrironexConvert.ToString(tmpDR["EntryNo1"]) == EntryNo1)
                {
                    tmpDR["FKProdID"] = System.DBNull.Value;
                    tmpDR["EntryNo1"] = System.DBNull.Value;
                    tmpDR["MRP1"] = System.DBNull.Value;
                    tmpDR["EntryDate1"] = System.DBNull.Value;
                    tmpDR["Unit1Qty1"] = System.DBNull.Value;
                    tmpDR["Unit2Qty1"] = System.DBNull.Value;
                    tmpDR["Unit1FreeQty1"] = System.DBNull.Value;
                    tmpDR["Unit2FreeQty1"] = System.DBNull.Value;
                    tmpDR["Rate1"] = System.DBNull.Value;
                    tmpDR["Party1"] = System.DBNull.Value;
                    tmpDR["Amount1"] = System.DBNull.Value;
                }
                else
                {
                    LotID = BrironexConvert.ToInt64(tmpDR["FKLotID"]);
                    ProdID = BrironexConvert.ToInt64(tmpDR["FKProdID"]);
                    EntryNo1 = BrironexConvert.ToString(tmpDR["EntryNo1"]);
                }
            }

            // The second pass resets the tracker and reuses EntryNo1 to hold EntryNo2 values. It
            // clears only side-2 columns and leaves FKProdID in place.
            LotID = 0; ProdID = 0;
            EntryNo1 = "";
            foreach (DataRow tmpDR in dsPurLed.Tables[0].Rows)
            {
                if (BrironexConvert.ToInt64(tmpDR["FKLotID"]) == LotID &&
                    BrironexConvert.ToInt64(tmpDR["FKProdID"]) == ProdID &&
                    BrironexConvert.ToString(tmpDR["EntryNo2"]) == EntryNo1)
                {
                    tmpDR["EntryNo2"] = System.DBNull.Value;
                    tmpDR["MRP2"] = System.DBNull.Value;
                    tmpDR["EntryDate2"] = System.DBNull.Value;
                    tmpDR["Unit1Qty2"] = System.DBNull.Value;
                    tmpDR["Unit2Qty2"] = System.DBNull.Value;
                    tmpDR["Unit1FreeQty2"] = System.DBNull.Value;
                    tmpDR["Unit2FreeQty2"] = System.DBNull.Value;
                    tmpDR["Rate2"] = System.DBNull.Value;
                    tmpDR["Party2"] = System.DBNull.Value;
                    tmpDR["Amount2"] = System.DBNull.Value;
                }
                else
                {
                    LotID = BrironexConvert.ToInt64(tmpDR["FKLotID"]);
                    ProdID = BrironexConvert.ToInt64(tmpDR["FKProdID"]);
                    EntryNo1 = BrironexConvert.ToString(tmpDR["EntryNo2"]);
                }
            }

            // AcceptChanges marks all the blanking edits as unchanged, so the returned rows carry
            // no pending modifications.
            dsPurLed.AcceptChanges();
            return dsPurLed;
        }

        public override void SetColumnList(string ReportFlag)
        {
            int ColumnSeq = 0;
            base.SetColumnList(ReportFlag);
            AddStringColumn("NameToDisplay", "NameToDisplay", 30, true, true, ColumnSeq++);
            AddStringColumn("FKLotID", "LotNo", 10, false, true, ColumnSeq++);
            // "P" puts the purchase columns on side 1 and sale on side 2; any other flag reverses
            // them. Example: with "P", NameToDisplay and LotNo take 0 and 1. The 15 purchase
            // columns then take 2 to 16, and the 13 sale columns take 17 to 29.
            if (ReportFlag == "P")
            {
                SetColumns("1", "Purchase", ref ColumnSeq);
                SetColumns("2", "Sale", ref ColumnSeq);
            }
            else
            {
                SetColumns("1", "Sale", ref ColumnSeq);
                SetColumns("2", "Purchase", ref ColumnSeq);
            }
        }
        /// <summary>
        /// ColNo is the suffix matched to data columns such as EntryNo1, and Prefix labels the
        /// captions. On the Purchase side Prefix also adds RefDate and RefNo without a suffix, so
        /// only one such pair exists, and it captions Party as Vendor rather than Customer.
        /// ColumnSeq is passed by ref, so numbering continues between the two calls.
        /// </summary>
        private void SetColumns(string ColNo, string Prefix, ref int ColumnSeq)
        {
            AddStringColumn("TranName" + ColNo, "TranName (" + Prefix + ")", 18, false, true, ColumnSeq++);
            AddDateColumn("EntryDate" + ColNo, "Entry Date (" + Prefix + ")", 20, true, true, ColumnSeq++);
            AddStringColumn("EntryNo" + ColNo, "Entry No (" + Prefix + ")", 18, true, true, ColumnSeq++);
            if (Prefix == "Purchase")
            {
                AddDateColumn("RefDate", "Ref.Date (" + Prefix + ")", 20, true, true, ColumnSeq++);
                AddStringColumn("RefNo", "Ref.No (" + Prefix + ")", 18, true, true, ColumnSeq++);
            }
            AddIDColumn("FKID" + ColNo, "FKID (" + Prefix + ")", 10, false, true, ColumnSeq++, false);
            AddIDColumn("FKSeriesID" + ColNo, "FKSeriesID (" + Prefix + ")", 10, false, false, ColumnSeq++, false);
            AddRateColumn("MRP" + ColNo, "MRP (" + Prefix + ")", 15, true, true, ColumnSeq++);
            AddRateColumn("Rate" + ColNo, "Rate (" + Prefix + ")", 15, true, true, ColumnSeq++);
            AddQtyColumn("Unit1Qty" + ColNo, "Qty(Unit1) (" + Prefix + ")", 15, true, true, ColumnSeq++, true);
            AddQtyColumn("Unit1FreeQty" + ColNo, "FreeQty(Unit1) (" + Prefix + ")", 15, true, true, ColumnSeq++, true);
            AddQtyColumn("Unit2Qty" + ColNo, "Qty(Unit2) (" + Prefix + ")", 15, true, true, ColumnSeq++, true);
            AddQtyColumn("Unit2FreeQty" + ColNo, "FreeQty(Unit2) (" + Prefix + ")", 15, true, true, ColumnSeq++, true);
            AddAmountColumn("Amount" + ColNo, "Amount (" + Prefix + ")", 20, false, true, ColumnSeq++, true, true, "", false);
            if (Prefix == "Purchase")
            {
                AddStringColumn("Party" + ColNo, "Vendor", 20, true, true, ColumnSeq++);
            }
            else
            {
                AddStringColumn("Party" + ColNo, "Customer", 20, true, true, ColumnSeq++);
            }
        }
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            // The tab argument here is ReportFlag, whereas the other two reports pass the fixed
            // name rtabHome.
            AddParam("DateRange", "DateRange", typeof(DateTime), ReportFlag, "", 1, 0, "", 0);
            AddParam("RptBasis", "ComboBox", typeof(string), ReportFlag, "rgbType", 3, 2, "Report Basis", 80, 105);
            ParamCount = 3;
        }
    }
}
