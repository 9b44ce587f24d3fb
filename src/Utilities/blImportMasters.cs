/*
 * Moves master records between Excel workbooks and the database in both directions. Imports read a
 * sheet through LibExcel and match sheet columns to schema columns by name. Text names of linked
 * records become ids, and when a lookup returns 0 the record is created, along with parents named
 * "Not Define" where a SetNew helper needs one. Blank and duplicate rows are dropped before saving
 * through blGeneral or a per-master business class. The generic master path is driven by six
 * parallel arrays indexed by one selectedItem, while customer, vendor, ledger, product and
 * promotion have their own routines. Exports fetch rows, copy the chosen columns into a fresh
 * table and write it with LibExcel; the shared objGeneral field must be built by an entry method
 * before any SetNew helper or GetColumnValue runs.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Collections.Generic;

using SystemClass;

using GeneralClass;
using BrironexDataControls.DataSets;


using BL;
using BL.Main;
using BL.CommonUI;
using BL.Account;
using BL.Inventory;
using BrironexDataControls;
using BL.Sale;

namespace BL.Utilities
{
	/// <summary>
	/// Derives from blBase, whose ConnectionString, objSystemDef and objReturnTypes members are
	/// reused by every method here to build blGeneral and the other business objects, so all
	/// helpers work against the same connection and the same user id.
	/// </summary>
	internal class blImportMasters : blBase
	{
		#region "Global variables"
		/// <summary>
		/// Shared helper for lookups (blGetFKID), schema fetches, saves and duplicate checks. It is
		/// created anew by blImportMaster, blImportCustomer, blImportVendor, blImportLedger,
		/// blImportPromotion, blGetColumns and blExportMaster; the public SetNew methods,
		/// CreateTaxPostingAcc and GetColumnValue read it without creating it, so calling one of
		/// them on a fresh instance before any of those entry methods finds it null.
		/// </summary>
		blGeneral objGeneral;
		/// <summary>
		/// Entry i of tableName, uniqueGetProcName, DataTableName, PKIDColumnName, addUpdProcName
		/// and getAllProcName describe the same master, so all six arrays hold 35 entries in the
		/// same order and an insertion in one shifts every later master. Example: index 7 gives
		/// tblState_Mas, uspStateUniqueGet, State_Mas, PKStateID, uspStateAddUpd and
		/// uspStateGetAll. Locality appears at indexes 3 and 12 and ProdAttr at 5 and 18.
		/// blImportMaster also compares these strings with literals such as tblEmp_Mas or
		/// tblHSN_Mas to switch behaviour, so renaming an entry changes which branch runs.
		/// </summary>
		string[] tableName = new string[] { "tblEmp_Mas", "tblVendor_Mas", "tblAccount_Mas", "tblLocality_Mas", "tblMktGroup_Mas",
                                            "tblProdAttr_Mas", "tblArea_Mas", "tblState_Mas", "tblStation_Mas","tblDistrict_Mas",
                                            "tblRegion_Mas", "tblCountry_Mas", "tblLocality_Mas","tblBank_Mas", "tblCrCardType_Mas",
                                            "tblCarrier_Mas", "tblCoupon_Mas", "tblColor_Mas","tblProdAttr_Mas", "tblLoc_Mas",
                                            "tblDept_Mas", "tblQualification_Mas", "tblNarration_Mas","tblCurrency_Mas", "tblDesg_Mas",
                                            "tblGuestUser_Mas", "tblAreaAllocation_Mas", "tblTax_Mas","tblProdCatg_Mas"
                                            , "tblVoucherType_Mas", "tblAccGrp_Mas", "tblPromotion_Mas","tblHSN_Mas"
                                            , "tblGenericSchedule_Mas"
                                           , "tblGeneric_Mas"
        };

        /// <summary>
        /// Names passed with id 0 to blGetById by blImportMaster and blGetColumns; the first
        /// returned table supplies the column layout that the sheet is read into or that the export
        /// picker lists.
        /// </summary>
        string[] uniqueGetProcName = new string[] { "uspEmployeeUniqueGet", "uspVendorUniqueGet", "uspLedgerGetUnique", "uspLocalityUniqueGet", "uspMfgMktUniqueGet",
                                                    "uspProdAttrUniqueGet","uspAreaUniqueGet", "uspStateUniqueGet","uspStationUniqueGet","uspDistrictUniqueGet","uspRegionUniqueGet",
                                                    "uspCountryUniqueGet","uspLocalityUniqueGet","uspBankUniqueGet","uspCrCardTypeUniqueGet","uspCarrierUniqueGet","uspCouponUniqueGet",
                                                    "uspColorUniqueGet","uspProdAttrUniqueGet","uspStockLocUniqueGet","uspDeptUniqueGet","uspQualificationUniqueGet",
                                                    "uspNarrationUniqueGet","uspCurrencyUniqueGet","uspDesignationUniqueGet","uspGuestUserUniqueGet","uspAreaAllocationUniqueGet",
                                                    "uspTaxUniqueGet","uspGetExportProdCatg","uspVochTUniqueGet","uspAccGroupUniqueGet","uspPromotionGetById"
                                                    ,"uspHSNUniqueGet","uspGenericScheduleMasterUniqueGet"
                                                   , "uspGenericMasterUniqueGet"};

        /// <summary>
        /// Name given to the imported table before it is saved, and passed again as the last
        /// argument of blSetAddUpd, so each entry must match what that save expects for the master
        /// at the same index.
        /// </summary>
        string[] DataTableName = new string[] { "Employee_Mas", "Transaction", "Table", "Locality_Mas", "MktGroup_Mas", "ProdAttr_Mas", "Area_Mas","State_Mas"
                                                , "Station_Mas","District_Mas","Region_Mas","Country_Mas","Locality_Mas","Bank_Mas","CrCardType_Mas",
                                                "Carrier_Mas", "Coupon_Mas","Color_Mas","ProdAttr_Mas", "Loc_Mas","Dept_Mas","Qualification_Mas",
                                                "Narration_Mas","Currency_Mas","Designation_Mas","GuestUser_Mas", "AreaAllocation_Mas", "Tax_Mas"
                                                ,"ProdCatg_Mas","uspVochTUniqueGet","AccGrp_Mas" ,"Promotion_Mas"
                                                ,"HSN_Mas","GenericSchedule_Mas"
                                                , "Generic_Mas"
                                               };

        /// <summary>
        /// Key column name sent to blCheckDuplicate together with the row's own id, so a row may
        /// keep its own name while an import updates it.
        /// </summary>
        string[] PKIDColumnName = new string[] { "PKEmpID", "PKVendorID", "PKAccountID", "PKLocalityID", "PKMktGroupID", 
                                                        "PKProdAttrID", "PKAreaID", "PKStateID","PKStationID","PKDistrictID","PKRegionID","PKCountryID",
                                                        "PKLocalityID","PKBankID","PKCrCardTypeID","PKCarrierID","PKCouponID","PKColorID",
                                                        "PKProdAttrID","PKLocationID","PKDeptID","PKQualificationID","PKNarrationID",
                                                        "PKCurrencyID","PKDesgID","PKGuestUserID","PKAreaAllocationID","PKTaxID","PKProdCatgID","",
                                                        "PKAccGrpID","PKPromotionID","PKHSNID","PKScheduleID","PKGenericID"
                                                        };

        /// <summary>
        /// Names passed to blSetAddUpd when blImportMaster saves the cleaned table for the master
        /// at the same index.
        /// </summary>
        string[] addUpdProcName = new string[] { "uspEmployeeAddUpd", "uspVendorAddUpd", "uspLedgerAddUpd", "uspLocalityAddUpd", "uspMfgMktAddUpd",
                                                    "uspProdAttrAddUpd", "uspAreaAddUpd", "uspStateAddUpd","uspStationAddUpd","uspDistrictAddUpd","uspRegionAddUpd","uspCountryAddUpd","uspLocalityAddUpd",
                                                    "uspBankAddUpd","uspCrCardTypeAddUpd","uspCarrierAddUpd","uspCouponAddUpd","uspColorAddUpd","uspProdAttrAddUpd",
                                                    "uspStockLocAddUpd","uspDeptAddUpd","uspQualificationAddUpd","uspNarrationAddUpd","uspCurrencyAddUpd","uspDesignationAddUpd",
                                                    "uspGuestUserAddUpd","uspAreaAllocationAddUpd","uspTaxAddUpd","uspProdCatgAddUpd","uspVochTAddUpd","uspAccGrpAddUpd",
                                                    "uspPromotionAddUpd","uspHSNAddUpd","uspGenericScheduleMasAddUpd","uspGenericMasAddUpd" };

        /// <summary>
        /// Names read only by blExportMaster, which passes the entry at selectedItem to blGetAll to
        /// fetch every row of that master.
        /// </summary>
        string[] getAllProcName = new string[] { "uspEmployeeGetAll", "uspVendorGetAll", "uspLedgerGetAll", "uspLocalityGetAll", "uspMfgGetAll",
                                            "uspProdAttrGetAll","uspAreaGetAll","uspStateGetAll","uspStationGetAll","uspDistrictGetAll","uspRegionGetAll",
                                            "uspCountryGetAll","uspLocalityGetAll","uspBankGetAll","uspCrCardTypeGetAll","uspCarrierGetAll","uspCouponGetAll",
                                            "uspColorGetAll","uspProdAttrGetAll","uspStockLocGetAll","uspDeptGetAll","uspQualificationGetAll","uspNarrationGetAll",
                                            "uspCurrencyGetAll","uspDesignationGetAll","uspGuestUserGetAll","uspAreaAllocationGetAll","uspTaxGetAll",
                                            "uspProdCatgGetAll","uspVochTGetAll","uspAccGroupGetAll","uspPromotionGetAll","uspHSNGetAll","uspGenericScheduleGetAll"
                                            ,"uspGenericGetAll"};
        #endregion

        #region "Constructor"
        /// <summary>
        /// The import and export methods read ConnectionString, objSystemDef and objReturnTypes;
        /// this constructor passes nothing to blBase, so those members only have values here
        /// through the other constructor.
        /// </summary>
        public blImportMasters()
        {
        }
        /// <summary>
        /// Hands the three values to blBase; every business object created below is built from the
        /// same three values.
        /// </summary>
        public blImportMasters(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            :
            base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }
        #endregion

        #region "Common Methods"
        /// <summary>
        /// Returns the workbook exactly as LibExcel reads it: no schema, no blank-row filtering and
        /// no Import tags. The customer, vendor, ledger and product imports use this form and map
        /// columns themselves.
        /// </summary>
        public DataSet ImportFromExcel(string path)
        {
            try
            {

                // LibExcel receives the path both in its constructor and in GetDataFromBook.
                LibExcel objLbx = new LibExcel(path);
                return objLbx.GetDataFromBook(path);
            }
            catch (Exception ex)
            {
                // Any failure opening or reading the workbook goes back to the caller; nothing is
                // recovered here.
                throw ex;
            }
        }
        /// <summary>
        /// Copies workbook rows into the empty schema table in dsObj.Tables[0] and tags each schema
        /// column with an "Import" extended property ("True" if the sheet has that column). Every
        /// sheet column name must also exist in the schema, or indexing throws. Exceptions reach the
        /// caller.
        /// </summary>
        public DataSet ImportFromExcel(DataSet dsObj, string path)
        {
            // Replaced by the workbook data as soon as it is read; the initial empty set only
            // matters if reading throws, and then the exception leaves the method anyway.
            DataSet dsExcel = new DataSet();
            try
            {
                LibExcel objLbx = new LibExcel(path);
                dsExcel = objLbx.GetDataFromBook(path);
                ArrayList arrColumn;
                // One schema row is prepared for each sheet row and attached only if the flag
                // below ends up true.
                foreach (DataRow drExcel in dsExcel.Tables[0].Rows)
                {

                    // NewRow creates a detached row carrying the schema defaults; it is not part
                    // of the table until Rows.Add.
                    DataRow dr = dsObj.Tables[0].NewRow();
                    // Becomes true once any cell of the row is a non-empty string, and only then
                    // is the row added. Example: a sheet row with cells "", "", "" is dropped,
                    // while "", " ", "" is kept, because a single space still counts as text.
                    bool allNull = false;
                    foreach (DataColumn drCol in dsExcel.Tables[0].Columns)
                    {
                        // DBNull and empty strings both give "" from ToString, so such cells are
                        // skipped and the schema column keeps its default value.
                        if (drExcel[drCol.ColumnName].ToString() != "")
                        {
                            // Whitespace-only cells are not copied as text; they are replaced by a
                            // neutral value that suits the schema column type.
                            if (drExcel[drCol.ColumnName].ToString().Trim().Length == 0)
                            {
                                // Int64, Int32, Int16 and decimal columns get 0 for a
                                // whitespace-only cell; example: "  " in an Int32 column stores 0
                                // rather than failing to convert.
                                if ((dsObj.Tables[0].Columns[drCol.ColumnName].DataType.Equals(typeof(System.Int64))) ||
                                    (dsObj.Tables[0].Columns[drCol.ColumnName].DataType.Equals(typeof(System.Int32)))
                                    || (dsObj.Tables[0].Columns[drCol.ColumnName].DataType.Equals(typeof(System.Int16)))
                                    || (dsObj.Tables[0].Columns[drCol.ColumnName].DataType.Equals(typeof(decimal))))
                                {
                                    dr[drCol.ColumnName] = 0;
                                }
                                else if ((dsObj.Tables[0].Columns[drCol.ColumnName].DataType.Equals(typeof(System.String))) ||
                                        (dsObj.Tables[0].Columns[drCol.ColumnName].DataType.Equals(typeof(System.Char))))
                                {
                                    dr[drCol.ColumnName] = "";
                                }
                            }
                            else
                            {
                                // The raw sheet value is assigned and the DataRow converts it to
                                // the column type; a value that cannot be converted throws
                                // ArgumentException, which ends the whole import.
                                dr[drCol.ColumnName] = drExcel[drCol.ColumnName];
                            }

                            // Any non-empty cell, including whitespace-only ones, marks the row as
                            // worth keeping.
                            allNull = true;
                        }
                    }
                    if (allNull)
                        dsObj.Tables[0].Rows.Add(dr);
                }

                arrColumn = new ArrayList();

                // Every schema column is tagged, including ones the sheet lacks, so later code can
                // tell which columns the user supplied. ExtendedProperties.Add throws when the
                // column already has an Import key, so the same schema instance can pass through
                // here only once.
                foreach (DataColumn drColObj in dsObj.Tables[0].Columns)
                {
                    bool isFound = false;
                    foreach (DataColumn drColExcel in dsExcel.Tables[0].Columns)
                    {
                        // Names are compared with ==, which is exact and case-sensitive; "party"
                        // in the sheet does not match a schema column "Party".
                        if (drColExcel.ColumnName == drColObj.ColumnName)
                            isFound = true;
                    }
                    if (!isFound)
                        drColObj.ExtendedProperties.Add("Import", "False");
                    else
                    {
                        drColObj.ExtendedProperties.Add("Import", "True");
                    }
                }


                // Returns the same instance it was given, now holding the sheet rows and the tags.
                return dsObj;
            }
            catch (Exception)
            {
                // Failures, including conversion errors from the copy loop, reach the caller
                // unchanged.
                throw;
            }
        }
        /// <summary>
        /// Generic importer for the table at index selectedItem. It reads the sheet into that
        /// table's schema, resolves or creates each linked record named in the sheet, drops blank
        /// and duplicate rows, then saves through the add/update procedure. It returns true when
        /// the save returns a positive id or when no rows remain. A workbook that cannot be read
        /// into the schema throws.
        /// </summary>
        public bool blImportMaster(string FileName, long selectedItem)
        {
            #region "Variables"
            // Holders for the ids resolved while walking the rows; they are declared once for the
            // whole import and reassigned in each block.
            long stationID = 0, desgID = 0, empID = 0, deptId = 0, bankId = 0, groupID = 0, vendorId = 0, accid = 0, localityID = 0, areaID = 0, districtID = 0, stateId = 0, regionID = 0, countryID = 0, retval = 0;
            long qualificationid = 0, gstid = 0, HSNID = 0, promotionid = 0, GenericID = 0;
            #endregion
            #region "Fill Data in Dataset From View"
            // Built here and kept in the field, because the SetNew helpers and CreateTaxPostingAcc
            // called from the row loop use objGeneral.
            objGeneral = new blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            // Fetches the record for id 0 through the unique-get name at selectedItem; its first
            // table becomes the schema the sheet is read into, so its column names are the names
            // the sheet headers must match.
            DataSet dsObj = objGeneral.blGetById(0, uniqueGetProcName[selectedItem].ToString(), tableName[selectedItem].ToString());
            #endregion
            #region "Import Excel in Dataset from filename"
            // Replaces dsObj with the filled schema. A sheet column unknown to the schema or a
            // value of the wrong type throws here, before any lookup or save.
            dsObj = ImportFromExcel(dsObj, FileName);
            #endregion

            #region "Check exist country, region, state and atea are available or not"
            // The else branch at the end returns true, so a result without tables is reported as
            // success.
            if (dsObj != null && dsObj.Tables.Count > 0)
            {
                // The table name set here is the same string passed as the last argument of
                // blSetAddUpd at the end.
                dsObj.Tables[0].TableName = DataTableName[selectedItem].ToString();
                // Each flag records that the schema, not necessarily the sheet, has the named
                // column. Since ImportFromExcel keeps every schema column, a flag set here sends
                // every row through the matching block even when the sheet left that column out.
                bool CountryExists = false;
                bool RegionExists = false;
                bool StateExists = false;
                bool DistrictExists = false;
                bool AreaExists = false;
                bool StationExists = false;
                bool LocalityExists = false;
                bool DesignationExists = false;
                bool PostingExists = false;
                bool QualificationExists = false;
                bool DepartmentExists = false;
                bool BankExists = false;
                bool MktGroupExists = false;
                bool TaxcodeExists = false;
                bool CategoryExists = false;
                bool VochTypeNameExists = false;
                bool AccountGrpNameExists = false;
                bool TaxPostingAccountExists = false;
                bool ZoneExists = false;
                bool GSTExists = false;
                bool HSNCODEExists = false;
                foreach (DataColumn dc in dsObj.Tables[0].Columns)
                {
                    // Matching is on exact column names; a schema caption that differs by case or
                    // spacing leaves its flag false and its block unused.
                    switch (dc.ColumnName)
                    {
                        case "Country Name":
                            CountryExists = true;
                            break;
                        case "Region Name":
                            RegionExists = true;
                            break;
                        case "State Name":
                            StateExists = true;
                            break;
                        case "District":
                            DistrictExists = true;
                            break;
                        case "Area Name":
                            AreaExists = true;
                            break;
                        case "Station Name":
                            StationExists = true;
                            break;
                        case "Locality Name":
                            LocalityExists = true;
                            break;
                        case "Designation Name":
                            DesignationExists = true;
                            break;
                        case "Posting A/c":
                            PostingExists = true;
                            break;
                        case "Qualification Name":
                            QualificationExists = true;
                            break;
                        case "Department Name":
                            DepartmentExists = true;
                            break;
                        case "Bank Name":
                            BankExists = true;
                            break;
                        // Either name sets one flag; the marketing-group block below checks which
                        // of the two columns the schema has and writes a different target column
                        // for each.
                        case "Mkt Group Name":
                        case "GroupName":
                            MktGroupExists = true;
                            break;
                        // Any of the three names sets the flag, and the tax block then reads both
                        // "Sale Tax Code Name" and "Purchase Tax Code Name", so a schema raising
                        // this flag must have both of those columns or the indexer throws.
                        case "Tax Code Name":
                        case "Sales Tax Code Name":
                        case "Purchase Tax Code Name":
                            TaxcodeExists = true;
                            break;
                        case "Category ID":
                            CategoryExists = true;
                            break;
                        case "Type Of Voucher":
                            VochTypeNameExists = true;
                            break;
                        case "MasterGroupName":
                            AccountGrpNameExists = true;
                            break;
                        case "Tax Posting A/c":
                            TaxPostingAccountExists = true;
                            break;
                        case "Zone":
                            ZoneExists = true;
                            break;
                        case "GSTCODE":
                            GSTExists = true;
                            break;
                        case "HSNCODE":
                            HSNCODEExists = true;
                            break;
                    }
                }
                #endregion

                #region "Checking Exist or not Country,State,Region and Area"

                // When the schema has none of these columns the per-row pass is skipped entirely
                // and rows go straight to cleanup and saving.
                if (ZoneExists | CountryExists | RegionExists | StateExists | DistrictExists | AreaExists | StationExists | LocalityExists | DesignationExists |
                        PostingExists | QualificationExists | DepartmentExists | DesignationExists | BankExists | MktGroupExists |
                        TaxcodeExists | CategoryExists | VochTypeNameExists | AccountGrpNameExists | TaxPostingAccountExists | GSTExists | HSNCODEExists)
                {
                    // Blocks run in a fixed order per row; each resolves its own column
                    // independently, and none reads an id written by an earlier block of the same
                    // row.
                    foreach (DataRow dr in dsObj.Tables[0].Rows)
                    {
                        #region "Zone"
                        // A blank Zone cell is first rewritten to "Not Define" and then looked up,
                        // so every row ends with a zone id and the stored name matches the one
                        // looked up. Example: the first blank row finds no "Not Define" zone, gets
                        // 0 and SetNewZone creates one; later blank rows find that zone and create
                        // nothing.
                        if (ZoneExists)
                        {
                            if (dr["Zone"].ToString().Trim().Length == 0)
                            {
                                dr["Zone"] = "Not Define";
                                // Both branches make the same lookup; only the name changes, and
                                // blank names have already become "Not Define".
                                gstid = objGeneral.blGetFKID("uspZoneGetID", "Zone", dr["Zone"].ToString());
                            }
                            else
                            {
                                gstid = objGeneral.blGetFKID("uspZoneGetID", "Zone", dr["Zone"].ToString());
                            }
                            // An id of 0 from blGetFKID is taken as "no such zone", and the zone
                            // is created under that name.
                            if (gstid == 0)
                            {
                                gstid = SetNewZone(dr["Zone"].ToString());
                            }
                            // The schema must have an FKZoneID column when it has Zone, or this
                            // assignment throws.
                            dr["FKZoneID"] = gstid;
                        }

                        #endregion

                        #region "Country"
                        // Same rule as Zone: blank becomes "Not Define", a missing country is
                        // created, and the id lands in FKCountryID.
                        if (CountryExists)
                        {
                            if (dr["Country Name"].ToString().Trim().Length == 0)
                            {
                                dr["Country Name"] = "Not Define";
                                countryID = objGeneral.blGetFKID("uspCountryGetID", "Country", dr["Country Name"].ToString());
                            }
                            else
                            {
                                countryID = objGeneral.blGetFKID("uspCountryGetID", "Country", dr["Country Name"].ToString());
                            }
                            if (countryID == 0)
                            {
                                // SetNewCountry creates a country with no parent lookup, so this
                                // branch creates at most one record per unknown name.
                                countryID = SetNewCountry(dr["Country Name"].ToString());
                            }
                            dr["FKCountryID"] = countryID;

                        }
                        #endregion

                        #region "Region"
                        // Same rule for regions; the id goes to FKRegionID.
                        if (RegionExists)
                        {
                            if (dr["Region Name"].ToString().Trim().Length == 0)
                            {
                                dr["Region Name"] = "Not Define";
                                regionID = objGeneral.blGetFKID("uspRegionGetID", "Region", dr["Region Name"].ToString());
                            }
                            else
                            {
                                regionID = objGeneral.blGetFKID("uspRegionGetID", "Region", dr["Region Name"].ToString());
                            }
                            if (regionID == 0)
                            {

                                // SetNewRegion also resolves or creates a "Not Define" zone for
                                // the new region, so one unknown region name can create two
                                // records.
                                regionID = SetNewRegion(dr["Region Name"].ToString());

                            }
                            dr["FKRegionID"] = regionID;

                        }
                        #endregion

                        #region "State"
                        // Same rule for states; the id goes to FKStateID.
                        if (StateExists)
                        {
                            if (dr["State Name"].ToString().Trim().Length == 0)
                            {
                                dr["State Name"] = "Not Define";
                                stateId = objGeneral.blGetFKID("uspStateGetID", "State", dr["State Name"].ToString());
                            }
                            else
                            {
                                stateId = objGeneral.blGetFKID("uspStateGetID", "State", dr["State Name"].ToString());
                            }
                            if (stateId == 0)
                            {
                                // SetNewState links the new state to a "Not Define" country,
                                // creating that country when the lookup returns 0.
                                stateId = SetNewState(dr["State Name"].ToString());
                            }
                            dr["FKStateID"] = stateId;

                        }
                        #endregion

                        #region "District"
                        // Same rule for districts, but the id is written to the "District ID"
                        // column rather than an FK-named column.
                        if (DistrictExists)
                        {
                            if (dr["District"].ToString().Trim().Length == 0)
                            {
                                dr["District"] = "Not Define";
                                districtID = objGeneral.blGetFKID("uspDistrictGetID", "District", dr["District"].ToString());
                            }
                            else
                            {
                                districtID = objGeneral.blGetFKID("uspDistrictGetID", "District", dr["District"].ToString());
                            }
                            if (districtID == 0)
                            {
                                // SetNewDistrict links the new district to a "Not Define" state,
                                // which in turn may create a "Not Define" country.
                                districtID = SetNewDistrict(dr["District"].ToString());
                            }
                            dr["District ID"] = districtID;

                        }
                        #endregion

                        #region "Area"
                        // Same rule for areas; the id goes to FKAreaID.
                        if (AreaExists)
                        {
                            if (dr["Area Name"].ToString().Trim().Length == 0)
                            {
                                dr["Area Name"] = "Not Define";
                                areaID = objGeneral.blGetFKID("uspAreaGetID", "Area", dr["Area Name"].ToString());
                            }
                            else
                            {
                                areaID = objGeneral.blGetFKID("uspAreaGetID", "Area", dr["Area Name"].ToString());
                            }
                            if (areaID == 0)
                            {
                                // Creating an area can cascade: SetNewArea needs a "Not Define"
                                // region, and SetNewRegion needs a "Not Define" zone, so the first
                                // unknown area may add up to three records.
                                areaID = SetNewArea(dr["Area Name"].ToString());
                            }
                            dr["FKAreaID"] = areaID;

                        }
                        #endregion

                        #region "Station"
                        // Same rule for stations; the id goes to FKStationID.
                        if (StationExists)
                        {
                            if (dr["Station Name"].ToString().Trim().Length == 0)
                            {
                                dr["Station Name"] = "Not Define";
                                stationID = objGeneral.blGetFKID("uspStationGetID", "Station", dr["Station Name"].ToString());
                            }
                            else
                            {
                                stationID = objGeneral.blGetFKID("uspStationGetID", "Station", dr["Station Name"].ToString());
                            }
                            if (stationID == 0)
                            {
                                // Example cascade for an unknown station on an empty database:
                                // SetNewStation asks for district "Not Define", which asks for
                                // state "Not Define", which asks for country "Not Define", so four
                                // records are created, and later unknown stations reuse the
                                // placeholders.
                                stationID = SetNewStation(dr["Station Name"].ToString());
                            }
                            dr["FKStationID"] = stationID;
                        }
                        #endregion

                        #region "Locality"
                        // Same rule for localities; the id goes to FKLocalityID.
                        if (LocalityExists)
                        {
                            if (dr["Locality Name"].ToString().Trim().Length == 0)
                            {
                                dr["Locality Name"] = "Not Define";
                                localityID = objGeneral.blGetFKID("uspLocalityGetID", "Locality", dr["Locality Name"].ToString());
                            }
                            else
                            {
                                localityID = objGeneral.blGetFKID("uspLocalityGetID", "Locality", dr["Locality Name"].ToString());
                            }
                            if (localityID == 0)
                            {
                                // SetNewLocality links the new locality to an area "Not Define",
                                // which may in turn create region and zone placeholders.
                                localityID = SetNewLocality(dr["Locality Name"].ToString());
                            }
                            dr["FKLocalityID"] = localityID;
                        }
                        #endregion

                        #region "PostingAccount"
                        // Two layouts are handled: when the schema has both "Account ID" and
                        // "Posting A/c", the resolved id is written back into Account ID; when it
                        // has only "Posting A/c", the id goes to FKPostingID.
                        if (PostingExists)
                        {
                            if (dsObj.Tables[0].Columns.Contains("Account ID") && dsObj.Tables[0].Columns.Contains("Posting A/c"))
                            {
                                if (dr["Posting A/c"].ToString().Trim().Length == 0)
                                {
                                    // A blank posting account takes the value of the row's second
                                    // column, so the account is named after the record itself.
                                    dr["Posting A/c"] = dr[1];
                                    empID = 0;
                                }
                                // Resets empID whenever Account ID is blank or a posting name is
                                // present, so a lookup happens only through the test below.
                                if (dr["Account ID"].ToString().Trim().Length == 0 || dr["Posting A/c"].ToString().Trim().Length != 0)
                                {
                                    empID = 0;
                                }

                                // The name is looked up only when Account ID converts to a value
                                // above zero. Example: Account ID 0 with Posting A/c "Cash" makes
                                // no lookup, leaves empID at 0, and SetNewAccount creates an
                                // account named "Cash".
                                if (BrironexConvert.ToInt64(dr["Account ID"]) > 0 && dr["Posting A/c"].ToString().Trim().Length != 0)
                                {
                                    empID = objGeneral.blGetFKID("uspAccountGetID", "Account", dr["Posting A/c"].ToString());
                                }
                                if (empID == 0)
                                {
                                    // The one-argument SetNewAccount places the new account in the
                                    // "Sundry Debtors" group.
                                    empID = SetNewAccount(dr["Posting A/c"].ToString());
                                }
                                // The resolved or newly created account id replaces whatever
                                // Account ID the sheet gave.
                                dr["Account ID"] = empID;
                            }
                            else
                            {
                                // In this layout a blank posting name leaves FKPostingID as it
                                // came from the sheet or schema default; only a named account is
                                // resolved or created.
                                if (dr["Posting A/c"].ToString().Trim().Length != 0)
                                {
                                    empID = objGeneral.blGetFKID("uspAccountGetID", "Account", dr["Posting A/c"].ToString());
                                    if (empID == 0)
                                    {
                                        empID = SetNewAccount(dr["Posting A/c"].ToString());
                                    }
                                    dr["FKPostingID"] = empID;
                                }
                            }
                        }
                        #endregion

                        #region "Qualification"
                        // Unlike the location columns, blank cells here are left alone, so
                        // FKQualificationID keeps its existing value instead of pointing to a
                        // placeholder.
                        if (QualificationExists)
                        {
                            if (dr["Qualification Name"].ToString().Trim().Length != 0)
                            {
                                qualificationid = objGeneral.blGetFKID("uspQualificationGetID", "Qualification", dr["Qualification Name"].ToString());
                                if (qualificationid == 0)
                                {
                                    // An unknown qualification is created through
                                    // blQualificationMaster and its returned id is stored.
                                    qualificationid = SetNewQualification(dr["Qualification Name"].ToString());
                                }
                                dr["FKQualificationID"] = qualificationid;
                            }
                        }
                        #endregion

                        #region "Department"
                        // Same rule for departments: only non-blank names are resolved, unknown
                        // ones are created, and the id goes to FKDeptID.
                        if (DepartmentExists)
                        {
                            if (dr["Department Name"].ToString().Trim().Length != 0)
                            {
                                deptId = objGeneral.blGetFKID("uspDepartmentGetID", "Department", dr["Department Name"].ToString());
                                if (deptId == 0)
                                {
                                    deptId = SetNewDepartment(dr["Department Name"].ToString());
                                }
                                dr["FKDeptID"] = deptId;
                            }
                        }
                        #endregion

                        #region "Designation"
                        // Same rule for designations; the new record is saved through blGetById
                        // and blSetAddUpd like the location masters.
                        if (DesignationExists)
                        {
                            if (dr["Designation Name"].ToString().Trim().Length != 0)
                            {
                                desgID = objGeneral.blGetFKID("uspDesignationGetID", "Designation", dr["Designation Name"].ToString());
                                if (desgID == 0)
                                {
                                    desgID = SetNewDesignation(dr["Designation Name"].ToString());
                                }
                                dr["FKDesgID"] = desgID;
                            }
                        }
                        #endregion

                        #region "Bank"
                        // Same rule for banks; SetNewBank saves through blBankMaster.
                        if (BankExists)
                        {
                            if (dr["Bank Name"].ToString().Trim().Length != 0)
                            {
                                bankId = objGeneral.blGetFKID("uspBankGetID", "Bank", dr["Bank Name"].ToString());
                                if (bankId == 0)
                                {
                                    bankId = SetNewBank(dr["Bank Name"].ToString());
                                }
                                dr["FKBankID"] = bankId;
                            }
                        }
                        #endregion

                        #region "Marketing Group"
                        // When the schema has "Mkt Group Name" the id goes to FKMktGroupID;
                        // otherwise the "GroupName" column is used and the id goes to "Marketing
                        // Group ID".
                        if (MktGroupExists)
                        {
                            if (dsObj.Tables[0].Columns.Contains("Mkt Group Name"))
                            {
                                if (dr["Mkt Group Name"].ToString().Trim().Length != 0)
                                {
                                    groupID = objGeneral.blGetFKID("uspMktGroupGetID", "GroupName", dr["Mkt Group Name"].ToString());
                                    if (groupID == 0)
                                    {
                                        // SetNewMktMfg cuts the name to the GroupName column
                                        // length before saving, so the stored name can be shorter
                                        // than the cell.
                                        groupID = SetNewMktMfg(dr["Mkt Group Name"].ToString(), true);
                                    }
                                    dr["FKMktGroupID"] = groupID;
                                }
                            }
                            else
                            {
                                if (dr["GroupName"].ToString().Trim().Length != 0)
                                {
                                    groupID = objGeneral.blGetFKID("uspMktGroupGetID", "GroupName", dr["GroupName"].ToString());
                                    if (groupID == 0)
                                    {
                                        groupID = SetNewMktMfg(dr["GroupName"].ToString(), true);
                                    }
                                    dr["Marketing Group ID"] = groupID;
                                }
                            }
                        }
                        #endregion

                        #region "Sales Tax Code"
                        // Tax codes are only looked up, never created; an unknown code stores 0 in
                        // FKSaleTaxID or FKPurchaseTaxID.
                        if (TaxcodeExists)
                        {
                            if (dr["Sale Tax Code Name"].ToString().Trim().Length != 0)
                            {

                                gstid = objGeneral.blGetFKID("uspTaxGetID", "Code", dr["Sale Tax Code Name"].ToString());
                                dr["FKSaleTaxID"] = gstid;
                            }
                            // The purchase code is resolved independently of the sale code; gstid
                            // is zeroed first and then overwritten by the lookup.
                            if (dr["Purchase Tax Code Name"].ToString().Trim().Length != 0)
                            {
                                gstid = 0;
                                gstid = objGeneral.blGetFKID("uspTaxGetID", "Code", dr["Purchase Tax Code Name"].ToString());
                                dr["FKPurchaseTaxID"] = gstid;
                            }
                        }
                        #endregion

                        #region "AccountGroup Book"
                        // Account groups are only looked up; an unknown name stores 0 in
                        // FKAccGrpID.
                        if (AccountGrpNameExists)
                        {
                            if (dr["MasterGroupName"].ToString().Trim().Length != 0)
                            {
                                gstid = objGeneral.blGetFKID("uspAccGrpGetID", "AccountGroup", dr["MasterGroupName"].ToString());
                                dr["FKAccGrpID"] = gstid;
                            }
                        }
                        #endregion

                        #region "TaxPostingAccount"
                        if (TaxPostingAccountExists)
                        {
                            // Resolves or creates the tax posting account and the three
                            // sales/purchase, returns and claims accounts for this row, writing
                            // their ids back into the row.
                            CreateTaxPostingAcc(dr);
                        }
                        #endregion

                        #region "GST"
                        // GST codes are only looked up; an unknown code stores 0 in FKGSTID.
                        if (GSTExists)
                        {
                            if (dr["GSTCODE"].ToString().Trim().Length != 0)
                            {
                                gstid = objGeneral.blGetFKID("uspGSTGetID", "GSTCODE", dr["GSTCODE"].ToString());
                                dr["FKGSTID"] = gstid;
                            }
                        }
                        #endregion

                        #region "HSN"
                        // An HSN id is written only when the lookup finds one, so an unknown code
                        // leaves FKHSNID at the value the row already had.
                        if (HSNCODEExists)
                        {
                            if (dr["HSNCODE"].ToString().Trim().Length != 0)
                            {
                                HSNID = objGeneral.blGetFKID("uspHSNCODEGetID", "HSNCODE", dr["HSNCODE"].ToString());
                                if (HSNID > 0)
                                {
                                    dr["FKHSNID"] = HSNID;
                                }
                            }
                        }
                        #endregion
                    }
                }
                #endregion

                #region "Employess Table"
                // Later steps treat column 0 as the id and column 1 as the name (blank-row test,
                // duplicate filter, key value), so for employees those two columns are moved into
                // place first.
                if (tableName[selectedItem].ToString() == "tblEmp_Mas")
                {
                    dsObj.Tables[0].Columns["Employee ID"].SetOrdinal(0);
                    dsObj.Tables[0].Columns["Employee"].SetOrdinal(1);
                    // Commits the row state before rows start being deleted below.
                    dsObj.AcceptChanges();
                }
                #endregion

                #region "Delete Blank Row"
                // The caption of the second column names the field that must be filled; rows where
                // it is null are treated as blank and removed.
                string columnName = dsObj.Tables[0].Columns[1].Caption;
                DataRow[] drBlank = dsObj.Tables[0].Select("[" + columnName + "] IS NULL");
                for (int i1 = 0; i1 < drBlank.Length; i1++)
                {
                    drBlank[i1].Delete();
                    // Committing after each Delete removes the row from the table at once; the
                    // selected array still holds references, so the loop keeps working through it.
                    dsObj.AcceptChanges();
                }
                #endregion

                #region "Schedule For Generic"
                // The schedule is resolved only for the generic master and only when the schema
                // has a Schedule column; it sits outside the flag pass above.
                if (tableName[selectedItem] == "tblGeneric_Mas")
                {
                    if (dsObj.Tables[0].Columns.Contains("Schedule"))
                    {
                        long spkFilterID = 0;
                        foreach (DataRow drw in dsObj.Tables[0].Rows)
                        {
                            if (drw["Schedule"].ToString().Trim().Length != 0)
                            {
                                spkFilterID = objGeneral.blGetFKID("uspGenericScheduleID", "Schedule", drw["Schedule"].ToString());
                                if (spkFilterID == 0)
                                {
                                    // An unknown schedule name is created through
                                    // blGenericScheduleMaster and its id is stored in
                                    // FKScheduleID; blank cells leave FKScheduleID untouched.
                                    spkFilterID = SetNewGenericSchedule(drw["Schedule"].ToString());
                                }
                                drw["FKScheduleID"] = spkFilterID;
                            }
                        }
                    }
                }
                #endregion

                #region "Adding Auto Table Value in that Dataset"
                // Tax, promotion and HSN skip the name-based duplicate check; HSN has its own
                // pair-based check in the next branch, while tax and promotion rows go to the save
                // as they are.
                if (tableName[selectedItem] != "tblTax_Mas" && tableName[selectedItem] != "tblPromotion_Mas"
                    && tableName[selectedItem] != "tblHSN_Mas")
                {
                    // A copy goes through ReverseMapping so the original keeps its captions for
                    // the in-memory filter, while the copy supplies the column name sent to
                    // blCheckDuplicate.
                    DataSet dsObjnew = dsObj.Copy();
                    dsObjnew = SystemClass.GlobalTableMap.ReverseMapping(dsObjnew, tableName[selectedItem].ToString());

                    // Column name for the database check, taken from the second column of the
                    // remapped copy.
                    string _ColumndsObj = dsObjnew.Tables[0].Columns[1].Caption;
                    string _PKIDColumnName = PKIDColumnName[selectedItem].ToString();
                    // Caption of the first column, read below as the row's key value.
                    string _IDCaption = dsObj.Tables[0].Columns[0].Caption;
                    // The bound is re-read each pass because rows are deleted inside the loop;
                    // index is stepped back whenever a deletion shifts the current row.
                    for (int index = 0; index < dsObj.Tables[0].Rows.Count; index++)
                    {
                        // Every remaining row is stamped with the current user before the checks.
                        dsObj.Tables[0].Rows[index]["FKUserID"] = objSystemDef.UserID;
                        // Name value of the current row, read through the caption taken at the
                        // blank-row step.
                        string _ColumnDatasetObj = dsObj.Tables[0].Rows[index][columnName].ToString();
                        // The row's own key, sent with the duplicate check so a row updating an
                        // existing record is not reported as a duplicate of itself.
                        long pkid = BrironexConvert.ToInt64(dsObj.Tables[0].Rows[index][_IDCaption]);

                        // Single quotes are doubled because the name is placed inside a quoted
                        // literal of the DataTable filter. Example: a name A'B becomes the filter
                        // value 'A''B'.
                        DataRow[] dr1 = dsObj.Tables[0].Select("[" + columnName + "] = '" + _ColumnDatasetObj.Replace("'", "''") + "'");
                        // Keeps the first match returned by Select and marks every later one
                        // deleted, so a name repeated in the sheet is saved once.
                        if (dr1.Length > 1)
                        {
                            for (int i1 = 1; i1 < dr1.Length; i1++)
                            {
                                // Positions are taken before AcceptChanges, so IndexOf still sees
                                // the marked rows at their original places.
                                int rowPos = dsObj.Tables[0].Rows.IndexOf(dr1[i1]);
                                dr1[i1].Delete();
                                // Example: at index 3, deleting the row at position 1 shifts the
                                // current row to position 2, so index drops to 2 and still points
                                // at it.
                                if (rowPos < index)
                                    index--;
                            }
                            // Removes the marked rows together, after all positions have been
                            // read.
                            dsObj.Tables[0].AcceptChanges();
                        }

                        // Arguments in order: table, name column, name value, key column, key
                        // value.
                        string[] args = new string[] { tableName[selectedItem].ToString(), _ColumndsObj, _ColumnDatasetObj, _PKIDColumnName, pkid.ToString() };
                        // A non-empty reply means the name already belongs to another record in
                        // the database, so the row is removed rather than saved.
                        if (objGeneral.blCheckDuplicate(args, "").Length > 0)
                        {
                            dsObj.Tables[0].Rows[index].Delete();
                            dsObj.AcceptChanges();
                            // The next row has moved into this slot, so stepping back makes the
                            // loop's increment land on it.
                            index--;
                        }
                    }
                }
                else if (tableName[selectedItem] == "tblHSN_Mas")
                {
                    #region
                    DataSet dsCheck = dsObj.Copy();
                    for (int index = 0; index < dsObj.Tables[0].Rows.Count; index++)
                    {
                        // Rows are reached by position because the loop deletes rows and adjusts
                        // index as it goes.
                        DataRow dr = dsObj.Tables[0].Rows[index];

                        dr["FKUserID"] = objSystemDef.UserID;

                        // For HSN the duplicate key is the pair HSNCODE and GSTCODE; two rows with
                        // the same HSN code but different GST codes are both kept.
                        DataRow[] dr1 = dsObj.Tables[0].Select("[HSNCODE] = '" + dr["HSNCODE"]?.ToString() + "' And GSTCODE = '" + dr["GSTCODE"]?.ToString() + "'");
                        if (dr1.Length > 1)
                        {
                            for (int i1 = 1; i1 < dr1.Length; i1++)
                            {
                                int rowPos = dsObj.Tables[0].Rows.IndexOf(dr1[i1]);
                                dr1[i1].Delete();
                                if (rowPos < index)
                                    index--;
                            }
                            dsObj.Tables[0].AcceptChanges();
                        }

                        // Arguments in order: table, first key column and value, second key column
                        // and value, key column name and the row's own id.
                        string[] args = new string[] { "tblHSN_Mas", "HSNCODE", BrironexConvert.ToString(dr["HSNCODE"]), "GSTCODE", BrironexConvert.ToString(dr["GSTCODE"]), "PKID", BrironexConvert.ToString(dr["PKID"]) };
                        // The named check replaces the default one used for other masters; a
                        // non-empty reply removes the row.
                        if (objGeneral.blCheckDuplicate(args, "uspCheckDupHSN").Length > 0)
                        {
                            dsObj.Tables[0].Rows[index].Delete();
                            dsObj.AcceptChanges();
                            index--;
                        }
                    }
                    #endregion
                }
                #endregion

                #region

                // Promotion times are reduced to hours and minutes before saving.
                if (tableName[selectedItem] == "tblPromotion_Mas")
                {
                    for (int i1 = 0; i1 < dsObj.Tables[0].Rows.Count; i1++)
                    {
                        // Example: a cell holding the time 9:05 becomes "09:05"; hours and minutes
                        // are padded to two digits.
                        dsObj.Tables[0].Rows[i1]["Promotion From Time"] =
                                  BrironexConvert.ToDateTime(dsObj.Tables[0].Rows[i1]["Promotion From Time"]).TimeOfDay.Hours.ToString().PadLeft(2, '0')
                                  + ":" + BrironexConvert.ToDateTime(dsObj.Tables[0].Rows[i1]["Promotion From Time"]).TimeOfDay.Minutes.ToString().PadLeft(2, '0');
                        dsObj.Tables[0].Rows[i1]["Promotion To Time"] =
                                  BrironexConvert.ToDateTime(dsObj.Tables[0].Rows[i1]["Promotion To Time"]).TimeOfDay.Hours.ToString().PadLeft(2, '0')
                                  + ":" + BrironexConvert.ToDateTime(dsObj.Tables[0].Rows[i1]["Promotion To Time"]).TimeOfDay.Minutes.ToString().PadLeft(2, '0');
                        // "00:00" is stored as null, so a promotion time of exactly midnight
                        // cannot be imported and counts as no time.
                        if (BrironexConvert.ToString(dsObj.Tables[0].Rows[i1]["Promotion From Time"]) == "00:00")
                        {
                            dsObj.Tables[0].Rows[i1]["Promotion From Time"] = DBNull.Value;
                        }
                        if (BrironexConvert.ToString(dsObj.Tables[0].Rows[i1]["Promotion To Time"]) == "00:00")
                        {
                            dsObj.Tables[0].Rows[i1]["Promotion To Time"] = DBNull.Value;
                        }
                    }
                }

                #endregion

                #region " Calling Function From blGeneral" 

                // Saves only when rows survive the cleanup; otherwise retval is set to 1 in the
                // else branch.
                if (dsObj != null && dsObj.Tables.Count > 0 && dsObj.Tables[0].Rows.Count > 0)
                {
                    if (dsObj.Tables[0].Columns.Contains("FKUserID"))
                    {
                        // The expression turns FKUserID into a computed column holding the current
                        // user id for every row, including rows added later.
                        dsObj.Tables[0].Columns["FKUserID"].Expression = objSystemDef.UserID.ToString();
                    }
                    if (tableName[selectedItem].ToString() == "tblTax_Mas")
                    {
                        if (dsObj.Tables[0].Columns.Contains("Rate") && dsObj.Tables[0].Columns.Contains("FKRateDesc"))
                        {
                            // When FKRateDesc is longer than five characters, Rate is computed as
                            // the Substring starting at its sixth character; shorter values are
                            // used as Rate unchanged. blExportMaster sets the reverse expression
                            // Rate = FKRateDesc.
                            dsObj.Tables[0].Columns["Rate"].Expression = "IIF(Len([FKRateDesc])>5 , Substring([FKRateDesc],6,Len([FKRateDesc])) , [FKRateDesc] )";
                        }
                    }
                    // blSetAddUpd returns the saved id; the method reports success only for a
                    // value above zero.
                    retval = objGeneral.blSetAddUpd(dsObj, addUpdProcName[selectedItem].ToString()
                                                , tableName[selectedItem].ToString(), retval
                                                , DataTableName[selectedItem].ToString());
                }
                else
                {
                    retval = 1;
                }
                #endregion

                // When the workbook left no rows, this still reports success.
                return retval > 0;
            }
            else { return true; }
        }
        /// <summary>
        /// Reads the sheet raw, renames headers to the internal names, detects lot columns and
        /// validates; the import runs only when validation returns no rows. The validation table is
        /// returned so the caller can show the rejected rows.
        /// </summary>
        public DataSet blImportProduct(string FileName, string LocationFilter)
        {
            BL.Inventory.blProductMaster objProd;
            try
            {
                DataSet dsImportProduct = ImportFromExcel(FileName);
                // Must run before the lot check, since it turns '#' into '.' and only then do lot
                // headers carry the "Lot." prefix.
                SetColumnName(dsImportProduct);
                bool IsLotApplied = false;
                // Any header containing "Lot." switches both validation and import to lot
                // handling.
                foreach (DataColumn dc1 in dsImportProduct.Tables[0].Columns)
                {
                    if (dc1.ColumnName.Contains("Lot."))
                    {
                        IsLotApplied = true;
                        break;
                    }
                }
                objProd = new BL.Inventory.blProductMaster(ConnectionString, objSystemDef, objReturnTypes);
                DataSet ds1 = objProd.blValidateProductImport(dsImportProduct, IsLotApplied);
                // An empty first table from validation means no errors, so only then are the
                // products written.
                if (ds1.Tables[0].Rows.Count == 0)
                {
                    objProd.blProductImport(dsImportProduct, IsLotApplied, LocationFilter);
                }
                // Returned whether or not the import ran; a non-empty table means nothing was
                // imported.
                return ds1;
            }
            catch (Exception ex)
            {
                // Failures from reading, validation or import go back to the caller.
                throw ex;
            }
        }
        /// <summary>
        /// Handles one sheet row at a time: fetches the customer by id (or an empty layout for new
        /// ones), overlays the sheet cells, resolves station, locality, posting account and
        /// refer-by names, drops unnamed rows, checks for duplicates and saves with licence
        /// details.
        /// </summary>
        public bool blImportCustomer(string FileName)
        {
            DataSet dsCustomer = new DataSet();
            // Overwritten by each saved row, so the returned value reflects the last row that
            // reached the save; a duplicate row sets it to true.
            bool success = true;
            objGeneral = new blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            blCustomer objCustomer = new blCustomer(ConnectionString, objSystemDef, objReturnTypes);
            // The raw sheet is used, so its columns are matched to the customer layout by name
            // below rather than through ImportFromExcel's schema copy.
            DataSet dsTemp = ImportFromExcel(FileName);
            if (dsTemp != null && dsTemp.Tables.Count > 0 && dsTemp.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr1 in dsTemp.Tables[0].Rows)
                {
                    // The sheet must have Party and Customer ID columns; indexing a missing column
                    // throws. Rows without a party name are skipped.
                    if (!string.IsNullOrWhiteSpace(dr1["Party"].ToString()))
                    {
                        // An id of 0 fetches with -1, and a positive id fetches that customer, so
                        // the same path serves inserts and updates.
                        if (BrironexConvert.ToInt64(dr1["Customer ID"]) == 0)
                        {
                            dsCustomer = objCustomer.blGetAllCustomerExl(-1);
                        }
                        else
                        {
                            dsCustomer = objCustomer.blGetAllCustomerExl(BrironexConvert.ToInt64(dr1["Customer ID"]));
                        }

                        #region " Extra Column "
                        // These two columns receive the first two refer-by ids below, so they are
                        // added when the fetched layout lacks them.
                        if (!dsCustomer.Tables[0].Columns.Contains("FKReferByID"))
                        {
                            dsCustomer.Tables[0].Columns.Add("FKReferByID", typeof(long));
                        }
                        if (!dsCustomer.Tables[0].Columns.Contains("FKReferByIDPD"))
                        {
                            dsCustomer.Tables[0].Columns.Add("FKReferByIDPD", typeof(long));
                        }
                        #endregion
                        // An empty fetch still needs one row to copy the sheet cells into.
                        if (!(dsCustomer.Tables[0].Rows.Count > 0))
                            dsCustomer.Tables[0].Rows.Add();

                        #region "Extended property Import Fill"

                        // Tags each customer column with Import and copies non-empty sheet cells,
                        // as strings, into row 0; the DataRow converts them to the column types.
                        foreach (DataColumn dr1Temp in dsCustomer.Tables[0].Columns)
                        {
                            bool isFound = false;
                            foreach (DataColumn drColExcel in dsTemp.Tables[0].Columns)
                            {
                                if (drColExcel.ColumnName == dr1Temp.ColumnName)
                                {
                                    isFound = true;
                                    break;
                                }
                            }
                            if (!isFound)
                                dr1Temp.ExtendedProperties.Add("Import", "False");
                            else
                            {
                                dr1Temp.ExtendedProperties.Add("Import", "True");
                                // Empty cells are not copied, so fields of an existing customer
                                // keep their stored values when the sheet leaves them blank.
                                if (dr1[dr1Temp.ColumnName] != null && dr1[dr1Temp.ColumnName].ToString() != "")
                                {
                                    dsCustomer.Tables[0].Rows[0][dr1Temp.ColumnName] = dr1[dr1Temp.ColumnName].ToString();
                                }
                            }
                        }
                        #endregion
                        if (dsCustomer != null && dsCustomer.Tables.Count > 0)
                        {
                            long stationID = 0, accid = 0, ReferById = 0, localityID = 0;
                            bool StationExists = false;
                            bool PostingExists = false;
                            bool ReferByExists = false;
                            bool LocalityExists = false;

                            // A flag is set only when the column exists in the layout and was
                            // present in the sheet, so unchecked export columns are not processed
                            // on import.
                            foreach (DataColumn dc in dsCustomer.Tables[0].Columns)
                            {
                                if (dc.ColumnName == "Station Name" && BrironexConvert.ToString(dc.ExtendedProperties["Import"]) == "True")
                                    StationExists = true;

                                if (dc.ColumnName == "Locality" && BrironexConvert.ToString(dc.ExtendedProperties["Import"]) == "True")
                                    LocalityExists = true;

                                if (dc.ColumnName == "Posting A/c" && BrironexConvert.ToString(dc.ExtendedProperties["Import"]) == "True")
                                    PostingExists = true;

                                if (dc.ColumnName.Contains("ReferBy") && BrironexConvert.ToString(dc.ExtendedProperties["Import"]) == "True")
                                    ReferByExists = true;
                            }

                            foreach (DataRow dr in dsCustomer.Tables[0].Rows)
                            {
                                // Unlike blImportMaster, a blank station becomes DBNull here
                                // rather than "Not Define".
                                if (StationExists)
                                {
                                    if (dr["Station Name"].ToString().Trim().Length != 0)
                                    {
                                        stationID = objGeneral.blGetFKID("uspStationGetID", "Station", dr["Station Name"].ToString());
                                        if (stationID == 0)
                                        {
                                            stationID = SetNewStation(dr["Station Name"].ToString());
                                        }
                                        dr["FKStationID"] = stationID;
                                    }
                                    else
                                        dr["FKStationID"] = DBNull.Value;
                                }

                                // A blank locality clears FKLocalityID; an unknown one is created
                                // through SetNewLocality.
                                if (LocalityExists)
                                {
                                    if (dr["Locality"].ToString().Trim().Length != 0)
                                    {
                                        localityID = objGeneral.blGetFKID("uspLocalityGetID", "Locality", dr["Locality"].ToString());
                                        if (localityID == 0)
                                        {
                                            localityID = SetNewLocality(dr["Locality"].ToString());
                                        }
                                        dr["FKLocalityID"] = localityID;
                                    }
                                    else
                                        dr["FKLocalityID"] = DBNull.Value;
                                }

                                #region "Posting Account"
                                // A blank posting account takes the value of the Customer column;
                                // the name is looked up, and when it is not found
                                // SetNewCustAccount builds a ledger from this row's alias,
                                // address, station, pincode and licences.
                                if (PostingExists)
                                {
                                    if (dr["Posting A/c"].ToString().Trim().Length == 0)
                                    {
                                        dr["Posting A/c"] = dr["Customer"];
                                        accid = 0;
                                    }
                                    if (dr["Posting A/c"].ToString().Trim().Length != 0)
                                    {
                                        accid = objGeneral.blGetFKID("uspAccountGetID", "Account", dr["Posting A/c"].ToString());
                                        if (accid == 0)
                                        {
                                            accid = SetNewCustAccount(dr);
                                        }
                                    }
                                    // The resolved id is always written, including 0 when the
                                    // posting name stays blank.
                                    dr["Account ID"] = accid;
                                }
                                #endregion

                                #region "ReferBy"
                                if (ReferByExists)
                                {
                                    // Both refer-by ids are cleared first, so a blank ReferBy1 or
                                    // ReferBy2 leaves them null.
                                    dr["FKReferByID"] = DBNull.Value;
                                    dr["FKReferByIDPD"] = DBNull.Value;

                                    // Reads ReferBy1 to ReferBy3; all three names are resolved or
                                    // created with the "C" marker, but only the first is stored in
                                    // FKReferByIDPD and the second in FKReferByID.
                                    for (int index = 1; index <= 3; index++)
                                    {
                                        if (dr["ReferBy" + index.ToString()].ToString().Trim().Length != 0)
                                        {
                                            ReferById = objGeneral.blGetFKID("uspReferByGetID", "ReferBy", dr["ReferBy" + index.ToString()].ToString());
                                            if (ReferById == 0)
                                            {
                                                ReferById = SetNewReferBy(dr["ReferBy" + index.ToString()].ToString(), "C");
                                            }
                                            if (index == 1)
                                            {
                                                dr["FKReferByIDPD"] = ReferById;
                                            }
                                            else if (index == 2)
                                            {
                                                dr["FKReferByID"] = ReferById;
                                            }
                                        }
                                    }
                                }
                                #endregion

                            }

                            #region "Lic Detail"

                            // Layout of the licence table sent with each customer; IssueDate and
                            // ValidTill are typed DateTime, so string values placed there are
                            // converted by the DataRow.
                            DataTable dtTab = new DataTable();
                            dtTab.Columns.Add("FKCustomerID");
                            dtTab.Columns.Add("Description");
                            dtTab.Columns.Add("No");
                            dtTab.Columns.Add("IssueDate", typeof(DateTime));
                            dtTab.Columns.Add("ValidTill", typeof(DateTime));
                            dtTab.Columns.Add("CustomerLicName");
                            dtTab.Columns.Add("ModeForm");

                            #endregion

                            // Rows without a name are removed before saving. A new customer keeps
                            // a blank id.
                            DataRow[] drCheck = dsCustomer.Tables[0].Select("[Party] IS NULL OR [Party] = ''");
                            // Deletes only mark the rows; AcceptChanges after the loop removes
                            // them together, so the positions found by IndexOf stay valid during
                            // the loop.
                            for (int index = 0; index < drCheck.Length; index++)
                            {
                                int i1 = dsCustomer.Tables[0].Rows.IndexOf(drCheck[index]);
                                dsCustomer.Tables[0].Rows[i1].Delete();
                            }
                            dsCustomer.AcceptChanges();
                            foreach (DataRow dr in dsCustomer.Tables[0].Rows)
                            {

                                #region " Check Duplicate Before Upload "

                                // Each customer is saved on its own as a two-table set:
                                // "Transaction" with the customer row and "LicDetail" with its
                                // licence rows.
                                DataSet dsLic = new DataSet();
                                dsLic.Tables.Add(dsCustomer.Tables[0].Clone());
                                dsLic.Tables[0].TableName = "Transaction";
                                dsLic.Tables.Add(dtTab.Clone());
                                dsLic.Tables[1].TableName = "LicDetail";

                                // Arguments in order: table, name column and value, alias column
                                // and value, key column and the row's own id, so an update of the
                                // same customer is not rejected.
                                string[] args = new string[] { "tblCustomer_Mas", "Customer", dr["Party"].ToString(),
                                                               "Alias", dr["Alias"].ToString(),
                                                               "PKCustomerID",dr["Customer ID"].ToString() };

                                if (objGeneral.blCheckDuplicate(args, "").Trim().Length == 0)
                                {
                                    dr["FKUserID"] = objSystemDef.UserID;
                                    // ItemArray copies values by position, which works because the
                                    // Transaction table is a Clone of this row's table.
                                    dsLic.Tables[0].Rows.Add(dr.ItemArray);
                                    // The row must have License1 to License5 and the matching
                                    // dated columns, since the indexers throw on a missing name.
                                    if (dr["License1"].ToString().Trim().Length > 0 || dr["License2"].ToString().Trim().Length > 0 ||
                                        dr["License3"].ToString().Trim().Length > 0 || dr["License4"].ToString().Trim().Length > 0 ||
                                        dr["License5"].ToString().Trim().Length > 0)
                                    {
                                        // Each non-blank licence number becomes one LicDetail row,
                                        // described as "License 1" to "License 5".
                                        for (int iLI = 1; iLI <= 5; iLI++)
                                        {
                                            if (dr["License" + iLI.ToString()].ToString().Trim().Length > 0)
                                            {
                                                DataRow drLicDetail = dsLic.Tables[1].NewRow();
                                                // New customers have no id yet, so FKCustomerID
                                                // stays empty.
                                                if (dr["Customer ID"].ToString() != "")
                                                    drLicDetail["FKCustomerID"] = dr["Customer ID"].ToString();
                                                drLicDetail["Description"] = "License " + iLI.ToString();
                                                drLicDetail["No"] = BrironexConvert.ToString(dr["License" + iLI.ToString()]);
                                                // Date columns are named like
                                                // "IssueDate1(mm/dd/yyyy)"; only non-empty cells are
                                                // copied, so a missing date stays null.
                                                if (dr["IssueDate" + iLI.ToString() + "(mm/dd/yyyy)"].ToString() != "")
                                                    drLicDetail["IssueDate"] = BrironexConvert.ToString(dr["IssueDate" + iLI.ToString() + "(mm/dd/yyyy)"]);
                                                if (dr["ValidTill" + iLI.ToString() + "(mm/dd/yyyy)"].ToString() != "")
                                                    drLicDetail["ValidTill"] = BrironexConvert.ToString(dr["ValidTill" + iLI.ToString() + "(mm/dd/yyyy)"]);
                                                drLicDetail["ModeForm"] = 0;
                                                dsLic.Tables[1].Rows.Add(drLicDetail);
                                            }
                                        }
                                    }
                                    dsLic.AcceptChanges();
                                    // A return above zero counts as saved.
                                    long retValue = objCustomer.blSetCustomerExlData(dsLic);
                                    success = retValue > 0;
                                }
                                else
                                {
                                    // A duplicate is skipped without being reported as a failure.
                                    success = true;
                                }
                                #endregion
                            }
                        }
                    }
                }

                // The activity log entry is written once per import, and only when the sheet had
                // rows.
                objGeneral.blSetActLog(objSystemDef.UserID, -1, BrironexConvert.ToInt64(SystemClass.General.Options.speWinERP), 'E', "Excel Import Customer_Mas");
            }
            return success;
        }
        /// <summary>
        /// Same flow as blImportCustomer with vendor columns, plus bank and carrier lookups and a
        /// third table that carries all three refer-by links.
        /// </summary>
        public bool blImportVendor(string FileName)
        {
            // Overwritten by each saved row, so the returned value reflects the last row that
            // reached the save.
            bool success = true;
            objGeneral = new blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsVendor;
            blVendorMaster objVendor = new blVendorMaster(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsTemp = ImportFromExcel(FileName);
            if (dsTemp != null && dsTemp.Tables.Count > 0 && dsTemp.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr1 in dsTemp.Tables[0].Rows)
                {
                    // The sheet must have Party and Vendor ID columns; rows without a party name
                    // are skipped.
                    if (!string.IsNullOrWhiteSpace(dr1["Party"].ToString()))
                    {
                        // An id of 0 fetches with -1, and a positive id fetches that vendor for an
                        // update.
                        if (BrironexConvert.ToInt64(dr1["Vendor ID"]) == 0)
                            dsVendor = objVendor.blGetAllVendorExlID(-1);
                        else
                            dsVendor = objVendor.blGetAllVendorExlID(BrironexConvert.ToInt64(dr1["Vendor ID"]));
                        #region " Extra Column "
                        if (!dsVendor.Tables[0].Columns.Contains("FKReferByID"))
                        {
                            dsVendor.Tables[0].Columns.Add("FKReferByID", typeof(long));
                        }
                        if (!dsVendor.Tables[0].Columns.Contains("FKReferByIDPD"))
                        {
                            dsVendor.Tables[0].Columns.Add("FKReferByIDPD", typeof(long));
                        }
                        #endregion
                        if (!(dsVendor.Tables[0].Rows.Count > 0))
                            dsVendor.Tables[0].Rows.Add();

                        #region "Extended property Import Fill"
                        // Every vendor column is tagged here, which is why the checks below can
                        // call ToString on the Import property without finding it missing.
                        foreach (DataColumn dr1Temp in dsVendor.Tables[0].Columns)
                        {
                            bool isFound = false;
                            foreach (DataColumn drColExcel in dsTemp.Tables[0].Columns)
                            {
                                if (drColExcel.ColumnName == dr1Temp.ColumnName)
                                    isFound = true;
                            }
                            if (!isFound)
                                dr1Temp.ExtendedProperties.Add("Import", "False");
                            else
                            {
                                dr1Temp.ExtendedProperties.Add("Import", "True");
                                if (dr1[dr1Temp.ColumnName] != null && dr1[dr1Temp.ColumnName].ToString() != "")
                                {
                                    // Only non-empty sheet cells are written, so blank cells leave
                                    // an existing vendor's values as they are.
                                    dsVendor.Tables[0].Rows[0][dr1Temp.ColumnName] = dr1[dr1Temp.ColumnName].ToString();
                                }
                            }
                        }
                        #endregion

                        if (dsVendor != null && dsVendor.Tables.Count > 0)
                        {
                            long stationID = 0, accid = 0, bankid = 0, carrierid = 0, ReferById = 0, localityID = 0;
                            bool StationExists = false;
                            bool PostingExists = false;
                            bool BankExists = false;
                            bool CarrierExists = false;
                            bool ReferByExists = false;
                            bool LocalityExists = false;

                            // Flags are raised only for columns that the sheet supplied.
                            foreach (DataColumn dc in dsVendor.Tables[0].Columns)
                            {
                                if (dc.ColumnName == "Station Name" && BrironexConvert.ToString(dc.ExtendedProperties["Import"]) == "True")
                                    StationExists = true;

                                if (dc.ColumnName == "Locality" && BrironexConvert.ToString(dc.ExtendedProperties["Import"]) == "True")
                                    LocalityExists = true;

                                if (dc.ColumnName == "Posting A/c" && dc.ExtendedProperties["Import"].ToString() == "True")
                                    PostingExists = true;

                                if (dc.ColumnName == "Bank Name" && dc.ExtendedProperties["Import"].ToString() == "True")
                                    BankExists = true;

                                if (dc.ColumnName == "Carrier Name" && dc.ExtendedProperties["Import"].ToString() == "True")
                                    CarrierExists = true;

                                if (dc.ColumnName.Contains("ReferBy") && dc.ExtendedProperties["Import"].ToString() == "True")
                                    ReferByExists = true;
                            }

                            foreach (DataRow dr in dsVendor.Tables[0].Rows)
                            {
                                if (StationExists)
                                {
                                    // A blank station clears FKStationID; an unknown name is
                                    // created through SetNewStation.
                                    if (dr["Station Name"].ToString().Trim().Length > 0)
                                    {
                                        stationID = objGeneral.blGetFKID("uspStationGetID", "Station", dr["Station Name"].ToString());
                                        if (stationID == 0)
                                        {
                                            stationID = SetNewStation(dr["Station Name"].ToString());
                                        }
                                        dr["FKStationID"] = stationID;
                                    }
                                    else
                                        dr["FKStationID"] = DBNull.Value;
                                }

                                if (LocalityExists)
                                {
                                    if (dr["Locality"].ToString().Trim().Length > 0)
                                    {
                                        localityID = objGeneral.blGetFKID("uspLocalityGetID", "Locality", dr["Locality"].ToString());
                                        if (localityID == 0)
                                        {
                                            localityID = SetNewLocality(dr["Locality"].ToString());
                                        }
                                        dr["FKLocalityID"] = localityID;
                                    }
                                    else
                                        dr["FKLocalityID"] = DBNull.Value;
                                }

                                #region "Posting Account"
                                if (PostingExists)
                                {
                                    // A blank posting account takes the vendor name; unknown
                                    // accounts are created by SetNewVendorAccount in the "Sundry
                                    // Creditors" group.
                                    if (dr["Posting A/c"].ToString().Trim().Length == 0)
                                    {
                                        dr["Posting A/c"] = dr["Vendor"];
                                        accid = 0;
                                    }
                                    if (dr["Posting A/c"].ToString().Trim().Length != 0)
                                    {
                                        accid = objGeneral.blGetFKID("uspAccountGetID", "Account", dr["Posting A/c"].ToString());
                                        if (accid == 0)
                                        {
                                            accid = SetNewVendorAccount(dr);
                                        }
                                    }
                                    dr["Account ID"] = accid;
                                }
                                #endregion

                                // Banks and carriers are resolved the same way: blank clears the
                                // FK column, and an unknown name is created and its id stored.
                                if (BankExists)
                                {
                                    if (dr["Bank Name"].ToString().Trim().Length != 0)
                                    {
                                        bankid = objGeneral.blGetFKID("uspBankGetID", "Bank", dr["Bank Name"].ToString());
                                        if (bankid == 0)
                                        {
                                            bankid = SetNewBank(dr["Bank Name"].ToString());
                                        }
                                        dr["FKBankID"] = bankid;
                                    }
                                    else
                                        dr["FKBankID"] = DBNull.Value;
                                }

                                if (CarrierExists)
                                {
                                    if (dr["Carrier Name"].ToString().Trim().Length != 0)
                                    {
                                        carrierid = objGeneral.blGetFKID("uspCarrierGetID", "Carrier", dr["Carrier Name"].ToString());
                                        if (carrierid == 0)
                                        {
                                            carrierid = SetNewCarrier(dr["Carrier Name"].ToString());
                                        }
                                        dr["FKCarrierID"] = carrierid;
                                    }
                                    else
                                        dr["FKCarrierID"] = DBNull.Value;
                                }

                                #region "ReferBy"
                                // Cleared for every row, even when the sheet has no refer-by
                                // columns.
                                dr["FKReferByID"] = DBNull.Value;
                                dr["FKReferByIDPD"] = DBNull.Value;

                                if (ReferByExists)
                                {
                                    // Each ReferBy1 to ReferBy3 is resolved or created with the
                                    // "V" marker and stored in FKReferByID1 to FKReferByID3, which
                                    // the layout must provide; the first two are also copied to
                                    // FKReferByIDPD and FKReferByID.
                                    for (int index = 1; index <= 3; index++)
                                    {
                                        if (dr["ReferBy" + index.ToString()].ToString().Trim().Length != 0)
                                        {
                                            ReferById = objGeneral.blGetFKID("uspReferByGetID", "ReferBy", dr["ReferBy" + index.ToString()].ToString());
                                            if (ReferById == 0)
                                            {
                                                ReferById = SetNewReferBy(dr["ReferBy" + index.ToString()].ToString(), "V");
                                            }
                                            // A blank ReferBy column sets its FKReferByIDn to null
                                            // in the else branch.
                                            dr["FKReferByID" + index.ToString()] = ReferById;

                                            if (index == 1)
                                            {
                                                dr["FKReferByIDPD"] = ReferById;
                                            }
                                            else if (index == 2)
                                            {
                                                dr["FKReferByID"] = ReferById;
                                            }
                                        }
                                        else
                                            dr["FKReferByID" + index.ToString()] = DBNull.Value;
                                    }
                                }
                                #endregion
                            }

                            #region "Lic Detail"

                            // Licence rows for the vendor; the layout matches what blVendorAdUpExl
                            // receives as "LicDetail".
                            DataTable dtTab = new DataTable();
                            dtTab.Columns.Add("FKVendorID");
                            dtTab.Columns.Add("Description");
                            dtTab.Columns.Add("No");
                            dtTab.Columns.Add("IssueDate", typeof(DateTime));
                            dtTab.Columns.Add("ValidTill", typeof(DateTime));
                            dtTab.Columns.Add("VendorLicName");
                            dtTab.Columns.Add("ModeForm", typeof(long));

                            #endregion

                            #region "referBy"
                            // One row per non-blank refer-by name, numbered by SrNo 1 to 3;
                            // ModeForm defaults to 0.
                            DataTable dtPgm = new DataTable();
                            dtPgm.Columns.Add("FKVendorID");
                            dtPgm.Columns.Add("FKReferByID");
                            dtPgm.Columns.Add("SrNo");
                            dtPgm.Columns.Add("ModeForm", typeof(long));
                            dtPgm.Columns["ModeForm"].DefaultValue = 0;
                            #endregion

                            // Unnamed rows are marked and then removed together by AcceptChanges
                            // after the loop.
                            DataRow[] drCheck = dsVendor.Tables[0].Select("[Party] IS NULL OR [Party] = ''");
                            for (int index = 0; index < drCheck.Length; index++)
                            {
                                int i1 = dsVendor.Tables[0].Rows.IndexOf(drCheck[index]);
                                dsVendor.Tables[0].Rows[i1].Delete();
                            }
                            dsVendor.AcceptChanges();
                            foreach (DataRow dr in dsVendor.Tables[0].Rows)
                            {
                                #region " Check Duplicate Before Upload "
                                // Each vendor is saved with three tables: "Transaction",
                                // "LicDetail" and "ReferBy".
                                DataSet dsLic = new DataSet();
                                dsLic.Tables.Add(dsVendor.Tables[0].Clone());
                                dsLic.Tables[0].TableName = "Transaction";
                                dsLic.Tables.Add(dtTab.Clone());
                                dsLic.Tables[1].TableName = "LicDetail";
                                dsLic.Tables.Add(dtPgm.Clone());
                                dsLic.Tables[2].TableName = "ReferBy";
                                // Same argument layout as the customer check: table, name, alias
                                // and key with the row's own id.
                                string[] args = new string[] { "tblVendor_Mas", "Vendor", dr["Party"].ToString(),
                                                               "Alias", dr["Alias"].ToString(),
                                                               "PKVendorID",dr["Vendor ID"].ToString() };

                                if (objGeneral.blCheckDuplicate(args, "").Trim().Length == 0)
                                {
                                    #region " {DSVendor} "
                                    dr["FKUserID"] = objSystemDef.UserID;                                    
                                    dsLic.Tables[0].Rows.Add(dr.ItemArray);
                                    #endregion
                                    #region " {DSLic} "
                                    // Licence rows are built exactly as for customers, with
                                    // FKVendorID left empty for new vendors.
                                    if (dr["License1"].ToString().Trim().Length > 0 || dr["License2"].ToString().Trim().Length > 0 ||
                                        dr["License3"].ToString().Trim().Length > 0 || dr["License4"].ToString().Trim().Length > 0 ||
                                        dr["License5"].ToString().Trim().Length > 0)
                                    {
                                        for (int iLI = 1; iLI <= 5; iLI++)
                                        {
                                            if (dr["License" + iLI.ToString()].ToString().Trim().Length > 0)
                                            {
                                                DataRow drLicDetail = dsLic.Tables[1].NewRow();
                                                if (dr["Vendor ID"].ToString() != "")
                                                    drLicDetail["FKVendorID"] = dr["Vendor ID"].ToString();
                                                drLicDetail["Description"] = "License " + iLI.ToString();
                                                drLicDetail["No"] = BrironexConvert.ToString(dr["License" + iLI.ToString()]);
                                                if (dr["IssueDate" + iLI.ToString() + "(mm/dd/yyyy)"].ToString() != "")
                                                    drLicDetail["IssueDate"] = BrironexConvert.ToString(dr["IssueDate" + iLI.ToString() + "(mm/dd/yyyy)"]);
                                                if (dr["ValidTill" + iLI.ToString() + "(mm/dd/yyyy)"].ToString() != "")
                                                    drLicDetail["ValidTill"] = BrironexConvert.ToString(dr["ValidTill" + iLI.ToString() + "(mm/dd/yyyy)"]);
                                                drLicDetail["ModeForm"] = 0;
                                                dsLic.Tables[1].Rows.Add(drLicDetail);
                                            }
                                        }
                                    }
                                    #endregion
                                    #region " {DSPgm} "
                                    // Refer-by rows are built only when the sheet had refer-by
                                    // columns; each takes the id stored in FKReferByIDn above.
                                    if (ReferByExists)
                                    {
                                        for (int iLI = 1; iLI <= 3; iLI++)
                                        {
                                            if (dr["ReferBy" + iLI.ToString()].ToString().Trim().Length > 0)
                                            {
                                                DataRow drPgmDetail = dsLic.Tables[2].NewRow();
                                                if (dr["Vendor ID"].ToString() != "")
                                                    drPgmDetail["FKVendorID"] = dr["Vendor ID"].ToString();
                                                if (dr["FKReferByID" + iLI.ToString()].ToString() != "")
                                                    drPgmDetail["FKReferByID"] = BrironexConvert.ToString(dr["FKReferByID" + iLI.ToString()].ToString());
                                                drPgmDetail["SrNo"] = iLI;
                                                dsLic.Tables[2].Rows.Add(drPgmDetail);
                                            }
                                        }
                                    }
                                    #endregion

                                    dsLic.AcceptChanges();
                                    // A return above zero counts as saved.
                                    long retValue = objVendor.blVendorAdUpExl(dsLic);
                                    success = retValue > 0;
                                }
                                else
                                {
                                    success = true;
                                }

                                #endregion
                            }
                        }
                    }
                }
                // Logged once per import when the sheet had rows.
                objGeneral.blSetActLog(objSystemDef.UserID, -1, BrironexConvert.ToInt64(SystemClass.General.Options.speWinERP), 'E', "Excel Import Vendor_Mas");
            }
            return success;
        }
        /// <summary>
        /// Same flow for ledger accounts with account-group and station lookups; the save returns a
        /// bool directly.
        /// </summary>
        public bool blImportLedger(string FileName)
        {
            bool success = true;
            objGeneral = new blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsAccount;
            blLedgerAccount objAcc = new blLedgerAccount(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsTemp = ImportFromExcel(FileName);
            if (dsTemp != null && dsTemp.Tables.Count > 0 && dsTemp.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr1 in dsTemp.Tables[0].Rows)
                {
                    // Rows are skipped when Account Name is null or empty; whitespace-only names
                    // are not skipped here.
                    if (dr1["Account Name"] != null && dr1["Account Name"].ToString() != "")
                    {
                        // An id of 0 fetches with -1, and a positive id fetches that account.
                        if (BrironexConvert.ToInt64(dr1["Account ID"]) == 0)
                            dsAccount = objAcc.blGetAllLedgerExlID(-1);
                        else
                            dsAccount = objAcc.blGetAllLedgerExlID(BrironexConvert.ToInt64(dr1["Account ID"]));
                        if (!(dsAccount.Tables[0].Rows.Count > 0))
                            dsAccount.Tables[0].Rows.Add();

                        #region "Extended property Import Fill"

                        // Tags each column with Import and copies non-empty sheet cells into row
                        // 0.
                        foreach (DataColumn dr1Temp in dsAccount.Tables[0].Columns)
                        {
                            bool isFound = false;
                            foreach (DataColumn drColExcel in dsTemp.Tables[0].Columns)
                            {
                                if (drColExcel.ColumnName == dr1Temp.ColumnName)
                                    isFound = true;
                            }
                            if (!isFound)
                                dr1Temp.ExtendedProperties.Add("Import", "False");
                            else
                            {
                                dr1Temp.ExtendedProperties.Add("Import", "True");
                                if (dr1[dr1Temp.ColumnName] != null && dr1[dr1Temp.ColumnName].ToString() != "")
                                {
                                    dsAccount.Tables[0].Rows[0][dr1Temp.ColumnName] = dr1[dr1Temp.ColumnName].ToString();
                                }
                            }
                        }
                        #endregion

                        long stationid = 0, AccountGroupID = 0;
                        bool StationExists = false, AccountGroupExists = false;
                        foreach (DataColumn dc in dsAccount.Tables[0].Columns)
                        {
                            if (dc.ColumnName == "Account Group" && BrironexConvert.ToString(dc.ExtendedProperties["Import"]) == "True")
                                AccountGroupExists = true;

                            if (dc.ColumnName == "Station Name" && BrironexConvert.ToString(dc.ExtendedProperties["Import"]) == "True")
                                StationExists = true;
                        }
                        foreach (DataRow dr in dsAccount.Tables[0].Rows)
                        {
                            if (StationExists)
                            {
                                if (dr["Station Name"].ToString().Trim().Length != 0)
                                {
                                    stationid = objGeneral.blGetFKID("uspStationGetID", "Station", dr["Station Name"].ToString());
                                    if (stationid == 0)
                                    {
                                        stationid = SetNewStation(dr["Station Name"].ToString());
                                    }
                                    dr["FKStationID"] = stationid;
                                }
                                else
                                    dr["FKStationID"] = DBNull.Value;
                            }

                            // The group id is reset per row so an earlier row's group never
                            // carries over.
                            if (AccountGroupExists)
                            {
                                AccountGroupID = 0;
                                if (dr["Account Group"].ToString().Trim().Length != 0)
                                {
                                    AccountGroupID = objGeneral.blGetFKID("uspAccGrpGetID", "AccountGroup", dr["Account Group"].ToString());
                                }
                                // An unknown or blank group is rewritten to "Not Define" and
                                // looked up again; when that also returns 0 the id falls back to
                                // 1.
                                if (AccountGroupID == 0)
                                {
                                    dr["Account Group"] = "Not Define";
                                    AccountGroupID = objGeneral.blGetFKID("uspAccGrpGetID", "AccountGroup", dr["Account Group"].ToString());
                                    if (AccountGroupID == 0)
                                        AccountGroupID = 1;
                                }
                                dr["FKAccGrpID"] = AccountGroupID;
                            }
                        }

                        #region "Lic Detail"

                        // Licence table layout sent as "LicDetail" with each account.
                        DataTable dtTab = new DataTable();
                        dtTab.Columns.Add("FKAccountID");
                        dtTab.Columns.Add("Description");
                        dtTab.Columns.Add("No");
                        dtTab.Columns.Add("IssueDate", typeof(DateTime));
                        dtTab.Columns.Add("ValidTill", typeof(DateTime));
                        dtTab.Columns.Add("ModeForm", typeof(long));

                        #endregion
                        // Rows without an account id or without a name are removed before saving.
                        DataRow[] drCheck = dsAccount.Tables[0].Select("[Account ID] IS NULL "
                                                                                + " OR [Account Name] IS NULL OR [Account Name] = ''");
                        for (int index = 0; index < drCheck.Length; index++)
                        {
                            int i1 = dsAccount.Tables[0].Rows.IndexOf(drCheck[index]);
                            dsAccount.Tables[0].Rows[i1].Delete();
                        }
                        dsAccount.AcceptChanges();
                        foreach (DataRow dr in dsAccount.Tables[0].Rows)
                        {

                            #region " Check Duplicate Before Upload "

                            DataSet dsLic = new DataSet();
                            dsLic.Tables.Add(dsAccount.Tables[0].Clone());
                            dsLic.Tables[0].TableName = "Transaction";
                            dsLic.Tables.Add(dtTab.Clone());
                            dsLic.Tables[1].TableName = "LicDetail";
                            // The account check passes only name and key; alias is not part of it.
                            string[] args = new string[] {  "tblAccount_Mas", "Account", dr["Account Name"].ToString(),
                                                            "PKAccountId",dr["Account ID"].ToString() };

                            if (objGeneral.blCheckDuplicate(args, "").Length == 0)
                            {
                                dr["FKUserID"] = objSystemDef.UserID;
                                dsLic.Tables[0].Rows.Add(dr.ItemArray);
                                if (dr["License1"].ToString().Trim().Length > 0 || dr["License2"].ToString().Trim().Length > 0 ||
                                        dr["License3"].ToString().Trim().Length > 0 || dr["License4"].ToString().Trim().Length > 0 ||
                                        dr["License5"].ToString().Trim().Length > 0)
                                {
                                    for (int iLI = 1; iLI <= 5; iLI++)
                                    {
                                        if (dr["License" + iLI.ToString()].ToString().Trim().Length > 0)
                                        {
                                            DataRow drLicDetail = dsLic.Tables[1].NewRow();
                                            if (dr["Account ID"].ToString() != "")
                                                drLicDetail["FKAccountID"] = dr["Account ID"].ToString();
                                            drLicDetail["Description"] = "License " + iLI.ToString();
                                            drLicDetail["No"] = BrironexConvert.ToString(dr["License" + iLI.ToString()]);
                                            if (dr["IssueDate" + iLI.ToString() + "(mm/dd/yyyy)"].ToString() != "")
                                                drLicDetail["IssueDate"] = BrironexConvert.ToString(dr["IssueDate" + iLI.ToString() + "(mm/dd/yyyy)"]);
                                            if (dr["ValidTill" + iLI.ToString() + "(mm/dd/yyyy)"].ToString() != "")
                                                drLicDetail["ValidTill"] = BrironexConvert.ToString(dr["ValidTill" + iLI.ToString() + "(mm/dd/yyyy)"]);
                                            drLicDetail["ModeForm"] = 0;
                                            dsLic.Tables[1].Rows.Add(drLicDetail);
                                        }
                                    }
                                }
                                dsLic.AcceptChanges();
                                // The bool result replaces success, so only the last saved row
                                // decides the outcome.
                                success = objAcc.blLedgerAdUpExl(dsLic);
                            }
                            else
                            {
                                success = true;
                            }

                            #endregion
                        }
                    }
                }
                objGeneral.blSetActLog(objSystemDef.UserID, -1, BrironexConvert.ToInt64(SystemClass.General.Options.speWinERP), 'E', "Excel Import Account_Mas");
            }
            return success;
        }
        /// <summary>
        /// Builds an empty table whose columns are the captions from blGetPromoCol, reads the sheet
        /// into it, normalises dates and times, renames captions to field names and saves. The
        /// returned text lists the categories that blSaveData reported back.
        /// </summary>
        public String blImportPromotion(string FileName)
        {
            String message = "";
            objGeneral = new blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            blSalesPromotion objPromo = new blSalesPromotion("S", ConnectionString, objSystemDef, objReturnTypes);
            objPromo.ConnectionString = ConnectionString;
            DataSet dsResult = new DataSet();
            DataTable tempTable = new DataTable();
            // Caption column (index 1) names the sheet headers; field name column (index 0) names
            // what blSaveData receives.
            DataTable TableFKCol = blGetPromoCol();
            for (int Index = 0; Index < TableFKCol.Rows.Count; Index++)
            {
                DataColumn tempColumn = new DataColumn();
                tempColumn.ColumnName = TableFKCol.Rows[Index][1].ToString();
                tempTable.Columns.Add(tempColumn);
            }
            dsResult.Tables.Add(tempTable);
            // The sheet must use these captions as headers; any other header throws inside
            // ImportFromExcel.
            dsResult = ImportFromExcel(dsResult, FileName);
            if (dsResult != null && dsResult.Tables.Count > 0)
            {
                for (int i = 0; i < dsResult.Tables[0].Rows.Count; i++)
                {
                    // Dates are rewritten as yyyy-MM-dd text; empty cells are left as they are.
                    if (dsResult.Tables[0].Rows[i]["Promotion From Date"] != null && dsResult.Tables[0].Rows[i]["Promotion From Date"].ToString().Length > 0)
                        dsResult.Tables[0].Rows[i]["Promotion From Date"] = BrironexConvert.ToDateTime(dsResult.Tables[0].Rows[i]["Promotion From Date"]).ToString("yyyy-MM-dd");
                    if (dsResult.Tables[0].Rows[i]["Promotion To Date"] != null && dsResult.Tables[0].Rows[i]["Promotion To Date"].ToString().Length > 0)
                        dsResult.Tables[0].Rows[i]["Promotion To Date"] = BrironexConvert.ToDateTime(dsResult.Tables[0].Rows[i]["Promotion To Date"]).ToString("yyyy-MM-dd");

                    // Times become HH:mm text, and "00:00" is cleared to null below, so midnight
                    // means no time.
                    dsResult.Tables[0].Rows[i]["Promotion From Time"] =
                               BrironexConvert.ToDateTime(dsResult.Tables[0].Rows[i]["Promotion From Time"]).TimeOfDay.Hours.ToString().PadLeft(2, '0')
                               + ":" + BrironexConvert.ToDateTime(dsResult.Tables[0].Rows[i]["Promotion From Time"]).TimeOfDay.Minutes.ToString().PadLeft(2, '0');
                    dsResult.Tables[0].Rows[i]["Promotion To Time"] =
                              BrironexConvert.ToDateTime(dsResult.Tables[0].Rows[i]["Promotion To Time"]).TimeOfDay.Hours.ToString().PadLeft(2, '0')
                              + ":" + BrironexConvert.ToDateTime(dsResult.Tables[0].Rows[i]["Promotion To Time"]).TimeOfDay.Minutes.ToString().PadLeft(2, '0');
                    if (BrironexConvert.ToString(dsResult.Tables[0].Rows[i]["Promotion From Time"]) == "00:00")
                    {
                        dsResult.Tables[0].Rows[i]["Promotion From Time"] = DBNull.Value;
                    }
                    if (BrironexConvert.ToString(dsResult.Tables[0].Rows[i]["Promotion To Time"]) == "00:00")
                    {
                        dsResult.Tables[0].Rows[i]["Promotion To Time"] = DBNull.Value;
                    }

                }
                // Renames by position, and only where the caption at that position still matches,
                // which holds because the table was built in blGetPromoCol order.
                for (int i = 0; i < TableFKCol.Rows.Count; i++)
                {
                    if (dsResult.Tables[0].Columns[i].ColumnName.ToString() == TableFKCol.Rows[i][1].ToString())
                        dsResult.Tables[0].Columns[i].ColumnName = TableFKCol.Rows[i][0].ToString();
                }
                // The user id and home currency name are handed to blSaveData as values for the
                // FKUserID and CurrencyName columns.
                object[] FKVar = new object[2];
                FKVar[0] = objSystemDef.UserID;
                FKVar[1] = objSystemDef.HomeCurrencyName;
                string[] ColName = new string[2];
                ColName[0] = "FKUserID";
                ColName[1] = "CurrencyName";
                DataSet dsResult1 = objPromo.blSaveData(dsResult, ColName, FKVar);
                if (dsResult1.Tables.Count > 0)
                {
                    // The second returned table's first row holds eight cells; each non-empty one
                    // is added to the message under its label, in the order Vendor, ReferBy,
                    // Promotion Product, Location, Billing Head, Customer, Detail
                    // Products/Category and Invoice Attribute.
                    if (dsResult1.Tables[1].Rows[0][0].ToString() != "")
                        message = message + " Vendor (" + dsResult1.Tables[1].Rows[0][0].ToString() + "),";
                    if (dsResult1.Tables[1].Rows[0][1].ToString() != "")
                        message = message + " ReferBy (" + dsResult1.Tables[1].Rows[0][1].ToString() + "),";
                    if (dsResult1.Tables[1].Rows[0][2].ToString() != "")
                        message = message + " Promotion Product (" + dsResult1.Tables[1].Rows[0][2].ToString() + "),";
                    if (dsResult1.Tables[1].Rows[0][3].ToString() != "")
                        message = message + " Location (" + dsResult1.Tables[1].Rows[0][3].ToString() + "),";
                    if (dsResult1.Tables[1].Rows[0][4].ToString() != "")
                        message = message + " Billing Head (" + dsResult1.Tables[1].Rows[0][4].ToString() + "),";
                    if (dsResult1.Tables[1].Rows[0][5].ToString() != "")
                        message = message + " Customer (" + dsResult1.Tables[1].Rows[0][5].ToString() + "),";
                    if (dsResult1.Tables[1].Rows[0][6].ToString() != "")
                        message = message + " Detail Products/Category (" + dsResult1.Tables[1].Rows[0][6].ToString() + "),";
                    if (dsResult1.Tables[1].Rows[0][7].ToString() != "")
                        message = message + " Invoice Attribute (" + dsResult1.Tables[1].Rows[0][7].ToString() + "),";
                }
            }
            // The log entry is written even when nothing was imported.
            objGeneral.blSetActLog(objSystemDef.UserID, -1, BrironexConvert.ToInt64(SystemClass.General.Options.speWinERP), 'E', "Excel Import Promotion_Mas");
            return message;
        }
        /// <summary>
        /// Turns sheet headers back into the internal names used by the product business class; the
        /// renames mirror the captions in blGetProductColumns.
        /// </summary>
        private void SetColumnName(DataSet dsProduct)
        {
            for (int i = 0; i < dsProduct.Tables[0].Columns.Count; i++)
            {
                // Every '#' in a header becomes '.', so a header read as "Lot#Batch" is matched as
                // "Lot.Batch".
                dsProduct.Tables[0].Columns[i].ColumnName = dsProduct.Tables[0].Columns[i].ColumnName.Replace("#", ".").ToString();
            }
            dsProduct.Tables[0].AcceptChanges();
            // Each rename runs only when the caption is present, so sheets may omit any of these
            // columns.
            if (dsProduct.Tables[0].Columns.Contains("Prod ID")) dsProduct.Tables[0].Columns["Prod ID"].ColumnName = "PKProdID";
            if (dsProduct.Tables[0].Columns.Contains("Mkt Group")) dsProduct.Tables[0].Columns["Mkt Group"].ColumnName = "Mkt.GroupName";
            if (dsProduct.Tables[0].Columns.Contains("Mfg Group")) dsProduct.Tables[0].Columns["Mfg Group"].ColumnName = "Mfg.Vendor";
            if (dsProduct.Tables[0].Columns.Contains("Barcode(Y/N)")) dsProduct.Tables[0].Columns["Barcode(Y/N)"].ColumnName = "Prod.IsBarCodeApplied";
            if (dsProduct.Tables[0].Columns.Contains("Batch(Y/N)")) dsProduct.Tables[0].Columns["Batch(Y/N)"].ColumnName = "Prod.IsBatchApplied";
            if (dsProduct.Tables[0].Columns.Contains("ExpiryDate(Y/N)")) dsProduct.Tables[0].Columns["ExpiryDate(Y/N)"].ColumnName = "Prod.IsExpiryApplied";
            if (dsProduct.Tables[0].Columns.Contains("Mfg Dt(Y/N)")) dsProduct.Tables[0].Columns["Mfg Dt(Y/N)"].ColumnName = "Prod.IsMfgDateApplied";
            if (dsProduct.Tables[0].Columns.Contains("Color(Y/N)")) dsProduct.Tables[0].Columns["Color(Y/N)"].ColumnName = "Prod.IsColorApplied";
            if (dsProduct.Tables[0].Columns.Contains("Unique ID(Y/N)")) dsProduct.Tables[0].Columns["Unique ID(Y/N)"].ColumnName = "Prod.IsUniqueIDApplied";

            if (dsProduct.Tables[0].Columns.Contains("Lot No")) dsProduct.Tables[0].Columns["Lot No"].ColumnName = "Lot.PKLotID";

            if (dsProduct.Tables[0].Columns.Contains("Loc.OpStock")) dsProduct.Tables[0].Columns["Loc.OpStock"].ColumnName = "Loc.LocOpQty";

            if (dsProduct.Tables[0].Columns.Contains("Uni.Unique ID")) dsProduct.Tables[0].Columns["Uni.Unique ID"].ColumnName = "Uni.UniqueID";
            if (dsProduct.Tables[0].Columns.Contains("Uni.In Transaction Name")) dsProduct.Tables[0].Columns["Uni.In Transaction Name"].ColumnName = "Uni.InTrnFKSeriesID";
            if (dsProduct.Tables[0].Columns.Contains("Uni.In Transaction ID")) dsProduct.Tables[0].Columns["Uni.In Transaction ID"].ColumnName = "Uni.InTrnID";
            if (dsProduct.Tables[0].Columns.Contains("Uni.In Transaction Sr.No.")) dsProduct.Tables[0].Columns["Uni.In Transaction Sr.No."].ColumnName = "Uni.InTrnSrNo";

            if (dsProduct.Tables[0].Columns.Contains("Sales Tax")) dsProduct.Tables[0].Columns["Sales Tax"].ColumnName = "SalesTax";
            if (dsProduct.Tables[0].Columns.Contains("Purchase Tax")) dsProduct.Tables[0].Columns["Purchase Tax"].ColumnName = "PurchaseTax";

            dsProduct.AcceptChanges();
        }
        /// <summary>
        /// Shared list of promotion fields: FieldName is the data column, Caption the sheet header.
        /// Import and export both rely on its row order to rename columns by position, so
        /// reordering changes which column gets which name.
        /// </summary>
        public DataTable blGetPromoCol()
        {
            DataTable TableFKCol = new DataTable();
            TableFKCol.Columns.Add("FieldName");
            TableFKCol.Columns.Add("Caption");
            TableFKCol.Columns.Add("Checked", typeof(bool));

            // One array slot is reused for each row; Rows.Add copies the values, so reassigning
            // the slot does not change earlier rows.
            object[][] par = new object[1][];
            par[0] = new object[] { "PKID", "Promotion ID", true };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "PromotionName", "PromotionName", true };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "PromotionFromDt", "Promotion From Date", true };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "PromotionToDt", "Promotion To Date", true };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "PromotionFromTime", "Promotion From Time", true };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "PromotionToTime", "Promotion To Time", true };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "PromotionDuring", "Promotion During", true };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Vendor", "Vendor", true };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Customer", "Customer", true };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "ReferBy", "ReferBy", true };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "PromotionApplyOnToDisplay", "PromotionApplyOnToDisplay", true };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "PromotionApplyQty", "Promotion Apply Quantity", true };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "PromotionApplyAmt", "Promotion Apply Amount", true };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "PromotionApplyUnit", "PromotionApplyUnit", true };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "PromotionToDisplay", "PromotionToDisplay", true };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "PromotionProdDisplay", "Promotional Product", true };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "PromotionQty", "Promotion Quantity", true };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "PromotionUnit", "Promotion Unit", true };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "PromotionAmt", "Promotion Amount", true };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "BillingHead", "BillingHead", true };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Location", "Location", true };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "SrNo", "SrNo", true };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Value", "Value", true };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "InvoiceAttribute", "Invoice Attribute", true };
            TableFKCol.Rows.Add(par[0]);
            return TableFKCol;
        }
        #endregion

        #region "Import FK and Create new if not available"

        #region "Master Table Name"
        /// <summary>
        /// Fetches the zone layout with id 0, adds one row with key 0, the name and the current
        /// user, and saves; the id returned by blSetAddUpd is the new zone's id.
        /// </summary>
        public long SetNewZone(string Zone)
        {
            DataSet dsResult = new DataSet();
            dsResult = objGeneral.blGetById(0, "uspZoneUniqueGet", "tblZone_Mas");
            dsResult.Tables[0].TableName = "Zone_Mas";
            DataRow drObj = dsResult.Tables[0].NewRow();
            drObj["PKID"] = 0;
            drObj["Zone"] = Zone;
            drObj["FKUserID"] = objSystemDef.UserID;
            dsResult.Tables[0].Rows.Add(drObj);
            return objGeneral.blSetAddUpd(dsResult, "uspZoneAddUpd", "tblZone_Mas", 0, "Zone_Mas");
        }
        /// <summary>
        /// Creates a country with no parent; the returned id is stored by the caller.
        /// </summary>
        public long SetNewCountry(string CountryName)
        {
            DataSet dsResult = new DataSet();
            dsResult = objGeneral.blGetById(0, "uspCountryUniqueGet", "tblCountry_Mas");
            dsResult.Tables[0].TableName = "Country_Mas";
            DataRow drObj = dsResult.Tables[0].NewRow();
            drObj["Country ID"] = 0;
            drObj["Country"] = CountryName;
            drObj["FKUserID"] = objSystemDef.UserID;
            dsResult.Tables[0].Rows.Add(drObj);
            return objGeneral.blSetAddUpd(dsResult, "uspCountryAddUpd", "tblCountry_Mas", 0, "Country_Mas");
        }
        /// <summary>
        /// Every new region is tied to the zone "Not Define", which is looked up and created when
        /// missing.
        /// </summary>
        public long SetNewRegion(string RegionName)
        {
            DataSet dsResult = new DataSet();
            dsResult = objGeneral.blGetById(0, "uspRegionUniqueGet", "tblRegion_Mas");
            dsResult.Tables[0].TableName = "Region_Mas";
            DataRow drObj = dsResult.Tables[0].NewRow();
            drObj["Region ID"] = 0;
            drObj["Region"] = RegionName;
            drObj["FKUserID"] = objSystemDef.UserID;
            drObj["Zone"] = "Not Define";
            long countryID;
            // The variable is named for countries but holds the zone id.
            countryID = objGeneral.blGetFKID("uspZoneGetID", "Zone", BrironexConvert.ToString(drObj["Zone"]));
            if (countryID > 0)
            {
                drObj["FKZoneID"] = countryID;
            }
            else
            {
                drObj["FKZoneID"] = SetNewZone(BrironexConvert.ToString(drObj["Zone"]));
            }
            dsResult.Tables[0].Rows.Add(drObj);
            return objGeneral.blSetAddUpd(dsResult, "uspRegionAddUpd", "tblRegion_Mas", 0, "Region_Mas");
        }
        /// <summary>
        /// New states get "Not Define" as capital, type "S" and a "Not Define" country, which is
        /// looked up and created when missing.
        /// </summary>
        public long SetNewState(string StateName)
        {
            DataSet dsResult = new DataSet();
            dsResult = objGeneral.blGetById(0, "uspStateUniqueGet", "tblState_Mas");
            dsResult.Tables[0].TableName = "State_Mas";
            DataRow drObj = dsResult.Tables[0].NewRow();
            drObj["State ID"] = 0;
            drObj["State"] = StateName;
            drObj["State Capital"] = "Not Define";
            drObj["State Type"] = "S";
            drObj["Country Name"] = "Not Define";
            long countryID;
            countryID = objGeneral.blGetFKID("uspCountryGetID", "Country", drObj["Country Name"].ToString());
            if (countryID > 0)
                drObj["FKCountryID"] = countryID;
            else
                drObj["FKCountryID"] = SetNewCountry(drObj["Country Name"].ToString());
            drObj["FKUserID"] = objSystemDef.UserID;
            dsResult.Tables[0].Rows.Add(drObj);
            return objGeneral.blSetAddUpd(dsResult, "uspStateAddUpd", "tblState_Mas", 0, "State_Mas");
        }
        /// <summary>
        /// New districts are tied to the state "Not Define", which may in turn create the country
        /// "Not Define".
        /// </summary>
        public long SetNewDistrict(string DistrictName)
        {
            DataSet dsResult = new DataSet();
            dsResult = objGeneral.blGetById(0, "uspDistrictUniqueGet", "tblDistrict_Mas");
            dsResult.Tables[0].TableName = "District_Mas";
            DataRow drObj = dsResult.Tables[0].NewRow();
            drObj["District ID"] = 0;
            drObj["District"] = DistrictName;
            drObj["State Name"] = "Not Define";
            long countryID;
            countryID = objGeneral.blGetFKID("uspStateGetID", "State", drObj["State Name"].ToString());
            if (countryID > 0)
                drObj["FKStateID"] = countryID;
            else
                drObj["FKStateID"] = SetNewState(drObj["State Name"].ToString());
            drObj["FKUserID"] = objSystemDef.UserID;
            dsResult.Tables[0].Rows.Add(drObj);
            return objGeneral.blSetAddUpd(dsResult, "uspDistrictAddUpd", "tblDistrict_Mas", 0, "District_Mas");
        }
        /// <summary>
        /// New areas are tied to the region "Not Define", which may create the zone "Not Define".
        /// </summary>
        public long SetNewArea(string AreaName)
        {
            DataSet dsResult = new DataSet();
            dsResult = objGeneral.blGetById(0, "uspAreaUniqueGet", "tblArea_Mas");
            dsResult.Tables[0].TableName = "Area_Mas";
            DataRow drObj = dsResult.Tables[0].NewRow();
            drObj["Area ID"] = 0;
            drObj["Area"] = AreaName;
            drObj["Region Name"] = "Not Define";
            long regionID;
            regionID = objGeneral.blGetFKID("uspRegionGetID", "Region", drObj["Region Name"].ToString());
            if (regionID > 0)
                drObj["FKRegionID"] = regionID;
            else
                drObj["FKRegionID"] = SetNewRegion(drObj["Region Name"].ToString());
            drObj["FKUserID"] = objSystemDef.UserID;
            dsResult.Tables[0].Rows.Add(drObj);
            return objGeneral.blSetAddUpd(dsResult, "uspAreaAddUpd", "tblArea_Mas", 0, "Area_Mas");
        }
        /// <summary>
        /// New stations are tied to the district "Not Define"; the table name is set before the
        /// save just as in the other helpers.
        /// </summary>
        public long SetNewStation(string StationName)
        {
            DataSet dsResult = new DataSet();
            dsResult = objGeneral.blGetById(0, "uspStationUniqueGet", "tblStation_Mas");
            DataRow drObj = dsResult.Tables[0].NewRow();
            drObj["Station ID"] = 0;
            drObj["Station"] = StationName;
            drObj["District Name"] = "Not Define";
            long districtID;
            districtID = objGeneral.blGetFKID("uspDistrictGetID", "District", drObj["District Name"].ToString());
            dsResult.Tables[0].TableName = "Station_Mas";
            if (districtID > 0)
            {
                drObj["FKDistrictID"] = districtID;
            }
            else
            {
                drObj["FKDistrictID"] = SetNewDistrict(drObj["District Name"].ToString());
            }
            drObj["FKUserID"] = objSystemDef.UserID;
            dsResult.Tables[0].Rows.Add(drObj);
            return objGeneral.blSetAddUpd(dsResult, "uspStationAddUpd", "tblStation_Mas", 0, "Station_Mas");
        }
        /// <summary>
        /// New localities are tied to the area "Not Define", which can cascade through region to
        /// zone.
        /// </summary>
        public long SetNewLocality(string LocalityName)
        {
            DataSet dsResult = new DataSet();
            dsResult = objGeneral.blGetById(0, "uspLocalityUniqueGet", "tblLocality_Mas");
            dsResult.Tables[0].TableName = "Locality_Mas";
            DataRow drObj = dsResult.Tables[0].NewRow();
            drObj["Locality ID"] = 0;
            drObj["Locality"] = LocalityName;
            drObj["Area Name"] = "Not Define";
            long areaID;
            areaID = objGeneral.blGetFKID("uspAreaGetID", "Area", drObj["Area Name"].ToString());
            if (areaID > 0)
                drObj["FKAreaID"] = areaID;
            else
                drObj["FKAreaID"] = SetNewArea(drObj["Area Name"].ToString());
            drObj["FKUserID"] = objSystemDef.UserID;
            dsResult.Tables[0].Rows.Add(drObj);
            return objGeneral.blSetAddUpd(dsResult, "uspLocalityAddUpd", "tblLocality_Mas", 0, "Locality_Mas");
        }
        /// <summary>
        /// Uses the typed bank dataset of blBankMaster; the row is added and committed, then
        /// blSaveData returns the new id, and the post text it fills is not used here.
        /// </summary>
        public long SetNewBank(string Bank)
        {
            string post = "";

            blBankMaster objBank = new blBankMaster(ConnectionString, objSystemDef, objReturnTypes);
            dsBank dsBank = objBank.dsBank;
            drBank dr = dsBank.Bank_Mas.GetNewRow();
            dr.PKID = 0;
            dr.Bank = Bank;
            dr.FKUserID = objSystemDef.UserID;
            dsBank.Bank_Mas.AddRow(dr);
            dsBank.AcceptChanges();

            return objBank.blSaveData(ref post);
        }
        /// <summary>
        /// Same pattern as SetNewBank through blCarrierMaster.
        /// </summary>
        public long SetNewCarrier(string Carrier)
        {
            string post = "";

            blCarrierMaster objCarrier = new blCarrierMaster(ConnectionString, objSystemDef, objReturnTypes);
            dsCarrier dsCarrier = objCarrier.dsCarrier;
            drCarrier dr = dsCarrier.Carrier_Mas.GetNewRow();
            dr.PKID = 0;
            dr.Carrier = Carrier;
            dr.FKUserID = objSystemDef.UserID;
            dsCarrier.Carrier_Mas.AddRow(dr);
            dsCarrier.AcceptChanges();

            return objCarrier.blSaveData(ref post);
        }

        /// <summary>
        /// Saves a refer-by row without the ReferByFor value; the import paths above call the
        /// two-argument overload.
        /// </summary>
        public long SetNewReferBy(string ReferBy)
        {
            BL.CommonUI.blReferBy objRefer = new BL.CommonUI.blReferBy(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsReferBy = new DataSet();
            dsReferBy = objRefer.blGetReferBy(0);
            DataRow drReferBy = dsReferBy.Tables[0].NewRow();
            drReferBy["PKReferId"] = 0;
            drReferBy["ReferBy"] = ReferBy;
            drReferBy["FKUserID"] = objSystemDef.UserID;
            dsReferBy.Tables[0].Rows.Add(drReferBy);
            dsReferBy.Tables[0].TableName = "Transaction";
            dsReferBy.AcceptChanges();
            return objRefer.blSetReferBy(dsReferBy, 1, false, ' ', ' ');
        }
        /// <summary>
        /// Adds PKReferId and PKId when the fetched layout lacks them, fills both with 0 and
        /// records ReferByFor ("C" from the customer import, "V" from the vendor import).
        /// </summary>
        public long SetNewReferBy(string ReferBy, string ReferByFor)
        {
            BL.CommonUI.blReferBy objRefer = new BL.CommonUI.blReferBy(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsReferBy = objRefer.blGetReferBy(0);
            DataRow drReferBy = dsReferBy.Tables[0].NewRow();
            if (!dsReferBy.Tables[0].Columns.Contains("PKReferId"))
            {
                dsReferBy.Tables[0].Columns.Add("PKReferId", typeof(long));
            }
            if (!dsReferBy.Tables[0].Columns.Contains("PKId"))
            {
                dsReferBy.Tables[0].Columns.Add("PKId", typeof(long));
            }
            drReferBy["PKReferId"] = 0;
            drReferBy["PKId"] = 0;
            drReferBy["ReferBy"] = ReferBy;
            drReferBy["FKUserID"] = objSystemDef.UserID;
            drReferBy["ReferByFor"] = ReferByFor;
            dsReferBy.Tables[0].Rows.Add(drReferBy);
            dsReferBy.Tables[0].TableName = "Transaction";
            dsReferBy.AcceptChanges();
            return objRefer.blSetReferBy(dsReferBy, 1, false, ' ', ' ');
        }
        /// <summary>
        /// The name is cut to the GroupName column length by GetColumnValue before saving;
        /// MktMfgFlag is passed by callers but not read here.
        /// </summary>
        public long SetNewMktMfg(string MktMfg, bool MktMfgFlag)
        {
            string post = "";
            blMktGroup objGrpMkt = new blMktGroup(ConnectionString, objSystemDef, objReturnTypes);
            dsMkgMktMaster dsMkgMst = objGrpMkt.dsMkgMktMaster;
            DataRow drMktMfg = dsMkgMst.Tables[0].NewRow();
            drMktMfg["PKID"] = 0;
            drMktMfg["GroupName"] = GetColumnValue("tblMktGroup_Mas", "GroupName", MktMfg);
            drMktMfg["FKUserID"] = objSystemDef.UserID;
            dsMkgMst.Tables[0].Rows.Add(drMktMfg);
            return objGrpMkt.blSaveData(ref post);
        }
        /// <summary>
        /// Fetches the schedule layout with id 0, ensures a PKScheduleID column, and saves one row
        /// with key 0 and the name; the returned value is the new id.
        /// </summary>
        public long SetNewGenericSchedule(string GenericSchedule)
        {
            blGenericScheduleMaster objGenericScheduleMaster = new blGenericScheduleMaster(ConnectionString, objSystemDef, objReturnTypes);
            DataSet ds = new DataSet();
            ds = objGenericScheduleMaster.blGetGenericSchedule(0);
            DataRow drReferBy = ds.Tables[0].NewRow();
            if (!ds.Tables[0].Columns.Contains("PKScheduleID"))
            {
                ds.Tables[0].Columns.Add("PKScheduleID", typeof(long));
            }
            drReferBy["PKID"] = 0;
            drReferBy["PKScheduleID"] = 0;
            drReferBy["Schedule"] = GenericSchedule;
            drReferBy["FKUserID"] = objSystemDef.UserID;
            ds.Tables[0].Rows.Add(drReferBy);
            ds.Tables[0].TableName = "GenericSchedule_Mas";
            ds.AcceptChanges();
            return objGenericScheduleMaster.blSetGenericSchedule(ds, 1, false, ' ', ' ');
        }
        /// <summary>
        /// Fills a new stock location open to all products with no separate tax and saves through
        /// blStockLocAdUpNew.
        /// </summary>
        public long SetNewStockLocation(string Location)
        {
            blStockLocation objPrdt = new blStockLocation(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsLocation = new DataSet();
            dsLocation = objPrdt.blGetUniqueStockLoc(0);
            DataRow drLocation = dsLocation.Tables[0].NewRow();
            drLocation["PKLocationID"] = 0;
            drLocation["StockLocation"] = Location;
            drLocation["IsAllProduct"] = true;
            drLocation["IsDifferentTax"] = false;
            drLocation["FKUserID"] = objSystemDef.UserID;
            dsLocation.Tables[0].Rows.Add(drLocation);
            dsLocation.Tables[0].TableName = "Loc_Mas";
            return objPrdt.blStockLocAdUpNew();
        }
        /// <summary>
        /// Creates a colour and returns nothing, so callers cannot learn the new id from this
        /// method.
        /// </summary>
        public void SetNewColor(string Color)
        {
            string post = "";
            blColorMaster objColor = new blColorMaster(ConnectionString, objSystemDef, objReturnTypes);
            dsColor dsColor = objColor.dsColor;
            drColor dr1 = dsColor.Color_Mas.GetNewRow();
            dr1.PKID = 0;
            dr1.Color = Color;
            dr1.FKUserID = objSystemDef.UserID;
            dsColor.Color_Mas.AddRow(dr1);
            dsColor.Tables[0].TableName = "Color_Mas";
            objColor.blSaveData(ref post);
        }
        /// <summary>
        /// Saves through the typed qualification dataset of blQualificationMaster and returns the
        /// new id.
        /// </summary>
        public long SetNewQualification(string QualificationName)
        {
            string post = "";
            blQualificationMaster objQlf = new blQualificationMaster(ConnectionString, objSystemDef, objReturnTypes);
            dsQualification dsQlf = objQlf.dsQualification;
            drQualification drinsertQlf = dsQlf.Qualification_Mas.GetNewRow();
            drinsertQlf.PKID = 0;
            drinsertQlf.Qualification = QualificationName;
            drinsertQlf.FKUserID = objSystemDef.UserID;

            dsQlf.Qualification_Mas.AddRow(drinsertQlf);
            return objQlf.blSaveData(ref post);
        }
        /// <summary>
        /// Same pattern through blDeptMaster; the typed row is added through the untyped Rows
        /// collection.
        /// </summary>
        public long SetNewDepartment(string DepartmentName)
        {
            string post = "";
            blDeptMaster objDept = new blDeptMaster(ConnectionString, objSystemDef, objReturnTypes);
            dsDept dsDept = objDept.dsDept;

            drDept drinsertDep = dsDept.Dept_Mas.GetNewRow();
            drinsertDep.PKID = 0;
            drinsertDep.Department = DepartmentName;
            drinsertDep.FKUserID = objSystemDef.UserID;
            dsDept.Tables[0].Rows.Add((DataRow)drinsertDep);
            return objDept.blSaveData(ref post);
        }
        /// <summary>
        /// Saved like the location masters through blGetById and blSetAddUpd with the designation
        /// names.
        /// </summary>
        public long SetNewDesignation(string DesignationName)
        {
            DataSet dsResult = new DataSet();
            dsResult = objGeneral.blGetById(0, "uspDesignationUniqueGet", "tblDesg_Mas");
            dsResult.Tables[0].TableName = "Designation_Mas";
            DataRow drObj = dsResult.Tables[0].NewRow();
            drObj["Designation ID"] = 0;
            drObj["Designation"] = DesignationName;
            drObj["FKUserID"] = objSystemDef.UserID;
            dsResult.Tables[0].Rows.Add(drObj);
            return objGeneral.blSetAddUpd(dsResult, "uspDesignationAddUpd", "tblDesg_Mas", 0, "Designation_Mas");
        }
        /// <summary>
        /// Default used by blImportMaster and CreateTaxPostingAcc: new accounts go into "Sundry
        /// Debtors".
        /// </summary>
        public long SetNewAccount(string AccountName)
        {
            return SetNewAccount(AccountName, "Sundry Debtors");
        }
        /// <summary>
        /// Looks the group up by name; an unknown group name leaves FKAccGrpID at whatever
        /// blGetFKID returns, which is 0 in the lookups above. Opening balance is 0 on the credit
        /// side.
        /// </summary>
        public long SetNewAccount(string AccountName, string GroupName)
        {
            string post = "";
            blLedgerAccount objAcc = new blLedgerAccount(ConnectionString, objSystemDef, objReturnTypes);
            objAcc.blGetUniqueData(0, SystemClass.General.FormMode.Add);
            dsLedgerAccount dsLedger = objAcc.dsLedgerAccount;
            DataRow dr = dsLedger.Tables[0].NewRow();
            dr["PKID"] = 0;
            dr["Account"] = AccountName;
            dr["FKAccGrpID"] = objGeneral.blGetFKID("uspAccGrpGetID", "AccountGroup", GroupName);
            dr["OpCrDr"] = "Cr";
            dr["OpBal"] = 0.0m;
            dr["FKUserID"] = objSystemDef.UserID;
            dsLedger.Tables[0].Rows.Add(dr);
            dsLedger.AcceptChanges();
            return objAcc.blSaveData(ref post);
        }
        /// <summary>
        /// Creates a vendor whose party name and posting account are both the truncated vendor
        /// name, creating that account when the lookup finds none.
        /// </summary>
        public long SetNewVendor(string Vendor)
        {
            blVendorMaster objVendor = new blVendorMaster(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsVendor = objVendor.blGetAllVendorExl("0");

            DataRow dr = dsVendor.Tables[0].NewRow();
            dsVendor.Tables[0].TableName = "Transaction";
            dr["Vendor ID"] = 0;
            // One truncated value is assigned to both columns, so party and posting account match.
            dr["Party"] = dr["Posting A/c"] = GetColumnValue("tblVendor_Mas", "Vendor", Vendor);
            long empID = objGeneral.blGetFKID("uspAccountGetID", "Account", dr["Posting A/c"].ToString());
            if (empID == 0)
            {
                empID = SetNewVendorAccount(dr);
            }
            dr["Account ID"] = empID;
            dr["FKUserID"] = objSystemDef.UserID;
            dsVendor.Tables[0].Rows.Add(dr);
            dsVendor.AcceptChanges();
            return objVendor.blVendorAdUpExl(dsVendor);
        }
        /// <summary>
        /// Builds a creditor ledger from a vendor row: account name truncated to the column length,
        /// group "Sundry Creditors", plus alias, address, station, pincode and up to five licences.
        /// The row must have all those columns, including License1 to License5 and the dated
        /// columns.
        /// </summary>
        public long SetNewVendorAccount(DataRow drCurrentRow)
        {
            string post = "";
            blLedgerAccount objAcc = new blLedgerAccount(ConnectionString, objSystemDef, objReturnTypes);
            objAcc.blGetUniqueData(0, SystemClass.General.FormMode.Add);
            dsLedgerAccount dsLedger = objAcc.dsLedgerAccount;
            DataRow dr = dsLedger.Tables[0].NewRow();
            dr["PKID"] = 0;
            dr["Account"] = GetColumnValue("tblAccount_Mas", "Account", drCurrentRow["Posting A/c"].ToString());
            dr["Alias"] = drCurrentRow["Alias"].ToString();
            dr["FKAccGrpID"] = objGeneral.blGetFKID("uspAccGrpGetID", "AccountGroup", "Sundry Creditors");
            dr["OpCrDr"] = "Cr";
            dr["OpBal"] = 0.0m;
            dr["FKUserID"] = objSystemDef.UserID;
            dr["Address"] = drCurrentRow["Address"].ToString();
            dr["FKStationID"] = BrironexConvert.ToInt64(drCurrentRow["FKStationID"]);
            dr["Pincode"] = BrironexConvert.ToInt32(drCurrentRow["Pincode"]);
            dsLedger.Tables[0].Rows.Add(dr);
            // Table 1 is emptied before the save, and licence rows go to table 2.
            dsLedger.Tables[1].Rows.Clear();

            if (drCurrentRow["License1"].ToString().Trim().Length > 0 || drCurrentRow["License2"].ToString().Trim().Length > 0 ||
                drCurrentRow["License3"].ToString().Trim().Length > 0 || drCurrentRow["License4"].ToString().Trim().Length > 0 ||
                drCurrentRow["License5"].ToString().Trim().Length > 0)
            {
                for (int iLI = 1; iLI <= 5; iLI++)
                {
                    if (drCurrentRow["License" + iLI.ToString()].ToString().Trim().Length > 0)
                    {
                        DataRow drLicDetail = dsLedger.Tables[2].NewRow();
                        // The key is still 0 at this point, so licence rows carry 0 as
                        // FKAccountID.
                        drLicDetail["FKAccountID"] = dr["PKID"];
                        drLicDetail["Description"] = "License " + iLI.ToString();
                        drLicDetail["No"] = BrironexConvert.ToString(drCurrentRow["License" + iLI.ToString()]);
                        if (drCurrentRow["IssueDate" + iLI.ToString() + "(mm/dd/yyyy)"].ToString() != "")
                            drLicDetail["IssueDate"] = BrironexConvert.ToString(drCurrentRow["IssueDate" + iLI.ToString() + "(mm/dd/yyyy)"]);
                        if (drCurrentRow["ValidTill" + iLI.ToString() + "(mm/dd/yyyy)"].ToString() != "")
                            drLicDetail["ValidTill"] = BrironexConvert.ToString(drCurrentRow["ValidTill" + iLI.ToString() + "(mm/dd/yyyy)"]);
                        dsLedger.Tables[2].Rows.Add(drLicDetail);
                    }
                }
            }
            dsLedger.AcceptChanges();
            return objAcc.blSaveData(ref post);
        }

        /// <summary>
        /// Builds a debtor ledger from a customer row. Optional AccountAlias, AccountGroup and
        /// AccountRemark columns override alias, group and remarks when present and non-empty.
        /// </summary>
        private long SetNewCustAccount(DataRow drCurrentRow)
        {
            blLedgerAccount objAcc = new blLedgerAccount(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsCustAcc = objAcc.blGetSingleLedger(0);
            dsCustAcc.ExtendedProperties["Tag"] = 143;
            // Remarks is added when the fetched layout lacks it, since an AccountRemark value may
            // be written there.
            if (!dsCustAcc.Tables[0].Columns.Contains("Remarks"))
            {
                dsCustAcc.Tables[0].Columns.Add(new DataColumn("Remarks", typeof(string)));
                dsCustAcc.AcceptChanges();
            }

            DataRow drCustAcc = dsCustAcc.Tables[0].NewRow();
            string alias = drCurrentRow["Alias"].ToString();
            Int64 accountGroupID = 0;
            drCustAcc["PKAccountID"] = 0;
            drCustAcc["Account"] = drCurrentRow["Posting A/c"].ToString();
            if (drCurrentRow.Table.Columns.Contains("AccountAlias"))
            {
                if (BrironexConvert.ToString(drCurrentRow["AccountAlias"]) != "")
                {
                    alias = BrironexConvert.ToString(drCurrentRow["AccountAlias"]);
                }
            }

            if (drCurrentRow.Table.Columns.Contains("AccountGroup"))
            {
                if (BrironexConvert.ToString(drCurrentRow["AccountGroup"]) != "")
                {
                    accountGroupID = objGeneral.blGetFKID("uspAccGrpGetID", "AccountGroup", BrironexConvert.ToString(drCurrentRow["AccountGroup"]));
                }
            }
            // An absent, blank or unknown AccountGroup falls back to "Sundry Debtors".
            if (accountGroupID == 0)
            {
                accountGroupID = objGeneral.blGetFKID("uspAccGrpGetID", "AccountGroup", "Sundry Debtors");
            }

            if (drCurrentRow.Table.Columns.Contains("AccountRemark"))
            {
                if (BrironexConvert.ToString(drCurrentRow["AccountRemark"]) != "")
                {
                    drCustAcc["Remarks"] = BrironexConvert.ToString(drCurrentRow["AccountRemark"]);
                }
            }

            drCustAcc["Alias"] = alias;
            drCustAcc["FKAccGrpID"] = accountGroupID;
            drCustAcc["CrDr"] = "Cr";
            drCustAcc["OpBal"] = 0.0m;
            drCustAcc["FKUserID"] = objSystemDef.UserID;
            drCustAcc["Address"] = drCurrentRow["Address"].ToString();
            drCustAcc["FKStationID"] = BrironexConvert.ToInt64(drCurrentRow["FKStationID"]);
            drCustAcc["Pincode"] = BrironexConvert.ToInt32(drCurrentRow["Pincode"]);

            dsCustAcc.Tables[0].Rows.Add(drCustAcc);
            // Table 1 is emptied and licence rows are added to table 2, as in SetNewVendorAccount.
            dsCustAcc.Tables[1].Rows.Clear();

            if (drCurrentRow["License1"].ToString().Trim().Length > 0 || drCurrentRow["License2"].ToString().Trim().Length > 0 ||
                drCurrentRow["License3"].ToString().Trim().Length > 0 || drCurrentRow["License4"].ToString().Trim().Length > 0 ||
                drCurrentRow["License5"].ToString().Trim().Length > 0)
            {
                for (int iLI = 1; iLI <= 5; iLI++)
                {
                    if (drCurrentRow["License" + iLI.ToString()].ToString().Trim().Length > 0)
                    {
                        DataRow drLicDetail = dsCustAcc.Tables[2].NewRow();
                        drLicDetail["FKAccountID"] = drCustAcc["PKAccountID"];
                        drLicDetail["Description"] = "License " + iLI.ToString();
                        drLicDetail["No"] = BrironexConvert.ToString(drCurrentRow["License" + iLI.ToString()]);
                        if (drCurrentRow["IssueDate" + iLI.ToString() + "(mm/dd/yyyy)"].ToString() != "")
                            drLicDetail["IssueDate"] = BrironexConvert.ToString(drCurrentRow["IssueDate" + iLI.ToString() + "(mm/dd/yyyy)"]);
                        if (drCurrentRow["ValidTill" + iLI.ToString() + "(mm/dd/yyyy)"].ToString() != "")
                            drLicDetail["ValidTill"] = BrironexConvert.ToString(drCurrentRow["ValidTill" + iLI.ToString() + "(mm/dd/yyyy)"]);
                        dsCustAcc.Tables[2].Rows.Add(drLicDetail);
                    }
                }
            }
            dsCustAcc.AcceptChanges();
            // The save is made through blSetLedgerAcc, which returns the value passed back to the
            // caller.
            long returnValue = objAcc.blSetLedgerAcc();
            return returnValue;
        }

        /// <summary>
        /// Resolves the tax posting account into Account ID, then resolves or creates the
        /// sales/purchase, returns and claims posting accounts and writes their ids into
        /// FKSPPostAccID, FKRPostAccID and FKCPostAccID. The row must have all the posting columns,
        /// Description, Applied On and Tax Type.
        /// </summary>
        private void CreateTaxPostingAcc(DataRow dr)
        {
            long SPostAccId, RPostAccId, CPostAccId;
            string SPostAcc, RPostAcc, CPostAcc, caption;
            string groupName;
            #region "set tax posting acc"
            // A blank tax posting name leaves Account ID unchanged; a named but unknown account is
            // created in "Sundry Debtors".
            if (dr["Tax Posting A/c"].ToString().Trim().Length != 0)
            {
                long taxPostingAccId = objGeneral.blGetFKID("uspAccountGetID", "Account", dr["Tax Posting A/c"].ToString());
                if (taxPostingAccId == 0)
                {
                    taxPostingAccId = SetNewAccount(dr["Tax Posting A/c"].ToString());
                }
                dr["Account ID"] = taxPostingAccId;
            }
            #endregion

            // The first lookups only decide whether a default name is needed; all three accounts
            // are looked up again below with the final names.
            SPostAccId = objGeneral.blGetFKID("uspAccountGetID", "Account", dr["Sales/Purchase Posting A/c"].ToString());
            RPostAccId = objGeneral.blGetFKID("uspAccountGetID", "Account", dr["Returns Posting A/c"].ToString());
            CPostAccId = objGeneral.blGetFKID("uspAccountGetID", "Account", dr["Claims Posting A/c"].ToString());
            SPostAcc = dr["Sales/Purchase Posting A/c"].ToString();
            RPostAcc = dr["Returns Posting A/c"].ToString();
            CPostAcc = dr["Claims Posting A/c"].ToString();
            caption = BrironexConvert.ToString(dr["Description"]);
            groupName = "";

            // 'P' selects purchase names in the "Purchase Accounts" group; any other value is
            // treated as sales.
            if (BrironexConvert.ToChar(dr["Applied On"]) == 'P')
            {
                groupName = "Purchase Accounts";
                // A leading "Purchase " is removed from the description so it is not repeated in
                // the account name. Example: "Purchase Local" becomes "Local".
                if (caption.StartsWith("Purchase"))
                {
                    int kLength = "Purchase ".Length;
                    int index = caption.IndexOf("Purchase");
                    if (index >= 0)
                    {
                        caption = caption.Remove(index, kLength);
                    }
                }

                // A default name is built only when the column is blank and its lookup failed; a
                // given but unknown name is created as written.
                if (SPostAccId == 0 && SPostAcc.Trim().Length == 0)
                {
                    if (BrironexConvert.ToString(dr["Tax Type"]) == "Stock Transfer")
                        SPostAcc = "Transfer from Branch " + caption;
                    else
                        SPostAcc = "Purchases " + caption;
                }

                if (RPostAccId == 0 && RPostAcc.Trim().Length == 0)
                {
                    if (BrironexConvert.ToString(dr["Tax Type"]) == "Stock Transfer")
                        RPostAcc = "Transfer (Returns) from Branch " + caption;
                    else
                        RPostAcc = "Purchase Returns " + caption;
                }

                if (CPostAccId == 0 && CPostAcc.Trim().Length == 0)
                {
                    if (BrironexConvert.ToString(dr["Tax Type"]) == "Stock Transfer")
                        CPostAcc = "Transfer (Claims) from Branch " + caption;
                    else
                        CPostAcc = "Claims Received " + caption;
                }
            }
            else
            {
                groupName = "Sales Accounts";
                // Example: Description "Sales Local", Tax Type not "Stock Transfer", all posting
                // columns blank gives caption "Local" and the accounts "Sales Local", "Sales
                // Return Local" and "Claims Allowed Local" in "Sales Accounts".
                if (caption.StartsWith("Sales"))
                {
                    int kLength = "Sales ".Length;
                    int index = caption.IndexOf("Sales");
                    if (index >= 0)
                    {
                        caption = caption.Remove(index, kLength);
                    }
                }
                if (SPostAccId == 0 && SPostAcc.Trim().Length == 0)
                {
                    // Stock transfers use branch transfer names instead of sales names.
                    if (BrironexConvert.ToString(dr["Tax Type"]) == "Stock Transfer")
                        SPostAcc = "Transfer to Branch " + caption;
                    else
                        SPostAcc = "Sales " + caption;
                }

                if (RPostAccId == 0 && RPostAcc.Trim().Length == 0)
                {
                    if (BrironexConvert.ToString(dr["Tax Type"]) == "Stock Transfer")
                        RPostAcc = "Transfer (Returns) to Branch " + caption;
                    else
                        RPostAcc = "Sales Return " + caption;
                }

                if (CPostAccId == 0 && CPostAcc.Trim().Length == 0)
                {
                    if (BrironexConvert.ToString(dr["Tax Type"]) == "Stock Transfer")
                        CPostAcc = "Transfer (Claims) to Branch " + caption;
                    else
                        CPostAcc = "Claims Allowed " + caption;
                }
            }

            // Each final name is looked up and created in groupName when missing, so a missing
            // account is created only once.
            SPostAccId = objGeneral.blGetFKID("uspAccountGetID", "Account", SPostAcc);
            if (SPostAccId == 0)
                SPostAccId = SetNewAccount(SPostAcc, groupName);
            RPostAccId = objGeneral.blGetFKID("uspAccountGetID", "Account", RPostAcc);
            if (RPostAccId == 0)
                RPostAccId = SetNewAccount(RPostAcc, groupName);
            CPostAccId = objGeneral.blGetFKID("uspAccountGetID", "Account", CPostAcc);
            if (CPostAccId == 0)
                CPostAccId = SetNewAccount(CPostAcc, groupName);

            dr["FKSPPostAccID"] = SPostAccId;
            dr["FKRPostAccID"] = RPostAccId;
            dr["FKCPostAccID"] = CPostAccId;
        }

        /// <summary>
        /// Prepares a value for a text column: quotes are doubled first, then the value is cut to
        /// the column's length when the column is varchar or char. Doubled quotes count toward the
        /// length. Example: a 10-character value for a varchar column of length 8 returns its first
        /// 8 characters.
        /// </summary>
        public string GetColumnValue(string TableName, string ColumnName, string ColumnValue)
        {
            ColumnValue = ColumnValue.Replace("'", "''");
            DataSet dsTem;
            dsTem = objGeneral.blGetColumnDetail(TableName, ColumnName);
            // When no column detail comes back, the value is returned with only the quotes
            // doubled.
            if (dsTem.Tables.Count > 0 && dsTem.Tables[0].Rows.Count > 0)
            {
                string sType = dsTem.Tables[0].Rows[0]["DataType"].ToString();
                int sLength = BrironexConvert.ToInt32(dsTem.Tables[0].Rows[0]["Length"]);
                if ((sType == "varchar" || sType == "char") && ColumnValue.Length > sLength)
                    ColumnValue = ColumnValue.Remove(sLength);
            }

            return ColumnValue;
        }
        #endregion
        #endregion

        #region "Export"

        /// <summary>
        /// Writes the first table of dsExp to the workbook at Path with the month-first date
        /// setting turned on and reports whether LibExcel succeeded.
        /// </summary>
        private bool ExportToExcel(string Path, DataSet dsExp)
        {
            bool Success = false;
            LibExcel objExcel = new LibExcel(Path);
            objExcel.MMddyyyyFormat = true;
            Success = objExcel.SetDataToBook(Path, dsExp, 0, null, true);
            return Success;
        }

        #region "Master"
        /// <summary>
        /// Lists the master's columns for the export picker, leaving out FK columns (any case) and
        /// the named system columns; every listed column starts checked.
        /// </summary>
        public DataTable blGetColumns(long selectedItem)
        {
            #region "Fill Data in Dataset From View"
            objGeneral = new blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            // Uses the same id-0 fetch as the import, so the picker shows the same layout the
            // import expects.
            DataSet dsObj = objGeneral.blGetById(0, uniqueGetProcName[selectedItem].ToString(), tableName[selectedItem].ToString());
            #endregion
            DataTable dtTem = new DataTable();
            dtTem.Columns.Add("ColumnName");
            dtTem.Columns.Add("Checked", typeof(bool));
            foreach (DataColumn dc in dsObj.Tables[0].Columns)
            {
                if (dc.ColumnName.StartsWith("FK", StringComparison.OrdinalIgnoreCase) || dc.ColumnName == "DATE_MODIFIED"
                    || dc.ColumnName == "UserName" || dc.ColumnName == "EmpGender" || dc.ColumnName == "MaritalStatus"
                    || dc.ColumnName == "EmpStatus" || dc.ColumnName == "StatusMessage" || dc.ColumnName == "ModeForm"
                    || dc.ColumnName == "PrevModeForm")
                {
                }
                else
                {
                    DataRow drC = dtTem.NewRow();
                    drC["ColumnName"] = dc.ColumnName;
                    drC["Checked"] = true;
                    dtTem.Rows.Add(drC);
                }
            }
            return dtTem;
        }

        /// <summary>
        /// Fetches all rows of the master, builds a table from the rows of dtColumns whose names
        /// exist in the data, copies non-empty values and writes the workbook. The first two picker
        /// rows are forced checked, and dtColumns needs at least two rows.
        /// </summary>
        public bool blExportMaster(long selectedItem, DataTable dtColumns, string Path)
        {
            #region "Fill Data in Dataset From View"
            objGeneral = new blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsObj = objGeneral.blGetAll(getAllProcName[selectedItem].ToString(), tableName[selectedItem].ToString());
            #endregion
            BrironexDataSet dsResult = new BrironexDataSet();
            BrironexDataTable tempTable = new BrironexDataTable();
            dtColumns.Rows[0]["Checked"] = true;
            dtColumns.Rows[1]["Checked"] = true;
            foreach (DataRow dr in dtColumns.Rows)
            {
                if (dsObj.Tables[0].Columns.Contains(dr["ColumnName"].ToString()))
                {
                    DataColumn dc = new DataColumn();
                    dc.ColumnName = dr["ColumnName"].ToString();
                    // Each export column takes the data type of its source column, so values are
                    // copied without text conversion.
                    dc.DataType = dsObj.Tables[0].Columns[dr["ColumnName"].ToString()].DataType;
                    tempTable.Columns.Add(dc);
                }
            }
            dsResult.Tables.Add(tempTable);
            // For tax, FKRateDesc is added and Rate is computed from it, which mirrors the Rate
            // expression used on import.
            if (tableName[selectedItem] == "tblTax_Mas")
            {
                dsResult.Tables[0].Columns.Add("FKRateDesc");
                if (dsResult.Tables[0].Columns.Contains("Rate"))
                {
                    dsResult.Tables[0].Columns["Rate"].Expression = "[FKRateDesc]";
                }
            }
            foreach (DataRow dr in dsObj.Tables[0].Rows)
            {
                DataRow drNew = dsResult.Tables[0].NewRow();
                // Empty cells are skipped and stay null in the exported row.
                foreach (DataColumn dc in dsResult.Tables[0].Columns)
                    if (dr[dc.ColumnName].ToString() != "")
                        drNew[dc.ColumnName] = dr[dc.ColumnName];
                dsResult.Tables[0].Rows.Add(drNew);
            }

            return ExportToExcel(Path, dsResult);

        }
        #endregion

        #region "Product"
        /// <summary>
        /// Product export picker: FieldName is the query expression, Caption the header, and
        /// Visibility is the default check state given as 1 or 0. Captions that differ from field
        /// names are turned back by SetColumnName on import.
        /// </summary>
        public DataTable blGetProductColumns()
        {

            DataTable TableFKCol = new DataTable();
            TableFKCol.Columns.Add("FieldName");
            TableFKCol.Columns.Add("Caption");
            TableFKCol.Columns.Add("Visibility", typeof(bool));

            object[][] par = new object[1][];
            par[0] = new object[] { "PKProdID", "Prod ID", 1 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.NameToDisplay", "Prod.NameToDisplay", 1 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.Alias", "Prod.Alias", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Catg.Category", "Catg.Category", 1 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.Brand", "Prod.Brand", 1 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.Product", "Prod.Product", 1 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.Strength", "Prod.Strength", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.Unit1", "Prod.Unit1", 1 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.ProdConv1", "Prod.ProdConv1", 1 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.Unit2", "Prod.Unit2", 1 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.SellLoose", "Prod.SellLoose", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.ProdConv2", "Prod.ProdConv2", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.Unit3", "Prod.Unit3", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Mkt.GroupName", "Mkt Group", 1 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Mfg.Vendor", "Mfg Group", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.MinStock", "Prod.MinStock", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.MaxStock", "Prod.MaxStock", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.CaseLot", "Prod.CaseLot", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.ShelfID", "Prod.ShelfID", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.Barcode", "Prod.Barcode", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.MRP", "Prod.MRP", 1 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.AddLT", "Prod.AddLT", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.SaleRate", "Prod.SaleRate", 1 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.TradeRate", "Prod.TradeRate", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.DistributionRate", "Prod.DistributionRate", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.SuggestedRate", "Prod.SuggestedRate", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.PurchaseRate", "Prod.PurchaseRate", 1 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.Weight", "Prod.Weight", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.WeightUnit", "Prod.WeightUnit", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.Height", "Prod.Height", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.HeightUnit", "Prod.HeightUnit", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.Length", "Prod.Length", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.Width", "Prod.Width", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.NameToPrint", "Prod.NameToPrint", 1 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Attr.Attribute", "Attr.Attribute", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.Description", "Prod.Description", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.IsBarCodeApplied", "Barcode(Y/N)", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.IsBatchApplied", "Batch(Y/N)", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.IsExpiryApplied", "ExpiryDate(Y/N)", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.IsMfgDateApplied", "Mfg Dt(Y/N)", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.IsColorApplied", "Color(Y/N)", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.IsUniqueIDApplied", "Unique ID(Y/N)", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.IsVirtual", "Prod.IsVirtual", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.Status", "Prod.Status", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.BestBefore", "Prod.BestBefore", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Prod.BestBeforeUnit", "Prod.BestBeforeUnit", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "HSN.HSNCODE", "HSN.HSNCODE", 1 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "HSN.Description", "HSN.Description", 1 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "GST.GSTCODE", "GST.GSTCODE", 1 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Lot.PKLotID", "Lot No", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Lot.ProdConv1", "Lot.ProdConv1", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Lot.Barcode", "Lot.Barcode", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Lot.Batch", "Lot.Batch", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Lot.Color", "Lot.Color", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Lot.MfgDate", "Lot.MfgDate", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Lot.ExpiryDate", "Lot.ExpiryDate", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Lot.MRP", "Lot.MRP", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Lot.LT_Extra", "Lot.LT_Extra", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Lot.AddLT", "Lot.AddLT", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Lot.SaleRate", "Lot.SaleRate", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Lot.TradeRate", "Lot.TradeRate", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Lot.DistributionRate", "Lot.DistributionRate", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Lot.SuggestedRate", "Lot.SuggestedRate", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Lot.PurchaseRate", "Lot.PurchaseRate", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Lot.CostRate", "Lot.CostRate", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Mfg1.Vendor", "Lot.Manufacturer", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Lot.StockDate", "Lot.StockDate", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Loc1.StockLocation", "Loc1.StockLocation", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Loc.OpStock", "Loc.OpStock", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Loc.StockDate", "Loc.StockDate", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "Uni.UniqueID", "Uni.Unique ID", 0 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "TMS.Code", "Sales Tax", 1 };
            TableFKCol.Rows.Add(par[0]);
            par[0] = new object[] { "TMP.Code", "Purchase Tax", 1 };
            TableFKCol.Rows.Add(par[0]);
            // Two generic-name columns are offered only when the registered business type is "M".
            if (objSystemDef.RegBusinessType == "M")
            {
                par[0] = new object[] { "Gen1.GenericName", "Generic 1", 1 };
                TableFKCol.Rows.Add(par[0]);
                par[0] = new object[] { "Gen2.GenericName", "Generic 2", 1 };
                TableFKCol.Rows.Add(par[0]);
            }
            return TableFKCol;
        }
        /// <summary>
        /// Exports products from the column list in strColumns. When Attr.Attribute is requested it
        /// is taken out of the query, and attribute columns are added afterwards from the
        /// category-wise attribute data.
        /// </summary>
        public bool blExportProduct(string strColumns, string Path, string ProductFilter)
        {
            blProduct objProduct = new blProduct(ConnectionString, objSystemDef, objReturnTypes);
            blProdAttribute objPrdAtt = new blProdAttribute(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsProduct = new DataSet();
            bool IsAttribute = false;
            if (strColumns.Contains("Attr.Attribute"))
            {
                IsAttribute = true;
                // The removal only works when strColumns holds exactly ",Attr.Attribute As
                // [Attr.Attribute]".
                strColumns = strColumns.Replace(",Attr.Attribute As [Attr.Attribute]", "");
            }
            dsProduct = objProduct.blGetProductExcel(strColumns, ProductFilter);
            if (dsProduct != null && dsProduct.Tables.Count > 0)
            {
                if (IsAttribute)
                {
                    DataSet dsProdAttr = objPrdAtt.blGetCatgWiseAttr();
                    if (dsProdAttr.Tables.Count > 0)
                    {
                        if (dsProdAttr.Tables[0].Rows.Count > 0)
                        {
                            // One "Attr." column is added per column of the category attribute
                            // table other than PKProdID.
                            foreach (DataColumn dr in dsProdAttr.Tables[0].Columns)
                            {
                                if (dr.ColumnName != "PKProdID")
                                {
                                    dsProduct.Tables[0].Columns.Add("Attr." + dr.ColumnName
                                                , typeof(System.String));
                                }
                            }
                            foreach (DataRow drCatgAttr in dsProdAttr.Tables[0].Rows)
                            {
                                // Attribute values are matched to products by "Prod ID" and
                                // written into the first matching row.
                                DataRow[] drNew = dsProduct.Tables[0].Select("[Prod ID] = " + drCatgAttr["PKProdID"]?.ToString());
                                if (drNew.Length > 0)
                                {
                                    foreach (DataColumn dr in dsProdAttr.Tables[0].Columns)
                                    {
                                        if (dr.ColumnName != "PKProdID")
                                        {
                                            drNew[0]["Attr." + dr.ColumnName] = drCatgAttr[dr.ColumnName];
                                        }
                                    }
                                }
                            }
                        }
                        long noofattrcolumn = 0;
                        if (dsProdAttr.Tables[1].Rows.Count > 0)
                        {
                            // The second table gives how many numbered Attribute columns to add.
                            noofattrcolumn = BrironexConvert.ToInt32(dsProdAttr.Tables[1].Rows[0]["NoOfAttrColumn"]);
                        }
                        if (noofattrcolumn > 0)
                        {
                            for (int i = 1; i <= noofattrcolumn; i++)
                            {
                                dsProduct.Tables[0].Columns.Add("Attr." + "Attribute" + i.ToString()
                                                , typeof(System.String));
                            }
                            int iAttrTablerow = 0;
                            // Rows of the third table are taken in runs per product and the loop
                            // skips past each run, so all rows of one product must be adjacent.
                            // Example: FKProdID values 5, 5, 7 fill Attribute1 and Attribute2 for
                            // product 5, then Attribute1 for product 7.
                            while (iAttrTablerow < dsProdAttr.Tables[2].Rows.Count)
                            {
                                long lFKProdID = BrironexConvert.ToInt64(dsProdAttr.Tables[2].Rows[iAttrTablerow]["FKProdID"]);
                                DataRow[] dr = dsProdAttr.Tables[2].Select("FKProdID = " + lFKProdID);
                                DataRow[] dp = dsProduct.Tables[0].Select("[Prod ID] = " + lFKProdID);
                                if (dp.Length > 0 && dr.Length > 0)
                                {
                                    for (int i = 0; i < dr.Length; i++)
                                    {
                                        dp[0]["Attr." + "Attribute" + (i + 1)] = dr[i]["Attribute"].ToString();
                                    }
                                    iAttrTablerow += dr.Length;
                                }
                                else
                                {
                                    // A product missing from the export advances by one row, and
                                    // its remaining rows are then reached one by one.
                                    iAttrTablerow++;
                                }
                            }
                        }
                        dsProduct.AcceptChanges();

                    }
                }
                return ExportToExcel(Path, dsProduct);
            }
            else
            {
                // Returns false without writing a file when the product query returns no tables.
                return false;
            }
        }
        #endregion

        #region "Customer
        /// <summary>
        /// Customer export picker built from the layout fetched with "0"; FK columns, LicDesc and
        /// DATE_MODIFIED are left out, and only the id, name, account id and posting account start
        /// checked.
        /// </summary>
        public DataTable blGetCustomerColumns()
        {
            blCustomer objCustomer = new blCustomer(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsCustomer = objCustomer.blGetAllCustomerExl("0");
            DataTable dtTem = new DataTable();
            dtTem.Columns.Add("ColumnName");
            dtTem.Columns.Add("Checked", typeof(bool));
            foreach (DataColumn dc in dsCustomer.Tables[0].Columns)
            {
                if (!dc.ColumnName.StartsWith("FK", StringComparison.OrdinalIgnoreCase)
                    && dc.ColumnName != "FKAccountID"
                    && dc.ColumnName != "LicDesc"
                    && dc.ColumnName != "DATE_MODIFIED")
                {
                    DataRow drC = dtTem.NewRow();
                    drC["ColumnName"] = dc.ColumnName;
                    if (dc.ColumnName == "Customer ID" || dc.ColumnName == "Party"
                      || dc.ColumnName == "Account ID" || dc.ColumnName == "Posting A/c")
                    {
                        drC["Checked"] = true;
                    }
                    else
                    {
                        drC["Checked"] = false;
                    }
                    dtTem.Rows.Add(drC);
                }
            }
            return dtTem;
        }
        /// <summary>
        /// Makes sure each checked licence brings its issue and expiry date columns, forces the
        /// four key columns on, then builds and writes a table with one column per dtColumns row.
        /// </summary>
        public bool blExportCustomer(string Path, DataTable dtColumns, string FilterCustomer)
        {
            blCustomer objCustomer = new blCustomer(ConnectionString, objSystemDef, objReturnTypes);

            // Example: License2 checked also checks IssueDate2(mm/dd/yyyy) and
            // ValidTill2(mm/dd/yyyy) when those rows exist.
            DataRow[] dr = dtColumns.Select("ColumnName='License1' And Checked=1");
            if (dr.Length > 0)
            {
                dr = dtColumns.Select("ColumnName='IssueDate1(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
                dr = dtColumns.Select("ColumnName='ValidTill1(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
            }
            dr = dtColumns.Select("ColumnName='License2' And Checked=1");
            if (dr.Length > 0)
            {
                dr = dtColumns.Select("ColumnName='IssueDate2(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
                dr = dtColumns.Select("ColumnName='ValidTill2(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
            }
            dr = dtColumns.Select("ColumnName='License3' And Checked=1");
            if (dr.Length > 0)
            {
                dr = dtColumns.Select("ColumnName='IssueDate3(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
                dr = dtColumns.Select("ColumnName='ValidTill3(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
            }
            dr = dtColumns.Select("ColumnName='License4' And Checked=1");
            if (dr.Length > 0)
            {
                dr = dtColumns.Select("ColumnName='IssueDate4(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
                dr = dtColumns.Select("ColumnName='ValidTill4(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
            }
            dr = dtColumns.Select("ColumnName='License5' And Checked=1");
            if (dr.Length > 0)
            {
                dr = dtColumns.Select("ColumnName='IssueDate5(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
                dr = dtColumns.Select("ColumnName='ValidTill5(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
            }


            // The id, party, account id and posting account are always exported, since
            // blImportCustomer needs them to read the sheet back.
            dr = dtColumns.Select("ColumnName='Customer ID' And Checked=0");
            if (dr.Length > 0)
            {
                dr[0]["Checked"] = true;
            }
            dr = dtColumns.Select("ColumnName='Party' And Checked=0");
            if (dr.Length > 0)
            {
                dr[0]["Checked"] = true;
            }
            dr = dtColumns.Select("ColumnName='Account ID' And Checked=0");
            if (dr.Length > 0)
            {
                dr[0]["Checked"] = true;
            }
            dr = dtColumns.Select("ColumnName='Posting A/c' And Checked=0");
            if (dr.Length > 0)
            {
                dr[0]["Checked"] = true;
            }

            DataSet dsCustomer = new DataSet();
            DataTable tempTable = new DataTable();
            DataSet dsCust = objCustomer.blGetAllCustomerExl(FilterCustomer);
            // Every dtColumns row becomes a column, and its name must exist in the fetched
            // customer table, since the Columns indexer gives null for an unknown name and reading
            // DataType from it throws.
            foreach (DataRow dr1 in dtColumns.Rows)
            {
                DataColumn dc = new DataColumn();
                dc.ColumnName = dr1["ColumnName"].ToString();
                dc.DataType = dsCust.Tables[0].Columns[dr1["ColumnName"].ToString()].DataType;
                tempTable.Columns.Add(dc);
            }
            dsCustomer.Tables.Add(tempTable);
            foreach (DataRow dr1 in dsCust.Tables[0].Rows)
            {
                DataRow dr2 = dsCustomer.Tables[0].NewRow();
                foreach (DataColumn dc in dsCustomer.Tables[0].Columns)
                {
                    // Empty values are skipped and stay null in the exported row.
                    if (dr1[dc.ColumnName].ToString() != "")
                    {
                        dr2[dc.ColumnName] = dr1[dc.ColumnName];
                    }
                }
                dsCustomer.Tables[0].Rows.Add(dr2);
            }
            return ExportToExcel(Path, dsCustomer);
        }
        #endregion

        #region "Vendor"
        /// <summary>
        /// Vendor picker: FK columns, Description and DATE_MODIFIED are left out, and the id, name,
        /// account id and posting account start checked.
        /// </summary>
        public DataTable blGetVendorColumns()
        {
            blVendorMaster objVendor = new blVendorMaster(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsVendor = objVendor.blGetAllVendorExl("0");
            DataTable dtTem = new DataTable();
            dtTem.Columns.Add("ColumnName");
            dtTem.Columns.Add("Checked", typeof(bool));
            foreach (DataColumn dc in dsVendor.Tables[0].Columns)
            {
                if (!dc.ColumnName.StartsWith("FK", StringComparison.OrdinalIgnoreCase)
                    && dc.ColumnName != "Description"
                    && dc.ColumnName != "DATE_MODIFIED")
                {
                    DataRow drC = dtTem.NewRow();
                    drC["ColumnName"] = dc.ColumnName;
                    if (dc.ColumnName == "Vendor ID" || dc.ColumnName == "Party"
                      || dc.ColumnName == "Account ID" || dc.ColumnName == "Posting A/c")
                    {
                        drC["Checked"] = true;
                    }
                    else
                    {
                        drC["Checked"] = false;
                    }
                    dtTem.Rows.Add(drC);
                }
            }
            return dtTem;
        }
        /// <summary>
        /// Same steps as blExportCustomer for vendors: licence date columns follow their licence,
        /// key columns are forced on, and every dtColumns name must exist in the fetched vendor
        /// table.
        /// </summary>
        public bool blExportVendor(string Path, DataTable dtColumns, string FilterVendor)
        {
            blVendorMaster objVendor = new blVendorMaster(ConnectionString, objSystemDef, objReturnTypes);

            DataRow[] dr = dtColumns.Select("ColumnName='License1' And Checked=1");
            if (dr.Length > 0)
            {
                dr = dtColumns.Select("ColumnName='IssueDate1(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
                dr = dtColumns.Select("ColumnName='ValidTill1(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
            }
            dr = dtColumns.Select("ColumnName='License2' And Checked=1");
            if (dr.Length > 0)
            {
                dr = dtColumns.Select("ColumnName='IssueDate2(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
                dr = dtColumns.Select("ColumnName='ValidTill2(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
            }
            dr = dtColumns.Select("ColumnName='License3' And Checked=1");
            if (dr.Length > 0)
            {
                dr = dtColumns.Select("ColumnName='IssueDate3(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
                dr = dtColumns.Select("ColumnName='ValidTill3(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
            }
            dr = dtColumns.Select("ColumnName='License4' And Checked=1");
            if (dr.Length > 0)
            {
                dr = dtColumns.Select("ColumnName='IssueDate4(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
                dr = dtColumns.Select("ColumnName='ValidTill4(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
            }
            dr = dtColumns.Select("ColumnName='License5' And Checked=1");
            if (dr.Length > 0)
            {
                dr = dtColumns.Select("ColumnName='IssueDate5(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
                dr = dtColumns.Select("ColumnName='ValidTill5(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
            }

            // These four columns are the ones blImportVendor reads to match rows on re-import.
            dr = dtColumns.Select("ColumnName='Vendor ID' And Checked=0");
            if (dr.Length > 0)
            {
                dr[0]["Checked"] = true;
            }
            dr = dtColumns.Select("ColumnName='Party' And Checked=0");
            if (dr.Length > 0)
            {
                dr[0]["Checked"] = true;
            }
            dr = dtColumns.Select("ColumnName='Account ID' And Checked=0");
            if (dr.Length > 0)
            {
                dr[0]["Checked"] = true;
            }
            dr = dtColumns.Select("ColumnName='Posting A/c' And Checked=0");
            if (dr.Length > 0)
            {
                dr[0]["Checked"] = true;
            }

            DataSet dsVendor = new DataSet();
            DataTable tempTable = new DataTable();
            DataSet dsVend = objVendor.blGetAllVendorExl(FilterVendor);
            foreach (DataRow dr1 in dtColumns.Rows)
            {
                DataColumn dc = new DataColumn();
                dc.ColumnName = dr1["ColumnName"].ToString();
                dc.DataType = dsVend.Tables[0].Columns[dr1["ColumnName"].ToString()].DataType;
                tempTable.Columns.Add(dc);
            }
            dsVendor.Tables.Add(tempTable);
            foreach (DataRow dr1 in dsVend.Tables[0].Rows)
            {
                DataRow dr2 = dsVendor.Tables[0].NewRow();
                foreach (DataColumn dc in dsVendor.Tables[0].Columns)
                    if (dr1[dc.ColumnName].ToString() != "")
                        dr2[dc.ColumnName] = dr1[dc.ColumnName];
                dsVendor.Tables[0].Rows.Add(dr2);
            }
            return ExportToExcel(Path, dsVendor);
        }
        #endregion

        #region "Account"
        /// <summary>
        /// Ledger picker: FK columns and DATE_MODIFIED are left out; account id, name and group
        /// start checked.
        /// </summary>
        public DataTable blGetLedgerColumns()
        {
            blLedgerAccount objAcc = new blLedgerAccount(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsAccount = objAcc.blGetAllLedgerExl("0");
            DataTable dtTem = new DataTable();
            dtTem.Columns.Add("ColumnName");
            dtTem.Columns.Add("Checked", typeof(bool));
            foreach (DataColumn dc in dsAccount.Tables[0].Columns)
            {
                if (!dc.ColumnName.StartsWith("FK", StringComparison.OrdinalIgnoreCase)
                    && dc.ColumnName != "DATE_MODIFIED")
                {
                    DataRow drC = dtTem.NewRow();
                    drC["ColumnName"] = dc.ColumnName;
                    if (dc.ColumnName == "Account ID" || dc.ColumnName == "Account Name"
                      || dc.ColumnName == "Account Group")
                    {
                        drC["Checked"] = true;
                    }
                    else
                    {
                        drC["Checked"] = false;
                    }
                    dtTem.Rows.Add(drC);
                }
            }
            return dtTem;
        }
        /// <summary>
        /// Same steps for ledger accounts, forcing account id, name and group, which blImportLedger
        /// reads on re-import.
        /// </summary>
        public bool blExportLedger(string Path, DataTable dtColumns, string FilterAccount)
        {
            blLedgerAccount objAcc = new blLedgerAccount(ConnectionString, objSystemDef, objReturnTypes);

            DataRow[] dr = dtColumns.Select("ColumnName='License1' And Checked=1");
            if (dr.Length > 0)
            {
                dr = dtColumns.Select("ColumnName='IssueDate1(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
                dr = dtColumns.Select("ColumnName='ValidTill1(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
            }
            dr = dtColumns.Select("ColumnName='License2' And Checked=1");
            if (dr.Length > 0)
            {
                dr = dtColumns.Select("ColumnName='IssueDate2(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
                dr = dtColumns.Select("ColumnName='ValidTill2(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
            }
            dr = dtColumns.Select("ColumnName='License3' And Checked=1");
            if (dr.Length > 0)
            {
                dr = dtColumns.Select("ColumnName='IssueDate3(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
                dr = dtColumns.Select("ColumnName='ValidTill3(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
            }
            dr = dtColumns.Select("ColumnName='License4' And Checked=1");
            if (dr.Length > 0)
            {
                dr = dtColumns.Select("ColumnName='IssueDate4(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
                dr = dtColumns.Select("ColumnName='ValidTill4(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
            }
            dr = dtColumns.Select("ColumnName='License5' And Checked=1");
            if (dr.Length > 0)
            {
                dr = dtColumns.Select("ColumnName='IssueDate5(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
                dr = dtColumns.Select("ColumnName='ValidTill5(mm/dd/yyyy)'");
                if (dr.Length > 0)
                {
                    dr[0]["Checked"] = true;
                }
            }

            dr = dtColumns.Select("ColumnName='Account ID' And Checked=0");
            if (dr.Length > 0)
            {
                dr[0]["Checked"] = true;
            }
            dr = dtColumns.Select("ColumnName='Account Name' And Checked=0");
            if (dr.Length > 0)
            {
                dr[0]["Checked"] = true;
            }
            dr = dtColumns.Select("ColumnName='Account Group' And Checked=0");
            if (dr.Length > 0)
            {
                dr[0]["Checked"] = true;
            }

            DataSet dsAccount = new DataSet();
            DataTable tempTable = new DataTable();
            DataSet dsAcc = objAcc.blGetAllLedgerExl(FilterAccount);
            // Every dtColumns row must name a column of the fetched ledger table.
            foreach (DataRow dr1 in dtColumns.Rows)
            {
                DataColumn dc = new DataColumn();
                dc.ColumnName = dr1["ColumnName"].ToString();
                dc.DataType = dsAcc.Tables[0].Columns[dr1["ColumnName"].ToString()].DataType;
                tempTable.Columns.Add(dc);
            }
            dsAccount.Tables.Add(tempTable);
            foreach (DataRow dr1 in dsAcc.Tables[0].Rows)
            {
                DataRow dr2 = dsAccount.Tables[0].NewRow();
                foreach (DataColumn dc in dsAccount.Tables[0].Columns)
                {
                    if (dr1[dc.ColumnName].ToString() != "")
                    {
                        dr2[dc.ColumnName] = dr1[dc.ColumnName];
                    }
                }
                dsAccount.Tables[0].Rows.Add(dr2);
            }
            return ExportToExcel(Path, dsAccount);
        }
        #endregion

        #region "Promotion"
        /// <summary>
        /// Exports all promotion details using field names, then renames the columns by position to
        /// the captions in column 1 of dtColumns. That lines up only when every FieldName exists in
        /// the data, since otherwise the columns shift against the captions.
        /// </summary>
        public bool blExportPromotion(string Path, DataTable dtColumns)
        {
            blSalesPromotion objPrmt = new blSalesPromotion("", ConnectionString, objSystemDef, objReturnTypes);
            objPrmt.ConnectionString = ConnectionString;
            bool Success = false;
            DataSet dsResult = new DataSet();
            DataTable tempTable = new DataTable();
            DataSet dsItr = objPrmt.blGetAllDetail();
            // The first two picker rows (Promotion ID and name in blGetPromoCol order) are forced
            // checked.
            dtColumns.Rows[0]["Checked"] = true;
            dtColumns.Rows[1]["Checked"] = true;
            foreach (DataRow dr in dtColumns.Rows)
            {
                if (dsItr.Tables[0].Columns.Contains(dr["FieldName"].ToString()))
                {
                    DataColumn dc = new DataColumn();
                    dc.ColumnName = dr["FieldName"].ToString();
                    dc.DataType = dsItr.Tables[0].Columns[dr["FieldName"].ToString()].DataType;
                    tempTable.Columns.Add(dc);
                }
            }
            dsResult.Tables.Add(tempTable);
            foreach (DataRow dr in dsItr.Tables[0].Rows)
            {
                DataRow drNew = dsResult.Tables[0].NewRow();
                foreach (DataColumn dc in dsResult.Tables[0].Columns)
                {
                    if (dr[dc.ColumnName].ToString() != "")
                        drNew[dc.ColumnName] = dr[dc.ColumnName];
                }
                dsResult.Tables[0].Rows.Add(drNew);
            }
            // Captions become headers that blImportPromotion reads back and renames to field
            // names.
            for (int i = 0; i < dtColumns.Rows.Count; i++)
            {
                dsResult.Tables[0].Columns[i].ColumnName = dtColumns.Rows[i][1].ToString();
            }
            Success = ExportToExcel(Path, dsResult);
            return Success;

        }
        #endregion
        #endregion
    }
}
