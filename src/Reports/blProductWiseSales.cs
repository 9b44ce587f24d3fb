/*
 * Builds a sales report whose rows are grouped by product, customer, place or date, on top of
 * blReports. blViewData rewrites the requested column and order strings and packs every filter
 * into two parallel name/value arrays. It fetches a DataSet through the base class and then adds a
 * computed Margin column. SetColumnList splits a composite report flag into tab, report type,
 * transaction group and grouping field, and registers display columns in order through one running
 * position counter. SetParamList registers the screen's input controls and records where the
 * column and order strings sit in blViewData's parameter arrays.
 */
using System;
using System.Data;

namespace BL.Reports
{
    /// <summary>
    /// Adds no fields of its own; it works through inherited state (GetDataSP, ColumnList,
    /// objSystemDef, ParamCount, ColumnStrPos, OrderByStrPos) and the base class's column and
    /// parameter helpers.
    /// </summary>
    class blProductWiseSales : blReports
    {
        #region Constructor
        /// <summary>
        /// Both constructors set GetDataSP to the same name, so the base data call uses it
        /// whichever constructor built the object.
        /// </summary>
        public blProductWiseSales()
        {
            GetDataSP = "uspGetSalesData";
        }

        /// <summary>
        /// Connection string, system definitions and return types go to the base constructor
        /// unchanged; this class only adds the GetDataSP name.
        /// </summary>
        public blProductWiseSales(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspGetSalesData";
        }
        #endregion

        /// <summary>
        /// Returns the report DataSet; ColumnString must not be null, because Contains is called on
        /// it before any check, while a null OrderString is replaced with a default. Trailing
        /// optional arguments default to no previous-year comparison, a record count of 0 and no
        /// series-wise invoice columns.
        /// </summary>
        public DataSet blViewData(DateTime FromDate, DateTime ToDate, string TranAlias, string ChlnTranAlias, bool DeductRtn, bool IncPendingChallan, bool OnlyPending, bool OnlyCrNote, DataTable ProductFilter, DataTable LocationFilter, DataTable PartyFilter, DataTable SalesPersonFilter, DataTable SeriesFilter, char ReportType, string ColumnString, string OrderString, long FKProdCatgID, long FKMktGroupID, string Brand, string Product, string Strength, long FKProdID, long FKRegionID, long FKAreaID, long FKLocalityID, long FKPartyID, long FKReferByZoneID, long FKReferByRegionID, long FKReferByAreaID, long FKReferByLocalityID, long FKReferByID, long FKSalesPersonID, long FKPostingID, long FKCountryID, long FKStateID, long FKDistrictID, long FKStationID, DataTable InvAttrFilter, bool PrevYearComp = false, int NoOfRecord = 0, bool ColSeriesInv = false)
        {
            DataSet ds = new DataSet();
            bool MarginFilter = false;
            // Without this default, the OrderString.Contains calls below would throw on a null
            // order string.
            if (OrderString == null) { OrderString = "NameToDisplay"; }

            // A requested Margin column does not come back from the data call directly, so it is
            // swapped here for its two source columns and rebuilt after the fetch (see the
            // MarginFilter block below).
            if (ColumnString.Contains("Margin"))
            {
                // Removing the comma-prefixed entries first prevents duplicates. For example
                // "NameToDisplay,ValRateAmount,Margin" becomes "NameToDisplay,Margin" and then
                // "NameToDisplay,ValRateAmount,CostRateValue".
                ColumnString = ColumnString.Replace(",ValRateAmount", "");
                ColumnString = ColumnString.Replace(",CostRateValue", "");
                ColumnString = ColumnString.Replace("Margin", "ValRateAmount,CostRateValue");
                MarginFilter = true;
            }

            // Only for report type 'L': when EntryDate is shown but not already ordered on, it is
            // appended as an extra sort key. The Length check avoids a leading comma when
            // OrderString is empty.
            if (ReportType == 'L' && ColumnString.Contains("EntryDate") && !OrderString.Contains("EntryDate"))
            {
                OrderString += (OrderString.Length > 0 ? "," : "") + "EntryDate";
            }

            // When entry numbers are shown, ordering by entry number is forced. The rewrite on the
            // next step then qualifies it as series ID then entry number, so numbers from
            // different series do not interleave.
            if (ColumnString.Contains("EntryNo"))
            {
                if (!OrderString.Contains("EntryNo"))
                {
                    OrderString += (OrderString.Length > 0 ? "," : "") + "EntryNo";
                }

                // Example: OrderString "NameToDisplay" with EntryNo in the columns becomes
                // "NameToDisplay,EntryNo", then "NameToDisplay,Dtl.FKSeriesID,Trn.EntryNo".
                OrderString = OrderString.Replace("EntryNo", "Dtl.FKSeriesID,Trn.EntryNo");
            }

            // Names and values are matched by position, so both arrays must keep the same order
            // and length; inserting a parameter in one without the other shifts every later
            // pairing. ColumnString and OrderString sit at indexes 14 and 15, which SetParamList
            // records in ColumnStrPos and OrderByStrPos.
            string[] ParamName = new string[] { "FromDate", "ToDate", "TranAlias", "ProductFilter", "LocationFilter", "PartyFilter"
                                                , "SalesPersonFilter", "SeriesFilter", "DeductRtn", "IncPendingChallan", "RptType", "IsPrevYearComp"
                                                , "OnlyPending", "ChlnTranAlias", "ColumnString", "OrderByString" , "FKProdCatgID"
                                                , "FKMktGroupID", "Brand", "Product", "Strength", "FKProdID", "FKRegionID", "FKAreaID", "FKLocalityID"
                                                , "FKPartyID", "FKReferByZoneID", "FKReferByRegionID", "FKReferByAreaID", "FKReferByLocalityID"
                                                , "FKSalesPersonID", "FKReferByID", "FKPostingID", "FKCountryID", "FKStateID", "FKDistrictID", "FKStationID"
                                                , "Noofrecord", "OnlyCrNote", "ColSeriesInv", "InvAttrFilter"};
            // Each value lines up with the name at the same index. FKSalesPersonID comes before
            // FKReferByID here, matching the name array rather than the method's parameter order.
            object[] ParamValue = { FromDate, ToDate, TranAlias, ProductFilter, LocationFilter, PartyFilter, SalesPersonFilter, SeriesFilter
                                , DeductRtn, IncPendingChallan, ReportType, PrevYearComp, OnlyPending, ChlnTranAlias, ColumnString
                                , OrderString, FKProdCatgID, FKMktGroupID, Brand, Product, Strength, FKProdID, FKRegionID, FKAreaID
                                , FKLocalityID, FKPartyID, FKReferByZoneID, FKReferByRegionID, FKReferByAreaID, FKReferByLocalityID
                                , FKSalesPersonID, FKReferByID, FKPostingID, FKCountryID, FKStateID, FKDistrictID, FKStationID, NoOfRecord
                                , OnlyCrNote, ColSeriesInv, InvAttrFilter};

            // The base class runs the query named by GetDataSP with these pairs; the DataSet
            // created above is replaced by its result.
            ds = base.blGetReportData(ParamName, ParamValue);

            // Runs only after the fetch, because the expression needs ValRateAmount and
            // CostRateValue to exist in the first table.
            if (MarginFilter == true)
            {
                // The Expression makes Margin a computed column evaluated per row. For example
                // ValRateAmount 150 and CostRateValue 120 give Margin 30. Setting it throws if
                // either source column is absent from table 0.
                ds.Tables[0].Columns.Add("Margin", typeof(decimal));
                ds.Tables[0].Columns["Margin"].Expression = "ValRateAmount-CostRateValue";
            }

            // Base post-processing of the DataSet happens last, so it sees the added Margin column
            // as well.
            base.SetBHCRAttrColumn(ds, true);
            return ds;
        }

        #region Methods
        /// <summary>
        /// Builds the column list for one report view; the base list is filled first and the
        /// columns here are appended after it.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            // Every Add call takes ColPosition++ (the helpers taking ref ColPosition advance it
            // themselves), so columns get consecutive positions 0, 1, 2 in the order they are
            // added here. Moving a call therefore reorders the grid.
            int ColPosition = 0;
            // ReportFlag must hold ":RptType:" and ":RptType1:". If either is missing, IndexOf
            // returns -1 and Substring throws. Example:
            // "rtabHome:RptType:L:RptType1:SINV:GroupBy:Party" gives rtb "rtabHome", Type "L", Grp
            // "SINV" and RptGroup "Party".
            string rtb = ReportFlag.Substring(0, ReportFlag.IndexOf(":RptType:"));
            // The offset 9 is the length of ":RptType:", and exactly one character is taken as the
            // report type.
            string Type = ReportFlag.Substring(ReportFlag.IndexOf(":RptType:") + 9, 1);
            // The offset 10 is the length of ":RptType1:", and exactly four characters are taken,
            // so at least four must follow the marker or Substring throws.
            string Grp = ReportFlag.Substring(ReportFlag.IndexOf(":RptType1:") + 10, 4);
            string RptGroup = "";

            // GroupBy takes everything after its marker, so it must be the last segment of the
            // flag; without it RptGroup stays empty, which the branches below treat as an
            // ungrouped, detail-style list.
            if (ReportFlag.Contains(":GroupBy:")) { RptGroup = ReportFlag.Substring(ReportFlag.IndexOf(":GroupBy:") + 9); }

            // The grouping field is added first, so it always occupies the leading positions. Most
            // groups add a key column followed by a name column; Brand, Product, Strength, Month,
            // EntryDate, Generic and Schedule add only one column.
            if (RptGroup == "Category")
            {
                AddIDColumn("FKProdCatgID", "Category ID", 10, false, false, ColPosition++, true);
                AddStringColumn("Category", "Category", 30, true, false, ColPosition++, 'x', true);
            }
            else if (RptGroup == "MarketingCo")
            {
                AddIDColumn("FKMktGroupID", "Marketing ID", 10, false, false, ColPosition++, true);
                AddStringColumn("MarketingCo", "MarketingCo", 30, true, false, ColPosition++, 'x', true);
            }
            else if (RptGroup == "Brand")
            {
                AddStringColumn("Brand", "Brand", 30, true, false, ColPosition++, 'x', true);
            }
            else if (RptGroup == "Product")
            {
                AddStringColumn("Product", "Product", 30, true, false, ColPosition++, 'x', true);
            }
            else if (RptGroup == "Strength")
            {
                AddStringColumn("Strength", "Strength", 30, true, false, ColPosition++, 'x', true);
            }
            else if (RptGroup == "NameToDisplay")
            {
                AddIDColumn("FKProdID", "FKProdID", 10, false, false, ColPosition++, true);
                AddStringColumn("NameToDisplay", "NameToDisplay", 30, true, false, ColPosition++, 'x', true);
            }
            else if (RptGroup == "Region")
            {
                AddIDColumn("FKRegionID", "FKRegion ID", 10, false, false, ColPosition++, true);
                AddStringColumn("Region", "Region", 30, true, false, ColPosition++, 'x', true);
            }
            else if (RptGroup == "Area")
            {
                AddIDColumn("FKAreaID", "FKArea ID", 10, false, false, ColPosition++, true);
                AddStringColumn("Area", "Area", 30, true, false, ColPosition++, 'x', true);
            }
            else if (RptGroup == "Locality")
            {
                AddIDColumn("FKLocalityID", "FKLocality ID", 10, false, false, ColPosition++, true);
                AddStringColumn("Locality", "Locality", 30, true, false, ColPosition++, 'x', true);
            }
            else if (RptGroup == "CustomerCategory")
            {
                AddIDColumn("FKCustCatgID", "FKCustCatg ID", 10, false, false, ColPosition++, true);
                AddStringColumn("CustomerCategory", "Customer Category", 30, true, false, ColPosition++, 'x', true);
            }
            else if (RptGroup == "Party")
            {
                AddIDColumn("FKPartyID", "FKCustomer ID", 10, false, false, ColPosition++,true);
                AddStringColumn("Party", "Customer", 30, true, false, ColPosition++, 'x', true);
            }
            else if (RptGroup == "Account")
            {
                AddIDColumn("FKPostingID", "FKPosting ID", 10, false, false, ColPosition++, true);
                AddStringColumn("Account", "Account", 30, true, false, ColPosition++, 'x', true);
            }
            else if (RptGroup == "ReferByZone")
            {
                AddIDColumn("FKReferByZoneID", "FKReferByZone ID", 10, false, false, ColPosition++, true);
                AddStringColumn("ReferByZone", "ReferBy(Zone)", 30, true, false, ColPosition++, 'x', true);
            }
            else if (RptGroup == "ReferByRegion")
            {
                AddIDColumn("FKReferByRegionID", "FKReferByRegion ID", 10, false, false, ColPosition++, true);
                AddStringColumn("ReferByRegion", "ReferBy(Region)", 30, true, false, ColPosition++, 'x', true);
            }
            else if (RptGroup == "ReferByArea")
            {
                AddIDColumn("FKReferByAreaID", "FKReferByArea ID", 10, false, false, ColPosition++, true);
                AddStringColumn("ReferByArea", "ReferBy(Area)", 30, true, false, ColPosition++, 'x', true);
            }
            else if (RptGroup == "ReferByLocality")
            {
                AddIDColumn("FKReferByLocalityID", "FKReferByLocality ID", 10, false, false, ColPosition++, true);
                AddStringColumn("ReferByLocality", "ReferBy(Locality)", 30, true, false, ColPosition++, 'x', true);
            }
            else if (RptGroup == "SalesPerson")
            {
                AddIDColumn("FKSalesPersonID", "FKSalesPerson ID", 10, false, false, ColPosition++, true);
                AddStringColumn("SalesPerson", "Sales Person", 30, true, false, ColPosition++, 'x', true);
            }
            else if (RptGroup == "ReferBy")
            {
                AddIDColumn("FKReferByID", "FKReferBy ID", 10, false, false, ColPosition++, true);
                AddStringColumn("ReferBy", "Refer By", 30, true, false, ColPosition++, 'x', true);
            }
            else if (RptGroup == "Station")
            {
                AddIDColumn("FKStationID", "FKStation ID", 10, false, false, ColPosition++, true);
                AddStringColumn("Station", "Station", 30, true, false, ColPosition++, 'x', true);
            }
            else if (RptGroup == "District")
            {
                AddIDColumn("FKDistrictID", "FKDistrictBy ID", 10, false, false, ColPosition++, true);
                AddStringColumn("District", "District", 30, true, false, ColPosition++, 'x', true);
            }
            else if (RptGroup == "State")
            {
                AddIDColumn("FKStateID", "FKStateID", 10, false, false, ColPosition++, true);
                AddStringColumn("State", "State", 30, true, false, ColPosition++, 'x', true);
            }
            else if (RptGroup == "Country")
            {
                AddIDColumn("FKCountryID", "FKCountryID", 10, false, false, ColPosition++, true);
                AddStringColumn("Country", "Country", 30, true, false, ColPosition++, 'x', true);
            }
            else if (RptGroup == "EntryDateYearID,EntryDateMonthID")
            {
                AddStringColumn("Month", "Month", 30, true, false, ColPosition++, 'x', true);
            }
            else if (RptGroup == "EntryDate")
            {
                AddDateColumn("EntryDate", "Entry Date", 18, true, false, ColPosition++, 'x', true);
            }
            else if (RptGroup == "Generic")
            {
                AddStringColumn("Generic", "Generic", 30, true, false, ColPosition++, 'x', true);
            }
            else if (RptGroup == "Schedule")
            {
                AddStringColumn("GenericSchedule", "Generic Schedule", 30, true, false, ColPosition++, 'x', true);
            }

            // Types C, W and Q get a fixed wide layout of product and customer attributes, and
            // none of the later branches run for them.
            if (Type == "C" || Type == "W" || Type == "Q")
            {
                // The tab decides which leading column is shown: the product name on product-first
                // tabs, the party on area- or station-first tabs. Other tabs get neither before
                // the shared columns.
                if (rtb == "rtabProductArea" || rtb == "rtabProductStation")
                {
                    AddStringColumn("NameToDisplay", "NameToDisplay", 30, true, true, ColPosition++, 'x', true);
                    // Whether ProdAlias is shown and printed follows the system setting
                    // IsAliasInProdList, not a fixed value.
                    AddStringColumn("ProdAlias", "ProdAlias", 30, objSystemDef.IsAliasInProdList, objSystemDef.IsAliasInProdList, ColPosition++);
                    AddStringColumn("NameToPrint", "Name To Print", 50, false, false, ColPosition++, 'x');
                    AddStringColumn("Party", "Party", 30, false, false, ColPosition++, 'x');
                }
                else if (rtb == "rtabAreaProduct" || rtb == "rtabStationProduct")
                {
                    AddStringColumn("Party", "Party", 30, true, true, ColPosition++, 'x', true);
                    AddStringColumn("NameToDisplay", "NameToDisplay", 30, false, false, ColPosition++, 'x');
                    AddStringColumn("NameToPrint", "Name To Print", 50, false, false, ColPosition++, 'x');
                    AddStringColumn("ProdAlias", "ProdAlias", 30, false, false, ColPosition++);
                }

                AddStringColumn("Category", "Category", 30, false, false, ColPosition++, 'x');
                AddStringColumn("Brand", "Brand", 30, false, false, ColPosition++, 'x');
                AddStringColumn("Product", "Product", 30, false, false, ColPosition++, 'x');
                AddStringColumn("Strength", "Strength", 30, false, false, ColPosition++);
                AddStringColumn("LocShelfID", "ShelfID", 30, false, false, ColPosition++);
                AddStringColumn("MarketingCo", "MarketingCo", 30, false, false, ColPosition++, 'x');
                AddStringColumn("ManufacturingCo", "ManufacturingCo", 30, false, false, ColPosition++, 'x');
                // Generic and schedule columns are added only when the registered business type is
                // "M".
                if (objSystemDef.RegBusinessType == "M")
                {
                    AddStringColumn("Generic", "Generic", 50, false, false, ColPosition++);
                    AddStringColumn("GenericSchedule", "Schedule", 50, false, false, ColPosition++);
                }
                AddStringColumn("ReferBy", "ReferBy", 30, false, false, ColPosition++);
                AddStringColumn("ReferBy1", "Price/Disc. ReferBy", 30, false, false, ColPosition++);
                AddStringColumn("RefNo", "RefNo", 30, false, false, ColPosition++);
                AddStringColumn("SalesPerson", "SalesPerson", 30, false, false, ColPosition++);
                AddStringColumn("PartyAlias", "PartyAlias", 30, false, false, ColPosition++, 'x');
                AddStringColumn("CustAddress", "Address", 30, false, false, ColPosition++);
                AddStringColumn("Phone", "Phone", 30, false, false, ColPosition++);
                AddStringColumn("Mobile", "Mobile", 30, false, false, ColPosition++);
                AddStringColumn("Fax", "Fax", 30, false, false, ColPosition++);
                AddStringColumn("Email", "Email", 30, false, false, ColPosition++);
                AddStringColumn("Website", "Website", 30, false, false, ColPosition++);
                AddDateColumn("DOB", "DOB", 18, false, false, ColPosition++);
                AddDateColumn("DOW", "DOW", 18, false, false, ColPosition++, 'x');
                AddStringColumn("Account", "Account", 30, false, false, ColPosition++, 'x');
                AddStringColumn("Station", "Station", 30, false, false, ColPosition++, 'x');
                AddStringColumn("District", "District", 30, false, false, ColPosition++, 'x');
                AddStringColumn("State", "State", 30, false, false, ColPosition++, 'x');
                AddStringColumn("Country", "Country", 30, false, false, ColPosition++, 'x');
                AddStringColumn("Region", "Region", 30, false, false, ColPosition++, 'x');
                AddStringColumn("Zone", "Zone", 30, false, false, ColPosition++, 'x');
                AddStringColumn("Area", "Area", 30, false, false, ColPosition++, 'x');
                AddStringColumn("Locality", "Locality", 30, false, false, ColPosition++, 'x');
                AddStringColumn("ProdReferBy(Locality)", "ReferBy(Locality)", 30, false, false, ColPosition++);
                AddStringColumn("ProdReferBy(Area)", "ReferBy(Area)", 30, false, false, ColPosition++);
                AddStringColumn("ProdReferBy(Region)", "ReferBy(Region)", 30, false, false, ColPosition++);
                AddStringColumn("ProdReferBy(Zone)", "ReferBy(Zone)", 30, false, false, ColPosition++);
                AddStringColumn("ReferByLocality", "ReferByLocality", 30, false, false, ColPosition++);
                AddStringColumn("ReferByArea", "ReferByArea", 30, false, false, ColPosition++);
                AddStringColumn("ReferByRegion", "ReferByRegion", 30, false, false, ColPosition++);
                AddStringColumn("ReferByZone", "ReferByZone", 30, false, false, ColPosition++);
            }
            else if (rtb == "rtabHome")
            {
                // On the home tab, ungrouped views add entry, customer and (for non-S types)
                // product columns. The helpers' columns are then looked up by FieldName in
                // ColumnList and flagged, and the null checks let that step pass silently when a
                // helper did not add the field.
                SystemClass.General.ColumnStr objCol, objCol1 = null;

                // Type S on the home tab is a summary: no product, lot or tax columns, only detail
                // amounts and stock after the optional entry and customer block.
                if (Type == "S")
                {
                    if (RptGroup == "")
                    {
                        AddEntryDtlColumns(ref ColPosition, true);
                        AddStringColumn("Entry", "Entry", 10, false, false, ColPosition++);
                        AddCustomerColumns(ref ColPosition, true, false, true);
                        // Marking Party mandatory keeps the customer column in the report even
                        // when the user hides optional columns.
                        objCol1 = ColumnList.Find(x => x.FieldName == "Party");
                        if (objCol1 != null) { objCol1.IsMandatory = true; }
                    }

                    AddDtlAmtColumns(ref ColPosition, false);
                    AddStockColumns(ref ColPosition, true);
                }
                else
                {
                    if (RptGroup == "")
                    {
                        AddEntryDtlColumns(ref ColPosition, true);
                        AddStringColumn("Entry", "Entry", 10, false, false, ColPosition++);
                        // EntryNo is forced visible, printed and mandatory, which also makes
                        // blViewData add entry-number ordering, because its ColumnString then
                        // contains EntryNo.
                        objCol = ColumnList.Find(x => x.FieldName == "EntryNo");
                        if (objCol != null) { objCol.Visible = true; objCol.Print = true; objCol.IsMandatory = true; }
                        AddCustomerColumns(ref ColPosition, true, false, true);
                        objCol1 = ColumnList.Find(x => x.FieldName == "Party");
                        if (objCol1 != null) { objCol1.IsMandatory = true; }
                        AddProductColumns(ref ColPosition, true, false);
                        objCol1 = ColumnList.Find(x => x.FieldName == "NameToDisplay");
                        if (objCol1 != null) { objCol1.IsMandatory = true; }

                        // For SORD a plain MRP, Batch and Color set replaces the lot columns.
                        if (Grp != "SORD")
                        {
                            AddLotColumns(ref ColPosition, false, false);
                        }
                        else
                        {
                            AddRateColumn("MRP", "MRP", 12, false, false, ColPosition++, false, false);
                            AddStringColumn("Batch", "Batch", 15, false, false, ColPosition++);
                            AddStringColumn("Color", "Color", 15, false, false, ColPosition++);
                        }

                        // ReturnTypeDesc appears only in type L listings whose group is one of the
                        // return or note codes listed.
                        if (Type == "L" &&
                        (Grp == "SRTN" || Grp == "SCRN" || Grp == "SDRN" || Grp == "SRSMP" || Grp == "SRBTR"))
                        {
                            AddStringColumn("ReturnTypeDesc", "ReturnTypeDesc", 15, false, false, ColPosition++);
                        }
                    }

                    // These quantity, tax and stock columns are added whether or not a grouping
                    // was chosen, so they follow either the group key columns or the detail block.
                    AddQtyNAmtColumns(ref ColPosition);
                    AddTaxColumns(ref ColPosition);
                    AddStockColumns(ref ColPosition, true);
                    AddQtyColumn("ProdCurStockUnit1", "Prod. Stock(Unit1)", 12, false, false, ColPosition++);
                    AddQtyColumn("ProdCurStockUnit2", "Prod. Stock(Unit2)", 12, false, false, ColPosition++);
                    // For M and D types, the Month or EntryDate column registered by the grouping
                    // block is forced visible and mandatory; if that column was never added, Find
                    // returns null and nothing changes.
                    if (Type == "M")
                    {
                        objCol = ColumnList.Find(x => x.FieldName == "Month");
                        if (objCol != null) { objCol.Visible = true; objCol.Print = true; objCol.IsMandatory = true; }
                    }
                    else if (Type == "D")
                    {
                        objCol = ColumnList.Find(x => x.FieldName == "EntryDate");
                        if (objCol != null) { objCol.Visible = true; objCol.Print = true; objCol.IsMandatory = true; }
                    }
                }
            }
            else if ((rtb == "rtabProductArea" || rtb == "rtabProductStation") && Type == "S")
            {
                // Product-first tabs with type S: product then customer columns when ungrouped,
                // then quantity and amount plus current stock. No tax columns are added in this
                // branch.
                if (RptGroup == "")
                {
                    AddProductColumns(ref ColPosition, true, false);
                    SystemClass.General.ColumnStr objCol1 = null;
                    objCol1 = ColumnList.Find(x => x.FieldName == "NameToDisplay");
                    if (objCol1 != null) { objCol1.IsMandatory = true; }
                    AddCustomerColumns(ref ColPosition, false, false, true);
                }

                AddQtyNAmtColumns(ref ColPosition);
                AddQtyColumn("ProdCurStockUnit1", "Current Stock(Unit1)", 12, false, false, ColPosition++);
                AddQtyColumn("ProdCurStockUnit2", "Current Stock(Unit2)", 12, false, false, ColPosition++);
            }
            else if ((rtb == "rtabAreaProduct" || rtb == "rtabStationProduct") && Type == "S")
            {
                // Area- or station-first tabs with type S put the party before the product and
                // pass false to AddQtyNAmtColumns, unlike the other branches.
                if (RptGroup == "")
                {
                    AddCustomerColumns(ref ColPosition, true, false, true);
                    SystemClass.General.ColumnStr objCol1 = null;
                    objCol1 = ColumnList.Find(x => x.FieldName == "Party");
                    if (objCol1 != null) { objCol1.IsMandatory = true; }
                    AddProductColumns(ref ColPosition, false, false);
                }

                AddQtyNAmtColumns(ref ColPosition, false);
                AddStockColumns(ref ColPosition, true);
            }
            else
            {
                // Covers every remaining tab and type, including non-S types on the four area,
                // station and product tabs and the analysis tab.
                if (RptGroup == "")
                {
                    // Area- or station-first tabs add customer columns ahead of the product, so
                    // the party stays the leading detail field.
                    if (rtb == "rtabAreaProduct" || rtb == "rtabStationProduct")
                    {
                        AddCustomerColumns(ref ColPosition, true, false, true);
                        SystemClass.General.ColumnStr objCol1 = null;
                        objCol1 = ColumnList.Find(x => x.FieldName == "Party");
                        if (objCol1 != null) { objCol1.IsMandatory = true; }
                    }

                    AddProductColumns(ref ColPosition, true, false);
                    SystemClass.General.ColumnStr objCol2 = null;
                    objCol2 = ColumnList.Find(x => x.FieldName == "NameToDisplay");
                    if (objCol2 != null) { objCol2.IsMandatory = true; }
                    // The second argument is true only for type L, so the entry detail columns are
                    // treated differently in listing reports.
                    AddEntryDtlColumns(ref ColPosition, Type == "L");
                    AddStringColumn("Entry", "Entry", 12, false, false, ColPosition++, 'x');

                    if (Type == "L")
                    {
                        SystemClass.General.ColumnStr objCol = null;
                        objCol = ColumnList.Find(x => x.FieldName == "EntryNo");
                        if (objCol != null) { objCol.IsMandatory = true; }
                        // A SORD listing also gets receipt number and advance receipt amount
                        // columns.
                        if (Grp == "SORD")
                        {
                            AddStringColumn("AdvRcptNo", "Receipt No", 12, false, false, ColPosition++, 'x', true);
                            AddAmountColumn("AdvRcptAmt", "Advance Receipt Amt", 20, false, true, ColPosition++, false, false, 'y');
                        }
                    }

                    // Product-first and analysis tabs add customer columns after the entry
                    // columns, while area- or station-first tabs added them earlier.
                    if (rtb == "rtabProductArea" || rtb == "rtabProductStation" || rtb == "rtabAnalysis")
                    {
                        AddCustomerColumns(ref ColPosition, false, false, true);
                    }

                    if (Grp != "SORD")
                    {
                        AddLotColumns(ref ColPosition, false, false);
                    }
                    else
                    {
                        AddRateColumn("MRP", "MRP", 12, false, false, ColPosition++, false, false);
                        AddStringColumn("Batch", "Batch", 15, false, false, ColPosition++);
                        AddStringColumn("Color", "Color", 15, false, false, ColPosition++);
                    }

                    if (Type == "L" &&
                        (Grp == "SRTN" || Grp == "SCRN" || Grp == "SDRN" || Grp == "SRSMP" || Grp == "SRBTR"))
                    {
                        AddStringColumn("ReturnTypeDesc", "ReturnTypeDesc", 15, false, false, ColPosition++);
                    }
                }

                AddQtyNAmtColumns(ref ColPosition);
                AddTaxColumns(ref ColPosition);
                // Stock columns are left out for SORD in this branch, while the product stock
                // quantities below are added for every group.
                if (Grp != "SORD")
                {
                    AddStockColumns(ref ColPosition, true);
                }

                AddQtyColumn("ProdCurStockUnit1", "Prod. Stock(Unit1)", 12, false, false, ColPosition++);
                AddQtyColumn("ProdCurStockUnit2", "Prod. Stock(Unit2)", 12, false, false, ColPosition++);

                // Same forcing of Month or EntryDate as on the home tab, applied to these tabs.
                if (Type == "M")
                {
                    SystemClass.General.ColumnStr objCol = null;
                    objCol = ColumnList.Find(x => x.FieldName == "Month");
                    if (objCol != null) { objCol.Visible = true; objCol.Print = true; objCol.IsMandatory = true; }
                }
                else if (Type == "D")
                {
                    SystemClass.General.ColumnStr objCol = null;
                    objCol = ColumnList.Find(x => x.FieldName == "EntryDate");
                    if (objCol != null) { objCol.Visible = true; objCol.Print = true; objCol.IsMandatory = true; }
                }
            }

            // Applies after every branch except types C, W and Q: SRTN and SCRN groups get the
            // invoice number and date columns.
            if (!(Type == "C" || Type == "W" || Type == "Q") && (Grp == "SRTN" || Grp == "SCRN"))
            {
                AddStringColumn("InvNo", "InvNo", 15, false, false, ColPosition++);
                AddDateColumn("InvDate", "InvDate", 15, false, false, ColPosition++);
            }

            // Challan reference columns only for type L SINV listings.
            if (Type == "L" && Grp == "SINV")
            {
                AddStringColumn("ChallanNo", "Challan No", 15, false, false, ColPosition++);
                AddDateColumn("ChallanDate", "Challan Date", 15, false, false, ColPosition++);
            }

            if (Type == "L" && (Grp == "SINV" || Grp == "SPSL"))
            {
                AddStringColumn("OrderNo", "Order No", 15, false, false, ColPosition++);
                AddDateColumn("OrderDate", "Order Date", 15, false, false, ColPosition++);
                // A Margin column is registered for type L SINV and SPSL listings; when it is
                // requested, blViewData swaps it for its source columns and computes it after the
                // fetch.
                AddAmountColumn("Margin", "Margin", 20, false, true, ColPosition++, true, true, 'y');
                AddStringColumn("GSTRefNo", "GSTRefNo", 15, false, false, ColPosition++);
            }
        }

        /// <summary>
        /// Registers the filter controls for a tab. ReportFlag is compared whole to tab names here,
        /// unlike SetColumnList, which parses a composite flag.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            // The date range is registered first for every tab, before any tab-specific control.
            AddParam("DateRange", "DateRange", typeof(DateTime), ReportFlag, "", 1, 0, "", 0, 0, true, null, 0);
            // Home and analysis tabs use one report-type control and every other tab uses the MQC
            // variant. Both get the same group, position, label and default "S".
            if (ReportFlag == "rtabHome" || ReportFlag == "rtabAnalysis")
            {
                AddParam("ReportType", "cboReportType", typeof(char), ReportFlag, "rgb1", 3, 13, "Report Type", 100, 100, true, "S", 1);
            }
            else
            {
                AddParam("ReportType", "cboReportTypeMQC", typeof(char), ReportFlag, "rgb1", 3, 13, "Report Type", 100, 100, true, "S", 1);
            }
            // The controls for transaction type, branch transfer, series, product, sales person,
            // customer and invoice attribute are added for every tab, after the report type.
            AddParam("TranType", "cboTranTypeSalesDtl", typeof(string), ReportFlag, "rgb1", 4, 2, "Transaction", 100, 100, true, "SI", 0);
            AddParam("IncBranchTransfer", "CheckBox", typeof(bool), ReportFlag, "rgb1", 5, 19, "Include Branch Transfer", 80, 20, true, null, 0);
            AddParam("btnSeriesFilter", "btnSeriesFilter", typeof(string), ReportFlag, "rgb2", 6, 12, "Series", 0, 100, true, null, 0);
            AddParam("btnProductFilter", "btnProductFilter", typeof(string), ReportFlag, "rgb2", 7, 8, "Product", 0, 100, true, null, 2);
            AddParam("btnSalesPersonFilter", "btnSalesPersonFilter", typeof(string), ReportFlag, "rgb2", 8, 11, "Sales Person", 0, 100, true, null, 0);
            AddParam("btnCustomerFilter", "btnCustomerFilter", typeof(string), ReportFlag, "rgb3", 9, 10, "Customer", 0, 100, true, null, 0);
            AddParam("btnInvProdAttribute", "btnInvProdAttribute", typeof(string), ReportFlag, "rgb3", 10, 18, "Invoice Attribute", 0, 100, true, null, 3);
            // The four cross tabs add a Last Year checkbox in the date-range group and two
            // selector controls. The order of the two selectors follows the tab name: Product then
            // Area here, Area then Product on rtabAreaProduct.
            if (ReportFlag == "rtabProductArea")
            {
                AddParam("LastYear", "CheckBox", typeof(bool), ReportFlag, "rgbDateRange", 1, 16, "Last Year", 80, 20, true, null, 0);
                AddParam("Product", "rgbProduct", typeof(string), ReportFlag, "", 11, 15, "Product", 100, 100, true, null, 4);
                AddParam("Area", "rgbArea", typeof(string), ReportFlag, "", 12, 15, "Area", 100, 100, true, null, 5);
            }
            else if (ReportFlag == "rtabAreaProduct")
            {
                AddParam("LastYear", "CheckBox", typeof(bool), ReportFlag, "rgbDateRange", 1, 16, "Last Year", 80, 20, true, null, 0);
                AddParam("Area", "rgbArea", typeof(string), ReportFlag, "", 11, 15, "Area", 100, 100, true, null, 4);
                AddParam("Product", "rgbProduct", typeof(string), ReportFlag, "", 12, 15, "Product", 100, 100, true, null, 5);
            }
            else if (ReportFlag == "rtabProductStation")
            {
                AddParam("LastYear", "CheckBox", typeof(bool), ReportFlag, "rgbDateRange", 1, 16, "Last Year", 80, 20, true, null, 0);
                AddParam("Product", "rgbProduct", typeof(string), ReportFlag, "", 11, 15, "Product", 100, 100, true, null, 4);
                AddParam("Station", "rgbStation", typeof(string), ReportFlag, "", 12, 15, "Station", 100, 100, true, null, 5);
            }
            else if (ReportFlag == "rtabStationProduct")
            {
                AddParam("LastYear", "CheckBox", typeof(bool), ReportFlag, "rgbDateRange", 1, 16, "Last Year", 80, 20, true, null, 0);
                AddParam("Station", "rgbStation", typeof(string), ReportFlag, "", 11, 15, "Station", 100, 100, true, null, 4);
                AddParam("Product", "rgbProduct", typeof(string), ReportFlag, "", 12, 15, "Product", 100, 100, true, null, 5);
            }

            // ColumnStrPos 14 and OrderByStrPos 15 are the indexes of "ColumnString" and
            // "OrderByString" in blViewData's parameter name array. Keep them in step if that
            // array is reordered.
            ParamCount = 20;
            ColumnStrPos = 14;
            OrderByStrPos = 15;
        }
        #endregion
    }
}
