/*
 * Looks up products for a transaction screen through one stored procedure, either by barcode or by
 * the text shown for the item. The long overload of blGetProductByBarcode works out two
 * item-inclusion flags from the transaction alias, ZeroQty and system settings, then passes them
 * with nineteen named parameters and fills the caller's dsProduct. The short overload and
 * blSetProductByBarcode both send their calls through that long overload. blGetProdVendorWise
 * fills a product list for a single vendor.
 */
using BL.Main;
using GeneralClass;
using BrironexDataControls.DataSets;
using SystemClass;
using System;
using System.Collections.Generic;

namespace BL.Inventory
{
    internal class blProductService : blBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public blProductService() { }
        public blProductService(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes) { }

        #region Product Barcode List

        public void blGetProductByBarcode(dsProduct dsProduct, string Barcode, long FKLocationID, long FKProdID, long FKLotID, bool ZeroQty, object InvoiceDate, Int64 TranLocationID, bool ItemByBarcode, string TranAlias, bool IsExpiredBatch = false,bool AllowNearExp=true)
        {
            // Fills in the parameters the short overload lacks: empty display name and category
            // filter, vendor 0, and vendor-wise filtering off.
            blGetProductByBarcode(dsProduct, Barcode, FKLocationID, FKProdID, FKLotID, ZeroQty, InvoiceDate, "", "", TranLocationID, ItemByBarcode, TranAlias, IsExpiredBatch, 0, false, AllowNearExp);
        }
        public void blGetProductByBarcode(dsProduct dsProduct, string Barcode, long FKLocationID, long FKProdID, long FKLotID, bool ZeroQty, object InvoiceDate, string NameToDisplay, string ProdCatgFilter, long TranLocationID, bool ItemByBarcode, string TranAlias, bool IsExpiredBatch = false, long FKVendorID = 0, bool ProdVendorWise = false, bool AllowNearExp = true)
        {
            // Both flags start false and are switched on only by the alias checks below. Any alias
            // that is not listed leaves them false.
            bool InclDiscItem = false;
            bool ShowDiscItem = false;
            // For the six aliases listed here InclDiscItem is set whatever ZeroQty is. For "SINV"
            // and "SPSL" it depends on ZeroQty.
            if (TranAlias == "SRTN" || TranAlias == "SDRN" || TranAlias == "SCRN" || TranAlias == "PRTN" || TranAlias == "PDRN" || TranAlias == "PCRN")
            {
                InclDiscItem = true;
            }
            else if (TranAlias == "SINV" || TranAlias == "SPSL")
            {
                if (ZeroQty) InclDiscItem = true;
            }

            // ShowDiscItem needs two things: the DiscItemTillStock system setting and one of these
            // four aliases. For example, "SORD" with the setting off leaves it false.
            if (objSystemDef.DiscItemTillStock)
            {
                if (TranAlias == "SINV" || TranAlias == "SPSL" || TranAlias == "SGRN" || TranAlias == "SORD")
                {
                    ShowDiscItem = true;
                }
            }

            // Barcode must not be null, since its Length is read here. Input longer than 18
            // characters is treated as a display name. For example, a 20-character entry becomes
            // NameToDisplay and Barcode becomes "0".
            if (Barcode.Length > 18)
            {
                NameToDisplay = Barcode;
                Barcode = "0";
            }
            // Names and values are matched by position. A new parameter must go into the same slot
            // in both arrays.
            string[] paramarr = new string[] { "Barcode", "FKLocationID", "FKProdID", "FKLotID", "ZeroQty", "InvoiceDate", "NameToDisplay", "ProdCatgFilter", "TranLocationID", "ItemByBarcode", "TranAlias", "InclDiscItem", "ShowDiscItem", "FKVendorID", "ProdVendorWise", "IsExpiredBatch", "NegStock", "OrderBy", "AllowNearExp" };
            // NegStock and OrderBy come from objSystemDef, not from the caller.
            object[] valuearr = new object[] { Barcode, FKLocationID, FKProdID, FKLotID, ZeroQty, InvoiceDate, NameToDisplay, ProdCatgFilter, TranLocationID, ItemByBarcode, TranAlias, InclDiscItem, ShowDiscItem, FKVendorID, ProdVendorWise, IsExpiredBatch, objSystemDef.NegStock, objSystemDef.BatchListSorting, AllowNearExp };
            GlobalConnection.GetDataSet(dsProduct, "uspGetProductByBarcode", paramarr, valuearr, ConnectionString);
        }
        /// <summary>
        /// Decides whether the typed text is a barcode or a name before running the main lookup.
        /// </summary>
        public void blSetProductByBarcode(dsProduct dsProduct, string NameToDisplay, long FKProdID, bool ZeroQty, long FKLocationID, long FKLotID, object TrnDate, Int64 TranLocationID, bool ItemByBarcode, string TranAlias)
        {
            string barcode = "0";
            // An empty NameToDisplay keeps barcode "0" and the caller's FKProdID.
            if (NameToDisplay != string.Empty)
            {
                bool resultCheck = General.IsDigit(NameToDisplay);
                if (resultCheck == true)
                {
                    // When General.IsDigit accepts the text, it becomes the barcode and FKProdID
                    // is cleared to 0, so the lookup does not also filter by product. The text is
                    // still sent as NameToDisplay. A numeric string over 18 characters ends up
                    // back as a name with barcode "0".
                    barcode = NameToDisplay;
                    FKProdID = 0;
                }
            }
            // Sends null as the category filter and leaves IsExpiredBatch, vendor and near-expiry
            // at their defaults.
            blGetProductByBarcode(dsProduct, barcode, FKLocationID, FKProdID, FKLotID, ZeroQty, TrnDate, NameToDisplay, null, TranLocationID, ItemByBarcode, TranAlias);
        }

        public void blGetProdVendorWise(dsListProduct dsProduct, long FKVendorID)
        {
            // The vendor id is sent under the parameter name "MainID".
            string[] paramArr = new string[] { "MainID" };
            object[] valueArr = new object[] { FKVendorID };
            GlobalConnection.GetDataSet(dsProduct, "uspProdVendDtl", paramArr, valueArr, ConnectionString);
        }
        #endregion
    }
}
