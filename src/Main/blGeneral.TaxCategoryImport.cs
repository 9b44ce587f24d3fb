/*
 * Imports tax types, category groups, product categories, market groups, carriers and colours from
 * an export DataSet into the local masters. A linked-ID DataSet maps each source record's
 * PartyMasterID to its local FKLinkedID. A mapping entry whose FKLinkedID is -1 is created
 * locally: its foreign keys to other masters are first translated through SetID against the
 * matching mapping table, then the row is inserted under its source PKID when that PKID is free
 * and aliases are off, and otherwise saved with PKID 0. The resulting local ID is written back
 * into FKLinkedID, and ImportProdCategory reads the Tax and CategoryGroup mappings that
 * ImportTaxType and ImportCatgGroup write. Entries that are already linked are updated in place
 * only when TranAlias is "PROD" and aliases are off.
 */
using System;
using System.Data;

using System.ServiceModel;

using GeneralClass;
using BrironexDataControls;
using BrironexDataControls.DataSets;
using SystemClass;
using MySqlX.XDevAPI.Relational;
using System.Linq.Expressions;



using System.Linq;


namespace BL.Main
{
    internal partial class blGeneral : blBase
    {

        #region     Common Import

        /// <summary>
        /// Imports each Tax_Mas export row, but only when the Tax mapping table exists. Rows are
        /// matched to their mapping entry through PartyMasterID equal to the export PKID. The
        /// export row is rewritten in place with local IDs before it is handed to blTaxMas, so
        /// drExp holds no source foreign keys afterwards. dsMessages collects one message, tagged
        /// "Tax Type", for each required lookup that fails.
        /// </summary>
        private void ImportTaxType(DataSet dsExport, DataSet dsLinkedID, bool IsUseAlias, dsMessage dsMessages)
        {
            if (dsLinkedID.Tables.Contains("Tax"))
            {
                // A single blTaxMas instance serves every row, and its dsTax is reloaded by
                // blGetUniqueData before each row uses it.
                CommonUI.blTaxMas obj = new CommonUI.blTaxMas(ConnectionString, objSystemDef, objReturnTypes);

                Int64 int64ID;
                string strErrMessage = "";
                bool Validate = true;
                string strErrorLog = "";

                foreach (DataRow drExp in dsExport.Tables["Tax_Mas"].Rows)
                {
                    // Validate is declared outside the loop and must be reset here; without the
                    // reset, one failed row would stop every later row from being saved.
                    Validate = true;

                    // The filter is built from the numeric PKID, so a source PKID of 15 selects
                    // the mapping entry with PartyMasterID=15. Only the first match is read.
                    DataRow[] drLinked = dsLinkedID.Tables["Tax"].Select("PartyMasterID=" + BrironexConvert.ToInt64(drExp["PKID"]).ToString());

                    // An FKLinkedID of -1 marks a source tax with no local counterpart yet, and
                    // such a row takes this insert path. Any other value falls to the update
                    // branch below.
                    if (BrironexConvert.ToString(drLinked[0]["FKLinkedID"]) == "-1")
                    {
                        // The importing user is stamped into FKUserID only when the export carries
                        // that column; writing to a missing column would throw.
                        if (drExp.Table.Columns.Contains("FKUserID"))
                            drExp["FKUserID"] = objSystemDef.UserID;

                        // Loads the local tax with the source PKID in Add mode. The number of rows
                        // this leaves in dsTax's first table decides below whether that PKID can
                        // be reused for a direct insert.
                        obj.blGetUniqueData(BrironexConvert.ToInt64(drExp["PKID"]), General.FormMode.Add);
                        dsTaxMaster dsIm = obj.dsTax;


                        // FKSPPostAccID, FKRPostAccID and FKCPostAccID are required. For each of
                        // them, a SetID result of 0 counts as unmapped: strErrMessage is added to
                        // dsMessages and Validate is cleared. The other lookups still run, so
                        // every missing key of the row gets reported.
                        Int64 intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKSPPostAccID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            blSetErrorMessage(dsMessages,strErrMessage, "Tax Type");
                            Validate = false;
                        }
                        else
                        {

                            // Replaces the source account ID in the export row with the local ID
                            // taken from the Account mapping.
                            drExp["FKSPPostAccID"] = intID;
                        }


                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKRPostAccID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            blSetErrorMessage(dsMessages, strErrMessage, "Tax Type");
                            Validate = false;
                        }
                        else
                        {

                            drExp["FKRPostAccID"] = intID;
                        }


                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKCPostAccID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            blSetErrorMessage(dsMessages, strErrMessage,"Tax Type");
                            Validate = false;
                        }
                        else
                        {

                            drExp["FKCPostAccID"] = intID;
                        }

                        // From FKTPostAccID onward the posting accounts are optional. An unmapped
                        // account is stored as DBNull rather than 0 and leaves Validate untouched,
                        // so the row still saves with that slot empty.
                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKTPostAccID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            drExp["FKTPostAccID"] = DBNull.Value;
                        }
                        else
                        {

                            drExp["FKTPostAccID"] = intID;
                        }


                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKICPostAccID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            drExp["FKICPostAccID"] = DBNull.Value;
                        }
                        else
                        {

                            drExp["FKICPostAccID"] = intID;
                        }


                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKSCPostAccID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            drExp["FKSCPostAccID"] = DBNull.Value;
                        }
                        else
                        {

                            drExp["FKSCPostAccID"] = intID;
                        }


                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKAdSCPostAccID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            drExp["FKAdSCPostAccID"] = DBNull.Value;
                        }
                        else
                        {

                            drExp["FKAdSCPostAccID"] = intID;
                        }



                        // The numbered FKAdSCPostAccID1 to FKAdSCPostAccID3 slots follow the same
                        // optional rule: mapped IDs replace source IDs, and unmapped ones become
                        // DBNull.
                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKAdSCPostAccID1"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            drExp["FKAdSCPostAccID1"] = DBNull.Value;
                        }
                        else
                        {

                            drExp["FKAdSCPostAccID1"] = intID;
                        }


                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKAdSCPostAccID2"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            drExp["FKAdSCPostAccID2"] = DBNull.Value;
                        }
                        else
                        {

                            drExp["FKAdSCPostAccID2"] = intID;
                        }


                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKAdSCPostAccID3"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            drExp["FKAdSCPostAccID3"] = DBNull.Value;
                        }
                        else
                        {

                            drExp["FKAdSCPostAccID3"] = intID;
                        }




                        // The FKRCM account slots are also optional, and a missing mapping never
                        // blocks the save.
                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKRCMTPostAccID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            drExp["FKRCMTPostAccID"] = DBNull.Value;
                        }
                        else
                        {

                            drExp["FKRCMTPostAccID"] = intID;
                        }


                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKRCMSCPostAccID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            drExp["FKRCMSCPostAccID"] = DBNull.Value;
                        }
                        else
                        {

                            drExp["FKRCMSCPostAccID"] = intID;
                        }



                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKRCMAdSCPostAccID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            drExp["FKRCMAdSCPostAccID"] = DBNull.Value;
                        }
                        else
                        {

                            drExp["FKRCMAdSCPostAccID"] = intID;
                        }


                        // The FKBT account slots close the optional group, with the same DBNull
                        // fallback as the slots before them.
                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKBTSPPostAccID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            drExp["FKBTSPPostAccID"] = DBNull.Value;
                        }
                        else
                        {

                            drExp["FKBTSPPostAccID"] = intID;
                        }


                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKBTRPostAccID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            drExp["FKBTRPostAccID"] = DBNull.Value;
                        }
                        else
                        {

                            drExp["FKBTRPostAccID"] = intID;
                        }



                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKBTCPostAccID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            drExp["FKBTCPostAccID"] = DBNull.Value;
                        }
                        else
                        {

                            drExp["FKBTCPostAccID"] = intID;
                        }

                        // HSN is remapped only when the HSN mapping table exists, the export has
                        // an FKHSNID column and its value is above 0. A positive HSN that cannot
                        // be mapped fails the row. An FKHSNID of 0 never reaches SetID and ends up
                        // as DBNull below.
                        if (dsLinkedID.Tables.Contains("HSN") && drExp.Table.Columns.Contains("FKHSNID") &&
                            BrironexConvert.ToInt64(drExp["FKHSNID"]) > 0)
                        {

                            intID = SetID(dsLinkedID, "HSN", BrironexConvert.ToInt64(drExp["FKHSNID"]), ref strErrMessage);
                            if (intID == 0)
                            {
                                blSetErrorMessage(dsMessages, strErrMessage, "Tax Type");
                                Validate = false;
                            }
                            else
                            {

                                drExp["FKHSNID"] = intID;
                            }
                        }
                        else if(drExp.Table.Columns.Contains("FKHSNID"))
                        {
                            // The column check guards this write, because setting a column the
                            // export lacks would throw.
                            drExp["FKHSNID"] = DBNull.Value;
                        } 


                        // A row that failed any required lookup is not saved, and its mapping
                        // entry keeps FKLinkedID at -1.
                        if (Validate)
                        {
                            // A direct insert keeps the source PKID. For example, source tax 15
                            // with no local tax 15 and aliases off is inserted as 15, and its
                            // mapping gets FKLinkedID 15.
                            if (dsIm.Tables[0].Rows.Count == 0 && !IsUseAlias)
                            {
                                dsIm.Tax_Mas.AddNewRowByItemArray(drExp);

                                // The row is written through blSetTaxImportRow, whose result is
                                // not read. The link is then set to the source PKID itself.
                                obj.blSetTaxImportRow(dsIm);

                                drLinked[0]["FKLinkedID"] = BrironexConvert.ToInt64(drExp["PKID"]);
                            }
                            else
                            {
                                // When the PKID is already taken or aliases are on, PKID is zeroed
                                // and the loaded data is cleared, so only this row is passed to
                                // blSaveData. The ID that blSaveData returns becomes the link; for
                                // example, a clash on 15 that saves as 42 sets FKLinkedID to 42.
                                drExp["PKID"] = 0;
                                // Clearing removes whatever blGetUniqueData loaded for the
                                // clashing PKID before the export row is added.
                                dsIm.Tables[0].Clear();
                                dsIm.Tax_Mas.AddNewRowByItemArray(drExp);

                                int64ID = obj.blSaveData(true, ref strErrorLog);

                                drLinked[0]["FKLinkedID"] = int64ID;
                            }
                        }
                    }
                    else if (TranAlias == "PROD" && !IsUseAlias)
                    {
                        // This update path serves already linked rows. The local record is loaded
                        // in Modify mode by the source PKID, not by the FKLinkedID value.
                        obj.blGetUniqueData(BrironexConvert.ToInt64(drExp["PKID"]), General.FormMode.Modify);
                        dsTaxMaster dsIm = obj.dsTax;


                        if (drExp.Table.Columns.Contains("FKUserID"))
                        {
                            drExp["FKUserID"] = objSystemDef.UserID;
                        }

                        // The required and optional account remapping repeats the insert path rule
                        // for rule, so any change to one path has to be made in the other as well.
                        Int64 intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKSPPostAccID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            blSetErrorMessage(dsMessages,strErrMessage,"Tax Type");
                            Validate = false;
                        }
                        else
                        {

                            drExp["FKSPPostAccID"] = intID;
                        }


                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKRPostAccID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            blSetErrorMessage(dsMessages, strErrMessage, "Tax Type");
                            Validate = false;
                        }
                        else
                        {

                            drExp["FKRPostAccID"] = intID;
                        }


                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKCPostAccID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            blSetErrorMessage(dsMessages, strErrMessage, "Tax Type");
                            Validate = false;
                        }
                        else
                        {

                            drExp["FKCPostAccID"] = intID;
                        }

                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKTPostAccID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            drExp["FKTPostAccID"] = DBNull.Value;
                        }
                        else
                        {

                            drExp["FKTPostAccID"] = intID;
                        }


                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKICPostAccID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            drExp["FKICPostAccID"] = DBNull.Value;
                        }
                        else
                        {

                            drExp["FKICPostAccID"] = intID;
                        }


                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKSCPostAccID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            drExp["FKSCPostAccID"] = DBNull.Value;
                        }
                        else
                        {

                            drExp["FKSCPostAccID"] = intID;
                        }


                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKAdSCPostAccID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            drExp["FKAdSCPostAccID"] = DBNull.Value;
                        }
                        else
                        {

                            drExp["FKAdSCPostAccID"] = intID;
                        }



                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKAdSCPostAccID1"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            drExp["FKAdSCPostAccID1"] = DBNull.Value;
                        }
                        else
                        {

                            drExp["FKAdSCPostAccID1"] = intID;
                        }


                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKAdSCPostAccID2"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            drExp["FKAdSCPostAccID2"] = DBNull.Value;
                        }
                        else
                        {

                            drExp["FKAdSCPostAccID2"] = intID;
                        }


                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKAdSCPostAccID3"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            drExp["FKAdSCPostAccID3"] = DBNull.Value;
                        }
                        else
                        {

                            drExp["FKAdSCPostAccID3"] = intID;
                        }


                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKRCMTPostAccID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            drExp["FKRCMTPostAccID"] = DBNull.Value;
                        }
                        else
                        {

                            drExp["FKRCMTPostAccID"] = intID;
                        }


                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKRCMSCPostAccID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            drExp["FKRCMSCPostAccID"] = DBNull.Value;
                        }
                        else
                        {

                            drExp["FKRCMSCPostAccID"] = intID;
                        }



                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKRCMAdSCPostAccID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            drExp["FKRCMAdSCPostAccID"] = DBNull.Value;
                        }
                        else
                        {

                            drExp["FKRCMAdSCPostAccID"] = intID;
                        }



                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKBTSPPostAccID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            drExp["FKBTSPPostAccID"] = DBNull.Value;
                        }
                        else
                        {

                            drExp["FKBTSPPostAccID"] = intID;
                        }


                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKBTRPostAccID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            drExp["FKBTRPostAccID"] = DBNull.Value;
                        }
                        else
                        {

                            drExp["FKBTRPostAccID"] = intID;
                        }



                        intID = SetID(dsLinkedID, "Account", BrironexConvert.ToInt64(drExp["FKBTCPostAccID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            drExp["FKBTCPostAccID"] = DBNull.Value;
                        }
                        else
                        {

                            drExp["FKBTCPostAccID"] = intID;
                        }


                        // The HSN rule matches the insert path: a positive but unmapped HSN fails
                        // the row, and anything else is cleared to DBNull.
                        if (dsLinkedID.Tables.Contains("HSN") && drExp.Table.Columns.Contains("FKHSNID") &&
                            BrironexConvert.ToInt64(drExp["FKHSNID"]) > 0)
                        {

                            intID = SetID(dsLinkedID, "HSN", BrironexConvert.ToInt64(drExp["FKHSNID"]), ref strErrMessage);
                            if (intID == 0)
                            {
                                blSetErrorMessage(dsMessages, strErrMessage, "Tax Type");
                                Validate = false;
                            }
                            else
                            {

                                drExp["FKHSNID"] = intID;
                            }
                        }
                        else if (drExp.Table.Columns.Contains("FKHSNID"))
                        {
                            drExp["FKHSNID"] = DBNull.Value;
                        } 


                        // The row is saved only when Modify mode found a local record; a missing
                        // record is skipped without a message. Nothing on this path writes
                        // FKLinkedID.
                        if (Validate)
                        {
                            if (dsIm.Tables[0].Rows.Count > 0)
                            {
                                // The loaded record is replaced by the remapped export row, so
                                // every column is taken from the export.
                                dsIm.Tables[0].Clear();
                                dsIm.Tax_Mas.AddNewRowByItemArray(drExp);

                                int64ID = obj.blSaveData(true, ref strErrorLog);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Imports CatgGroup_Mas rows when the CategoryGroup mapping table exists. It follows the
        /// same insert-or-update flow as ImportTaxType, but there are no foreign keys to remap and
        /// no validation, so every unlinked row is saved. Errors from blSaveData go into
        /// strErrMessage, which is not reported.
        /// </summary>
        private void ImportCatgGroup(DataSet dsExport, DataSet dsLinkedID, bool IsUseAlias)
        {
            if (dsLinkedID.Tables.Contains("CategoryGroup"))
            {
                Inventory.blCatgGroup obj = new Inventory.blCatgGroup(ConnectionString, objSystemDef, objReturnTypes);

                Int64 int64ID;
                string strErrMessage = "";

                foreach (DataRow drExp in dsExport.Tables["CatgGroup_Mas"].Rows)
                {
                    DataRow[] drLinked = dsLinkedID.Tables["CategoryGroup"].Select("PartyMasterID=" + BrironexConvert.ToInt64(drExp["PKID"]).ToString());
                    
                    // An FKLinkedID of -1 means the group is not linked yet and must be created
                    // locally.
                    if (BrironexConvert.ToString(drLinked[0]["FKLinkedID"]) == "-1")
                    {
                        if (drExp.Table.Columns.Contains("FKUserID"))
                            drExp["FKUserID"] = objSystemDef.UserID;

                        obj.blGetUniqueData(BrironexConvert.ToInt64(drExp["PKID"]), General.FormMode.Add);
                        dsCategoryGroupLevel dsIm = obj.dsCategoryGroupLevel;

                        // A free source PKID with aliases off is inserted as is through
                        // blCatgGroupImport, and the link becomes that same PKID.
                        if (dsIm.Tables[0].Rows.Count == 0 && !IsUseAlias)
                        {
                            dsIm.CatgGroup_Mas.AddNewRowByItemArray(drExp);

                            obj.blCatgGroupImport(dsIm);

                            drLinked[0]["FKLinkedID"] = BrironexConvert.ToInt64(drExp["PKID"]);
                        }
                        else
                        {
                            // Otherwise PKID 0 is saved through blSaveData, and the ID it returns
                            // is recorded as the link.
                            drExp["PKID"] = 0;
                            dsIm.Tables[0].Clear();
                            dsIm.CatgGroup_Mas.AddNewRowByItemArray(drExp);

                            int64ID = obj.blSaveData(true, ref strErrMessage);

                            drLinked[0]["FKLinkedID"] = int64ID;
                        }
                    }
                    else if (TranAlias == "PROD" && !IsUseAlias)
                    {
                        // The update runs only for linked rows when TranAlias is "PROD" and
                        // aliases are off, and only if a local group with the source PKID exists.
                        obj.blGetUniqueData(BrironexConvert.ToInt64(drExp["PKID"]), General.FormMode.Modify);
                        dsCategoryGroupLevel dsIm = obj.dsCategoryGroupLevel;

                        if (drExp.Table.Columns.Contains("FKUserID"))
                        {
                            drExp["FKUserID"] = objSystemDef.UserID;
                        }

                        if (dsIm.Tables[0].Rows.Count > 0)
                        {
                            dsIm.Tables[0].Clear();
                            dsIm.CatgGroup_Mas.AddNewRowByItemArray(drExp);

                            int64ID = obj.blSaveData(true, ref strErrMessage);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Imports ProdCatg_Mas rows when the Category mapping table exists. Sale and purchase tax
        /// IDs are required and are mapped through the Tax table that ImportTaxType fills. The
        /// category group is mapped without any check, and HSN follows the same rule as for tax
        /// types. Failed required lookups are reported to dsMessages and stop the row.
        /// </summary>
        private void ImportProdCategory(DataSet dsExport, DataSet dsLinkedID, bool IsUseAlias, dsMessage dsMessages)
        {
            if (dsLinkedID.Tables.Contains("Category"))
            {
                Inventory.blProdCategory obj = new Inventory.blProdCategory(ConnectionString, objSystemDef, objReturnTypes);

                Int64 int64ID = 0;
                string strErrMessage = "";
                string strErrorLog = "";

                foreach (DataRow drExp in dsExport.Tables["ProdCatg_Mas"].Rows)
                {
                    // Validate is declared per iteration here, so each row starts valid without an
                    // explicit reset.
                    bool Validate = true;
                    DataRow[] drLinked = dsLinkedID.Tables["Category"].Select("PartyMasterID=" + BrironexConvert.ToInt64(drExp["PKID"]).ToString());
                    
                    if (BrironexConvert.ToString(drLinked[0]["FKLinkedID"]) == "-1")
                    {
                        if (drExp.Table.Columns.Contains("FKUserID"))
                            drExp["FKUserID"] = objSystemDef.UserID;

                        obj.blGetUniqueData(BrironexConvert.ToInt64(drExp["PKID"]), General.FormMode.Add);
                        dsProdCategory dsIm = obj.dsProdCategory;

                        // An FKSaleTaxID that does not resolve through the Tax mapping (SetID
                        // returns 0) is reported and blocks the save.
                        Int64 intID = SetID(dsLinkedID, "Tax", BrironexConvert.ToInt64(drExp["FKSaleTaxID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            blSetErrorMessage(dsMessages, strErrMessage, "Product Category");
                            Validate = false;
                        }
                        else
                        {
                            drExp["FKSaleTaxID"] = intID;
                        }

                        // FKPurchaseTaxID is required in the same way as the sale tax.
                        intID = SetID(dsLinkedID, "Tax", BrironexConvert.ToInt64(drExp["FKPurchaseTaxID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            blSetErrorMessage(dsMessages, strErrMessage, "Product Category");
                            Validate = false;
                        }
                        else
                        {
                            drExp["FKPurchaseTaxID"] = intID;
                        }

                        // FKCatgGroupID takes the SetID result with no check, so an unmapped group
                        // is written as 0 and does not block the row.
                        drExp["FKCatgGroupID"] = SetID(dsLinkedID, "CategoryGroup", BrironexConvert.ToInt64(drExp["FKCatgGroupID"]), ref strErrMessage); ;

                        // An HSN above 0 must map, and 0 or an absent HSN mapping table clears the
                        // column to DBNull.
                        if (dsLinkedID.Tables.Contains("HSN") && drExp.Table.Columns.Contains("FKHSNID") &&
                            BrironexConvert.ToInt64(drExp["FKHSNID"]) > 0)
                        {
                            intID = SetID(dsLinkedID, "HSN", BrironexConvert.ToInt64(drExp["FKHSNID"]), ref strErrMessage);
                            if (intID == 0)
                            {
                                blSetErrorMessage(dsMessages, strErrMessage, "Product Category");
                                Validate = false;
                            }
                            else
                            {
                                drExp["FKHSNID"] = intID;
                            }
                        }
                        else if (drExp.Table.Columns.Contains("FKHSNID"))
                        {
                            drExp["FKHSNID"] = DBNull.Value;
                        } 

                        if (Validate)
                        {
                            // A free source PKID with aliases off is inserted unchanged through
                            // blProdCatgImportRow. Otherwise PKID 0 is saved and the returned ID
                            // is linked.
                            if (dsIm.Tables[0].Rows.Count == 0 && !IsUseAlias)
                            {
                                dsIm.ProdCatg_Mas.AddNewRowByItemArray(drExp);

                                obj.blProdCatgImportRow(dsIm);

                                drLinked[0]["FKLinkedID"] = BrironexConvert.ToInt64(drExp["PKID"]);
                            }
                            else
                            {
                                drExp["PKID"] = 0;
                                dsIm.Tables[0].Clear();
                                dsIm.ProdCatg_Mas.AddNewRowByItemArray(drExp);

                                int64ID = obj.blSaveData(true, ref strErrorLog);

                                drLinked[0]["FKLinkedID"] = int64ID;
                            }
                        }
                    }
                    else if (TranAlias == "PROD" && !IsUseAlias)
                    {
                        // This update branch mirrors the insert remapping but only saves when
                        // Modify mode loads an existing category with the source PKID.
                        obj.blGetUniqueData(BrironexConvert.ToInt64(drExp["PKID"]), General.FormMode.Modify);
                        dsProdCategory dsIm = obj.dsProdCategory;

                        if (drExp.Table.Columns.Contains("FKUserID"))
                        {
                            drExp["FKUserID"] = objSystemDef.UserID;
                        }

                        Int64 intID = SetID(dsLinkedID, "Tax", BrironexConvert.ToInt64(drExp["FKSaleTaxID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            blSetErrorMessage(dsMessages, strErrMessage, "Product Category");
                            Validate = false;
                        }
                        else
                        {
                            drExp["FKSaleTaxID"] = intID;
                        }

                        intID = SetID(dsLinkedID, "Tax", BrironexConvert.ToInt64(drExp["FKPurchaseTaxID"]), ref strErrMessage);
                        if (intID == 0)
                        {
                            blSetErrorMessage(dsMessages, strErrMessage, "Tax Type");
                            Validate = false;
                        }
                        else
                        {
                            drExp["FKPurchaseTaxID"] = intID;
                        }

                        // The category group is again written without validation.
                        drExp["FKCatgGroupID"] = SetID(dsLinkedID, "CategoryGroup", BrironexConvert.ToInt64(drExp["FKCatgGroupID"]), ref strErrMessage); ;

                        if (dsLinkedID.Tables.Contains("HSN") && drExp.Table.Columns.Contains("FKHSNID") &&
                            BrironexConvert.ToInt64(drExp["FKHSNID"]) > 0)
                        {
                            intID = SetID(dsLinkedID, "HSN", BrironexConvert.ToInt64(drExp["FKHSNID"]), ref strErrMessage);
                            if (intID == 0)
                            {
                                blSetErrorMessage(dsMessages, strErrMessage, "Product");
                                Validate = false;
                            }
                            else
                            {
                                drExp["FKHSNID"] = intID;
                            }
                        }
                        else if (drExp.Table.Columns.Contains("FKHSNID"))
                        {
                            drExp["FKHSNID"] = DBNull.Value;
                        } 

                        if (Validate)
                        {
                            // Without a local record there is nothing to update and the row is
                            // skipped.
                            if (dsIm.Tables[0].Rows.Count > 0)
                            {
                                dsIm.Tables[0].Clear();
                                dsIm.ProdCatg_Mas.AddNewRowByItemArray(drExp);

                                int64ID = obj.blSaveData(true, ref strErrorLog);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Imports MktGroup_Mas rows when the MktGroup mapping table exists. FKStationID and
        /// FKLocalityID are both translated through the Station mapping and stored without a check,
        /// so the method takes no dsMessages and saves every unlinked row.
        /// </summary>
        private void ImportMktGroup(DataSet dsExport, DataSet dsLinkedID, bool IsUseAlias)
        {
            if (dsLinkedID.Tables.Contains("MktGroup"))
            {
                Inventory.blMktGroup obj = new Inventory.blMktGroup(ConnectionString, objSystemDef, objReturnTypes);

                Int64 int64ID = 0;
                string strErrMessage = "";
                string strErrorLog = "";


                foreach (DataRow drExp in dsExport.Tables["MktGroup_Mas"].Rows)
                {
                    DataRow[] drLinked = dsLinkedID.Tables["MktGroup"].Select("PartyMasterID=" + BrironexConvert.ToInt64(drExp["PKID"]).ToString());
                    
                    if (BrironexConvert.ToString(drLinked[0]["FKLinkedID"]) == "-1")
                    {
                        // The local market group with the source PKID is loaded in Add mode before
                        // remapping; its row count decides between direct insert and a fresh save.
                        obj.blGetUniqueData(BrironexConvert.ToInt64(drExp["PKID"]), General.FormMode.Add);
                        dsMkgMktMaster dsIm = obj.dsMkgMktMaster;

                        if (drExp.Table.Columns.Contains("FKUserID"))
                            drExp["FKUserID"] = objSystemDef.UserID;

                        // Both keys use the "Station" mapping table, and a SetID result of 0 is
                        // stored as 0.
                        drExp["FKStationID"] = SetID(dsLinkedID, "Station", BrironexConvert.ToInt64(drExp["FKStationID"]), ref strErrMessage); ;
                        drExp["FKLocalityID"] = SetID(dsLinkedID, "Station", BrironexConvert.ToInt64(drExp["FKLocalityID"]), ref strErrMessage); ;

                        // A free PKID with aliases off is inserted unchanged through
                        // blSetMfgMktImportRow, and the link becomes the source PKID.
                        if (dsIm.Tables[0].Rows.Count == 0 && !IsUseAlias)
                        {
                            dsIm.MktGroup_Mas.AddNewRowByItemArray(drExp);

                            obj.blSetMfgMktImportRow(dsIm);

                            drLinked[0]["FKLinkedID"] = BrironexConvert.ToInt64(drExp["PKID"]);
                        }
                        else
                        {
                            // Otherwise PKID 0 is saved and the ID from blSaveData is linked.
                            drExp["PKID"] = 0;
                            dsIm.Tables[0].Clear();
                            dsIm.MktGroup_Mas.AddNewRowByItemArray(drExp);

                            int64ID = obj.blSaveData(true, ref strErrorLog);

                            drLinked[0]["FKLinkedID"] = int64ID;
                        }
                    }
                    else if (TranAlias == "PROD" && !IsUseAlias)
                    {
                        // Linked groups are rewritten only when TranAlias is "PROD", aliases are
                        // off, and the Modify load finds a record.
                        obj.blGetUniqueData(BrironexConvert.ToInt64(drExp["PKID"]), General.FormMode.Modify);
                        dsMkgMktMaster dsIm = obj.dsMkgMktMaster;

                        if (drExp.Table.Columns.Contains("FKUserID"))
                        {
                            drExp["FKUserID"] = objSystemDef.UserID;
                        }

                        drExp["FKStationID"] = SetID(dsLinkedID, "Station", BrironexConvert.ToInt64(drExp["FKStationID"]), ref strErrMessage); ;
                        drExp["FKLocalityID"] = SetID(dsLinkedID, "Station", BrironexConvert.ToInt64(drExp["FKLocalityID"]), ref strErrMessage); ;

                        if (dsIm.Tables[0].Rows.Count > 0)
                        {
                            dsIm.Tables[0].Clear();
                            dsIm.MktGroup_Mas.AddNewRowByItemArray(drExp);

                            int64ID = obj.blSaveData(true, ref strErrorLog);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates carriers from the Carrier mapping table alone, without reading any export table.
        /// Each entry with FKLinkedID -1 becomes a carrier named after its PartyMasterName, and
        /// already linked carriers are never updated.
        /// </summary>
        private void ImportCarrier(DataSet dsLinkedID, bool IsUseAlias)
        {
            if (dsLinkedID.Tables.Contains("Carrier"))
            {
                CommonUI.blCarrierMaster obj = new CommonUI.blCarrierMaster(ConnectionString, objSystemDef, objReturnTypes);


                Int64 int64ID = 0;
                string strErrMessage = "";

                // Isnull turns a null FKLinkedID into 0, so only entries explicitly set to -1 are
                // selected.
                DataRow[] drLinked = dsLinkedID.Tables["Carrier"].Select("Isnull(FKLinkedID,0) = -1");


                dsCarrier dsIm = obj.dsCarrier;

                foreach (DataRow drLink in drLinked)
                {
                    // The Add-mode load by PartyMasterID decides whether that number is free to
                    // reuse as the carrier PKID.
                    obj.blGetUniqueData(BrironexConvert.ToInt64(drLink["PartyMasterID"]), General.FormMode.Add);
                    dsCarrier ds = obj.dsCarrier;

                    // NewRow only builds a row with the table's schema and does not add it. The
                    // row serves as the source for AddNewRowByItemArray below.
                    DataRow dr = ds.Tables[0].NewRow();
                    dr["Carrier"] = BrironexConvert.ToString(drLink["PartyMasterName"]);
                    dr["FKUserID"] = objSystemDef.UserID;

                    if (ds.Tables[0].Rows.Count == 0 && !IsUseAlias)
                    {
                        // Direct insert reuses the source number, so mapping entry 7 becomes
                        // carrier 7 with FKLinkedID 7.
                        dr["PKID"] = BrironexConvert.ToInt64(drLink["PartyMasterID"]);
                        ds.Carrier_Mas.AddNewRowByItemArray(dr);

                        obj.blCarrierImportRowNew(ds);

                        drLink["FKLinkedID"] = dr["PKID"];
                    }
                    else
                    {
                        // When the number is taken or aliases are on, PKID 0 is saved and the ID
                        // from blSaveData is linked.
                        dr["PKID"] = 0;
                        ds.Tables[0].Clear();
                        ds.Carrier_Mas.AddNewRowByItemArray(dr);

                        int64ID = obj.blSaveData(true, ref strErrMessage);

                        drLink["FKLinkedID"] = int64ID;
                    }
                }
            }
        }

        /// <summary>
        /// Creates one colour for each Color mapping entry marked -1, named after PartyMasterName.
        /// Every colour is saved as a new record with PKID 0, without checking for an existing one.
        /// There is no IsUseAlias parameter and no update path.
        /// </summary>
        private void ImportColor(DataSet dsLinkedID)
        {
            if (dsLinkedID.Tables.Contains("Color"))
            {
                CommonUI.blColorMaster obj = new CommonUI.blColorMaster(ConnectionString, objSystemDef, objReturnTypes);

                Int64 int64ID = 0;
                string strErrMessage = "";

                // As with carriers, only entries whose FKLinkedID is exactly -1 are picked; null
                // and linked entries are skipped.
                DataRow[] drLinked = dsLinkedID.Tables["Color"].Select("Isnull(FKLinkedID,0) = -1");

                foreach (DataRow drLink in drLinked)
                {
                    dsColor ds = obj.dsColor;

                    drColor dr = ds.Color_Mas.GetNewRow();
                    // The typed row is added to Color_Mas first and then filled, so blSaveData
                    // sees the finished values.
                    ds.Color_Mas.AddRow(dr);

                    dr.Color = BrironexConvert.ToString(drLink["PartyMasterName"]);
                    dr.FKUserID = objSystemDef.UserID;
                    dr.PKID = 0;

                    int64ID = obj.blSaveData(true, ref strErrMessage);

                    // Besides the returned ID, LinkedName is set to the source name; no other
                    // import in this file writes LinkedName.
                    drLink["FKLinkedID"] = int64ID;
                    drLink["LinkedName"] = drLink["PartyMasterName"];

                    // Clearing ds after each save means the row added in this iteration is no
                    // longer in it when the next colour is saved.
                    ds.Clear();
                }
            }
        }

        #endregion
    }
}
