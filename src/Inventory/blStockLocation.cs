/*
 * Handles stock locations: it validates a location before saving, loads a single location with its
 * product and tax links, saves it, and imports locations in bulk from LocModel records. Two data
 * paths exist side by side. The typed dsStockLocation and dsStockLocationList are handed to the
 * blMaster base through dsMaster and dsMasterList, and validation and DownloadData work on them.
 * The untyped dsStockLoc is separate: blGetUniqueStockLoc fills it and sets nUID, and
 * blStockLocAdUpNew saves it and writes the new id back to nUID, so that pair must be called in
 * that order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BrironexDataControls.DataSets;
using BL.Main;
using LMSViewModel.Models;
using GeneralClass;
using static SystemClass.General;


namespace BL.Inventory
{
    class blStockLocation : blMaster
	{
		/// <summary>
		/// Key shared by blGetUniqueStockLoc and blStockLocAdUpNew; 0 makes the save run in add
		/// mode, and each save replaces it with the id that comes back.
		/// </summary>
		public long nUID;
		public dsStockLocation dsStockLocationList;
		public dsStockLocation dsStockLocation;
		/// <summary>
		/// Untyped dataset that blGetUniqueStockLoc fills and hands back, and that
		/// blStockLocAdUpNew saves; the typed base-class datasets never touch it.
		/// </summary>
		private DataSet dsStockLoc = new DataSet();
		private DataSet dsStockLocList = new DataSet();

        public blStockLocation()
		{
			SetDefaults();
		}

        public blStockLocation(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) 
            : base(ConnectionString, objSystemDef, objReturnTypes)
		{
			SetDefaults();
		}

		private void SetDefaults()
		{
			// Each assignment chain stores one instance in both the base field and the typed
			// field, so base routines and this class's own code read and write the same tables.
			dsMasterList = dsStockLocationList = new dsStockLocation();
            dsMaster = dsStockLocation = new dsStockLocation();
            
			dsStockLoc.ExtendedProperties["Tag"] = 126;
            dsStockLocation.ExtendedProperties["Tag"] = 126;

            GetDataSP = "uspStockLocGetAll";
            GetDataForListSP = "uspGetStockLocationConditionally";
            SaveDataSP = "uspStockLocAddUpd";
            DeleteDataSP = "uspStockLocDelete";
            TranTableName = "tblLoc_Mas";
            UniqueColumn = "StockLocation";
            PKIDColumn = "PKLocationID";
            CheckRefrencesSP = "uspStockLocDeleteChk";
            GetUniqueDataSP = "uspStockLocUniqueGet";

            SetSPConnectionProperties();
            
            dsStockLocation.ProdLoc_Lnk.StockLocationColumn.Caption = "StockLocation/N" ;
            dsStockLocation.ProdLoc_Lnk.NameToDisplayColumn.Caption = "NameToDisplay";
        }

        public override dsMessage blValidData()
        {
            BL.CommonUI.blBranch objBranch=new BL.CommonUI.blBranch(ConnectionString ,objSystemDef ,objReturnTypes );
           
            int nResult, nMaxBillLoc;
            int nLocValid = 1;
            // Upper limit on billing locations taken from the registration setting. A converted
            // value from 65 to 90 has 55 taken off, so 65 becomes 10 and 90 becomes 35; any other
            // value is read straight as a number. A result of 0 or less turns off the limit check
            // further down.
            nMaxBillLoc = BrironexConvert.ToInt32(BrironexConvert.ToChar(objSystemDef.RegLocations));
            if (nMaxBillLoc >= 65 && nMaxBillLoc <= 90)
                nMaxBillLoc = nMaxBillLoc - 55;
            else
                nMaxBillLoc = BrironexConvert.ToInt32(objSystemDef.RegLocations);

            // Existing billing-location count for the current user, read from the first cell of
            // the first table the procedure returns.
            DataSet dsTemp = blBillingLocationCount();
            nResult = BrironexConvert.ToInt32(dsTemp.Tables[0].Rows[0][0]);
            if (dsStockLocation.Loc_Mas[0].IsBillingLocation && ((dsStockLocation.Loc_Mas[0].PKID == 0) || (!dsStockLocation.Loc_Mas[0].IsBillingLocation)))
                nResult++;
            else
                nResult--;

            // Starts a new message set on each call so results from an earlier validation are not
            // carried over.
            this.dsMessages = new dsMessage();

            if (nMaxBillLoc > 0 && nResult > nMaxBillLoc)
            {
                this.blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("BillLocGreater", nMaxBillLoc.ToString()), "Billing Location Limit");  
                nLocValid = 0;
            }
            if (dsStockLocation.Loc_Mas[0].StockLocation.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Location Name"), "Location");
                nLocValid = 0;
            }
          
            // The duplicate-name lookup runs only after the limit, name and branch checks above
            // have passed; a duplicate adds a message but does not clear nLocValid.
            if (nLocValid == 1 && CheckDuplicate().Length > 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Unique", "Location"), dsStockLocation.Loc_Mas[0].StockLocation);
            }

            // Rejects an address that already contains the station text, for example the address
            // "12 Main Road, Pune" with the station "Pune".
            if (dsStockLocation.Loc_Mas[0].Address.Length>0 && dsStockLocation.Loc_Mas[0].Station.Length>0)
            {
                if (dsStockLocation.Loc_Mas[0].Address.Contains(dsStockLocation.Loc_Mas[0].Station))
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("StationInAddPart"), "Address");
                }
            }
            if (dsStockLocation.Loc_Mas[0].FKBranchID == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Branch Name"), "Branch");
                nLocValid = 0;
            }

            // Product link rows that have no product are not reported; they are marked with the
            // Delete form mode instead.
            foreach (drProdLoc_Lnk drProdLoc in this.dsStockLocation.ProdLoc_Lnk.Rows)
            {
                if (drProdLoc.FKProdID <= 0)
                {
                    drProdLoc.ModeForm =Convert.ToInt32(FormMode.Delete);
                }
            }

            // The tax-link checks add their messages to the same set, so the caller gets one
            // combined result.
            blValidLocTax(dsMessages,dsStockLocation);
            return dsMessages;

        }

        /// <summary>
        /// Runs three checks on the TaxLoc_Lnk rows of the dataset it is given and adds messages to
        /// dsMessages; it returns nothing itself. The checks are default taxes used more than once,
        /// rows whose TaxAppliedOn differs from DefaultTaxAppliedOn, and rows where only one of the
        /// default tax or the tax is filled.
        /// </summary>
        public void blValidLocTax(dsMessage dsMessages, dsStockLocation dsStockLocation)
        {
            string Locvalidate = "";

            // For each row whose ModeForm is 0, it counts the rows that share its FKDefaultTaxID
            // and are not in mode 2. If more than one matches, for example two rows both set to
            // default tax 5, the row's Code goes into the list.
            drLocTax_Lnk[] drLocTaxLnk = dsStockLocation.TaxLoc_Lnk.GetSelectedRows("ModeForm=0");
            foreach (drLocTax_Lnk drLocTax in drLocTaxLnk)
            {
                drLocTax_Lnk[] drSelectedRow = dsStockLocation.TaxLoc_Lnk.GetSelectedRows("FKDefaultTaxID = " + drLocTax.FKDefaultTaxID.ToString() + " And ModeForm <> 2");
                if (drSelectedRow.Length > 1)
                {
                    // Commas are removed before the substring test so that a code already in the
                    // list is not added a second time.
                    if (!Locvalidate.Replace(",", "").Contains(drLocTax.Code))
                    {
                        Locvalidate = Locvalidate + drLocTax.Code + ", ";
                    }
                }
            }


            // This check covers every row, including rows marked for deletion, and gives one
            // message for each mismatched row.
            foreach (drLocTax_Lnk drLocTax in dsStockLocation.TaxLoc_Lnk.Rows)
            {
                if (drLocTax.TaxAppliedOn != drLocTax.DefaultTaxAppliedOn)
                {
                    blSetErrorMessage(dsMessages, "Please Select proper TaxCode for Location Tax Column ", "Default Tax: " + drLocTax.DefaultTax);
                }
            }

            if (Locvalidate.Length > 0)
            {
                blSetErrorMessage(dsMessages, Locvalidate, "(Repeating Code)-Please Select Unique TaxCode for Default Tax Column ");
            }



            Locvalidate = "";


            // Picks out rows that are not being deleted and have exactly one of FKDefaultTaxID and
            // FKTaxID above zero, with nulls counted as 0; their DefaultTax names go into one
            // comma-separated message.
            drLocTaxLnk = dsStockLocation.TaxLoc_Lnk.GetSelectedRows("(FKDefaultTaxID>0 And IsNull(FKTaxID,0)<=0 And IsNull(ModeForm,0)<>" + FormMode.Delete.GetHashCode() + ") OR (FKTaxID>0 And IsNull(FKDefaultTaxID,0)<=0 And IsNull(ModeForm,0)<>" + FormMode.Delete.GetHashCode() + ") ");

            if (drLocTaxLnk.Length > 0)
            {
                foreach (drLocTax_Lnk dr in drLocTaxLnk)
                {
                    Locvalidate = Locvalidate + dr.DefaultTax + ", ";
                }
                blSetErrorMessage(dsMessages, Locvalidate, SystemClass.GlobalError.GetMessage("CompInfoCode"));

            }


        }

        /// <summary>
        /// Loads location StockLocID into dsStockLoc in three steps: the Loc_Mas row, then its
        /// product-location details through blProduct, then its tax links. The tables are created
        /// only if they are missing, so repeated calls reuse them. The id is also kept in nUID so
        /// that blStockLocAdUpNew edits this record.
        /// </summary>
        public DataSet blGetUniqueStockLoc(long StockLocID)
        {
            nUID = StockLocID;
            if (!dsStockLoc.Tables.Contains("Loc_Mas"))   
                this.dsStockLoc.Tables.Add("Loc_Mas");

            SystemClass.GlobalConnection.GetDataTable(this.dsStockLoc.Tables["Loc_Mas"], "uspStockLocUniqueGet", "MainID", nUID, ConnectionString);

            blProduct objblProd = new BL.Inventory.blProduct(this.ConnectionString, objSystemDef, objReturnTypes);
            objblProd.blProdLocDtlGet(dsStockLoc, 0, StockLocID);
            blGetAllTaxLoc(dsStockLoc,StockLocID);
            return dsStockLoc;
            
        }

        /// <summary>
        /// Puts the single table returned for the product id into a new DataSet each time it is
        /// called.
        /// </summary>
        public DataSet blGetProdStock(long ProdId)
        {
            System.Data.DataSet dsTmp = new System.Data.DataSet();
            dsTmp.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspProdStockGet", "MainID", ProdId, ConnectionString));
            return dsTmp;
        }

        public long blStockLocAdUpNew()
        {
            // Edit mode when a location id is already known, add mode otherwise; the returned id
            // is kept, so a second call on the same instance edits the row it just added.
            char cMode = (nUID > 0 ? 'E' : 'A');
            nUID = SystemClass.GlobalConnection.SetAddDataXML("uspStockLocAddUpd", this.dsStockLoc, cMode, nUID, "tblLoc_Mas", ConnectionString);
            return nUID;
        }
        public DataSet blBillingLocationCount()
        {
            string[] ColName = { "FKUserID" };
            // The user id comes from the static SystemClass.General.objSystemDef, not from this
            // instance's objSystemDef.
            object[] Value = { SystemClass.General.objSystemDef.UserID };
            return SystemClass.GlobalConnection.GetDataSet("uspBillingLocationCount", ColName, Value, ConnectionString);
        }

        public DataSet blProdStockGetByLocation(long FKLocationID)
        {
            System.Data.DataSet dsTmp = new System.Data.DataSet();
            dsTmp.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspProdStockGetByLocation", "FKLocationID", FKLocationID, ConnectionString));
            return dsTmp;
        }
        /// <summary>
        /// Fills TaxLoc_Lnk in any DataSet, creating the table if needed; this is how
        /// blGetUniqueStockLoc loads taxes into dsStockLoc.
        /// </summary>
        public void blGetAllTaxLoc(DataSet dsTax, long FKLocationID)
        {
            if (!dsTax.Tables.Contains("TaxLoc_Lnk")) 
                dsTax.Tables.Add("TaxLoc_Lnk");

            string[] strColName = { "FKLocationID" };
            object[] objRecords = { FKLocationID };
            SystemClass.GlobalConnection.GetDataTable(dsTax.Tables["TaxLoc_Lnk"], "uspTaxLocGetAll", strColName, objRecords, ConnectionString);
            // A default of 0 means rows added later match the "ModeForm=0" filter that
            // blValidLocTax uses for its repeat check.
            dsTax.Tables["TaxLoc_Lnk"].Columns["ModeForm"].DefaultValue = 0;
            dsTax.Tables["TaxLoc_Lnk"].Columns["PrevModeForm"].DefaultValue = 0;
        }
        /// <summary>
        /// Loads tax links into the typed list dataset instead of a caller-supplied one.
        /// </summary>
        public void blGetAllTaxLoc(long FKLocationID)
        {
            SystemClass.GlobalConnection.GetDataTable(dsStockLocationList.TaxLoc_Lnk, "uspTaxLocGetAll", "FKLocationID", FKLocationID, ConnectionString);
        }

        public void blGetAllProductLoc(long FKLocationID)
        {           
            string[] strColName = {"FKLocationID", "FKProdID" };
            // Passes 0 as the product id, along with the location.
            object[] objRecords = { FKLocationID, 0 };
            SystemClass.GlobalConnection.GetDataTable(dsStockLocationList.ProdLoc_Lnk, "uspProdLocDtlGet", strColName, objRecords,ConnectionString);
        }

        public override void blGetUniqueData(long nUID, SystemClass.General.FormMode ModeForm)
        {
            base.blGetUniqueData(nUID, ModeForm);

            // Only when the key is 0 are the user-location rows loaded as well, with 0 as MainID.
            if (nUID == 0)
            {
                string[] strColName = { "MainID" };
                object[] objRecords = { nUID };
                SystemClass.GlobalConnection.GetDataTable(dsStockLocation.UserLoc, "uspLocUserGet", strColName, objRecords, ConnectionString);
            }
        }
        public void blGetUserLocation(string UserLocation)
        {
            string[] strColName = { "UserLocation" };
            object[] objRecords = { UserLocation };
            SystemClass.GlobalConnection.GetDataSet(dsStockLocationList, "uspGetUserLocation", strColName, objRecords, ConnectionString);
        }
        public string blCheckStockLocBranch()
        {
            string strRes = "";
            string[] strColName = new string[1];
            object[] objValues = new object[1];
            return strRes = SystemClass.GlobalConnection.ExecuteSPReturnString("uspStockLocBranchChk", strColName, objValues, strRes, ConnectionString);
        }

        public System.Data.DataSet blGetLocListWithStock(long FKProdID,long FKLocationID)
        {
            string[] strColName = {"FKProdID","FKLocationID"
                                  ,"FKUserID"};
            object[] objValues = { FKProdID, FKLocationID
                                 , objSystemDef.UserID};
            return SystemClass.GlobalConnection.GetDataSet("uspGetLocListWithStock", strColName, objValues, ConnectionString);
        }

        /// <summary>
        /// Imports each LocModel and returns one UpdateModel per input record, in input order; null
        /// or empty input gives an empty list. For each record it loads or starts a location,
        /// copies the fields across, validates, and saves only if validation produced no messages.
        /// Success gives ID set to the saved key; failure gives ID 0 with the message text, which
        /// is also passed to GlobalError.ErrorHandling.
        /// </summary>
        public List<UpdateModel> DownloadData(List<LocModel> Data)
        {
            List<UpdateModel> lstStatus = new List<UpdateModel>();
            if (Data != null && Data.Count > 0)
            {
                blGeneral objblGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
                foreach (LocModel rsl in Data)
                {
                    string strMessage = "";
                    // A null LocationID reads as 0 and takes the Add path.
                    if (rsl.LocationID > 0)
                        blGetUniqueData(rsl.LocationID.GetValueOrDefault(), SystemClass.General.FormMode.Edit);
                    else
                        blGetUniqueData(rsl.LocationID.GetValueOrDefault(), SystemClass.General.FormMode.Add);

                    // If loading gave no Loc_Mas row, a blank row is added to the dataset's first
                    // table and the dataset is marked as being in Add mode.
                    if (dsStockLocation.Tables.Count > 0 && dsStockLocation.Loc_Mas.Count == 0)
                    {
                        DataRow dRow = dsStockLocation.Tables[0].NewRow();
                        dsStockLocation.Tables[0].Rows.Add(dRow);
                        dsStockLocation.ExtendedProperties["ModeForm"] = SystemClass.General.FormMode.Add;
                    }

                    if (dsStockLocation.Tables.Count > 0 && dsStockLocation.Loc_Mas.Count > 0)
                    {
                        drStockLoc dr = dsStockLocation.Loc_Mas[0];
                        dr.StockLocation = rsl.StockLocation;
                        dr.Alias = rsl.Alias;
                        dr.IsBillingLocation = rsl.IsBillingLocation;
                        dr.IsAllProduct = rsl.IsAllProduct;
                        dr.IsAllCustomer = rsl.IsAllCustomer;
                        dr.IsAllVendor = rsl.IsAllVendor;
                        dr.IsAllAccount = rsl.IsAllAccount;
                        dr.IsAllCostCenter = rsl.IsAllCostCenter;
                        dr.IsDifferentTax = rsl.IsDifferentTax;
                        dr.Address = rsl.Address;
                        dr.Station = rsl.Station;
                        // Single quotes in the station name are doubled so the name can sit inside
                        // the quoted filter text; if no station matches, FKStationID keeps its
                        // earlier value.
                        DataSet dsStation = objblGeneral.blList("tblStation_Mas", "PKStationID", "Station", "Station", "Station='" + (rsl.Station ?? "").Replace("'", "''") + "'", false, false);
                        if (dsStation != null && dsStation.Tables.Count > 0 && dsStation.Tables[0].Rows.Count > 0)
                        {
                            dr.FKStationID = BrironexConvert.ToInt64(dsStation.Tables[0].Rows[0]["PKStationID"]);
                        }
                        dr.Locality = rsl.Locality;

                        DataSet dsLoc = objblGeneral.blList("tblLocality_Mas", "PKLocalityID", "Locality", "Locality", "Locality='" + (rsl.Locality ?? "").Replace("'", "''") + "'", false, false);
                        if (dsLoc != null && dsLoc.Tables.Count > 0 && dsLoc.Tables[0].Rows.Count > 0)
                        {
                            dr.FKLocalityID = BrironexConvert.ToInt64(dsLoc.Tables[0].Rows[0]["PKLocalityID"]);
                        }
                        dr.Pincode = rsl.Pincode;
                        dr.Phone1 = rsl.Phone;
                        dr.Phone2 = rsl.Mobile;
                        dr.Fax = rsl.Fax;
                        dr.Email = rsl.Email;
                        dr.Website = rsl.Website;
                        dr.Account = rsl.PostingAc;
                        dr.FKBranchID = rsl.FKBranchID;
                        dr.FKUserID = this.objSystemDef.UserID;
                    }
                    // Validation reads Loc_Mas[0] and the link tables filled by blGetUniqueData
                    // above, so the field copy has to come before it.
                    dsMessage dsMessages = blValidData();
                    if (dsMessages.Messages.Count == 0)
                    {
                        long FKLocationID = blSaveData(ref strMessage);
                        if (string.IsNullOrEmpty(strMessage) == true)
                        {
                            lstStatus.Add(new UpdateModel { PKID = rsl.PKLocationID, ID = FKLocationID });
                        }
                        else
                        {
                            lstStatus.Add(new UpdateModel { PKID = rsl.PKLocationID, ID = 0, Message = strMessage });
                            SystemClass.GlobalError.ErrorHandling(100, null, false, strMessage, "DownloadLocation");
                        }
                    }
                    else
                    {
                        // Joins every validation message into one text, each ending with a CR/LF
                        // line break.
                        foreach (BrironexDataControls.DataSets.drMessage dr in dsMessages.Messages)
                        {
                            strMessage = strMessage + dr.Message + "\r\n";
                        }
                        lstStatus.Add(new UpdateModel { PKID = rsl.PKLocationID, ID = 0, Message = strMessage });
                        SystemClass.GlobalError.ErrorHandling(100, null, false, strMessage, "DownloadLocation");
                    }
                }
            }
            return lstStatus;
        }
    } // class blStockLocation
} // namespace BL.Inventory
