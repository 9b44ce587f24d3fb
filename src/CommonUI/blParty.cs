/*
 * Builds a customer's or vendor's price list in dsParty.PriceList from three sources: the product
 * master, another party's saved price list, and rows the user picks from a set of duplicates. Each
 * add path first looks for an existing entry with the same key. New keys are added directly, and
 * matches are copied into a separate dsCustVend that is returned to the caller. Rows marked
 * Select=1 in that returned set can then be passed to blAddDuplicateProductInPriceList, which adds
 * them anyway. Every path reads dsParty.Transaction[0], so dsParty must be filled with at least
 * one Transaction row before any method here is called.
 */
using System;
using System.Data;
using System.Data.SQLite;

using BrironexDataControls.DataSets;
namespace BL.CommonUI
{
 
    //-----------------------------------------------------
    // Business logic layer for Party Module ( Customer/Vendor)
    // Date: 10/09/2014
    //-----------------------------------------------------

    class blParty : BL.Main.blMaster
    {
        #region Datasets
        /// <summary>
        /// Working dataset: Transaction[0] supplies the owner ids, and PriceList receives every new
        /// row.
        /// </summary>
        public dsCustVend dsParty;
        public dsCustVend dsPartyList;
        #endregion

        #region Constructor
        public blParty()
            : base()
        {

        }

        /// <summary>
        /// Sets paramerters for connecting to database
        /// </summary>
        /// <param name="ConnectionString">Connection string for Database</param>
        /// <param name="objSystemDef">System Definition object Type</param>
        /// <param name="objReturnTypes">System Return Type</param>
        public blParty(String ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }


        #endregion

        #region Methods

        /// <summary>
        /// Loads products through uspGetRatesOfAllProduct and builds one price row per product,
        /// visiting products in NameToDisplay order. For example, if product PKID 7 with MRP 50
        /// already has a row with ModeForm other than 2, empty batch and color, and no dates, its
        /// new row goes to the returned set instead of dsParty.
        /// </summary>
        public dsCustVend blGetRatesOfAllProduct(string ProductFilter, char RateFlag, char PartyFlag)
        {
            dsProduct dsProduct = new dsProduct();
            // Only rows whose key already exists end up here; the caller gets it back to decide on
            // them.
            dsCustVend dsDuplicate = new dsCustVend(PartyFlag);
            string[] _ParamName = { "FilterProduct", "RateFlag" };
            object[] _ParamValue = { ProductFilter, RateFlag };
            SystemClass.GlobalConnection.GetDataSet(dsProduct, "uspGetRatesOfAllProduct", _ParamName, _ParamValue, ConnectionString);


            drPriceList drPriceList;
            DataRow[] drDuplicate;
            foreach (drProduct drProd in dsProduct.Product.Select("", "NameToDisplay"))
            {
                // GetNewRow leaves the row detached, so it can either be attached to dsParty or
                // have its values copied elsewhere.
                drPriceList = dsParty.PriceList.GetNewRow();
                // The duplicate check uses the product's PKID and MRP directly, before
                // blSetProductDetails fills the new row.
                drDuplicate = dsParty.PriceList.Select("ModeForm<>2 And IsNull(Batch,'')='' And IsNull(Color,'')='' And FromDate is Null And ToDate Is Null And FKProdID  = " + GeneralClass.BrironexConvert.ToInt64(drProd["PKID"]) + " And MRP=" + GeneralClass.BrironexConvert.ToDecimal(drProd["MRP"]), "NameToDisplay");

                blSetProductDetails(drPriceList, drProd, PartyFlag);

                if (drDuplicate.Length == 0)
                    dsParty.PriceList.Rows.Add(drPriceList);
                else
                    dsDuplicate.PriceList.Rows.Add(drPriceList.ItemArray);
            }
            dsProduct = null;
            return dsDuplicate;


        }

        /// <summary>
        /// Appends one row to the first table of the given dataset; that table must have all five
        /// named columns.
        /// </summary>
        private static void SetValueForDuplicateData(System.Data.DataSet dsDuplicate, long FKProdID, string NameToDisplay, decimal MRP, decimal Rate, string RateUnit)
        {
            DataRow drowDuplicate = dsDuplicate.Tables[0].NewRow();
            drowDuplicate["FKProdID"] = FKProdID;
            drowDuplicate["NameToDisplay"] = NameToDisplay;
            drowDuplicate["MRP"] = MRP;
            drowDuplicate["Rate"] = Rate;
            drowDuplicate["RateUnit"] = RateUnit;
            dsDuplicate.Tables[0].Rows.Add(drowDuplicate);
        }

        /// <summary>
        /// Copies the price list of party FKPartyID into dsParty. dsFilter can limit the copy to
        /// selected products. Rows whose key already exists are returned as duplicates.
        /// </summary>
        public dsCustVend blAddCopyFromPartyData(long FKPartyID, DataSet dsFilter, char PartyFlag)
        {
            blParty obj = null;
            // Any flag other than 'C' creates a vendor object; its dsParty serves only as a
            // container for the fetched rows.
            if (PartyFlag == 'C')
                obj = new blCustomer(ConnectionString, objSystemDef, objReturnTypes);
            else
                obj = new blVendorMaster(ConnectionString, objSystemDef, objReturnTypes);

            dsCustVend dsPartyPriceList = obj.dsParty;
            dsCustVend dsDuplicate = new dsCustVend(PartyFlag);
            dtPriceList dtPriceList = new dtPriceList();
            if (PartyFlag == 'V')
            {
                // When the current party's Status is "R", FKPartyID is passed as the refer-by id
                // instead of the main id.
                if (dsParty.Transaction[0].Status=="R")
                {
                    dtPriceList = blGetVendorReferByPriceList(0, FKPartyID);
                    dsPartyPriceList.PriceList.Merge(dtPriceList);
                }
                else
                {
                    dtPriceList = blGetVendorReferByPriceList(FKPartyID, 0);
                    dsPartyPriceList.PriceList.Merge(dtPriceList);
                }
            }
            else
            {
                if (dsParty.Transaction[0].Status == "R")
                {
                    dtPriceList = blGetCustomerReferByPriceList(0, FKPartyID);
                }
                else
                {
                    dtPriceList = blGetCustomerReferByPriceList(FKPartyID, 0);
                }
                dsPartyPriceList.PriceList.Merge(dtPriceList);
            }
            if (dsPartyPriceList.PriceList.Count > 0)
            {
                bool IsFilterRecord = false;
                DataRow[] drFilter = new DataRow[0];
                DataRow[] drows;
                foreach (drPriceList dr in dsPartyPriceList.PriceList.Rows)
                {
                    IsFilterRecord = false;
                    // The filter applies only when dsFilter's first table has at least one row
                    // with Selected=1. In that case, drFilter holds the selected rows for this
                    // product.
                    if (dsFilter.Tables.Count > 0 && dsFilter.Tables[0].Rows.Count > 0 && dsFilter.Tables[0].Select("Selected=1").Length > 0)
                    {
                        drFilter = null;
                        drFilter = dsFilter.Tables[0].Select("Selected=1 and PKProdID=" + GeneralClass.BrironexConvert.ToInt64(dr["FKProdID"]));
                        IsFilterRecord = true;
                    }
                    // Copies the row if its product is selected, or if dsFilter has no tables or
                    // no Selected=1 rows, in which case every row is copied.
                    if ((IsFilterRecord == true && drFilter.Length > 0) || (dsFilter.Tables.Count == 0 || (!IsFilterRecord && dsFilter.Tables.Count > 0 && dsFilter.Tables[0].Select("Selected=1").Length == 0)))
                    {
                        // This duplicate key adds batch and color to product and MRP. Single
                        // quotes are doubled for the filter syntax, so batch A'1 becomes 'A''1'.
                        drows = dsParty.PriceList.Select("ModeForm<>2 And FKProdID  = " + dr.FKProdID + " And IsNull(Batch,'')='" + (dr.Batch ?? "").Replace("'", "''") + "' And IsNull(Color,'')='" + (dr.Color ?? "").Replace("'", "''") + "' And MRP=" + dr.MRP);
                        // Re-points the copied row at the current owner. A Fax of "R" stores
                        // FKStateID as the refer-by id and clears the party id; otherwise PKID
                        // becomes the party id.
                        if (dsParty.Transaction[0].Fax == "R")
                        {
                            dr.FKReferByID = dsParty.Transaction[0].FKStateID;
                            dr.FKPartyID = 0;
                        }
                        else
                        {
                            dr.FKPartyID = dsParty.Transaction[0].PKID;
                            dr.FKReferByID = 0;
                        }
                        dr.FKUserID = objSystemDef.UserID;
                        // The row belongs to the fetched table, so only its values are added,
                        // never the row itself.
                        if (drows.Length == 0)
                            dsParty.PriceList.Rows.Add(dr.ItemArray);
                        else
                            dsDuplicate.PriceList.Rows.Add(dr.ItemArray);
                    }
                }
            }
            obj = null;
            return dsDuplicate;
        }
        /// <summary>
        /// Adds each duplicate row the user marked with Select=1 (null counts as 0) to dsParty as a
        /// new row. This deliberately keeps a second entry with the same key. Columns not assigned
        /// below, such as dates, stay at their defaults.
        /// </summary>
        public void blAddDuplicateProductInPriceList(dsCustVend dsDuplicate)
        {


            drPriceList[] drPriceList = dsDuplicate.PriceList.GetSelectedRows("IsNull(Select,0)=1");
            drPriceList drPartyPriceList;
            foreach (drPriceList dr in drPriceList)
            {
                drPartyPriceList = dsParty.PriceList.GetNewRow();
                drPartyPriceList.FKProdID = dr.FKProdID;
                drPartyPriceList.NameToDisplay = dr.NameToDisplay;
                drPartyPriceList.NameToPrint = dr.NameToPrint;
                drPartyPriceList.MRP = dr.MRP;
                drPartyPriceList.Rate = dr.Rate;
                drPartyPriceList.RateUnit = dr.RateUnit;
                drPartyPriceList.IsBatchApplied = dr.IsBatchApplied;
                drPartyPriceList.IsColorApplied = dr.IsColorApplied;
                drPartyPriceList.Batch = dr.Batch;
                drPartyPriceList.Color = dr.Color;
                drPartyPriceList.FKUserID = objSystemDef.UserID;
                drPartyPriceList.FKMktGroupID = dr.FKMktGroupID;
                drPartyPriceList.GroupName = dr.GroupName;
                // Same owner rule as in blAddCopyFromPartyData: a Fax of "R" makes the row a
                // refer-by entry.
                if (dsParty.Transaction[0].Fax == "R")
                {
                    drPartyPriceList.FKReferByID = dsParty.Transaction[0].FKStateID;
                    drPartyPriceList.FKPartyID = 0;
                }
                else
                {
                    drPartyPriceList.FKPartyID = dsParty.Transaction[0].PKID;
                    drPartyPriceList.FKReferByID = 0;
                }
                dsParty.PriceList.Rows.Add(drPartyPriceList);
            }
        }

        /// <summary>
        /// Set Product Price List For Hide Product Details
        /// </summary>
        public void blSetProductDetails(drPriceList drPriceList, drProduct drProd, char PartyFlag)
        {
            // Fills a detached row from the product and assigns the owner by the same Fax rule
            // used in the other add paths.
            drPriceList.FKProdID = drProd.PKID;
            drPriceList.NameToDisplay = drProd.NameToDisplay;
            drPriceList.NameToPrint = drProd.NameToPrint;
            drPriceList.MRP = drProd.MRP;
            drPriceList.FKMktGroupID = drProd.FKMktGroupID;
            drPriceList.GroupName = drProd.GroupName;
            drPriceList.FKUserID = objSystemDef.UserID;

            if (dsParty.Transaction[0].Fax == "R")
            {
                drPriceList.FKReferByID = dsParty.Transaction[0].FKStateID;
                drPriceList.FKPartyID = 0;
            }
            else
            {
                drPriceList.FKPartyID = dsParty.Transaction[0].PKID;
                drPriceList.FKReferByID = 0;
            }
            char PriceRateUnit;
            // Customers get the sale rate with MRPSaleRateUnit; any other flag gets the purchase
            // rate with PurchaseRateUnit.
            if (PartyFlag == 'C')
            {
                drPriceList.Rate = drProd.SaleRate;
                PriceRateUnit = drProd.MRPSaleRateUnit;
            }
            else
            {
                drPriceList.Rate = drProd.PurchaseRate;
                PriceRateUnit = drProd.PurchaseRateUnit;
            }


            drPriceList.IsBatchApplied = drProd.IsBatchApplied;
            drPriceList.IsColorApplied = drProd.IsColorApplied;
            // Blank batch and color make this the product's default entry, which is the same shape
            // blGetRatesOfAllProduct checks for duplicates.
            drPriceList.Batch = "";
            drPriceList.Color = "";

            // '1' selects the product's Unit1 and '2' selects Unit2. Any other value falls back to
            // Unit1, so the rate unit is always filled.
            switch (PriceRateUnit)
            {
                case '1':
                    drPriceList.RateUnit = GeneralClass.BrironexConvert.ToString(drProd["Unit1"]);
                    break;
                case '2':
                    drPriceList.RateUnit = GeneralClass.BrironexConvert.ToString(drProd["Unit2"]);
                    break;
                default:
                    drPriceList.RateUnit = GeneralClass.BrironexConvert.ToString(drProd["Unit1"]);
                    break;
            }
        }
        /// <summary>
        /// Fetches a customer price list through uspPriceListTrnGet. Callers here pass either the
        /// customer id or the refer-by id and leave the other as 0.
        /// </summary>
        public dtPriceList blGetCustomerReferByPriceList(long FKCustomerID, long FKReferByID)
        {
            dtPriceList dt = new dtPriceList();
            string[] _ParamName = { "MainID", "FKReferByID" };
            object[] _ParamValue = { FKCustomerID, FKReferByID };
            SystemClass.GlobalConnection.GetDataTable(dt, "uspPriceListTrnGet", _ParamName, _ParamValue, ConnectionString);
            return dt;
        }

   

        /// <summary>
        /// Vendor counterpart that calls uspVendorPriceListTrnGet, with the same id-or-refer-by
        /// convention.
        /// </summary>
        public dtPriceList blGetVendorReferByPriceList(long FKVendorID, long FKReferByID)
        {
            dtPriceList dt = new dtPriceList();
            string[] _ParamName = { "MainID", "FKReferByID" };
            object[] _ParamValue = { FKVendorID, FKReferByID };
            SystemClass.GlobalConnection.GetDataTable(dt, "uspVendorPriceListTrnGet", _ParamName, _ParamValue, ConnectionString);
            return dt;
        }

        #endregion





    }
}
