/*
 * Drives the purchase order book on top of the purchase order logic. The constructors tag the
 * shared invoice dataset as a purchase order book transaction with stock flag 'N' and no account
 * posting. blSetBaseProperties names the procedures and turns off the base's footer, reference,
 * margin, rate and count validations. blSetParameterValue should be called before blGetData and
 * blValidData, since both read the location and vendor fields it sets. blGetData loads one entry,
 * blValidData numbers new lines and checks each remaining line's quantities, and the other methods
 * query vendors, products and order status or cancel ordered lines.
 */
using System;
using GeneralClass;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlTypes;
using BrironexDataControls.DataSets;
using SystemClass;
using ErrorClass;

namespace BL.Purchase
{
    class blPurchaseOrderBook : blPurchaseOrd
    {
        #region Declaration
        BL.Main.blGeneral objGenreal;
        #endregion Declaration

        /// <summary>
        /// Set only through blSetParameterValue. While it is false, blValidData skips the vendor
        /// and quantity checks on selected lines.
        /// </summary>
        bool IsNecessaryVendor = false;   //Indicates that Is Necessary to enter Vendor in the case of the Purchase Order
        /// <summary>
        /// blGetData sends this as the location filter. It stays 0 until blSetParameterValue
        /// changes it.
        /// </summary>
        long FKLocationID = 0;

        #region Constructor

        public blPurchaseOrderBook()
        {
            SetDefaults();
        }

        public blPurchaseOrderBook(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            objGenreal = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);

            // These properties are written before blSetProperties runs, so it sees the order
            // book's alias, tag and flags.
            dsInvoice.ExtendedProperties["TranAlias"] = "POBK";
            dsInvoice.ExtendedProperties["Tag"] = 313;
            dsInvoice.ExtendedProperties["TranType"] = 'P';
            dsInvoice.ExtendedProperties["StockFlag"] = 'N';
            dsInvoice.ExtendedProperties["PostInAc"] = false;
            blSetProperties();
        }
        #endregion Constructor
        #region Common Procedures

        public override void blSetBaseProperties()
        {
            GetDataSP = "uspPurchaseOrderBookGet";
            SaveDataSP = "uspOrderBookAddUpd";
            TranTableName = "tblPurchaseOrd_Trn";
            UniqueColumn = "PKID";

            ValidateFooter = false;
            ValidateRefrences = false;
            ValidateMargin = false;
            ValidateBatchColor = false;
            ValidateRates = false;
            // The only switch here that follows a setting instead of a fixed value.
            ApplyPriceList = objSystemDef.UsePriceList;
            CheckZeroQtyNRate = false;
            CheckDetailCount = false;

        }

        public override void blPostSetProperties()
        {
            // The base captions are set first, so the captions assigned below replace any the base
            // gave these columns.
            base.blPostSetProperties();  //Calling the Procedure in the Parent Class

            dsInvoice.Detail.EntryDateColumn.Caption = "Date/L";

            dsInvoice.Detail.MRPColumn.Caption = "MRP/L";
            dsInvoice.Detail.CurrQtyColumn.Caption = "Current Qty/L";

            dsInvoice.Detail.PartyNameColumn.Caption = "Vendor";
            dsInvoice.Detail.SelectColumn.Caption = "Select";
            dsInvoice.Detail.LocationColumn.Caption = "Location";
        }

        /// <summary>
        /// Every cached dataset is cleared before loading, so rows from a previous entry never mix
        /// with the new one.
        /// </summary>
        public override void blGetData(long FKSeriesID, long nUID, SystemClass.General.FormMode ModeForm, bool IncludeImage = false)  //Order By Date is not Specified, which will be done in the DataAccess Layer
        {
            prevTradeDisc = 0;
            dsUniqueID.Clear();
            dsParty.Clear();
            dsProduct.Clear();

            dsInvoiceList.Clear();
            dsReturnList.Clear();

            dsInvoice.ExtendedProperties["ModeForm"] = (int)ModeForm;

            // A nUID of zero means there is nothing to load. The invoice dataset is emptied and no
            // query runs, though ModeForm has already been stored.
            if (nUID == 0) //Indicates that thers is no Row
                dsInvoice.Clear();
            else
            {
                string[] strParam = { "FKSeriesID", "FKLocationID", "PKID", "FKUserID" };
                object[] objValue = { FKSeriesID, FKLocationID, nUID, objSystemDef.UserID };

                GlobalConnection.GetDataSet(dsInvoice, GetDataSP, strParam, objValue, ConnectionString);

                // Detail rows added after loading take this entry's key as their default ID.
                dsInvoice.Detail.IDColumn.DefaultValue = nUID;

                // One helper prepares both the Detail and ReturnDtl tables, with the last argument
                // false for Detail and true for ReturnDtl.
                blSetDetails(dsInvoice, "Detail", TranType,false);

                blSetDetails(dsInvoice, "ReturnDtl", TranType, true);
            }
            Narration = "";
        }

        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            int MaxSrNo;
            // Example: if the highest stored SrNo is 7 and two lines are in Add mode, they get 8
            // and 9 in row order.
            MaxSrNo = blGetOrderBookMaxSrNo(dsInvoice.Transaction[0].FKSeriesID, dsInvoice.Transaction[0].PKInvID);
            foreach (drDetail drDtl in dsInvoice.Detail.Rows)
            {
                // Only lines in Add mode are renumbered; existing lines keep their SrNo.
                if ((int)drDtl["ModeForm"] == (int)General.FormMode.Add)
                    drDtl["SrNo"] = ++MaxSrNo;
                //Newly added in case of Order Book, to validate the Last Row, 
                //)since that row pls dont be there , when the ModeForm is SaveDelete
                //That is why skip that row , through this check

                if ((Int64)drDtl["FKProdID"] <= 0)
                    drDtl["ModeForm"] = (int)General.FormMode.SaveDelete;

                if ((int)drDtl["ModeForm"] != (int)General.FormMode.SaveDelete)
                {
                    if ((Int64)drDtl["FKProdID"] <= 0)
                        blSetErrorMessage(dsMessages, GlobalError.GetMessage("SelProd"), "Detail");

                    // A party counts as missing whether the column is DBNull or holds an ID of 0
                    // or less. The DBNull test comes first, so the cast is never tried on DBNull.
                    if (IsNecessaryVendor && (bool)drDtl["Select"] &&
                        ((drDtl["FKPartyID"] == System.DBNull.Value) || ((Int64)drDtl["FKPartyID"] <= 0)))
                        blSetErrorMessage(dsMessages, GlobalError.GetMessage("VendFor", (string)drDtl["NameToDisplay"]), "Detail");

                    // Fails only when both the paid and the free quantity are zero or less; one
                    // positive amount is enough.
                    if (IsNecessaryVendor && (bool)drDtl["Select"] &&
                        (decimal)drDtl["Qty"] <= 0.0M && (decimal)drDtl["FreeQty"] <= 0.0M)
                        blSetErrorMessage(dsMessages, GlobalError.GetMessage("QtyInVal", (string)drDtl["NameToDisplay"]), "Detail");

                    // Here the quantities must be whole. Each decimal is compared with its Int64
                    // conversion, so 2.5 differs from its converted value and raises an error,
                    // while 3.0 matches.
                    if ((bool)drDtl["SellLoose"] && (decimal)drDtl["ProdConv1"] <= 1)
                    {
                        Int64 Qty1 = BrironexConvert.ToInt64(drDtl["Qty"]);
                        Int64 Qty2 = BrironexConvert.ToInt64((decimal)drDtl["FreeQty"]);

                        decimal Qty11 = (decimal)drDtl["Qty"];
                        decimal Qty22 = (decimal)drDtl["FreeQty"];

                        if (Qty1 != Qty11 || Qty2 != Qty22)
                            blSetErrorMessage(dsMessages, GlobalError.GetMessage("ValDeciQty", (string)drDtl["NameToDisplay"]), "Detail");
                    }

                    // With both quantities in unit '2', only their sum must be whole. Because the
                    // cast to int drops the fraction, 1.5 plus 0.5 gives 2.0 and passes, while 1.5
                    // plus 0.25 gives 1.75 and fails.
                    if (((char)drDtl["QtyUnit"] == '2') && ((char)drDtl["FreeQtyUnit"] == '2'))
                    {
                        decimal TotalQty = (decimal)drDtl["Qty"] + (decimal)drDtl["FreeQty"];

                        if ((TotalQty - (int)TotalQty) > 0.0M)
                            blSetErrorMessage(dsMessages, GlobalError.GetMessage("QtyInVal", (string)drDtl["NameToDisplay"]), "Detail");
                    }
                    // When the units differ, a paid quantity in unit '2' must be whole on its own.
                    if ((char)drDtl["QtyUnit"] != (char)drDtl["FreeQtyUnit"])
                    {

                        if ((char)drDtl["QtyUnit"] == '2')
                        {
                            decimal TotalQty = (decimal)drDtl["Qty"];

                            if ((TotalQty - (int)TotalQty) > 0.0M)
                                blSetErrorMessage(dsMessages, GlobalError.GetMessage("QtyInVal", (string)drDtl["NameToDisplay"]), "Detail");
                        }
                    }

                    // A free quantity in unit '2' beside a paid quantity in another unit must be
                    // whole; with both in unit '2' only the sum is checked above.
                    if ((char)drDtl["FreeQtyUnit"] == '2' && (char)drDtl["QtyUnit"] != '2')
                    {
                        decimal TotalQty = (decimal)drDtl["FreeQty"];

                        if ((TotalQty - (int)TotalQty) > 0.0M)
                            blSetErrorMessage(dsMessages, GlobalError.GetMessage("ValFreeQty", (string)drDtl["NameToDisplay"]), "Detail");
                    }
                }
            }

            string strXMLData = "";
            int iTotalRecords = 0;
            // Runs after every line has its SrNo and mode. The XML text and record count it
            // returns through the ref arguments are not used here.
            blValidateSP(ref strXMLData, ref iTotalRecords); //Calling the Procedure to Validate the Rows and for Particular Columns
            //where Select Statements would be returned , since we are not doing in the Front End 
            //Since we have all the Data in the Front End
            return dsMessages;
        }
        public override void SetTableList()
        {
            base.SetTableList();

            // Replaces whatever list the base built with the detail table alone.
            dtList = new DataTable[] { dtDetail };
        }
       
        #endregion Common Properties
        #region Procedures

        public DataSet blGetProdLastPurDtl(Int64 ProdID)
        {
            return GlobalConnection.GetDataSet("uspProdLastPurDtlGet", "ProdID", ProdID, ConnectionString);
        }

        /// <summary>
        /// Returns text from uspPurOrdIsExist. blCancelOrder treats any non-empty result as a
        /// purchase already received for that line.
        /// </summary>
        public string blPurOrdIsExist(Int64 FKSeriesID, Int64 nUID, Int64 SrNo)
        {
            string[] strParam = { "FKSeriesID", "PKID", "SrNo" };
            object[] objValue = { FKSeriesID, nUID, SrNo };

            return GlobalConnection.ExecuteSPReturnString("uspPurOrdIsExist", strParam, objValue, "", ConnectionString);

        }

        /// <summary>
        /// StationFilter is passed as a whole DataTable, and NoOfVendors defaults to 3.
        /// </summary>
        public DataSet blGetBestVendors(Int64 FKProdID, DataTable StationFilter, int NoOfVendors = 3)
        {
            string[] strParam = { "FKProdID", "NoOfVendors", "StationFilter" };
            object[] objValue = { FKProdID, NoOfVendors, StationFilter };

            return GlobalConnection.GetDataSet("uspGetBestVendors", strParam, objValue, ConnectionString);
        }

        public void blSetParameterValue(bool IsNecessaryVendor, Int64 FKLocationID)
        {
            this.IsNecessaryVendor = IsNecessaryVendor;
            this.FKLocationID = FKLocationID;
        }

        /// <summary>
        /// WarnMessage must not be null on entry, since EndsWith is called on it. Any text the
        /// caller passes stays in front of the product names.
        /// </summary>
        public void blCancelOrder(dsPurchase dsPurchaseOrder, ref string WarnMessage)
        {
            string strErrorMessage;


            foreach (drDetail dr in dsPurchaseOrder.Return.Rows)
            {
                // Each selected Return line that was already purchased has its name and a comma
                // appended and is deselected. For example, products A and B give "A,B,", and then
                // the trailing comma is handled and the heading is put in front.
                if ((bool)dr["Select"])
                {
                    strErrorMessage = blPurOrdIsExist((Int64)dr["FKSeriesID"], (Int64)dr["ID"], (Int64)dr["SrNo"]);

                    if (strErrorMessage.Length > 0)
                    {
                        WarnMessage = WarnMessage + (string)dr["NameToDisplay"] + ",";
                        dr["Select"] = false;
                    }
                }
            }

            if (WarnMessage.EndsWith(","))
            {
                General.RemoveLastComma(ref WarnMessage);
                WarnMessage = "Received Purchase for Following Products :\r\n" + WarnMessage;
            }

            // The whole dataset is sent, including lines just deselected, with the Select flags as
            // they stand after the loop.
            GlobalConnection.SetAddDataXML("uspCancelOrder", dsPurchaseOrder, ConnectionString);
        }

        /// <summary>
        /// Reloads the Return table with lines of status 'O' for the current user, replacing the
        /// rows from an earlier call.
        /// </summary>
        public void blGetOrderdProducts()
        {
            if (dsInvoice != null)
            {
                dsInvoice.Return.Clear();
                dsInvoice.Return.AcceptChanges();
            }

            string[] strParam = { "Status", "FKUserID" };
            object[] objValue = { 'O', objSystemDef.UserID };

            //uspPurOrdDtlGet - Get Display Name for ProdColor and ProdSize from Combination Macro
            GlobalConnection.GetDataTable(dsInvoice.Return, "uspPurOrdDtlGet", strParam, objValue, ConnectionString);
        }
         public string blGetProdUPC(Int64 FKProductID)
        {
            // Asks uspIsMasterIDExist about the product ID under master type "Product" and returns
            // its text.
            string[] strParam1 = { "FKLinkedID", "MasterType" };
            object[] objValue1 = { FKProductID, "Product" };
            return GlobalConnection.ExecuteSPReturnString("uspIsMasterIDExist", strParam1, objValue1, null, ConnectionString);
        }
          
        public DataSet blAWACSVendor(string FKVendorID)
        {
            string[] strParam = { "FKVendorID" };
            object[] objValue = { FKVendorID };
            return GlobalConnection.GetDataSet("uspGetAWACSVendor", strParam, objValue, ConnectionString);
        }

        public DataSet blGetVendorProd()
        {
            return GlobalConnection.GetDataSet("uspVendorProdRelation",  ConnectionString);
        }
        #endregion Procedures
    }
}
