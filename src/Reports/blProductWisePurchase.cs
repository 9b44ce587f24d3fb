/*
 * Supplies the report-specific pieces for a blReports subclass: a data fetch, a column layout and
 * a parameter layout. blViewData adjusts the sort string to match the selected columns, pairs 41
 * parameter names with their values by index and hands both arrays to blGetReportData, then passes
 * the resulting DataSet to SetBHCRAttrColumn. SetColumnList splits a composite ReportFlag into
 * layout, report type, transaction code and optional grouping. It then appends columns in order
 * through a shared running ColumnCount, so call order decides column position. SetParamList
 * registers the filter controls for a bare layout name and records ParamCount, ColumnStrPos and
 * OrderByStrPos.
 */
using System.Data;
using System;
using GeneralClass;

using SystemClass;
using ErrorClass;

using static SystemClass.General;

namespace BL.Reports
{
    /// <summary>
    /// Declares no fields of its own; it works through the base members it uses (blGetReportData,
    /// AddParam, the Add*Column helpers, ColumnList, objSystemDef) and only assigns GetDataSP in
    /// its constructors.
    /// </summary>
    class blProductWisePurchase : blReports
    {
        /// <summary>
        /// Sets GetDataSP to the same name as the other constructor, so either construction path
        /// leaves the same value.
        /// </summary>
        public blProductWisePurchase()
        {
            GetDataSP = "uspGetSalesData";
        }

        /// <summary>
        /// Forwards connection string, system definition and return types to the base, then sets
        /// GetDataSP; the body runs after the base constructor, so this assignment is the value
        /// left in place.
        /// </summary>
        public blProductWisePurchase(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspGetSalesData";
        }

        /// <summary>
        /// Each argument becomes one entry in the name/value arrays below. The three optional
        /// trailing arguments default to PrevYearComp false, NoOfRecord 0 and ColSeriesInv false.
        /// The DataSet from blGetReportData is returned after SetBHCRAttrColumn has run on it.
        /// </summary>
        public DataSet blViewData(DateTime FromDate, DateTime ToDate, string TranAlias, string ChlnTranAlias, bool DeductRtn, bool IncPendingChallan, bool OnlyPending, bool OnlyCrNote,
           DataTable ProductFilter, DataTable LocationFilter, DataTable PartyFilter, DataTable SalesPersonFilter, DataTable SeriesFilter, char ReportType, string ColumnString, string OrderString,
           long FKProdCatgID, long FKMktGroupID, string Brand, string Product, string Strength, long FKProdID, long FKRegionID, long FKAreaID, long FKLocalityID, long FKPartyID, long FKReferByZoneID,
           long FKReferByRegionID, long FKReferByAreaID, long FKReferByLocalityID, long FKReferByID, long FKSalesPersonID, long FKPostingID, long FKCountryID, long FKStateID, long FKDistrictID, long FKStationID,
           DataTable InvAttrFilter, bool PrevYearComp = false, int NoOfRecord = 0, bool ColSeriesInv = false)
        {
            DataSet Ds = new DataSet();
            // A null sort falls back to NameToDisplay; an empty string is kept, and the comma
            // checks below then add no leading comma. ColumnString has no such fallback, so the
            // Contains calls below need a non-null value.
            if (OrderString == null) OrderString = "NameToDisplay";
            // Only list-type ('L') reports force EntryDate into the sort. Contains is a substring
            // test, so a column such as EntryDateYearID in ColumnString also triggers it.
            if (ReportType == 'L')
            {
                if (ColumnString.Contains("EntryDate") && !OrderString.Contains("EntryDate"))
                    OrderString += (OrderString.Length > 0 ? "," : "") + "EntryDate";
            }
            // Applies to every report type. Example: OrderString "Party", ColumnString holding
            // EntryDate and EntryNo, ReportType 'L' gives "Party,EntryDate", then
            // "Party,EntryDate,EntryNo", then after Replace
            // "Party,EntryDate,Dtl.FKSeriesID,Trn.EntryNo".
            if (ColumnString.Contains("EntryNo"))
            {
                if (!OrderString.Contains("EntryNo"))
                    OrderString += (OrderString.Length > 0 ? "," : "") + "EntryNo";
                // Replace rewrites every occurrence of EntryNo, so the entry number sort is always
                // preceded by the series ID and uses table-qualified names.
                OrderString = OrderString.Replace("EntryNo", "Dtl.FKSeriesID,Trn.EntryNo");
            }
            // Names and values are matched by position only, so both arrays must keep length 41
            // and the same order. Several names differ from the argument names (RptType,
            // IsPrevYearComp, OrderByString, Noofrecord). FKSalesPersonID comes before FKReferByID
            // in both arrays, unlike the argument list.
            string[] FieldStr = new string[41] {"FromDate", "ToDate", "TranAlias","ProductFilter", "LocationFilter","PartyFilter","SalesPersonFilter","SeriesFilter",
            "DeductRtn", "IncPendingChallan","RptType","IsPrevYearComp","OnlyPending","ChlnTranAlias", "ColumnString","OrderByString",
            "FKProdCatgID","FKMktGroupID","Brand","Product","Strength",
            "FKProdID","FKRegionID","FKAreaID","FKLocalityID","FKPartyID","FKReferByZoneID","FKReferByRegionID","FKReferByAreaID","FKReferByLocalityID","FKSalesPersonID","FKReferByID","FKPostingID",
            "FKCountryID","FKStateID","FKDistrictID","FKStationID","Noofrecord","OnlyCrNote","ColSeriesInv","InvAttrFilter"};

            // ColumnString and OrderString sit at indices 14 and 15, the values SetParamList
            // assigns to ColumnStrPos and OrderByStrPos. OrderString goes in after the adjustments
            // above. The filter DataTables are placed in the object array as they are.
            object[] DataStr = new object[41] {FromDate, ToDate, TranAlias, ProductFilter, LocationFilter, PartyFilter, SalesPersonFilter, SeriesFilter,
           DeductRtn, IncPendingChallan, ReportType, PrevYearComp, OnlyPending, ChlnTranAlias, ColumnString, OrderString, FKProdCatgID, FKMktGroupID, Brand, Product, Strength,
           FKProdID, FKRegionID, FKAreaID, FKLocalityID, FKPartyID, FKReferByZoneID, FKReferByRegionID, FKReferByAreaID, FKReferByLocalityID, FKSalesPersonID, FKReferByID, FKPostingID,
           FKCountryID, FKStateID, FKDistrictID, FKStationID, NoOfRecord, OnlyCrNote, ColSeriesInv, InvAttrFilter};

            // The empty DataSet created at the top is replaced by this result.
            Ds = blGetReportData(FieldStr, DataStr);
            // SetBHCRAttrColumn is applied to the fetched data before it reaches the caller.
            SetBHCRAttrColumn(Ds, true);
            return Ds;
        }

        /// <summary>
        /// Builds ColumnList for one report view. ReportFlag must contain ":RptType:" or the first
        /// Substring throws. For "rtabHome:RptType:L:RptType1:PINV" the parse gives layout
        /// "rtabHome", type "L", transaction "PINV" and no grouping.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            // Running column position. Each ColumnCount++ and each helper taking it by ref
            // advances it, so columns are ordered by the sequence of calls below.
            int ColumnCount = 0;
            // The base runs first, before any column is appended in this method.
            base.SetColumnList(ReportFlag);
            string LayoutFlag = ReportFlag.Substring(0, ReportFlag.IndexOf(":RptType:"));
            // Takes exactly one character after the nine-character ":RptType:" marker.
            string RptType = ReportFlag.Substring(ReportFlag.IndexOf(":RptType:") + 9, 1);
            // Takes everything after the ten-character ":RptType1:" marker, up to the end of the
            // string.
            string TranType = ReportFlag.Substring(ReportFlag.IndexOf(":RptType1:") + 10);
            string GroupBy = "";
            // GroupBy stays empty when the marker is absent. The empty value is what the layout
            // branches below test before adding per-row detail columns.
            if (ReportFlag.Contains(":GroupBy:"))
                GroupBy = ReportFlag.Substring(ReportFlag.IndexOf(":GroupBy:") + 9);
            // Grouping columns are added first so they take the leading positions. Most groups add
            // an ID column followed by its name column, while Brand, Product, Strength, the month
            // pair, EntryDate, Generic and Schedule add one column. A GroupBy value not listed
            // adds nothing.
            if (GroupBy == "Category")
            {
                AddIDColumn("FKProdCatgID", "Category ID", 10, false, false, ColumnCount++, true);
                AddStringColumn("Category", "Category", 30, true, false, ColumnCount++, 'x', true);
            }
            else if (GroupBy == "MarketingCo")
            {
                AddIDColumn("FKMktGroupID", "Marketing ID", 10, false, false, ColumnCount++, true);
                AddStringColumn("MarketingCo", "MarketingCo", 30, true, false, ColumnCount++, 'x', true);
            }
            else if (GroupBy == "Brand")
                AddStringColumn("Brand", "Brand", 30, true, false, ColumnCount++, 'x', true);
            else if (GroupBy == "Product")
                AddStringColumn("Product", "Product", 30, true, false, ColumnCount++, 'x', true);
            else if (GroupBy == "Strength")
                AddStringColumn("Strength", "Strength", 30, true, false, ColumnCount++, 'x', true);
            else if (GroupBy == "NameToDisplay")
            {
                AddIDColumn("FKProdID", "FKProdID", 10, false, false, ColumnCount++, true);
                AddStringColumn("NameToDisplay", "NameToDisplay", 30, true, false, ColumnCount++, 'x', true);
            }
            else if (GroupBy == "Region")
            {
                AddIDColumn("FKRegionID", "FKRegion ID", 10, false, false, ColumnCount++, true);
                AddStringColumn("Region", "Region", 30, true, false, ColumnCount++, 'x', true);
            }
            else if (GroupBy == "Area")
            {
                AddIDColumn("FKAreaID", "FKArea ID", 10, false, false, ColumnCount++, true);
                AddStringColumn("Area", "Area", 30, true, false, ColumnCount++, 'x', true);
            }
            else if (GroupBy == "Locality")
            {
                AddIDColumn("FKLocalityID", "FKLocality ID", 10, false, false, ColumnCount++, true);
                AddStringColumn("Locality", "Locality", 30, true, false, ColumnCount++, 'x', true);
            }
            else if (GroupBy == "CustomerCategory")
            {
                AddIDColumn("FKCustCatgID", "FKCustCatg ID", 10, false, false, ColumnCount++, true);
                AddStringColumn("CustomerCategory", "Customer Category", 30, true, false, ColumnCount++, 'x', true);
            }
            else if (GroupBy == "Party")
            {
                AddIDColumn("FKPartyID", "FKCustomer ID", 10, false, false, ColumnCount++, true);
                AddStringColumn("Party", "Customer", 30, true, false, ColumnCount++, 'x', true);
            }
            else if (GroupBy == "Account")
            {
                AddIDColumn("FKPostingID", "FKPosting ID", 10, false, false, ColumnCount++, true);
                AddStringColumn("Account", "Account", 30, true, false, ColumnCount++, 'x', true);
            }
            else if (GroupBy == "ReferByZone")
            {
                AddIDColumn("FKReferByZoneID", "FKReferByZone ID", 10, false, false, ColumnCount++, true);
                AddStringColumn("ReferByZone", "ReferBy(Zone)", 30, true, false, ColumnCount++, 'x', true);
            }
            else if (GroupBy == "ReferByRegion")
            {
                AddIDColumn("FKReferByRegionID", "FKReferByRegion ID", 10, false, false, ColumnCount++, true);
                AddStringColumn("ReferByRegion", "ReferBy(Region)", 30, true, false, ColumnCount++, 'x', true);
            }
            else if (GroupBy == "ReferByArea")
            {
                AddIDColumn("FKReferByAreaID", "FKReferByArea ID", 10, false, false, ColumnCount++, true);
                AddStringColumn("ReferByArea", "ReferBy(Area)", 30, true, false, ColumnCount++, 'x', true);
            }
            else if (GroupBy == "ReferByLocality")
            {
                AddIDColumn("FKReferByLocalityID", "FKReferByLocality ID", 10, false, false, ColumnCount++, true);
                AddStringColumn("ReferByLocality", "ReferBy(Locality)", 30, true, false, ColumnCount++, 'x', true);
            }
            else if (GroupBy == "SalesPerson")
            {
                AddIDColumn("FKSalesPersonID", "FKSalesPerson ID", 10, false, false, ColumnCount++, true);
                AddStringColumn("SalesPerson", "Sales Person", 30, true, false, ColumnCount++, 'x', true);
            }
            else if (GroupBy == "ReferBy")
            {
                AddIDColumn("FKReferByID", "FKReferBy ID", 10, false, false, ColumnCount++, true);
                AddStringColumn("ReferBy", "Refer By", 30, true, false, ColumnCount++, 'x', true);
            }
            else if (GroupBy == "Station")
            {
                AddIDColumn("FKStationID", "FKStation ID", 10, false, false, ColumnCount++, true);
                AddStringColumn("Station", "Station", 30, true, false, ColumnCount++, 'x', true);
            }
            else if (GroupBy == "District")
            {
                AddIDColumn("FKDistrictID", "FKDistrictBy ID", 10, false, false, ColumnCount++, true);
                AddStringColumn("District", "District", 30, true, false, ColumnCount++, 'x', true);
            }
            else if (GroupBy == "State")
            {
                AddIDColumn("FKStateID", "FKStateID", 10, false, false, ColumnCount++, true);
                AddStringColumn("State", "State", 30, true, false, ColumnCount++, 'x', true);
            }
            else if (GroupBy == "Country")
            {
                AddIDColumn("FKCountryID", "FKCountryID", 10, false, false, ColumnCount++, true);
                AddStringColumn("Country", "Country", 30, true, false, ColumnCount++, 'x', true);
            }
            else if (GroupBy == "EntryDateYearID,EntryDateMonthID")
            {
                // The two-field year/month grouping is shown as a single Month column.
                AddStringColumn("Month", "Month", 30, true, false, ColumnCount++, 'x', true);
            }
            else if (GroupBy == "EntryDate")
            {
                AddDateColumn("EntryDate", "Entry Date", 18, true, false, ColumnCount++, 'x', true);
            }
            else if (GroupBy == "Generic")
                AddStringColumn("Generic", "Generic", 30, true, false, ColumnCount++, 'x', true);
            else if (GroupBy == "Schedule")
                AddStringColumn("GenericSchedule", "Generic Schedule", 30, true, false, ColumnCount++, 'x', true);

            // Types C, W and Q get a flat descriptive column set. Which name column leads depends
            // on whether the layout puts product or area/station first, and other layouts get
            // neither leading block.
            if (RptType == "C" || RptType == "W" || RptType == "Q")
            {
                if (LayoutFlag == "rtabProductArea" ||
              LayoutFlag == "rtabProductStation")
                {
                    AddStringColumn("NameToDisplay", "NameToDisplay", 30, true, true, ColumnCount++, 'x', true);
                    // ProdAlias takes the system setting IsAliasInProdList for both of its flags.
                    AddStringColumn("ProdAlias", "ProdAlias", 30, objSystemDef.IsAliasInProdList, objSystemDef.IsAliasInProdList, ColumnCount++, DBNull.Value, false);
                    AddStringColumn("Party", "Party", 30, false, false, ColumnCount++, 'x', false);
                    AddStringColumn("NameToPrint", "NameToPrint", 30, false, false, ColumnCount++, 'x', false);
                }
                else if (LayoutFlag == "rtabAreaProduct" ||
              LayoutFlag == "rtabStationProduct")
                {
                    // Area/station-first layouts lead with Party and keep the product name columns
                    // in the list with false flags.
                    AddStringColumn("Party", "Party", 30, true, true, ColumnCount++, 'x', true);
                    AddStringColumn("NameToDisplay", "NameToDisplay", 30, false, false, ColumnCount++, 'x', false);
                    AddStringColumn("ProdAlias", "ProdAlias", 30, false, false, ColumnCount++, DBNull.Value, false);
                    AddStringColumn("NameToPrint", "NameToPrint", 30, false, false, ColumnCount++, 'x', false);
                }
                // The product, party and place columns that follow are added for every C, W and Q
                // layout, all with false flags.
                AddStringColumn("Category", "Category", 30, false, false, ColumnCount++, 'x', false);
                AddStringColumn("Brand", "Brand", 30, false, false, ColumnCount++, 'x', false);
                AddStringColumn("Product", "Product", 30, false, false, ColumnCount++, 'x', false);                
                AddStringColumn("Strength", "Strength", 30, false, false, ColumnCount++, DBNull.Value, false);
                AddStringColumn("LocShelfID", "ShelfID", 30, false, false, ColumnCount++, DBNull.Value, false);
                AddStringColumn("MarketingCo", "MarketingCo", 30, false, false, ColumnCount++, 'x', false);
                AddStringColumn("ManufacturingCo", "ManufacturingCo", 30, false, false, ColumnCount++, 'x', false);
                AddStringColumn("BoxSize", "BoxSize", 20, false, false, ColumnCount++, 'x', false);
                AddBoolColumn("IsBarCodeApplied", "IsBarCodeApplied", 20, false, false, ColumnCount++, 'x', false);
                // Generic and Schedule columns are only listed when RegBusinessType is "M".
                if (objSystemDef.RegBusinessType == "M")
                {
                    AddStringColumn("Generic", "Generic", 50, false, false, ColumnCount++, DBNull.Value, false);
                    AddStringColumn("GenericSchedule", "Schedule", 50, false, false, ColumnCount++, DBNull.Value, false);
                }
                AddStringColumn("ReferBy", "ReferBy", 30, false, false, ColumnCount++, DBNull.Value, false);
                AddStringColumn("ReferBy1", "Price/Disc. ReferBy", 30, false, false, ColumnCount++, DBNull.Value, false);
                AddStringColumn("RefNo", "RefNo", 30, false, false, ColumnCount++, DBNull.Value, false);
                AddStringColumn("SalesPerson", "SalesPerson", 30, false, false, ColumnCount++, DBNull.Value, false);
                AddStringColumn("PartyAlias", "PartyAlias", 30, false, false, ColumnCount++, DBNull.Value, false);
                AddStringColumn("Address", "Address", 30, false, false, ColumnCount++, DBNull.Value, false);
                AddStringColumn("Phone", "Phone", 30, false, false, ColumnCount++, DBNull.Value, false);
                AddStringColumn("Mobile", "Mobile", 30, false, false, ColumnCount++, DBNull.Value, false);
                AddStringColumn("Fax", "Fax", 30, false, false, ColumnCount++, DBNull.Value, false);
                AddStringColumn("Email", "Email", 30, false, false, ColumnCount++, DBNull.Value, false);
                AddStringColumn("Website", "Website", 30, false, false, ColumnCount++, DBNull.Value, false);
                AddDateColumn("DOB", "DOB", 18, false, false, ColumnCount++, DBNull.Value, false);
                AddDateColumn("DOW", "DOW", 18, false, false, ColumnCount++, DBNull.Value, false);
                AddStringColumn("Account", "Account", 30, false, false, ColumnCount++, 'x', false);
                AddStringColumn("Station", "Station", 30, false, false, ColumnCount++, 'x', false);
                AddStringColumn("District", "District", 30, false, false, ColumnCount++, 'x', false);
                AddStringColumn("State", "State", 30, false, false, ColumnCount++, 'x', false);
                AddStringColumn("Country", "Country", 30, false, false, ColumnCount++, 'x', false);
                AddStringColumn("Region", "Region", 30, false, false, ColumnCount++, 'x', false);
                AddStringColumn("Zone", "Zone", 30, false, false, ColumnCount++, 'x', false);
                AddStringColumn("Area", "Area", 30, false, false, ColumnCount++, 'x', false);
                AddStringColumn("Locality", "Locality", 30, false, false, ColumnCount++, 'x', false);
                AddStringColumn("ReferBy(Locality)", "ReferBy(Locality)", 30, false, false, ColumnCount++, DBNull.Value, false);
                AddStringColumn("ReferBy(Area)", "ReferBy(Area)", 30, false, false, ColumnCount++, DBNull.Value, false);
                AddStringColumn("ReferBy(Region)", "ReferBy(Region)", 30, false, false, ColumnCount++, DBNull.Value, false);
                AddStringColumn("ReferBy(Zone)", "ReferBy(Zone)", 30, false, false, ColumnCount++, DBNull.Value, false);
            }
            else if (LayoutFlag == "rtabHome")
            {
                // Within rtabHome, type S adds entry and vendor columns only when ungrouped and
                // always ends with the detail amount columns. Every other type takes the else
                // branch.
                if (RptType == "S")
                {
                    if (GroupBy == "")
                    {
                        AddEntryDtlColumns(ref ColumnCount, true);
                        AddStringColumn("Entry", "Entry", 10, false, false, ColumnCount++, DBNull.Value, false);
                        AddVendorColumns(ref ColumnCount, true);
                        // FindIndex returns -1 when no column has that field name; in that case
                        // the flag is left unset.
                        int Idx = ColumnList.FindIndex(x => x.FieldName == "Party");
                        if (Idx != -1) ColumnList[Idx].IsMandatory = true;
                    }
                    AddDtlAmtColumns(ref ColumnCount, true);
                }
                else
                {
                    if (GroupBy == "")
                    {
                        AddEntryDtlColumns(ref ColumnCount, true);
                        AddStringColumn("Entry", "Entry", 10, false, false, ColumnCount++, DBNull.Value, false);

                        // EntryNo is forced visible, printable and mandatory here, whatever flags
                        // the helper gave it.
                        int Idx = ColumnList.FindIndex(x => x.FieldName == "EntryNo");
                        if (Idx != -1)
                        {
                            ColumnList[Idx].Visible = true;
                            ColumnList[Idx].Print = true;
                            ColumnList[Idx].IsMandatory = true;
                        }

                        AddVendorColumns(ref ColumnCount, true);
                        int Idx2 = -1;
                        Idx2 = ColumnList.FindIndex(x => x.FieldName == "Party");
                        if (Idx2 != -1) ColumnList[Idx2].IsMandatory = true;

                        AddProductColumns(ref ColumnCount, true, true);
                        int Idx3 = -1;
                        // The index is looked up before BoxSize and IsBarCodeApplied are appended.
                        // Since those go at the end, the index still points at NameToDisplay when
                        // it is used.
                        Idx3 = ColumnList.FindIndex(x => x.FieldName == "NameToDisplay");
                        AddStringColumn("BoxSize", "BoxSize", 20, false, false, ColumnCount++, 'x', false);
                        AddBoolColumn("IsBarCodeApplied", "Print Barcode Applied", 20, false, false, ColumnCount++, 'x', false);
                        if (Idx3 != -1) ColumnList[Idx3].IsMandatory = true;
                        // Lot columns are added for every transaction code except PORD, which gets
                        // a single MRP rate column instead.
                        if (TranType != "PORD")
                            AddLotColumns(ref ColumnCount, false, true);
                        else
                            AddRateColumn("MRP", "MRP", 12, false, false, ColumnCount++, false, false, DBNull.Value, false);
                    }
                    // Quantity/amount, tax and stock columns are added whether or not a grouping
                    // is set.
                    AddQtyNAmtColumns(ref ColumnCount, true, true);
                    AddTaxColumns(ref ColumnCount);
                    AddStockColumns(ref ColumnCount, true, false);
                    AddStringColumn("BoxSize", "BoxSize", 20, false, false, ColumnCount++, 'x', false);
                    AddBoolColumn("IsBarCodeApplied", "IsBarCodeApplied", 20, false, false, ColumnCount++, 'x', false);
                    AddQtyColumn("ProdCurStockUnit1", "Prod. Stock(Unit1)", 12, false, false, ColumnCount++, false, false, DBNull.Value, false);
                    AddQtyColumn("ProdCurStockUnit2", "Prod. Stock(Unit2)", 12, false, false, ColumnCount++, false, false, DBNull.Value, false);
                    // ReturnTypeDesc is added only for list reports on the codes PRTN, PCRN, PDRN,
                    // PRSMP and PRBTR.
                    if (RptType == "L" && (TranType == "PRTN" || TranType == "PCRN" || TranType == "PDRN" || TranType == "PRSMP" || TranType == "PRBTR"))
                    {
                        AddStringColumn("ReturnTypeDesc", "ReturnTypeDesc", 15, false, false, ColumnCount++, DBNull.Value, false);
                    }
                    // Month (type M) or EntryDate (type D) is made visible, printable and
                    // mandatory if present in ColumnList; with no match nothing changes.
                    if (RptType == "M")
                    {
                        int Idx = ColumnList.FindIndex(x => x.FieldName == "Month");
                        if (Idx != -1)
                        {
                            ColumnList[Idx].Visible = true;
                            ColumnList[Idx].Print = true;
                            ColumnList[Idx].IsMandatory = true;
                        }
                    }
                    else if (RptType == "D")
                    {
                        int Idx = ColumnList.FindIndex(x => x.FieldName == "EntryDate");
                        if (Idx != -1)
                        {
                            ColumnList[Idx].Visible = true;
                            ColumnList[Idx].Print = true;
                            ColumnList[Idx].IsMandatory = true;
                        }
                    }
                }
            }
            else if ((LayoutFlag == "rtabProductArea" || LayoutFlag == "rtabProductStation") && RptType == "S")
            {
                if (GroupBy == "")
                {
                    AddProductColumns(ref ColumnCount, true, true);
                    int Idx1 = -1;
                    Idx1 = ColumnList.FindIndex(x => x.FieldName == "NameToDisplay");
                    if (Idx1 != -1) ColumnList[Idx1].IsMandatory = true;
                    AddStringColumn("BoxSize", "BoxSize", 20, false, false, ColumnCount++, 'x', false);
                    AddBoolColumn("IsBarCodeApplied", "Print Barcode Applied", 20, false, false, ColumnCount++, 'x', false);
                    AddVendorColumns(ref ColumnCount, false);
                }
                AddQtyNAmtColumns(ref ColumnCount, true, true);
            }
            else if ((LayoutFlag == "rtabAreaProduct" || LayoutFlag == "rtabStationProduct") && RptType == "S")
            {
                if (GroupBy == "")
                {
                    AddVendorColumns(ref ColumnCount, true);
                    int Idx1 = -1;
                    Idx1 = ColumnList.FindIndex(x => x.FieldName == "Party");
                    if (Idx1 != -1) ColumnList[Idx1].IsMandatory = true;
                    AddProductColumns(ref ColumnCount, false, true);
                    AddStringColumn("BoxSize", "BoxSize", 20, false, false, ColumnCount++, 'x', false);
                    AddBoolColumn("IsBarCodeApplied", "Print Barcode Applied", 20, false, false, ColumnCount++, 'x', false);
                }
                AddQtyNAmtColumns(ref ColumnCount, false, true);
            }
            else
            {
                // Remaining cases share one sequence, including rtabAnalysis and area/station
                // layouts with types other than C, W, Q and S. Vendor columns come before products
                // for area/station-first layouts and after the entry columns for product-first and
                // rtabAnalysis layouts. Any other layout gets none.
                if (GroupBy == "")
                {
                    if (LayoutFlag == "rtabAreaProduct" || LayoutFlag == "rtabStationProduct")
                    {
                        AddVendorColumns(ref ColumnCount, true);
                        int Idx2 = -1;
                        Idx2 = ColumnList.FindIndex(x => x.FieldName == "Party");
                        if (Idx2 != -1) ColumnList[Idx2].IsMandatory = true;
                    }
                    AddProductColumns(ref ColumnCount, true, true);
                    int Idx1 = -1;
                    Idx1 = ColumnList.FindIndex(x => x.FieldName == "NameToDisplay");
                    if (Idx1 != -1) ColumnList[Idx1].IsMandatory = true;
                    AddStringColumn("BoxSize", "BoxSize", 20, false, false, ColumnCount++, 'x', false);
                    AddBoolColumn("IsBarCodeApplied", "Print Barcode Applied", 20, false, false, ColumnCount++, 'x', false);

                    // Entry detail columns get true only for list (L) reports, and EntryNo is then
                    // made mandatory.
                    AddEntryDtlColumns(ref ColumnCount, RptType == "L");
                    AddStringColumn("Entry", "Entry", 10, false, false, ColumnCount++, DBNull.Value, false);
                    if (RptType == "L")
                    {
                        int Idx = -1;
                        Idx = ColumnList.FindIndex(x => x.FieldName == "EntryNo");
                        if (Idx != -1) ColumnList[Idx].IsMandatory = true;
                    }
                    if (LayoutFlag == "rtabProductArea" || LayoutFlag == "rtabProductStation" ||
                        LayoutFlag == "rtabAnalysis")
                        AddVendorColumns(ref ColumnCount, false);
                    // Same PORD switch as in rtabHome: a single MRP column replaces the lot
                    // columns.
                    if (TranType != "PORD")
                        AddLotColumns(ref ColumnCount, false, true);
                    else
                        AddRateColumn("MRP", "MRP", 12, false, false, ColumnCount++, false, false, DBNull.Value, false);
                    if (RptType == "L" && (TranType == "PRTN" || TranType == "PCRN" || TranType == "PDRN" || TranType == "PRSMP" || TranType == "PRBTR"))
                    {
                        AddStringColumn("ReturnTypeDesc", "ReturnTypeDesc", 15, false, false, ColumnCount++, DBNull.Value, false);
                    }
                }
                AddQtyNAmtColumns(ref ColumnCount, true, true);
                AddTaxColumns(ref ColumnCount);
                AddStockColumns(ref ColumnCount, true, false);
                // As in rtabHome, type M or D promotes Month or EntryDate when that column exists.
                if (RptType == "M")
                {
                    int Idx = ColumnList.FindIndex(x => x.FieldName == "Month");
                    if (Idx != -1)
                    {
                        ColumnList[Idx].Visible = true;
                        ColumnList[Idx].Print = true;
                        ColumnList[Idx].IsMandatory = true;
                    }
                }
                else if (RptType == "D")
                {
                    int Idx = ColumnList.FindIndex(x => x.FieldName == "EntryDate");
                    if (Idx != -1)
                    {
                        ColumnList[Idx].Visible = true;
                        ColumnList[Idx].Print = true;
                        ColumnList[Idx].IsMandatory = true;
                    }
                }
            }
            // These trailing checks run for every layout and append at the end. PRTN and PDRN get
            // invoice reference columns outside C, W and Q, and PINV and PPSL get FutureScheme in
            // all types.
            if (RptType != "C" && RptType != "W" && RptType != "Q" && (TranType == "PRTN" || TranType == "PDRN"))
            {
                AddStringColumn("InvNo", "InvNo", 15, false, false, ColumnCount++, DBNull.Value, false);
                AddDateColumn("InvDate", "InvDate", 15, false, false, ColumnCount++, DBNull.Value, false);
            }
            if (TranType == "PINV" || TranType == "PPSL")
            {
                AddRateColumn("FutureScheme", "Future Scheme", 12, false, false, ColumnCount++, false, false, DBNull.Value, false);
            }
            // Challan columns are added for PINV only. Order columns follow for both PINV and
            // PPSL, so on PINV list reports challan precedes order.
            if (RptType=="L" && TranType == "PINV")
            {
                AddStringColumn("ChallanNo", "Challan No", 15, false, false, ColumnCount++, DBNull.Value, false);
                AddDateColumn("ChallanDate", "Challan Date", 15, false, false, ColumnCount++, DBNull.Value, false);
            }
            if (RptType == "L" && (TranType == "PINV" || TranType == "PPSL"))
            {
                AddStringColumn("OrderNo", "Order No", 15, false, false, ColumnCount++, DBNull.Value, false);
                AddDateColumn("OrderDate", "Order Date", 15, false, false, ColumnCount++, DBNull.Value, false);
            }
        }

        /// <summary>
        /// Registers the filter controls. Unlike SetColumnList, here ReportFlag is compared as a
        /// bare layout name such as "rtabHome", so a composite flag would match none of the layout
        /// checks and only the common parameters would be added.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            // DateRange and the controls through btnInvProdAttribute are registered for every
            // layout.
            AddParam("DateRange", "DateRange", typeof(DateTime), ReportFlag, "", 1, 0, "", 0, 0, true, null, 0);
            // rtabHome and rtabAnalysis use the cboReportType list; all other layouts use
            // cboReportTypeMQC. Both default to "S".
            if (ReportFlag == "rtabHome" || ReportFlag == "rtabAnalysis")
                AddParam("ReportType", "cboReportType", typeof(char), ReportFlag, "rgb1", 3, 13, "Report Type", 100, 100, true, "S", 1);
            else
                AddParam("ReportType", "cboReportTypeMQC", typeof(char), ReportFlag, "rgb1", 3, 13, "Report Type", 100, 100, true, "S", 1);
            // The transaction choice defaults to "PI".
            AddParam("TranType", "cboTranTypePurchaseDtl", typeof(string), ReportFlag, "rgb1", 4, 2, "Transaction", 100, 100, true, "PI", 0);
            AddParam("IncBranchTransfer", "CheckBox", typeof(bool), ReportFlag, "rgb1", 5, 19, "Include Branch Transfer", 80, 20, true, null, 0);
            AddParam("btnSeriesFilter", "btnSeriesFilter", typeof(string), ReportFlag, "rgb2", 6, 12, "Series", 0, 100, true, null, 0);
            AddParam("btnProductFilter", "btnProductFilter", typeof(string), ReportFlag, "rgb2", 7, 8, "Product", 0, 100, true, null, 2);
            AddParam("btnSalesPersonFilter", "btnSalesPersonFilter", typeof(string), ReportFlag, "rgb2", 8, 11, "Sales Person", 0, 100, true, null, 0);
            AddParam("btnVendorFilter", "btnVendorFilter", typeof(string), ReportFlag, "rgb3", 9, 10, "Vendor", 0, 100, true, null, 0);
            AddParam("btnInvProdAttribute", "btnInvProdAttribute", typeof(string), ReportFlag, "rgb3", 10, 18, "Invoice Attribute", 0, 100, true, null, 3);
            // The four area/station layouts add a LastYear checkbox in the rgbDateRange group and
            // two radio groups. The one named first in the layout gets position 11 and last
            // argument 4, the other 12 and 5.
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
            // Assigned after all AddParam calls. ColumnStrPos 14 and OrderByStrPos 15 equal the
            // indices of ColumnString and OrderString in blViewData's arrays, and reordering one
            // without the other breaks this match.
            ParamCount = 20; ColumnStrPos = 14; OrderByStrPos = 15;
        }
    }
}
