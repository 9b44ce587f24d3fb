/*
 * Builds a product query report on top of blReports: a stock summary per product with opening,
 * received, issued and stock-as-on quantities, plus inward and outward transaction detail. The
 * constructors set GetDataSP and blViewData passes its filters to the inherited blGetReportData.
 * The in-stock, out-stock and unique-ID methods call their own stored procedures through
 * GlobalConnection with the inherited connection string. blProductQryPrint joins the outward rows
 * onto the inward table. SetColumnList and SetParamList extend the base column and filter lists,
 * choosing the layout by report flag.
 */
using System;
using System.Data;
using System.Linq;

namespace BL.Reports
{
    internal class blProductQry : blReports
    {
        public blProductQry()
        {
            // Both constructors store the same procedure name in the inherited GetDataSP, so an
            // instance built either way reports from the same procedure.
            GetDataSP = "uspProdQryDtlGet";
        }
        public blProductQry(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspProdQryDtlGet";
        }

        public DataSet blViewData(DateTime frmDt, DateTime ToDt, long ProdID, DataTable LocationFilter, bool UseLess, long Barcode, bool LotStr)
        {
            // Param and ParamValue are matched by position, so the name at index i takes the value
            // at index i. FKLocationID is sent as null and locations go in through the
            // LocationFilter table.
            string[] Param = { "frmDt", "ToDt", "ProdID", "LocationFilter", "FKLocationID", "Barcode" };
            object[] ParamValue = { frmDt, ToDt, ProdID, LocationFilter, null, Barcode };

            return blGetReportData(Param, ParamValue);
        }

        /// <summary>
        /// FrmDt is typed object while ToDt must be a DateTime, so the start date can be any value
        /// the data layer accepts.
        /// </summary>
        public DataSet blProductQryInStock(long ProdID, string LotStr, object FrmDt, DateTime ToDt, DataTable LocationFilter, bool OnlySurplus)
        {
            string[] Param = { "ProdID", "LotStr", "FRDate", "TODate", "LocationFilter", "OnlySurplus" };
            object[] ParamValue = { ProdID, LotStr, FrmDt, ToDt, LocationFilter, OnlySurplus };

            // Calls its own procedure directly rather than going through GetDataSP, using the
            // connection string held by the base class.
            return SystemClass.GlobalConnection.GetDataSet("uspProdQryInStockDtlGet", Param, ParamValue, base.ConnectionString);
        }
        /// <summary>
        /// Same as blProductQryInStock except for the outward procedure and the OnlyShortage flag
        /// in place of OnlySurplus.
        /// </summary>
        public DataSet blProductQryOutStock(long ProdID, string LotStr, object FrmDt, DateTime ToDt, DataTable LocationFilter, bool OnlyShortage)
        {
            string[] Param = { "ProdID", "LotStr", "FRDate", "TODate", "LocationFilter", "OnlyShortage" };
            object[] ParamValue = { ProdID, LotStr, FrmDt, ToDt, LocationFilter, OnlyShortage };

            return SystemClass.GlobalConnection.GetDataSet("uspProdQryOutStockDtlGet", Param, ParamValue, base.ConnectionString);
        }

        public DataSet blProductQryPrint(long ProdID, string LotStr, DateTime FrmDt, DateTime ToDt, DataTable LocationFilter)
        {
            DataSet dsOut = new DataSet(), dsAll = new DataSet();
            // Both queries run with their surplus or shortage flag false, so the printout gets
            // every inward and outward row for the filters.
            dsAll = blProductQryInStock(ProdID, LotStr, FrmDt, ToDt, LocationFilter, false);
            dsOut = blProductQryOutStock(ProdID, LotStr, FrmDt, ToDt, LocationFilter, false);
            // The outward table gets VendorInvNo and VendorInvDate columns, moved to positions 9
            // and 10, so its values line up with the inward table's columns. Rows are later copied
            // by ItemArray, which maps values by position. The outward table must have at least
            // eleven columns after the additions for the moves to land.
            dsOut.Tables[0].Columns.Add("VendorInvNo", typeof(string));
            dsOut.Tables[0].Columns.Add("VendorInvDate", typeof(DateTime));
            dsOut.Tables[0].Columns["VendorInvNo"].SetOrdinal(9);
            dsOut.Tables[0].Columns["VendorInvDate"].SetOrdinal(10);

            // Starts as an empty array, so the copy loop is skipped when the outward dataset holds
            // no table.
            DataRow[] Drw = new DataRow[0];
            if (dsOut.Tables.Count > 0)
                Drw = dsOut.Tables[0].Select();
            if (Drw.Length != 0)
            {
                for (int k = 0; k < Drw.Length; k++)
                {
                    DataRow newDRow = dsAll.Tables[0].NewRow();
                    // Values move by position, not by column name, which is why the column order
                    // was aligned above.
                    newDRow.ItemArray = Drw[k].ItemArray;
                    // InsertAt adds the row at the end when the position is past the row count.
                    // With 5 inward rows, position 6 appends the row as the sixth. Outward rows
                    // therefore follow all inward rows in their original order.
                    dsAll.Tables[0].Rows.InsertAt(newDRow, dsAll.Tables[0].Rows.Count + 1);
                }
            }
            return dsAll;
        }
        public DataSet blGetUniqueIDByTrn(long TrnId, long FKSeriesID, long SrNo, bool InOut)
        {
            DataSet DT = new DataSet();

            string[] Param = { "@MainID", "@FKSeriesID", "@TrnSrNo", "@RefTrnID", "@RefFKSeriesID", "@RefTrnSrNo", "@InOutFlag" };
            // The transaction ID, series and serial number are each sent twice, as both the main
            // and the reference values. InOut goes in as @InOutFlag.
            object[] ParamValue = { TrnId,FKSeriesID,SrNo,TrnId,FKSeriesID,SrNo,InOut };
            DT = SystemClass.GlobalConnection.GetDataSet("uspProdUniqueGet", Param, ParamValue, base.ConnectionString);

            return DT;
        }
        public override void SetColumnList(string ReportFlag)
        {
            // Every Add call takes CtrlIndex++, so the order of calls below is the order of the
            // grid columns. The helpers taking ref CtrlIndex advance it by however many columns
            // they add.
            int CtrlIndex = 0;

            if (ReportFlag == "")
            {
                // An empty flag selects the stock summary layout. The base list is built first so
                // these columns follow it.
                base.SetColumnList(ReportFlag);

                AddColumn("Check", "Check", 15, true, true, System.DBNull.Value, typeof(bool), CtrlIndex++, false, false, System.DBNull.Value, false);
                AddIDColumn("FKProdID", "FKProdID", 15, false, false, CtrlIndex++, false);
                AddLotColumns(ref CtrlIndex, true, false);
                AddIDColumn("FKLocationID", "FKLocationID", 15, false, false, CtrlIndex++, false);

                AddAmountColumn("Opening", "Opening Balance" + "\r\n" + "(Alt+E)", 18, true, true, CtrlIndex++, true, true, 'y', false);
                AddAmountColumn("Received", "Received" + "\r\n" + "(Alt+R)", 18, true, true, CtrlIndex++, true, true, 'y', false);
                AddAmountColumn("Issued", "Issued" + "\r\n" + "(Alt+S)", 18, true, true, CtrlIndex++, true, true, 'y', false);
                AddQtyColumn("StockAsOn", "Stock As On", 15, true, true, CtrlIndex++, true, true, 'y', false);

                // The Unit1 and Unit2 variants repeat the main quantity columns. The two flags
                // after the width are false here, where the main columns above set them true.
                AddAmountColumn("OpeningUnit1", "Opening Balance(Unit1)" + "\r\n" + "(Alt+E)", 18, false, false, CtrlIndex++, true, true, 'y', false);
                AddAmountColumn("ReceivedUnit1", "Received(Unit1)" + "\r\n" + "(Alt+R)", 18, false, false, CtrlIndex++, true, true, 'y', false);
                AddAmountColumn("IssuedUnit1", "Issued(Unit1)" + "\r\n" + "(Alt+S)", 18, false, false, CtrlIndex++, true, true, 'y', false);
                AddQtyColumn("StockAsOnUnit1", "Stock As On(Unit1)", 15, false, false, CtrlIndex++, true, true, 'y', false);

                AddAmountColumn("OpeningUnit2", "Opening Balance(Unit2)" + "\r\n" + "(Alt+E)", 18, false, false, CtrlIndex++, true, true, 'y', false);
                AddAmountColumn("ReceivedUnit2", "Received(Unit2)" + "\r\n" + "(Alt+R)", 18, false, false, CtrlIndex++, true, true,  'y', false);
                AddAmountColumn("IssuedUnit2", "Issued(Unit2)" + "\r\n" + "(Alt+S)", 18, false, false, CtrlIndex++, true, true, 'y', false);
                AddQtyColumn("StockAsOnUnit2", "Stock As On(Unit2)", 15, false, false, CtrlIndex++, true, true, 'y', false);

                AddStockColumns(ref CtrlIndex, true, true);

                AddColumn("IsBatchApplied", "IsBatchApplied", 15, false, false, System.DBNull.Value, typeof(bool), CtrlIndex++, false, false, System.DBNull.Value, false);
                AddColumn("IsColorApplied", "IsColorApplied", 15, false, false, System.DBNull.Value, typeof(bool), CtrlIndex++, false, false, System.DBNull.Value, false);
                AddColumn("IsUniqueIDApplied", "IsUniqueIDApplied", 15, false, false, System.DBNull.Value, typeof(bool), CtrlIndex++, false, false, System.DBNull.Value, false);
                AddStringColumn("LotStr", "LotStr", 15, true, true, CtrlIndex++, System.DBNull.Value, false);
                AddStringColumn("Unit", "Unit", 18, true, true, CtrlIndex++, System.DBNull.Value, false);
                AddStringColumn("UniqueID", "UniqueID", 18, false, false, CtrlIndex++, System.DBNull.Value, false);
                AddQtyColumn("SurplusQty", "Surplus", 15, false, false, CtrlIndex++, true, true, 'y', false);
                AddQtyColumn("ShortageQty", "Shortage", 15, false, false, CtrlIndex++, true, true, 'y', false);



                // CurStockSellLoose and CurStockUnit1 are not added in this method, so they come
                // from the base list or AddStockColumns. Find returns null when no column has that
                // name, and the checks then leave the list untouched.
                SystemClass.General.ColumnStr Col = new SystemClass.General.ColumnStr();
                Col = ColumnList.Find(x => x.FieldName == "CurStockSellLoose");
                if (Col != null)
                {
                    // The loose-stock column is forced visible, printed and totalled, and the
                    // Unit1 stock column below is hidden, whatever the helper set.
                    Col.Visible = true;
                    Col.Print = true;
                    Col.ShowTotal = true;
                    Col.ShowGrandTotal = true;
                }

                Col = ColumnList.Find(x => x.FieldName == "CurStockUnit1");
                if (Col != null)
                {
                    Col.Visible = false;
                    Col.Print = false;
                }
            }
            else
            {
                // Any non-empty flag selects the transaction detail layout. Flag "I" differs only
                // in the reference and entry columns chosen below.
                base.SetColumnList(ReportFlag);

                AddIDColumn("FKLotID", "FKLotID", 15, false, false, CtrlIndex++, false);
                AddIDColumn("FKSeriesID", "FKSeriesID", 15, false, false, CtrlIndex++, false);
                AddStringColumn("Transaction", "Transaction", 30, true, true, CtrlIndex++, System.DBNull.Value, false);
                AddIDColumn("ID", "ID", 15, false, false, CtrlIndex++, false);
                AddColumn("SrNo", "SrNo", 15, false, false, System.DBNull.Value, typeof(long), CtrlIndex++, false, false, System.DBNull.Value, false);
                AddStringColumn("EntryNo", "EntryNo", 18, true, true, CtrlIndex++, 'x', false);
                AddDateColumn("Date", "Date", 18, true, true, CtrlIndex++, System.DBNull.Value, false);
                AddDateColumn("ExpiryDate", "ExpiryDate", 10, false, false, CtrlIndex++, System.DBNull.Value, false);
                // For flag "I" RefNo and RefDate are left out, so every later column sits two
                // positions earlier than for other flags.
                if (ReportFlag != "I")
                {
                    AddStringColumn("VendorInvNo", "RefNo", 18, true, true, CtrlIndex++, System.DBNull.Value, false);
                    AddDateColumn("VendorInvDate", "RefDate", 18, true, true, CtrlIndex++, System.DBNull.Value, false);
                }
                AddStringColumn("Batch", "Batch", 15, false, false, CtrlIndex++, System.DBNull.Value, false);
                AddStringColumn("Color", "Color", 15, false, false, CtrlIndex++, System.DBNull.Value, false);
                AddRateColumn("MRP", "MRP", 18, true, true, CtrlIndex++, false, false, 'y', false);
                AddRateColumn("Rate", "Rate", 18, true, true, CtrlIndex++, false, false, 'y', false);
                AddStringColumn("Name", "Name", 15, true, true, CtrlIndex++, System.DBNull.Value, false);
                AddQtyColumn("Qty", "Qty", 15, true, true, CtrlIndex++, true, true, 'y', false);
                AddStringColumn("QtyUnit", "QtyUnit", 15, true, true, CtrlIndex++, System.DBNull.Value, false);
                AddStringColumn("Scheme", "Scheme", 15, true, true, CtrlIndex++, System.DBNull.Value, false);
                AddAmountColumn("Trade Discount", "Trade Discount", 18, true, true, CtrlIndex++, true, true, 'y', false);
                AddAmountColumn("Scheme Discount", "Scheme Discount", 18, true, true, CtrlIndex++, true, true, 'y', false);
                AddAmountColumn("Lot Discount", "Lot Discount", 18, true, true, CtrlIndex++, true, true, 'y', false);
                AddAmountColumn("Amount", "Amount", 18, true, true, CtrlIndex++, true, true, 'y', false);
                AddStringColumn("Unique ID", "Unique ID", 15, false, false, CtrlIndex++, System.DBNull.Value, false);

                AddColumn("IsColorApplied", "IsColorApplied", 15, false, false, System.DBNull.Value, typeof(bool), CtrlIndex++, false, false, System.DBNull.Value, false);
                AddColumn("IsBatchApplied", "IsBatchApplied", 15, false, false, System.DBNull.Value, typeof(bool), CtrlIndex++, false, false, System.DBNull.Value, false);
                AddColumn("IsUniqueIDApplied", "IsUniqueIDApplied", 15, false, false, System.DBNull.Value, typeof(bool), CtrlIndex++, false, false, System.DBNull.Value, false);
                
                // Flag "I" gets sale entry number and date. Every other non-empty flag gets
                // purchase entry number and date in the same last two positions.
                if (ReportFlag == "I")
                {
                    AddStringColumn("SalesEntryNo", "Sale EntryNo", 18, true, true, CtrlIndex++, 'x', false);
                    AddDateColumn("SalesEntryDate", "Sale Date", 18, true, true, CtrlIndex++, System.DBNull.Value, false);
                }
                else
                {
                    AddStringColumn("PurEntryNo", "Purchase EntryNo", 18, true, true, CtrlIndex++, 'x', false);
                    AddDateColumn("PurEntryDate", "Purchase Date", 18, true, true, CtrlIndex++, System.DBNull.Value, false);
                }
            }
        }
        public override void SetParamList(string ReportFlag)
        {
            // Base parameters are registered first so the five filters below follow them. LotWise
            // is the only one added with a non-null value argument, true.
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 100, 100, true, null, 0);
            AddParam("Product", "cboProduct", typeof(long), "rtabHome", "rgb1", 2, 2, "Product", 80, 230, true, null, 0);
            AddParam("Location", "btnLocationFilter", typeof(string), "rtabHome", "rgb3", 5, 3, "Location", 70, 70, true, null, 0);
            AddParam("Barcode", "cboSKUList", typeof(long), "rtabHome", "rgb1", 3, 5, "Barcode(SKU)", 80, 230, true, null, 0);
            AddParam("LotWise", "CheckBox", typeof(bool), "rtabHome", "rgb1", 4, 6, "Lot Wise", 100, 20, true, true, 0);
            ParamCount = 7;
        }
    }
}
