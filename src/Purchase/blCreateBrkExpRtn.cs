/*
 * Builds a per-vendor selection list from one of six stock or return reports. blViewData picks the
 * report class by RptType and reads the first table it returns. Every row with a positive
 * FKVendorID is folded into one summary row per vendor, which holds a count of distinct products
 * and a summed amount. The result is a DataSet whose first table is that summary and whose second
 * is a copy of the source rows. SetParamList and SetColumnList describe the date-range parameter
 * and the five summary columns shown, in grid order.
 */
using System;
using System.Data;
using BrironexDataControls.DataSets;
using SystemClass;
using BL.Main;
using System.Linq;
using GeneralClass;

namespace BL.Purchase
{
    class blCreateBrkExpRtn : Reports.blReports 
    {
        public blCreateBrkExpRtn()
        {
        }

        public blCreateBrkExpRtn(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }
        /// <summary>
        /// RptType must be one of the six strings tested below; for any other value dsView stays an
        /// empty DataSet with no Tables[0] for the grouping step. ValueArrray carries
        /// report-specific options by position, and each branch reads only the indexes it needs.
        /// </summary>
        public DataSet blViewData(DateTime FromDate, DateTime ToDate, DataTable dtFilterProduct, DataTable dtFilterMfg, DataTable dtCustomer, DataTable dtSeries, DataTable dtLoc, string[] ParramArray, object[] ValueArrray, string RptType)
        {
            DataSet dsView = new DataSet();
            if (RptType == "NonSalableCustomer")
            {
                // ValueArrray[0] is read as the boolean option here. dtFilterMfg and dtLoc are not
                // passed to this report, and 0 is passed as its last argument.
                Reports.blCollectSalesRtn blAging = new Reports.blCollectSalesRtn();
                dsView = blAging.blViewData(FromDate, ToDate, dtFilterProduct, dtCustomer, dtSeries, GeneralClass.BrironexConvert.ToBoolean(ValueArrray[0]), 0);
            }
            else if(RptType == "ExcessStock")
            {
                // Five options are read here: [0] as a decimal, [1] as a boolean that is passed
                // once negated and once as is, [2] and [3] as booleans, and [4] as an Int64.
                Reports.blExcessStock blAging = new Reports.blExcessStock();
                dsView = blAging.blViewData(GeneralClass.BrironexConvert.ToDecimal(ValueArrray[0]), dtFilterProduct, dtLoc, GeneralClass.BrironexConvert.ToBoolean(ValueArrray[1]) ? false : true, 
                    GeneralClass.BrironexConvert.ToBoolean(ValueArrray[1]), dtFilterMfg, "", FromDate, ToDate, GeneralClass.BrironexConvert.ToBoolean(ValueArrray[2]), 
                    GeneralClass.BrironexConvert.ToBoolean(ValueArrray[3]), GeneralClass.BrironexConvert.ToInt64(ValueArrray[4]), false);
            }
            else if (RptType == "Collected Locked Data")
            {
                // The dates, the filters and ValueArrray are all ignored here. Only this object's
                // objSystemDef.UserID is passed, with 0 as the first argument.
                blPurchaseDebitNote blPR = new blPurchaseDebitNote();
                dsView = blPR.blCollectedLockedData(0, objSystemDef.UserID);
            }
            else if(RptType == "NonMoving")
            {
                // ValueArrray[0] is read as a boolean and [1] as an Int64. The character 'D' is
                // passed as given.
                Reports.blNonMovingItems blAging = new Reports.blNonMovingItems();
                dsView = blAging.blViewData(FromDate, ToDate, dtFilterProduct, dtLoc, GeneralClass.BrironexConvert.ToBoolean(ValueArrray[0]), 'D', dtFilterMfg, GeneralClass.BrironexConvert.ToInt64(ValueArrray[1]));
            }
            else if (RptType == "NonSalable")
            {
                // Only the product, location and manufacturer filters reach this report, together
                // with fixed arguments; the dates and ValueArrray are not used.
                Reports.blNonSaleableInSTK blNonSal = new Reports.blNonSaleableInSTK();
                dsView = blNonSal.blViewData(dtFilterProduct, dtLoc, 'D', "NonSalableStockLoc", dtFilterMfg, false);
            }
            else if(RptType== "NearExpiry")
            {
                // ValueArrray[0] and [1] are read as booleans and [2] as a date. The system's
                // StockValCalcOn setting is also passed.
                Reports.blNrExpiryGoodsPurchase blAging = new Reports.blNrExpiryGoodsPurchase();
                dsView = blAging.blViewData(FromDate, ToDate, GeneralClass.BrironexConvert.ToBoolean(ValueArrray[0]), GeneralClass.BrironexConvert.ToBoolean(ValueArrray[1]), GeneralClass.BrironexConvert.ToDateTime(ValueArrray[2]), dtFilterProduct, dtLoc, objSystemDef.StockValCalcOn, dtFilterMfg);
            }

            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("Checked", typeof(bool));
            // New summary rows start with Checked set, so every vendor is selected until the user
            // clears it.
            dtResult.Columns["Checked"].DefaultValue = true;
            dtResult.Columns.Add("FKProdID", typeof(Int64));
            dtResult.Columns.Add("FKVendorID", typeof(Int64));
            dtResult.Columns.Add("Name", typeof(string));
            dtResult.Columns.Add("Station", typeof(string));
            dtResult.Columns.Add("Products", typeof(Int64));
            dtResult.Columns.Add("Amount", typeof(Decimal));

            // The sort by vendor and then product puts repeated rows for the same product of a
            // vendor next to each other. The distinct-product count below depends on this order.
            DataRow[] dr = dsView.Tables[0].Select("FKVendorID>0","FKVendorID,FKProdID");
            for (int i = 0; i < dr.Length; i++)
            {
                if (GeneralClass.BrironexConvert.ToInt64(dr[i]["FKVendorID"]) > 0)
                {

                    // Looks for the vendor's summary row. The filter is built from the Int64
                    // value, so it never contains quotes.
                    DataRow[] drCust = dtResult.Select("FKVendorID=" + GeneralClass.BrironexConvert.ToInt64(dr[i]["FKVendorID"]).ToString());
                    if (drCust.Length == 0)
                    {
                        // This is the first row seen for the vendor, so the summary starts with
                        // Products 1 and this row's amount.
                        DataRow NewRow = dtResult.NewRow();
                        NewRow["FKProdID"] = GeneralClass.BrironexConvert.ToInt64(dr[i]["FKProdID"]);
                        NewRow["FKVendorID"] = GeneralClass.BrironexConvert.ToInt64(dr[i]["FKVendorID"]);
                        NewRow["Name"] = GeneralClass.BrironexConvert.ToString(dr[i]["Vendor"]);
                        NewRow["Station"] = GeneralClass.BrironexConvert.ToString(dr[i]["Station"]);
                        NewRow["Products"] = 1;

                        // Stock Value is used when the report table has that column, and NetAmount
                        // otherwise. The same choice is made when adding to an existing row.
                        if (dsView.Tables[0].Columns.Contains("Stock Value"))
                        {
                            NewRow["Amount"] = GeneralClass.BrironexConvert.ToDecimal(dr[i]["Stock Value"]);
                        }
                        else
                        {
                            NewRow["Amount"] = GeneralClass.BrironexConvert.ToDecimal(dr[i]["NetAmount"]);
                        }

                        dtResult.Rows.Add(NewRow);
                    }
                    else
                    {
                        // The summary row's FKProdID holds the last product counted, so a match
                        // means this row repeats that product. Example: vendor 5 with sorted
                        // products 10, 10, 12 gives Products 1, stays at 1 on the second 10, then
                        // becomes 2 with FKProdID set to 12.
                        DataRow[] drProd = dtResult.Select("FKVendorID=" + GeneralClass.BrironexConvert.ToInt64(dr[i]["FKVendorID"]).ToString() + " And FKProdID=" + GeneralClass.BrironexConvert.ToInt64(dr[i]["FKProdID"]).ToString());
                        if (drProd.Length == 0)
                        {
                            drCust[0]["Products"] = GeneralClass.BrironexConvert.ToInt64(drCust[0]["Products"]) + 1;
                            drCust[0]["FKProdID"] = GeneralClass.BrironexConvert.ToInt64(dr[i]["FKProdID"]);
                        }
                        // The amount is added for every source row, whether or not the product was
                        // new.
                        if (dsView.Tables[0].Columns.Contains("Stock Value"))
                        {
                            drCust[0]["Amount"] = GeneralClass.BrironexConvert.ToDecimal(drCust[0]["Amount"]) + GeneralClass.BrironexConvert.ToDecimal(dr[i]["Stock Value"]);
                        }
                        else
                        {
                            drCust[0]["Amount"] = GeneralClass.BrironexConvert.ToDecimal(drCust[0]["Amount"]) + GeneralClass.BrironexConvert.ToDecimal(dr[i]["NetAmount"]);
                        }
                    }
                }
            }
            DataSet dsResult = new DataSet();
            dsResult.Tables.Add(dtResult);
            // A copy is needed because a DataTable already owned by dsView cannot be added to a
            // second DataSet.
            dsResult.Tables.Add(dsView.Tables[0].Copy());
            return dsResult;
        }
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(System.DateTime), ReportFlag, "", 1, 0, "", 0);
            // ParamCount is set explicitly after the base list and the DateRange entry have been
            // added.
            ParamCount = 2;
            
        }
        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);

            // rNo++ gives the columns positions 0 to 4 in the order written. FKProdID and
            // FKVendorID stay in the data but get no column entry here.
            int rNo = 0;
            AddColumn("Checked", "Select", 8, false, true, System.DBNull.Value, typeof(bool), rNo++);
            AddStringColumn("Name", "Name", 50, true, true, rNo++);
            AddStringColumn("Station", "Station", 50, true, true, rNo++);
            AddStringColumn("Products", "Products", 10, true, true, rNo++);
            AddAmountColumn("Amount", "Amount", 20, true, true, rNo++);
        }
    }
}
