/*
 * Produces the stock ledger report. blViewData fetches rows through blGetReportData using a date
 * range, product, location and party filters, and optional color, batch and MRP values. It then
 * adds two columns to the first table, reorders two columns and fills in running balances. The
 * balance pass walks rows in their returned order and restarts at zero whenever the Product value
 * changes, so each product's rows must arrive together for the totals to be per product.
 * SetColumnList lists the BalanceQty(Unit1) and BalanceQty(Unit2) columns that blViewData creates
 * itself.
 */
using System;
using System.Data;
using System.Linq;

namespace BL.Reports
{
    class blStockLedger : blReports
    {

        public blStockLedger()
        {
            GetDataSP = "uspStockLedgerRpt";
        }
        public blStockLedger(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
          : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspStockLedgerRpt";
        }
        /// <summary>
        /// The first returned table must already hold Product, InQty, OutQty, QtyUnit, BalanceQty
        /// and the InQty/OutQty columns for Unit1 and Unit2, because each of them is read, written
        /// or moved by name. Only the two per-unit balance columns are created here.
        /// </summary>
        public DataSet blViewData(DateTime FromDate, DateTime ToDate,
                                   DataTable ProductFilter, DataTable LocationFilter,
                                   DataTable PartyFilter, String Color, String Batch,
                                   Decimal MRP, Boolean PageBreak)
        {
            DataSet ds = new DataSet();
            String[] Fields = { "FromDate", "ToDate", "ProductFilter", "LocationFilter", "PartyFilter", "Color", "Batch", "MRP" };
            Object[] Value = { FromDate, ToDate, ProductFilter, LocationFilter, PartyFilter, Color, Batch, MRP };
            ds = blGetReportData(Fields, Value);
         
            // Both new columns start empty and get values only in the loop below, so with zero
            // rows they stay empty.
            ds.Tables[0].Columns.Add("BalanceQty(Unit1)", typeof(Decimal));
            ds.Tables[0].Columns.Add("BalanceQty(Unit2)", typeof(Decimal));
            // Each target ordinal is read from the other column's index before the move: OutQty is
            // moved just past InQty's index, and QtyUnit just past BalanceQty's index.
            ds.Tables[0].Columns["OutQty"].SetOrdinal(ds.Tables[0].Columns.IndexOf("InQty") + 1);
            ds.Tables[0].Columns["QtyUnit"].SetOrdinal(ds.Tables[0].Columns.IndexOf("BalanceQty") + 1);
            // There are three running totals, one for the base quantity and one for each unit.
            // Product holds the name of the group currently being summed.
            Decimal TotBalanceQty = 0.0M, TotBalanceQty1 = 0.0M, TotBalanceQty2 = 0.0M; String Product = "";
            // The for loop and the inner while share i. The while advances i through one product's
            // rows, and the i-- after it cancels the for loop's own i++, so the next pass starts
            // on the first row of the next product. Trace with rows A(in 10), A(out 3), B(in 5):
            // the balances come out as 10, 7 and 5. After row 1 the while sees B at i=2; i-- makes
            // that 1, the for step makes it 2 again, and B starts from zero.
            for (Int32 i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                Product = GeneralClass.BrironexConvert.ToString(ds.Tables[0].Rows[i]["Product"]);
                while (GeneralClass.BrironexConvert.ToString(ds.Tables[0].Rows[i]["Product"]) == GeneralClass.BrironexConvert.ToString(Product))
                {
                    // Each row's balance is the previous balance plus InQty minus OutQty. For
                    // example, a row with in 0 and out 3 after a balance of 10 shows 7. The Unit1
                    // and Unit2 totals run the same way on their own columns.
                    TotBalanceQty = TotBalanceQty + GeneralClass.BrironexConvert.ToDecimal(ds.Tables[0].Rows[i]["InQty"]) - GeneralClass.BrironexConvert.ToDecimal(ds.Tables[0].Rows[i]["OutQty"]);
                    TotBalanceQty1 = TotBalanceQty1 + GeneralClass.BrironexConvert.ToDecimal(ds.Tables[0].Rows[i]["InQty(Unit1)"]) - GeneralClass.BrironexConvert.ToDecimal(ds.Tables[0].Rows[i]["OutQty(Unit1)"]);
                    TotBalanceQty2 = TotBalanceQty2 + GeneralClass.BrironexConvert.ToDecimal(ds.Tables[0].Rows[i]["InQty(Unit2)"]) - GeneralClass.BrironexConvert.ToDecimal(ds.Tables[0].Rows[i]["OutQty(Unit2)"]);
                    ds.Tables[0].Rows[i]["BalanceQty"] = GeneralClass.BrironexConvert.ToDecimal(TotBalanceQty);
                    ds.Tables[0].Rows[i]["BalanceQty(Unit1)"] = GeneralClass.BrironexConvert.ToDecimal(TotBalanceQty1);
                    ds.Tables[0].Rows[i]["BalanceQty(Unit2)"] = GeneralClass.BrironexConvert.ToDecimal(TotBalanceQty2);
                    // On the last row, i is pushed past the end before the break so that the i--
                    // below brings it back to the last index and the for step then ends the loop.
                    // Without this check the while condition would index Rows[Rows.Count].
                    if (i + 1 == ds.Tables[0].Rows.Count)
                    {
                        i++;
                        break;
                    }
                    else
                        i++;
                }
                // Undoes the while loop's final i++, which already points at the next product's
                // first row, because the for statement will add one again.
                i--;
                // The totals are reset so the next product's balances start from zero instead of
                // carrying on from the previous product.
                TotBalanceQty = 0;
                TotBalanceQty1 = 0;
                TotBalanceQty2 = 0;
            }
            return ds;
        }
        public override void SetColumnList(string ReportFlag)
        {
            // Positions follow the Add call order starting at 0. The grid order therefore follows
            // this list, with InQty, OutQty and the per-unit quantity columns interleaved as
            // written here.
            Int32 PosH1 = 0;
            base.SetColumnList(ReportFlag);
            AddStringColumn("Product", "Product", 50, true, true, PosH1++, (char)120, false);
            AddStringColumn("NameToPrint", "NameToPrint", 50, false, false, PosH1++, (char)120, false);
            AddIDColumn("SeqID", "SeqID", 10, false, false, PosH1++, false);
            AddStringColumn("TranAlias", "TranAlias", 20, false, false, PosH1++, System.DBNull.Value, false);
            AddStringColumn("Category", "Category", 15, true, true, PosH1++, (char)120, false);
            AddStringColumn("MarketingCo", "MarketingCo", 10, false, false, PosH1++, (char)120, false);
            AddStringColumn("ManufacturingCo", "ManufacturingCo", 10, false, false, PosH1++, (char)120, false);
            AddStringColumn("Brand", "Brand", 10, false, false, PosH1++, (char)120, false);
            AddStringColumn("Strength", "Strength", 10, false, false, PosH1++, System.DBNull.Value, false);
            AddStringColumn("'Product'", "'Product'", 10, false, false, PosH1++, System.DBNull.Value, false);
            AddStringColumn("TranName", "Transaction", 10, true, true, PosH1++, System.DBNull.Value, false);
            AddColumn("LotNo", "LotNo", 10, true, true, System.DBNull.Value, typeof(Int64), PosH1++, false, false, System.DBNull.Value, false);
            AddStringColumn("Batch", "Batch", 10, true, true, PosH1++, System.DBNull.Value, false);
            AddStringColumn("Color", "Color", 10, true, true, PosH1++, System.DBNull.Value, false);
            AddAmountColumn("MRP", "MRP", 18, true, true, PosH1++, false, false, 'y', false);
            AddDateColumn("ExpiryDate", "ExpiryDate", 10, true, true, PosH1++, System.DBNull.Value, false);
            AddStringColumn("StockLocation", "StockLocation", 10, true, true, PosH1++, System.DBNull.Value, false);
            AddStringColumn("InvoiceNo", "Entry No", 18, true, true, PosH1++, System.DBNull.Value, false);
            AddDateColumn("EntryDate", "Entry Date", 18, true, true, PosH1++, System.DBNull.Value, false);
            AddQtyColumn("OutQty(Unit1)", "OutQty(Unit1)", 10, false, false, PosH1++, false, false, 'y', false);
            AddQtyColumn("OutQty(Unit2)", "OutQty(Unit2)", 10, false, false, PosH1++, false, false, 'y', false);
            AddQtyColumn("InQty", "InQty", 10, true, true, PosH1++, true, true, 'y', false);
            AddQtyColumn("InQty(Unit1)", "InQty(Unit1)", 10, false, false, PosH1++, false, false, 'y', false);
            AddQtyColumn("OutQty", "OutQty", 10, true, true, PosH1++, true, true, 'y', false);
            AddQtyColumn("InQty(Unit2)", "InQty(Unit2)", 10, false, false, PosH1++, false, false, 'y', false);
            AddStringColumn("Unit1", "Unit1", 10, false, false, PosH1++, System.DBNull.Value, false);
            AddStringColumn("Unit2", "Unit2", 10, false, false, PosH1++, System.DBNull.Value, false);
            AddIDColumn("ID", "ID", 10, false, false, PosH1++, false);
            AddQtyColumn("BalanceQty", "BalanceQty", 10, true, true, PosH1++, false, false, 'y', false);
            AddStringColumn("QtyUnit", "QtyUnit", 10, true, true, PosH1++, System.DBNull.Value, false);
            AddStringColumn("PartyName", "Party Name", 10, true, true, PosH1++, System.DBNull.Value, false);
            AddStringColumn("PartyStation", "Party Station", 10, true, true, PosH1++, System.DBNull.Value, false);
            AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, PosH1++, false);
            AddQtyColumn("BalanceQty(Unit1)", "BalanceQty(Unit1)", 10, false, false, PosH1++, false, false, 'y', false);
            AddQtyColumn("BalanceQty(Unit2)", "BalanceQty(Unit2)", 10, false, false, PosH1++, false, false, 'y', false);
            AddStringColumn("Branch", "Branch", 12, false, false, PosH1++, System.DBNull.Value, false);
            AddStringColumn("BranchAlias", "BranchAlias", 10, false, false, PosH1++, System.DBNull.Value, false); 
            AddStringColumn("LotAlias", "Lot Alias", 15, false, false, PosH1++, System.DBNull.Value, false);
            AddStringColumn("GRNo", "Ref. No.", 20, false, false, PosH1++, System.DBNull.Value, false);
            AddDateColumn("GRDate", "Ref. Date", 10, false, false, PosH1++, System.DBNull.Value, false);
            AddStringColumn("ReferBy", "Refer By", 20, false, false, PosH1++, System.DBNull.Value, false);
        }
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            // The DateRange parameter gets the current date and time, read each time SetParamList
            // runs.
            DateTime DatefromID = DateTime.Now;
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 100, 100, true, DatefromID, 0);
            AddParam("Product", "btnProductFilter", typeof(string), "rtabHome", "rgb1", 2, 2, "Product", 100, 100, true, null, 0);
            AddParam("Vendor", "btnVendorFilter", typeof(string), "rtabHome", "rgb1", 3, 4, "Manufacturer", 100, 100, true, null, 0);
            AddParam("Color", "cboColor", typeof(string), "rtabHome", "rgb2", 4, 5, "Color", 60, 100, true, null, 0);
            AddParam("Batch", "TextBox", typeof(String), "rtabHome", "rgb2", 5, 6, "Batch", 60, 100, true, null, 0);
            AddParam("MRP", "AmountBox", typeof(Decimal), "rtabHome", "rgb2", 6, 7, "MRP", 60, 100, true, null, 0);
            AddParam("PageBreak", "CheckBox", typeof(bool), "rtabHome", "rgb3", 7, 8, "Page Break After Each Product", 200, 50, true, null, 0);
            ParamCount = (SByte)9;
        }
    }
}
