/*
 * Builds the stock ageing report from uspStockAgeingRpt. The comma-separated ageing periods decide
 * the bucket columns that are added at run time. SetColumnList must run before blViewData: it
 * stores AgeCol and leaves a gap of sequence numbers where blViewData later inserts one quantity
 * column and one stock value column per bucket. Flag "L" gives a layout with lot, stock, branch
 * and vendor columns. The rate value columns for purchase and cost are added only for admins and
 * inventory managers.
 */
using System;
using System.Data;

namespace BL.Reports
{
    internal class blStockAging : blReports
    {
        /// <summary>
        /// First sequence number of the ageing bucket block. It stays 0 until SetColumnList assigns
        /// it.
        /// </summary>
        public int AgeCol=0;
        public blStockAging()
        {
            GetDataSP = "uspStockAgeingRpt";
        }
        public blStockAging(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspStockAgeingRpt";
        }

        public DataSet blViewData(string AgingPeriod, Char ReportType, DataTable ProductFilter, DataTable LocationFilter, object AsOnDate, string OrderString)
        {
            DataSet ds = new DataSet();
            // Modified by reference, so the adjusted string is both sent to the procedure and
            // split into buckets below.
            SystemClass.General.RemoveLastComma(ref AgingPeriod);
            string[] Fld = { "AgeingPeriod", "RptType", "ProductFilter", "LocationFilter", "AsOnDate", "OrderString" };
            // A null OrderString is sent as an empty string.
            object[] obj = { AgingPeriod, ReportType, ProductFilter, LocationFilter, AsOnDate, OrderString ==null?"":OrderString};
           ds=  blGetReportData(Fld, obj);
              string[] Cols = AgingPeriod.Split(',');
              string th = "";
              int col = AgeCol;
              // With no ageing periods, no bucket columns are added.
              if (AgingPeriod != "")
              {
                  for (int Ctr = 0; Ctr < Cols.Length; Ctr++)
                  {
                      // The label runs from this period to the next one. The last entry, or one
                      // followed by an empty entry, is labelled "Above". For "30,60,90" this gives
                      // 30-60, 60-90 and 90-Above.
                      th = Cols[Ctr] + "-" + (Ctr + 1 < Cols.Length && Cols[Ctr + 1] != "" ? Cols[Ctr + 1] : "Above");
                      // Together with the col++ below, bucket k takes sequence AgeCol+2k for
                      // quantity and AgeCol+2k+1 for value. With AgeCol 12, the first bucket uses
                      // 12 and 13 and the second uses 14 and 15.
                      AddQtyColumn(th, th, 18, true, true, col + Ctr, true, true, DBNull.Value, Ctr + 2, th);
                      col++;
                      AddAmountColumn(th +"(StockValue)", th + "(StockValue)", 18, true, true, col + Ctr, true, true, DBNull.Value, Ctr + 2, th);

                  }
              }
              SetBHCRAttrColumn(ds);
              return ds;
        }
        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            int seqNo = 0;

            if (ReportFlag == "L")
            {
                AddIDColumn("ProdId", "ProdId", 10, false, false, seqNo++);
                AddStringColumn("NameToDisplay", "NameToDisplay", 50, true, true, seqNo++, 'x');
                SystemClass.General.ColumnStr objCol = null;
                // Only one column named NameToDisplay is added, so Find returns it and it is
                // flagged as mandatory.
                objCol = ColumnList.Find(x => x.FieldName == "NameToDisplay");
                if (objCol != null)
                {
                    objCol.IsMandatory = true;
                }
                AddStringColumn("ProdAlias", "ProdAlias", 15, false, false, seqNo++, DBNull.Value);
                AddStringColumn("NameToPrint", "NameToPrint", 50, false, false, seqNo++, 'x');
                AddStringColumn("Category", "Category", 15, false, false, seqNo++, 'x');
                AddMultiColumn("Attribute", "Attribute", 18, false, false, seqNo++);
                AddStringColumn("Brand", "Brand", 100, false, false, seqNo++, 'x');
                AddStringColumn("Product", "Product", 30, false, false, seqNo++, 'x');
                AddStringColumn("Strength", "Strength", 15, false, false, seqNo++, DBNull.Value);
                AddStringColumn("ShelfID", "ShelfID", 15, false, false, seqNo++, DBNull.Value);
                AddStringColumn("MarketingCo", "MarketingCo", 15, false, false, seqNo++, 'x');
                // The lot columns advance seqNo by reference, so AgeCol falls after however many
                // they add.
                AddLotColumns(ref seqNo, true);
                // Reserves AgeCol, and the jump of 20 leaves 21 free sequence numbers. At two
                // columns per bucket, ten buckets fit before the stock columns begin.
                AgeCol = seqNo++;
                seqNo = seqNo + 20;
                AddStockColumns(ref seqNo, true, true);

                AddQtyColumn("TotalQty", "TotalQty", 10, true, true, seqNo++, true, true, 'y', 1, "Total");
                AddAmountColumn("TotalValue", "TotalValue", 18, true, true, seqNo++, true, true, 'y', 1, "Total");
                AddAmountColumn("MRPValue", "MRPValue", 18, false, false, seqNo++, false, false, 'y');
                AddAmountColumn("SaleRateValue", "SaleRateValue", 18, false, false, seqNo++, false, false, 'y');
                AddAmountColumn("TradeRateValue", "TradeRateValue", 18, false, false, seqNo++, false, false, 'y');
                AddAmountColumn("DistRateValue", "DistRateValue", 18, false, false, seqNo++, false, false, 'y');
                // The purchase and cost value columns are added only for admins or inventory
                // managers. For other users the later columns take lower sequence numbers.
                if (objSystemDef.IsAdmin || objSystemDef.IsInventoryManager)
                {
                    AddAmountColumn("PurchaseRateValue", "PurchaseRateValue", 18, false, false, seqNo++, false, false, 'y');
                    AddAmountColumn("CostRateValue", "CostRateValue", 18, false, false, seqNo++, false, false, 'y');
                }
                AddStringColumn("Branch", "Branch", 18, false, false, seqNo++, DBNull.Value);
                AddStringColumn("BranchAlias", "BranchAlias", 10, false, false, seqNo++, DBNull.Value);
                AddStringColumn("Vendor", "Vendor", 20, false, false, seqNo++, DBNull.Value);
            }
            else
            {
                AddIDColumn("ProdId", "ProdId", 10, false, false, seqNo++);
                AddStringColumn("NameToDisplay", "NameToDisplay", 50, true, true, seqNo++, 'x');
                SystemClass.General.ColumnStr objCol = null;
                objCol = ColumnList.Find(x => x.FieldName == "NameToDisplay");
                if (objCol != null)
                {
                    objCol.IsMandatory = true;
                }
                // This layout puts NameToPrint before ProdAlias, the reverse of the "L" layout.
                AddStringColumn("NameToPrint", "NameToPrint", 50, false, false, seqNo++, 'x');
                AddStringColumn("ProdAlias", "ProdAlias", 15, false, false, seqNo++, DBNull.Value);
                AddStringColumn("Category", "Category", 15, false, false, seqNo++, 'x');
                AddMultiColumn("Attribute", "Attribute", 18, false, false, seqNo++);
                AddStringColumn("Brand", "Brand", 15, false, false, seqNo++, 'x');
                AddStringColumn("Product", "Product", 20, false, false, seqNo++, 'x');
                AddStringColumn("Strength", "Strength", 15, false, false, seqNo++, DBNull.Value);
                AddStringColumn("ShelfID", "ShelfID", 15, false, false, seqNo++, DBNull.Value);
                // Here the ageing gap comes before MarketingCo, and there are no lot, stock,
                // branch or vendor columns.
                AgeCol = seqNo++;
                seqNo = seqNo + 20;
                AddStringColumn("MarketingCo", "MarketingCo", 15, false, false, seqNo++, 'x');
                AddQtyColumn("TotalQty", "TotalQty", 10, true, true, seqNo++, true, true, 'y', 1, "Total");
                AddAmountColumn("TotalValue", "TotalValue", 18, true, true, seqNo++, true, true, 'y', 1, "Total");
                AddAmountColumn("MRPValue", "MRPValue", 18, false, false, seqNo++, false, false, 'y');
                AddAmountColumn("SaleRateValue", "SaleRateValue", 18, false, false, seqNo++, false, false, 'y');
                AddAmountColumn("TradeRateValue", "TradeRateValue", 18, false, false, seqNo++, false, false, 'y');
                AddAmountColumn("DistRateValue", "DistRateValue", 18, false, false, seqNo++, false, false, 'y');
                if (objSystemDef.IsAdmin || objSystemDef.IsInventoryManager)
                {
                    AddAmountColumn("PurchaseRateValue", "PurchaseRateValue", 18, false, false, seqNo++, false, false, 'y');
                    AddAmountColumn("CostRateValue", "CostRateValue", 18, false, false, seqNo++, false, false, 'y');
                }

            }
            AddStringColumn("UniqueID", "UniqueID", 15, false, false, seqNo++, DBNull.Value);
            // Generic and schedule columns are added after UniqueID only when the registered
            // business type is "M", in either layout.
            if (objSystemDef.RegBusinessType == "M")
            {

                AddStringColumn("Generic", "Generic", 50, false, false, seqNo++, DBNull.Value);
                AddStringColumn("GenericSchedule", "Schedule", 50, false, false, seqNo++, DBNull.Value);

            }
        }
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("AsOnDate", "DateTimePicker", typeof(DateTime), "rtabHome", "rgb1", 1, 4, "As On Date",100,65);
            AddParam("Ageing", "TextBox", typeof(string), "rtabHome", "rgb1", 2, 0, "Ageing", 100, 100);
            AddParam("ReportType", "cboSumDtl", typeof(Char), "rtabHome", "rgb2", 3, 1, "Report Type", 100, 100, true, "S");
            AddParam("Product", "btnProductFilter", typeof(String), "rtabHome", "rgb3", 4, 2, "Product", 75, 75);
            AddParam("ProductGrp", "rgbProduct", typeof(String), "rtabHome", "", 5, 5, "Product", 100, 100);
            ParamCount = 6;
            // Set together with ParamCount, and passed as a plain number.
            OrderByStrPos = 5;
        }

    }
}
