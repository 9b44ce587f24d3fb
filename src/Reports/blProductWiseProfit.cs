/*
 * Produces a product-wise profit report. blViewData passes nine named parameters to the stored
 * procedure named in GetDataSP through the inherited blGetReportData, then adds computed margin
 * columns to the first returned table. SetColumnList defines the report columns for each report
 * flag. The flags pick either a product-first or a party-first layout, with optional daily,
 * monthly or quantity detail, and every layout ends with the same amount and margin columns.
 * SetParamList defines the filter controls, and its position settings must stay in step with the
 * parameter order used in blViewData.
 */
using System;
using System.Data;
using System.Linq;
using SystemClass;

namespace BL.Reports
{
    /// <summary>
    /// Report business class that reuses the blReports plumbing and changes only the procedure
    /// name, the column layouts, the parameters and the post-processing of the result.
    /// </summary>
    class blProductWiseProfit : blReports
    {
        /// <summary>
        /// Sets only the procedure name. Everything else keeps the base class defaults from its
        /// parameterless constructor.
        /// </summary>
        public blProductWiseProfit()
        {
            GetDataSP = "uspProductWiseProfit";
        }

        /// <summary>
        /// Passes the connection and system objects to the base constructor, then sets the same
        /// procedure name as the parameterless constructor.
        /// </summary>
        public blProductWiseProfit(string ConnectionString, SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspProductWiseProfit";
        }

        /// <summary>
        /// Fetches the report rows and adds derived margin columns. The returned DataSet is
        /// expected to hold the report rows in Tables[0], with ValRateAmount, CostValue and, for
        /// type 'L', Qty columns.
        /// </summary>
        public DataSet blViewData(DateTime fromDate, DateTime toDate, bool DeductRet, char ReportType, DataTable strFilter, DataTable strFilterLocation, string OrderString, string ColumnString, bool DeductCashDisc)
        {
            DataSet ds = new DataSet();

            // Names and values are paired by position, so both arrays must keep the same order.
            // OrderString sits at index 6 and ColumnString at index 7, which SetParamList records
            // as OrderByStrPos and ColumnStrPos.
            string[] paramsArray = { "FromDate", "ToDate", "DeductRet", "RptType", "strFilter", "LocationFilter", "OrderString", "ColumnString", "DeductCashDisc"  };
            // A null OrderString falls back to "NameToDisplay". An empty string is passed through
            // unchanged.
            object[] paramsvalues = { fromDate, toDate, DeductRet, ReportType, strFilter, strFilterLocation, OrderString == null ? "NameToDisplay" : OrderString, ColumnString, DeductCashDisc  };

            // The result replaces the empty DataSet created above, so that initial instance is
            // never filled.
            ds = blGetReportData(paramsArray, paramsvalues);

            // These are expression columns, so their values are computed from each row by the
            // DataTable rather than stored, and they follow any later change to ValRateAmount or
            // CostValue.
            ds.Tables[0].Columns.Add("PerMargin", typeof(decimal));
            ds.Tables[0].Columns.Add("RsMargin", typeof(decimal));
            // For example, ValRateAmount 200 and CostValue 150 give (200-150)/200*100 = 25. When
            // ValRateAmount is zero or negative the iif returns 0, so the division never runs on
            // zero.
            ds.Tables[0].Columns["PerMargin"].Expression = "iif(ValRateAmount > 0,(ValRateAmount-CostValue)/ValRateAmount*100,0)";
            // The absolute margin has no guard, so with the same row it is 200-150 = 50, and it
            // can be negative when cost exceeds the rate amount.
            ds.Tables[0].Columns["RsMargin"].Expression = "ValRateAmount-CostValue";

            // The per-unit ValRate column is added only for report type 'L' and only when
            // ValRateAmount came back from the procedure. It backs the ValRate column that the LPA
            // and LAP layouts declare.
            if (ReportType == 'L' && ds.Tables[0].Columns.Contains("ValRateAmount"))
            {
                ds.Tables[0].Columns.Add("ValRate", typeof(decimal));
                // For example, ValRateAmount 200 over Qty 4 gives 50. When Qty is zero or negative
                // the result is 0, which avoids a division by zero.
                ds.Tables[0].Columns["ValRate"].Expression = "iif(Qty>0,ValRateAmount/Qty,0)";
            }

            // This runs after the computed columns are added, so the DataSet it receives already
            // contains them.
            SetBHCRAttrColumn(ds);

            return ds;

        }

        /// <summary>
        /// Calls the base first, then appends columns whose display order comes from oIndex. oIndex
        /// is passed by ref to AddProductColumns and AddCustomerColumns so that their columns
        /// advance it too. A flag matching no branch gets only the shared trailing columns,
        /// starting at index 0.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);

            int oIndex = 0;

            // The flag letters pick the detail level, and PA or AP picks whether product or party
            // columns lead. In SPA the product name and id become mandatory without being forced
            // visible, unlike in LPA.
            if (ReportFlag == "SPA")
            {
                AddProductColumns(ref oIndex);

                // Find returns null when the helper did not create the column, so the flag is set
                // only if it exists.
                General.ColumnStr objColumn = ColumnList.Find(x => x.FieldName == "NameToDisplay");
                if (objColumn != null)
                {
                    objColumn.IsMandatory = true;
                }

                General.ColumnStr objColumn2 = ColumnList.Find(x => x.FieldName == "FKProdID");
                if (objColumn2 != null)
                {
                    objColumn2.IsMandatory = true;
                }

                // Customer columns follow the product columns here, and the running oIndex places
                // them after everything added so far.
                AddCustomerColumns(ref oIndex,false,true, false);
                AddStringColumn("ReferBy", "ReferBy", 20, false, false, oIndex++);
                AddStringColumn("SalesPerson", "SalesPerson", 20, false, false, oIndex++);
                AddStringColumn("Account", "Account", 20, false, false, oIndex++);
            }
            else if (ReportFlag == "SAP")
            {
                // Party-first summary layout. Product columns are added with the extra false
                // argument, and Party is then forced visible, printable and mandatory.
                AddProductColumns(ref oIndex, false);
                AddCustomerColumns(ref oIndex, true, true, false);

                General.ColumnStr objColumn = ColumnList.Find(x => x.FieldName == "Party");
                if (objColumn != null)
                {
                    objColumn.Visible = true;
                    objColumn.Print = true;
                    objColumn.IsMandatory = true;
                }

                AddStringColumn("ReferBy", "ReferBy", 20, false, false, oIndex++);
                AddStringColumn("SalesPerson", "SalesPerson", 20, false, false, oIndex++);
                AddStringColumn("Account", "Account", 20, false, false, oIndex++);
            }
            else if (ReportFlag == "LPA")
            {
                // Same as the product-first layout, but with the name and id forced visible and
                // printable, plus Qty and ValRate columns.
                AddProductColumns(ref oIndex);

                General.ColumnStr objColumn = ColumnList.Find(x => x.FieldName == "NameToDisplay");
                if (objColumn != null)
                {
                    objColumn.Visible = true;
                    objColumn.Print = true;
                    objColumn.IsMandatory = true;
                }

                General.ColumnStr objColumn2 = ColumnList.Find(x => x.FieldName == "FKProdID");
                if (objColumn2 != null)
                {
                    objColumn2.Visible = true;
                    objColumn2.Print = true;
                    objColumn2.IsMandatory = true;
                }

                AddCustomerColumns(ref oIndex,false,true,false);
                AddQtyColumn("Qty", "Qty", 10, true, true, oIndex++);
                // The ValRate data column is created in blViewData only when ReportType is 'L'.
                AddAmountColumn("ValRate", "ValRate", 18, true, true, oIndex++, false, false);
                AddStringColumn("ReferBy", "ReferBy", 20, false, false, oIndex++);
                AddStringColumn("SalesPerson", "SalesPerson", 20, false, false, oIndex++);
                AddStringColumn("Account", "Account", 20, false, false, oIndex++);
            }
            else if (ReportFlag == "LAP")
            {
                AddProductColumns(ref oIndex, false);
                // FKProdID is added explicitly here, after AddProductColumns was called with
                // false, so that it can be found and marked mandatory just below.
                AddIDColumn("FKProdID", "FKProdID", 15, true, true, oIndex++);

                General.ColumnStr objColumn2 = ColumnList.Find(x => x.FieldName == "FKProdID");
                if (objColumn2 != null)
                {
                    objColumn2.IsMandatory = true;
                }

                AddCustomerColumns(ref oIndex, true, true, false);

                General.ColumnStr objColumn = ColumnList.Find(x => x.FieldName == "Party");
                if (objColumn != null)
                {
                    objColumn.Visible = true;
                    objColumn.Print = true;
                    objColumn.IsMandatory = true;
                }

                AddQtyColumn("Qty", "Qty", 10, true, true, oIndex++);
                AddAmountColumn("ValRate", "ValRate", 18, true, true, oIndex++, false, false);
                AddStringColumn("ReferBy", "ReferBy", 20, false, false, oIndex++);
                AddStringColumn("SalesPerson", "SalesPerson", 20, false, false, oIndex++);
                AddStringColumn("Account", "Account", 20, false, false, oIndex++);
            }
            else if (ReportFlag == "MPA")
            {
                // Monthly product-first layout. The month id, year id and Month name are all made
                // mandatory along with the product name and id.
                AddProductColumns(ref oIndex);

                General.ColumnStr objColumn = ColumnList.Find(x => x.FieldName == "NameToDisplay");
                if (objColumn != null)
                {
                    objColumn.Visible = true;
                    objColumn.Print = true;
                    objColumn.IsMandatory = true;
                }

                General.ColumnStr objColumn2 = ColumnList.Find(x => x.FieldName == "FKProdID");
                if (objColumn2 != null)
                {
                    objColumn2.Visible = true;
                    objColumn2.Print = true;
                    objColumn2.IsMandatory = true;
                }

                // The integer month and year id columns default to DBNull.Value.
                AddColumn("EntryDateMonthID", "EntryDateMonthID", 20, true, true, DBNull.Value, typeof(int), oIndex++);

                General.ColumnStr objEntryDateMonthIDColumn = null;
                objEntryDateMonthIDColumn = ColumnList.Find(x => x.FieldName == "EntryDateMonthID");
                if (objEntryDateMonthIDColumn != null)
                {
                    objEntryDateMonthIDColumn.IsMandatory = true;
                }

                AddColumn("EntryDateYearID", "EntryDateYearID", 20, true, true, DBNull.Value, typeof(int), oIndex++);

                General.ColumnStr objEntryDateYearIDColumn = null;
                objEntryDateYearIDColumn = ColumnList.Find(x => x.FieldName == "EntryDateYearID");
                if (objEntryDateYearIDColumn != null)
                {
                    objEntryDateYearIDColumn.IsMandatory = true;
                }

                AddStringColumn("Month", "Month", 30, true, true, oIndex++);

                General.ColumnStr objMonthColumn = ColumnList.Find(x => x.FieldName == "Month");
                if (objMonthColumn != null)
                {
                    objMonthColumn.IsMandatory = true;
                }

                AddCustomerColumns(ref oIndex, false, true, false);
                AddStringColumn("ReferBy", "ReferBy", 20, false, false, oIndex++);
                AddStringColumn("SalesPerson", "SalesPerson", 20, false, false, oIndex++);
                AddStringColumn("Account", "Account", 20, false, false, oIndex++);
            }
            else if (ReportFlag == "MAP")
            {
                // Monthly party-first layout. It uses the same three mandatory month columns, but
                // Party is only made mandatory, not forced visible.
                AddProductColumns(ref oIndex, false);

                AddColumn("EntryDateMonthID", "EntryDateMonthID", 20, true, true, DBNull.Value, typeof(int), oIndex++);

                General.ColumnStr objEntryDateMonthIDColumn = null;
                objEntryDateMonthIDColumn = ColumnList.Find(x => x.FieldName == "EntryDateMonthID");
                if (objEntryDateMonthIDColumn != null)
                {
                    objEntryDateMonthIDColumn.IsMandatory = true;
                }

                AddColumn("EntryDateYearID", "EntryDateYearID", 20, true, true, DBNull.Value, typeof(int), oIndex++);

                General.ColumnStr objEntryDateYearIDColumn = null;
                objEntryDateYearIDColumn = ColumnList.Find(x => x.FieldName == "EntryDateYearID");
                if (objEntryDateYearIDColumn != null)
                {
                    objEntryDateYearIDColumn.IsMandatory = true;
                }

                AddStringColumn("Month", "Month", 30, true, true, oIndex++);

                General.ColumnStr objMonthColumn = ColumnList.Find(x => x.FieldName == "Month");
                if (objMonthColumn != null)
                {
                    objMonthColumn.IsMandatory = true;
                }

                AddCustomerColumns(ref oIndex, true, true, false);

                General.ColumnStr objColumn = ColumnList.Find(x => x.FieldName == "Party");
                if (objColumn != null)
                {
                    objColumn.IsMandatory = true;
                }

                AddStringColumn("ReferBy", "ReferBy", 20, false, false, oIndex++);
                AddStringColumn("SalesPerson", "SalesPerson", 20, false, false, oIndex++);
                AddStringColumn("Account", "Account", 20, false, false, oIndex++);
            }
            else if (ReportFlag == "DPA")
            {
                // Daily product-first layout. A mandatory EntryDate column follows the product
                // columns.
                AddProductColumns(ref oIndex);

                General.ColumnStr objColumn = ColumnList.Find(x => x.FieldName == "NameToDisplay");
                if (objColumn != null)
                {
                    objColumn.Visible = true;
                    objColumn.Print = true;
                    objColumn.IsMandatory = true;
                }

                General.ColumnStr objColumn2 = ColumnList.Find(x => x.FieldName == "FKProdID");
                if (objColumn2 != null)
                {
                    objColumn2.Visible = true;
                    objColumn2.Print = true;
                    objColumn2.IsMandatory = true;
                }

                AddDateColumn("EntryDate", "EntryDate", 18, true, true, oIndex++);

                General.ColumnStr objEntryDateColumn = ColumnList.Find(x => x.FieldName == "EntryDate");
                if (objEntryDateColumn != null)
                {
                    objEntryDateColumn.IsMandatory = true;
                }

                AddCustomerColumns(ref oIndex, false, true, false);
                AddStringColumn("ReferBy", "ReferBy", 20, false, false, oIndex++);
                AddStringColumn("SalesPerson", "SalesPerson", 20, false, false, oIndex++);
                AddStringColumn("Account", "Account", 20, false, false, oIndex++);
            }
            else if (ReportFlag == "DAP")
            {
                // Daily party-first layout. EntryDate comes before the customer columns, and Party
                // is forced visible, printable and mandatory.
                AddProductColumns(ref oIndex, false);

                AddDateColumn("EntryDate", "EntryDate", 18, true, true, oIndex++);

                General.ColumnStr objEntryDateColumn = ColumnList.Find(x => x.FieldName == "EntryDate");
                if (objEntryDateColumn != null)
                {
                    objEntryDateColumn.IsMandatory = true;
                }

                AddCustomerColumns(ref oIndex, true, true, false);

                General.ColumnStr objColumn = ColumnList.Find(x => x.FieldName == "Party");
                if (objColumn != null)
                {
                    objColumn.Visible = true;
                    objColumn.Print = true;
                    objColumn.IsMandatory = true;
                }

                AddStringColumn("ReferBy", "ReferBy", 20, false, false, oIndex++);
                AddStringColumn("SalesPerson", "SalesPerson", 20, false, false, oIndex++);
                AddStringColumn("Account", "Account", 20, false, false, oIndex++);
            }

            // These shared amount and margin columns are appended after whichever branch ran, so
            // their positions continue from the oIndex that branch reached. PerMargin and RsMargin
            // match the expression columns added in blViewData.
            AddAmountColumn("SaleValue", "SaleValue", 18, true, true, oIndex++);
            AddAmountColumn("CostValue", "CostValue", 18, true, true, oIndex++);
            AddAmountColumn("ValRateAmount", "ValRateAmount", 18, true, true, oIndex++);
            // The field name PerMargin is shown with the caption "% Margin". The two trailing
            // false arguments match those used for ValRate.
            AddAmountColumn("PerMargin", "% Margin", 18, true, true, oIndex++, false, false);
            AddAmountColumn("RsMargin", "Margin", 18, true, true, oIndex++);
            AddStringColumn("LotAlias", "Lot Alias", 15, false, false, oIndex++);
        }

        /// <summary>
        /// Calls the base, then adds the date range, the two deduction checkboxes, the report type
        /// selector and the product filter button for every flag, followed by grouping controls
        /// that depend on the tab.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);

            AddParam("DateRange", "DateRange", typeof(DateTime), ReportFlag, "", 1, 0, "Date Range", 0);
            // The DeductRet and DeductCashDisc checkboxes feed the boolean parameters of the same
            // names in blViewData.
            AddParam("DeductRet", "checkbox", typeof(bool), ReportFlag, "rgb1", 2, 2, "Deduct Return",125,75,true,null,1);
            AddParam("DeductCashDisc", "checkbox", typeof(bool), ReportFlag, "rgb1", 3, 8, "Deduct Cash Disc", 125, 75,true,null,0);
            // The report type selector is given "S" as its default value. blViewData receives the
            // chosen value as a char.
            AddParam("ReportType", "cboReportType", typeof(char), ReportFlag, "rgb1", 4, 3, "",0, 100, true, "S");
            AddParam("btnProductFilter", "btnProductFilter", typeof(string), ReportFlag, "rgb2", 5, 4, "Product",100,100,true,null,2);

           // Each of the four tab flags adds the same pair of grouping controls. The positional
           // arguments 7/6 and 8/7 go to whichever grouping the flag name lists first. Any other
           // flag adds no grouping controls.
           if (ReportFlag == "rtabProductArea")
            {
                AddParam("Product", "rgbProduct", typeof(string), ReportFlag, "", 7, 6, "Product",100,100,true,null,3);
                AddParam("Area", "rgbArea", typeof(string), ReportFlag, "", 8, 7, "Area",100,100,true,null,4);
            }
            else if (ReportFlag == "rtabAreaProduct")
            {
                AddParam("Area", "rgbArea", typeof(string), ReportFlag, "", 7, 6, "Area",100,100,true,null,3);
                AddParam("Product", "rgbProduct", typeof(string), ReportFlag, "", 8, 7, "Product",100,100,true,null,4);
            }
            else if (ReportFlag == "rtabProductStation")
            {
                AddParam("Product", "rgbProduct", typeof(string), ReportFlag, "", 7, 6, "Product",100,100,true,null,3);
                AddParam("Station", "rgbStation", typeof(string), ReportFlag, "", 8, 7, "Station",100,100,true,null,4);
            }
            else if (ReportFlag == "rtabStationProduct")
            {
                AddParam("Station", "rgbStation", typeof(string), ReportFlag, "", 7, 6, "Station",100,100,true,null,3);
                AddParam("Product", "rgbProduct", typeof(string), ReportFlag, "", 8, 7, "Product",100,100,true,null,4);
            }
          
            // ParamCount 9 matches the nine entries in blViewData's arrays. OrderByStrPos 6 and
            // ColumnStrPos 7 are the zero-based indexes of OrderString and ColumnString there, so
            // reordering those arrays requires updating these values.
            ParamCount = 9;
            OrderByStrPos = 6;
            ColumnStrPos = 7;
        }
    }
}
