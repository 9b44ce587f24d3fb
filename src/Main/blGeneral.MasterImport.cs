/*
 * Maps rows of an exported master dataset onto local master records through a table of import link
 * rows, and saves link data through stored procedures. SetID finds a link row by master type and
 * by source ID, alias or name, and returns the linked local ID or 0. blImportMasterData runs the
 * per-master import steps in a fixed order for XML exports, and only the colour and CSV product
 * steps otherwise, collecting messages in a dsMessage. Each import step shown loops over the
 * exported rows and finds the matching link row by source PKID. When that row's FKLinkedID is "-1"
 * the step creates a local record and writes the new ID back into the link row; when TranAlias is
 * "PROD" and aliases are off, it overwrites the existing record instead.
 */
using System;
using System.Data;
using GeneralClass;
namespace BL.Main
{
    partial class blGeneral : blBase
    {
        #region SetID 
        /// <summary>
        /// This method is using for set Master ID as per data selection made in linking import 
        /// </summary>
        public long SetID(DataSet dsImportIDs, string MasterType , long ID, string Alias, bool  XML,string Name,ref string NameToDisplay)
        {
            // With no table in the link dataset no lookup can run, so the result is 0.
            if (dsImportIDs.Tables.Count > 0)
            {
                // Starts empty, so if no branch below applies (not XML or ID not positive, and
                // both alias and name empty), Length is 0 and the result is 0.
                DataRow[] drIDAlias= new DataRow[0];
                // Lookup key priority is the source ID, then alias, then name. The source ID is
                // used only for XML imports with a positive ID. For example, XML false, Alias ""
                // and Name "Soap" filters on PartyMasterName='Soap'.
                if (XML && ID > 0)
                {
                    // Isnull(...,0) makes link rows with a null source ID compare as 0, so they
                    // can never match the positive ID required here.
                    drIDAlias = dsImportIDs.Tables[0].Select("MasterType='" + MasterType + "' And Isnull(PartyMasterID,0)="+ID.ToString());
                }
                else if (Alias !="")
                {
                    // Single quotes are doubled so the value stays inside the quoted literal of
                    // the DataTable.Select filter; "O'Neil" becomes 'O''Neil'.
                    drIDAlias = dsImportIDs.Tables[0].Select("MasterType='" + MasterType + "' And Isnull(PartyMasterAlias,'')='" +Alias.Replace("'","''") +"'");
                }
                else if (Name != "")
                {
                    drIDAlias = dsImportIDs.Tables[0].Select("MasterType='" + MasterType + "' And Isnull(PartyMasterName,'')='" + Name.Replace("'", "''") + "'");
                }

                // Only the first matching link row is used if several share the same key.
                if (drIDAlias.Length > 0)
                {
                    // A link row whose FKLinkedID is 0 or below counts as unlinked; the result is
                    // 0 and NameToDisplay keeps the caller's value.
                    if (GeneralClass.BrironexConvert.ToInt64(drIDAlias[0]["FKLinkedID"]) > 0)
                    {
                        ID = GeneralClass.BrironexConvert.ToInt64(drIDAlias[0]["FKLinkedID"]);
                        // NameToDisplay changes only here, to the linked record's name, so callers
                        // can show which local record was chosen.
                        NameToDisplay = GeneralClass.BrironexConvert.ToString(drIDAlias[0]["LinkedName"]);
                    }
                    else
                    {
                        ID = 0;
                    }
                }
                else
                {
                    ID = 0;
                }
            }
            else
            {
                ID = 0;
            }

            // 0 means no usable link was found, whichever path was taken.
            return ID;
        }
        /// <summary>
        /// This method is using for set Product ID in price list rows
        /// </summary>
        public DataSet blSetIDPriceList(DataSet dsPriceList,DataSet dsImportIDs)
        {
            // Rows of the first table are changed in place, and the same dataset is returned.
            foreach (DataRow drPriceList in dsPriceList.Tables[0].Rows)
            {
                string NameToDisplay = GeneralClass.BrironexConvert.ToString(drPriceList["NameToDisplay"]);

                // Matching is by name only: Alias is "" and XML is false, so the ID branch never
                // runs and FKProdID is passed but not used as a key. If no link is found, FKProdID
                // becomes 0 and NameToDisplay is unchanged.
                drPriceList["FKProdID"] = SetID(dsImportIDs, "Product", GeneralClass.BrironexConvert.ToInt64(drPriceList["FKProdID"]), "", false, GeneralClass.BrironexConvert.ToString(drPriceList["NameToDisplay"]), ref NameToDisplay);
                drPriceList["NameToDisplay"] = NameToDisplay;
                // Every row gets this remark, whether or not a link was found.
                drPriceList["Remarks"] = "Updated By Format Definition";
            }
            return dsPriceList;
        }
        #endregion

        #region blIDAddUpd
        /// <summary>
        /// Sends the whole dataset to uspImportIDsAddUpd with ModeForm 'A' and the alias flag.
        /// result is passed by value, so nothing the call does can change it here.
        /// </summary>
        public void  blIDAddUpd(DataSet dsProdVendor,bool IsUseAlias)
        {
            {
                long result = 0;
                string[] strParam =  {"ModeForm", "UseAlias" };
                object[] objParam = { 'A',  IsUseAlias };

                SystemClass.GlobalConnection.SetAddDataXML("uspImportIDsAddUpd", dsProdVendor, result, strParam, objParam, ConnectionString);
            }
        }


        /// <summary>
        /// Builds one "RGRegNo" link row per party, using the party's own PKID as both FKLinkedID
        /// and PKPartyID, then saves them all in a single blLinkIDAddUpd call.
        /// </summary>
        public void blLinkParty(DataSet dsPartyList, char PartyType)
        {
            BrironexDataControls.DataSets.dsMasterIDs dsPartyIDs = new BrironexDataControls.DataSets.dsMasterIDs();
            // The table goes to the save call under the name "Detail" rather than its typed name.
            dsPartyIDs.MasterIDs.TableName = "Detail";
            foreach (DataRow drPartyList in dsPartyList.Tables[0].Rows)
            {
                DataRow drNew= dsPartyIDs.MasterIDs.NewRow();
                // The row is attached to the table first, and its columns are filled afterwards.
                dsPartyIDs.MasterIDs.Rows.Add(drNew);
                drNew["MasterType"] = "RGRegNo";
                drNew["PartyMasterID"] = 0;
                drNew["PartyMasterAlias"] = GeneralClass.BrironexConvert.ToString(drPartyList["RGRegNo"]); ;
                // PartyMasterName is set only when the party has a registration number; otherwise
                // the column keeps its default.
                if (GeneralClass.BrironexConvert.ToString(drPartyList["RGRegNo"]) != "")
                {
                    drNew["PartyMasterName"] = GeneralClass.BrironexConvert.ToString(drPartyList["Party"]);
                }
                drNew["FKLinkedID"] = GeneralClass.BrironexConvert.ToInt64(drPartyList["PKID"]);
                drNew["PKPartyID"] = GeneralClass.BrironexConvert.ToInt64(drPartyList["PKID"]);
                drNew["PartyType"] = PartyType ;
            }

            blLinkIDAddUpd(dsPartyIDs);
        }

        /// <summary>
        /// Uses the same procedure as blIDAddUpd, but with only the IsLink flag set to true instead
        /// of ModeForm and UseAlias.
        /// </summary>
        public void blLinkIDAddUpd(DataSet dsProdVendor)
        {
            {
                long result = 0;
                string[] strParam = { "IsLink" };
                object[] objParam = { true };

                SystemClass.GlobalConnection.SetAddDataXML("uspImportIDsAddUpd", dsProdVendor, result, strParam, objParam, ConnectionString);
              
            }
        }
        #endregion

        #region blLinkiOrderAddUpd

        /// <summary>
        /// Sends the dataset as an XML string from DataSet.GetXml, together with Type as
        /// MasterType, to uspUPCAddUpd.
        /// </summary>
        public void blLinkiOrderAddUpd(DataSet dsProdVendor, char Type)
        {
            {

                string[] strParam = { "AddData", "MasterType" };
                object[] objParam = { dsProdVendor.GetXml(), Type };

                dsProdVendor = SystemClass.GlobalConnection.GetDataSet("uspUPCAddUpd", strParam, objParam, ConnectionString);

            }
        }
        #endregion
        #region blImportHSN

        public void blImportHSN(DataSet dsExport, DataSet dsLinkedID, string TranAlias)
        {
            // TranAlias is kept on the instance for the import helpers that read it.
            this.TranAlias = TranAlias;
            // Turning constraints off lets exported rows be edited without constraint checks.
            dsExport.EnforceConstraints = false;
            // Product rows take precedence: if the export has both Product and PriceList tables,
            // only Product is processed.
            if (dsLinkedID.Tables.Contains("Product") == true && dsExport.Tables.Contains("Product") == true)
                foreach (DataRow drExport in dsExport.Tables["Product"].Rows)
                {
                    // The export row's NameToDisplay is matched against PartyMasterName in the
                    // Product link table, with quotes doubled for the filter.
                    DataRow[] drIDAlias = dsLinkedID.Tables["Product"].Select("PartyMasterName='" + GeneralClass.BrironexConvert.ToString(drExport["NameToDisplay"]).Replace("'", "''") + "'");
                    // HSN data is applied only when the product is linked to a positive local ID
                    // and the UpdateHSN system setting is on.
                    if (GeneralClass.BrironexConvert.ToInt64(drIDAlias[0]["FKLinkedID"]) > 0 && objSystemDef.UpdateHSN == true)
                    {
                        ImportHSN(drExport, GeneralClass.BrironexConvert.ToInt64(drIDAlias[0]["FKLinkedID"]));
                    }
                }
            else if (dsLinkedID.Tables.Contains("Product") == true && dsExport.Tables.Contains("PriceList") == true)
                foreach (DataRow drExport in dsExport.Tables["PriceList"].Rows)
                {
                    // Price list rows are matched by name in the same way as product rows.
                    DataRow[] drIDAlias = dsLinkedID.Tables["Product"].Select("PartyMasterName='" + GeneralClass.BrironexConvert.ToString(drExport["NameToDisplay"]).Replace("'", "''") + "'");
                    if (GeneralClass.BrironexConvert.ToInt64(drIDAlias[0]["FKLinkedID"]) > 0 && objSystemDef.UpdateHSN == true)
                    {
                        ImportHSN(drExport, GeneralClass.BrironexConvert.ToInt64(drIDAlias[0]["FKLinkedID"]));
                    }
                }

        }

        /// <summary>
        /// Loads the linked product in Update mode and reads SalesTaxRate from its first Product
        /// row. That value, or null when no product row loaded, goes with the export row and ID to
        /// ImportHSNCSV.
        /// </summary>
        private void ImportHSN(DataRow drMaster, long FKProdID)
        {
            object oResult = null;


            {
                BL.Inventory.blProductMaster objProdMaster = new Inventory.blProductMaster(ConnectionString, objSystemDef, objReturnTypes);
                objProdMaster.blGetUniqueData(FKProdID, SystemClass.General.FormMode.Update);

                BrironexDataControls.DataSets.dsProductMaster dsProduct = objProdMaster.dsProduct;
                if (dsProduct.Tables.Count > 0 && dsProduct.Product.Count > 0)
                {
                    oResult = ((DataRow)dsProduct.Product[0])["SalesTaxRate"];
                }
            }

            ImportHSNCSV(drMaster, FKProdID, oResult);

        }

        #endregion

        #region blImportMasterData Methods
        /// <summary>
        /// Each step that takes dsMessages may add error rows to it, and the dataset is returned
        /// even when it is empty.
        /// </summary>
        public BrironexDataControls.DataSets.dsMessage blImportMasterData(DataSet dsExport, DataSet dsLinkedID, bool IsUseAlias, string TranAlias, bool IsXMLFormat)
        {
            this.TranAlias = TranAlias;
            BrironexDataControls.DataSets.dsMessage dsMessages = new BrironexDataControls.DataSets.dsMessage();
            dsExport.EnforceConstraints = false;

            // In the XML path, account groups are imported before accounts, which look up the
            // AccountGroup link rows. Stations also run before accounts, which remap FKStationID,
            // and category groups run before categories, with products near the end.
            if (IsXMLFormat)
            {
                ImportStation(dsLinkedID);
                ImportProdAttribute(dsExport, dsLinkedID, IsUseAlias);
                ImportAccGroup(dsExport, dsLinkedID, IsUseAlias);
                ImportAccount(dsExport, dsLinkedID, IsUseAlias, dsMessages);
                ImportTaxType(dsExport, dsLinkedID, IsUseAlias, dsMessages);
                ImportHSN(dsExport, dsLinkedID);
                ImportCatgGroup(dsExport, dsLinkedID, IsUseAlias);
                ImportProdCategory(dsExport, dsLinkedID, IsUseAlias, dsMessages);
                ImportMktGroup(dsExport, dsLinkedID, IsUseAlias);
                ImportSchedule(dsExport, dsLinkedID);
                ImportGeneric(dsExport, dsLinkedID, IsUseAlias);
                ImportProduct(dsExport, dsLinkedID, IsUseAlias, dsMessages);
                ImportCarrier(dsLinkedID, IsUseAlias);
                ImportColor(dsLinkedID);

            }
            else
            {
                // Non-XML exports import only colours and then products from the CSV layout.
                ImportColor(dsLinkedID);
                ImportProductCSV(dsExport, dsLinkedID, IsUseAlias, dsMessages);
            }

            return dsMessages;

        }



        /// <summary>
        /// The whole step is skipped when the link dataset has no Attribute table.
        /// </summary>
        private void ImportProdAttribute(DataSet dsExport, DataSet dsLinkedID, bool IsUseAlias)
        {
            if (dsLinkedID.Tables.Contains("Attribute"))
            {
                Inventory.blProdAttribute objProdAttr = new Inventory.blProdAttribute(ConnectionString, objSystemDef, objReturnTypes);
                long result = 0;
                string ErrorMessage = "";

                foreach (DataRow drExport in dsExport.Tables["ProdAttr_Mas"].Rows)
                {
                    // The link row is found by the exported row's source PKID.
                    DataRow[] drIDAlias = dsLinkedID.Tables["Attribute"].Select("PartyMasterID=" + BrironexConvert.ToInt64(drExport["PKID"]).ToString());
                    // FKLinkedID is compared as a string with "-1", which marks a record still to
                    // be created locally.
                    if (BrironexConvert.ToString(drIDAlias[0]["FKLinkedID"]) == "-1") //-1 in id means new.....
                    {
                        // Loading the source PKID in Add mode tells whether a local record with
                        // that ID already exists; an empty table means it does not.
                        objProdAttr.blGetUniqueData(BrironexConvert.ToInt64(drExport["PKID"]), SystemClass.General.FormMode.Add);
                        BrironexDataControls.DataSets.dsProdAttribute dsProdAttribute = objProdAttr.dsProdAttribute;
                        // The current user is stamped on the export row before it is copied into
                        // the typed dataset.
                        drExport["FKUserID"] = objSystemDef.UserID;

                        // With no local record of that ID and aliases off, the row is inserted
                        // keeping its source PKID, and that same ID becomes the link. For example,
                        // source PKID 15 gives local record 15 and FKLinkedID 15.
                        if (dsProdAttribute.Tables[0].Rows.Count == 0 && IsUseAlias == false)
                        {
                            dsProdAttribute.ProdAttribute_Mas.AddNewRowByItemArray(drExport);
                            objProdAttr.blProdAttrImportRowNew(dsProdAttribute);
                            drIDAlias[0]["FKLinkedID"] = BrironexConvert.ToInt64(drExport["PKID"]);
                        }
                        else
                        {
                            // Otherwise the row is saved with PKID 0 through blSaveData, and the
                            // value it returns is written as the link ID.
                            drExport["PKID"] = 0;
                            dsProdAttribute.Tables[0].Clear();
                            dsProdAttribute.ProdAttribute_Mas.AddNewRowByItemArray(drExport);
                            result = objProdAttr.blSaveData(true, ref ErrorMessage);
                            drIDAlias[0]["FKLinkedID"] = result;
                        }
                    }
                    else if (TranAlias == "PROD" && IsUseAlias == false)
                    {
                        // In the update branch the record is looked up by the source PKID, not by
                        // FKLinkedID, and is overwritten only if it is found.
                        objProdAttr.blGetUniqueData(BrironexConvert.ToInt64(drExport["PKID"]), SystemClass.General.FormMode.Update);
                        BrironexDataControls.DataSets.dsProdAttribute dsProdAttribute = objProdAttr.dsProdAttribute;
                        drExport["FKUserID"] = objSystemDef.UserID;

                        if (dsProdAttribute.Tables[0].Rows.Count > 0)
                        {
                            dsProdAttribute.Tables[0].Clear();
                            dsProdAttribute.ProdAttribute_Mas.AddNewRowByItemArray(drExport);
                            result = objProdAttr.blSaveData(true, ref ErrorMessage);
                        }
                    }

                }
            }
        }
        #endregion

        #region "ImportAccGroup"
        /// <summary>
        /// Follows the same create-or-update pattern as ImportProdAttribute, for account groups.
        /// </summary>
        private void ImportAccGroup(DataSet dsExport, DataSet dsLinkedID, bool IsUseAlias)
        {
            if (dsLinkedID.Tables.Contains("AccountGroup"))
            {
                Account.blAccGroup objAccGroup = new Account.blAccGroup(ConnectionString, objSystemDef, objReturnTypes);
                long result = 0;
                string ErrorMessage = "";
                string NameToDisplay = "";

                foreach (DataRow drExport in dsExport.Tables["AccGrp_Mas"].Rows)
                {
                    DataRow[] drIDAlias = dsLinkedID.Tables["AccountGroup"].Select("PartyMasterID=" + BrironexConvert.ToInt64(drExport["PKID"]).ToString());
                    if (BrironexConvert.ToString(drIDAlias[0]["FKLinkedID"]) == "-1") //-1 in id means new.....
                    {
                        BrironexDataControls.DataSets.dsAccountGrp dsAccGrp = objAccGroup.dsAccountGrp;
                        objAccGroup.blGetUniqueData(BrironexConvert.ToInt64(drExport["PKID"]), SystemClass.General.FormMode.Add);

                        // The parent group reference AccountGroupMaster is remapped through the
                        // AccountGroup link rows before the row is copied.
                        long AgMasterId = SetID(dsLinkedID, "AccountGroup", BrironexConvert.ToInt64(drExport["AccountGroupMaster"]), ref NameToDisplay);
                        drExport["AccountGroupMaster"] = AgMasterId;

                        // FKUserID is set only when the export table has that column.
                        if (drExport.Table.Columns.Contains("FKUserID")) drExport["FKUserID"] = objSystemDef.UserID;
                        if (dsAccGrp.Tables[0].Rows.Count == 0 && IsUseAlias == false)
                        {
                            dsAccGrp.AccGrp_Mas.AddNewRowByItemArray(drExport);
                            objAccGroup.blAccGrpImportRowNew(dsAccGrp);
                            drIDAlias[0]["FKLinkedID"] = BrironexConvert.ToInt64(drExport["PKID"]);
                        }
                        else
                        {
                            drExport["PKID"] = 0;
                            dsAccGrp.Tables[0].Clear();
                            dsAccGrp.AccGrp_Mas.AddNewRowByItemArray(drExport);
                            result = objAccGroup.blSaveData(true, ref ErrorMessage);
                            drIDAlias[0]["FKLinkedID"] = result;
                        }
                    }
                    else if (TranAlias == "PROD" && IsUseAlias == false)
                    {
                        BrironexDataControls.DataSets.dsAccountGrp dsAccGrp = objAccGroup.dsAccountGrp;
                        objAccGroup.blGetUniqueData(BrironexConvert.ToInt64(drExport["PKID"]), SystemClass.General.FormMode.Add);

                        long AgMasterId = SetID(dsLinkedID, "AccountGroup", BrironexConvert.ToInt64(drExport["AccountGroupMaster"]), ref NameToDisplay);
                        drExport["AccountGroupMaster"] = AgMasterId;

                        if (drExport.Table.Columns.Contains("FKUserID")) drExport["FKUserID"] = objSystemDef.UserID;
                        // The existing group is overwritten only when loading by source PKID
                        // returned a row.
                        if (dsAccGrp.Tables[0].Rows.Count > 0)
                        {
                            dsAccGrp.Tables[0].Clear();
                            dsAccGrp.AccGrp_Mas.AddNewRowByItemArray(drExport);
                            result = objAccGroup.blSaveData(true, ref ErrorMessage);
                        }
                    }

                }
            }
        }


        #endregion

        #region "ImportAccount"
        /// <summary>
        /// Follows the create-or-update pattern for ledger accounts, remapping station, locality
        /// and account group IDs through the link rows. An account whose group resolves to 0 is
        /// reported instead of saved.
        /// </summary>
        private void ImportAccount(DataSet dsExport, DataSet dsLinkedID, bool IsUseAlias, BrironexDataControls.DataSets.dsMessage dsMessages)
        {
            if (dsLinkedID.Tables.Contains("Account"))
            {
                Account.blLedgerAccount objLedgerAccount = new Account.blLedgerAccount(ConnectionString, objSystemDef, objReturnTypes);
                long result = 0;
                string ErrorMessage = "";
                string NameToDisplay = "";

                foreach (DataRow drExport in dsExport.Tables["Account"].Rows)
                {
                    DataRow[] drIDAlias = dsLinkedID.Tables["Account"].Select("PartyMasterID=" + BrironexConvert.ToInt64(drExport["PKID"]).ToString());
                    if (BrironexConvert.ToString(drIDAlias[0]["FKLinkedID"]) == "-1") //-1 in id means new.....
                    {
                        objLedgerAccount.blGetUniqueData(BrironexConvert.ToInt64(drExport["PKID"]), SystemClass.General.FormMode.Add);
                        BrironexDataControls.DataSets.dsLedgerAccount dslent = objLedgerAccount.dsLedgerAccount;
                        if (drExport.Table.Columns.Contains("FKUserID"))
                        {
                            drExport["FKUserID"] = objSystemDef.UserID;
                        }

                        // Station and locality IDs are remapped before the group check, so they
                        // are written even if the account is then skipped.
                        long Stationid = SetID(dsLinkedID, "Station", BrironexConvert.ToInt64(drExport["FKStationID"]), ref NameToDisplay);
                        long Localityid = SetID(dsLinkedID, "Locality", BrironexConvert.ToInt64(drExport["FKLocalityID"]), ref NameToDisplay);
                        drExport["FKStationID"] = Stationid;
                        drExport["FKLocalityID"] = Localityid;


                        //set Account Group
                        long AgMasterId = SetID(dsLinkedID, "AccountGroup", BrironexConvert.ToInt64(drExport["FKAccGrpID"]), ref NameToDisplay);

                        // With no group resolved, an error naming NameToDisplay is added and the
                        // account is not saved, so its link row stays "-1".
                        if (AgMasterId == 0)
                        {
                            blSetErrorMessage(dsMessages, NameToDisplay, "Account");
                        }
                        else
                        {
                            drExport["FKAccGrpID"] = AgMasterId;

                            // As in the other steps, the source PKID is kept only when no local
                            // record uses it and aliases are off; otherwise the account is saved
                            // with PKID 0 and the returned value becomes the link.
                            if (dslent.Tables[0].Rows.Count == 0 && IsUseAlias == false)
                            {
                                dslent.AccountMas.AddNewRowByItemArray(drExport);
                                objLedgerAccount.blAccImportRowNew(dslent);
                                drIDAlias[0]["FKLinkedID"] = BrironexConvert.ToInt64(drExport["PKID"]);
                            }
                            else
                            {
                                drExport["PKID"] = 0;
                                dslent.Tables[0].Clear();
                                dslent.AccountMas.AddNewRowByItemArray(drExport);
                                result = objLedgerAccount.blSaveData(true, ref ErrorMessage);
                                drIDAlias[0]["FKLinkedID"] = result;
                            }
                        }
                    }
                    else if (TranAlias == "PROD" && IsUseAlias == false)
                    {
                        objLedgerAccount.blGetUniqueData(BrironexConvert.ToInt64(drExport["PKID"]), SystemClass.General.FormMode.Update);
                        BrironexDataControls.DataSets.dsLedgerAccount dslent = objLedgerAccount.dsLedgerAccount;

                        if (drExport.Table.Columns.Contains("FKUserID"))
                        {
                            drExport["FKUserID"] = objSystemDef.UserID;
                        }

                        // In the update branch the station is set to 0 and the locality keeps its
                        // exported value.
                        drExport["FKStationID"] = 0;

                        //set Account Group
                        long AgMasterId = SetID(dsLinkedID, "AccountGroup", BrironexConvert.ToInt64(drExport["FKAccGrpID"]), ref NameToDisplay);

                        // In the update branch too, an unresolved group adds an error message and
                        // leaves the record unchanged.
                        if (AgMasterId == 0)
                        {
                            blSetErrorMessage(dsMessages, NameToDisplay, "Account");
                        }
                        else
                        {
                            drExport["FKAccGrpID"] = AgMasterId;

                            // The existing account is overwritten only when loading by source PKID
                            // returned a row.
                            if (dslent.Tables[0].Rows.Count > 0)
                            {
                                dslent.Tables[0].Clear();
                                dslent.AccountMas.AddNewRowByItemArray(drExport);
                                result = objLedgerAccount.blSaveData(true, ref ErrorMessage);
                            }
                        }


                    }

                }
            }
        }


        #endregion
    }
}
