/*
 * Copies master data from an exported DataSet into the local database and links each source ID to
 * a local ID, then offers small wrappers over stored procedures for shortcut keys, barcodes, SQL
 * memory, printer ports, formats and CSV/JSON conversion. In dsLinkedID, each table is named by
 * master type and holds PartyMasterID (the source ID), PartyMasterName and FKLinkedID, where -1
 * marks a record to be created and a positive value is the local ID. The import methods create the
 * records marked -1 and write the new IDs back into FKLinkedID. ImportProduct then resolves its
 * foreign keys through SetID, which reads those values, so the HSN, generic and other master
 * imports need to run before products. Each master import reuses one business object's typed
 * DataSet for every row and clears it after each save.
 */
using System;
using System.Data;
using GeneralClass;
using BrironexDataControls.DataSets;
using BL.Inventory;
using BL.CommonUI;
using BL.Reports;
using System.IO;
using libxl;
using System.Text.RegularExpressions;
using System.Text;
using System.Linq;
using System.Management;
using System.Security.Principal;
using System.Diagnostics;
using System.Net.Http;
using Newtonsoft.Json;

namespace BL.Main
{
    partial class blGeneral : blBase
    {
        #region Import Function
            /// <summary>
            /// Links a product to an HSN code taken from a CSV row. A blank code does nothing. A
            /// known code reuses its existing ID. A new code is created only when a GST record
            /// matches the tax rate. The tax rate comes from SalesTaxRate when that argument is
            /// given, and otherwise from the row's SalesTaxRate column.
            /// </summary>
            private void ImportHSNCSV(DataRow drMaster,  long ProdID, object SalesTaxRate = null)
            {
                // The trimmed code decides whether any work is done and is the value stored on the
                // new HSN record and sent to the product update.
                string strHSNCode = GeneralClass.BrironexConvert.ToString(drMaster["HSNCODE"]).Trim();
                if (strHSNCode.Length > 0)
                {
                    // Stays 0 when the code is new but no GST record matches the rate; the product
                    // update below still runs with that 0.
                    long lngID = 0;
                    long lngGSTID = 0;
                    blHSNMaster objblHSNMaster = new blHSNMaster(ConnectionString, objSystemDef, objReturnTypes);
                    // The first entry is the table name, followed by column/value pairs: the code,
                    // the tax rate, and PKHSNID as 0 so that no existing row is excluded from the
                    // duplicate check.
                    string[] Fields = new string[] { "tblHSN_Mas", "HSNCODE", GeneralClass.BrironexConvert.ToString(drMaster["HSNCODE"]), "STAXRATE", SalesTaxRate == null ? GeneralClass.BrironexConvert.ToString(drMaster["SalesTaxRate"]) : GeneralClass.BrironexConvert.ToString(SalesTaxRate), "PKHSNID", "0" };
                    DataSet dsDuplicate = GetDuplicateRow(Fields, "uspCheckDupHSN");
                    if (dsDuplicate.Tables[0].Rows.Count == 0)
                    {
                        string[] USPArgument = new string[] { "@SaleTaxRate" };
                        object[] USPArgumentValue = new object[] { SalesTaxRate == null ? GeneralClass.BrironexConvert.ToDecimal(drMaster["SalesTaxRate"]) : GeneralClass.BrironexConvert.ToDecimal(SalesTaxRate) };
                        // Looks up the GST record for this tax rate; only the first row returned
                        // is used.
                        DataSet dsGSTCodeDetail = SystemClass.GlobalConnection.GetDataSet("uspGetGSTCodebyTaxRate", USPArgument, USPArgumentValue, ConnectionString);
                        if (dsGSTCodeDetail.Tables[0].Rows.Count > 0)
                        {
                            lngGSTID = GeneralClass.BrironexConvert.ToInt64(dsGSTCodeDetail.Tables[0].Rows[0]["PKGSTID"]);
                        }
                        if (lngGSTID > 0)
                        {
                            string strMessage = "";
                            // The business object's own typed DataSet is filled with a single new
                            // row, which blSaveData then persists.
                            dsHSN dsChk = objblHSNMaster.dsHSN;
                            drHSN drChk = dsChk.HSN_Mas.GetNewRow();
                            dsChk.HSN_Mas.AddRow(drChk);
                            drChk.HSNCODE = strHSNCode;
                            drChk.FKGSTID = lngGSTID;
                            drChk.FKUserID = objSystemDef.UserID;
                            // A PKID of 0 marks the row as new, so blSaveData returns the ID it
                            // assigns.
                            drChk.PKID = 0;

                            //Import
                            lngID = objblHSNMaster.blSaveData(true, ref strMessage);
                            // Empties the shared dataset after the save so the object holds no
                            // leftover row.
                            dsChk.Clear();
                        }
                    }
                    else
                    {
                        // Reuses the first matching HSN record's ID instead of creating another.
                        lngID = GeneralClass.BrironexConvert.ToInt64(dsDuplicate.Tables[0].Rows[0]["PKHSNID"]);
                    }
                    //Product
                    string[] argnames = new string[] { "FKProdID", "FKHSNID", "HSNCODE","FKUserID" };
                    object[] args = new object[] { ProdID, lngID, strHSNCode, objSystemDef.UserID };
                    // Runs in every non-blank case and passes the product ID, the resolved HSN ID
                    // and the code.
                    SystemClass.GlobalConnection.ExecuteSP("uspUpdateHSNByCSV", argnames, args, ConnectionString);
                }
            }

            /// <summary>
            /// Creates one station for each link row marked -1 and writes the new ID back into that
            /// row's FKLinkedID.
            /// </summary>
            private void ImportStation(DataSet dsLinkedID)
            {
                //Import Station
                if (dsLinkedID.Tables.Contains("Station"))
                {
                    BL.CommonUI.blStation objblStation = new BL.CommonUI.blStation(ConnectionString, objSystemDef, objReturnTypes);
                    long lngID = 0;
                    string strMessage = "";
                    // Isnull turns a null FKLinkedID into 0, so only rows explicitly marked -1 are
                    // chosen; rows with a null or positive link are skipped.
                    DataRow[] drRows = dsLinkedID.Tables["Station"].Select("Isnull(FKLinkedID,0) = -1");
                    foreach (DataRow dr in drRows)
                    {
                        dsStation dsChk = objblStation.dsStation;
                        drStation drChk = dsChk.Station_Mas.GetNewRow();
                        dsChk.Station_Mas.AddRow(drChk);
                        // The station's name is the source's PartyMasterName, because the link row
                        // is the only data read here.
                        drChk.Station = GeneralClass.BrironexConvert.ToString(dr["PartyMasterName"]);
                        drChk.FKUserID = objSystemDef.UserID;
                        drChk.PKID = 0;
                        //Import
                        lngID = objblStation.blSaveData(true, ref strMessage);
                        // Writing the new ID back lets later SetID("Station", ...) calls resolve
                        // this source ID.
                        dr["FKLinkedID"] = lngID;
                        dsChk.Clear();
                    }
                }
            }

            /// <summary>
            /// Creates each exported HSN_Mas row whose link row is marked -1, maps its GST code by
            /// name to a local GST record, and stores the new ID in the link row.
            /// </summary>
            private void ImportHSN(DataSet dsExport, DataSet dsLinkedID)
            {
                //Import HSN
                if (dsLinkedID.Tables.Contains("HSN"))
                {
                    BL.Inventory.blHSNMaster objblHSNMaster = new BL.Inventory.blHSNMaster(ConnectionString, objSystemDef, objReturnTypes);
                    BL.Inventory.blGSTMaster objblGSTMaster = new BL.Inventory.blGSTMaster(ConnectionString, objSystemDef, objReturnTypes);
                    long lngID = 0;
                    string strMessage = "";
                    // Loads the local GST list once, before the loop, so that each exported row's
                    // GSTCode can be matched by text.
                    objblGSTMaster.blGetData();
                    DataSet dsGSTMaster = objblGSTMaster.dsGSTList;

                    foreach (DataRow dr in dsExport.Tables["HSN_Mas"].Rows)
                    {
                        // Pairs the exported row with its link row by matching the exported PKID
                        // to PartyMasterID; for example, PKID 7 selects the link row where
                        // PartyMasterID=7.
                        DataRow[] drRows = dsLinkedID.Tables["HSN"].Select("PartyMasterID=" + GeneralClass.BrironexConvert.ToInt64(dr["PKID"]).ToString());
                        // FKLinkedID is compared as text, so only a stored value of -1 counts as
                        // not linked; exported rows that have no link row are skipped.
                        if (drRows.Length > 0 && GeneralClass.BrironexConvert.ToString(drRows[0]["FKLinkedID"]) == "-1")
                        {
                            // Matches by code text rather than ID because GST IDs differ between
                            // databases.
                            DataRow[] drGSTRows = dsGSTMaster.Tables[0].Select("GSTCode='" + dr["GSTCode"].ToString() + "'");

                            dsHSN dsChk = objblHSNMaster.dsHSN;
                            drHSN drChk = dsChk.HSN_Mas.GetNewRow();
                            dsChk.HSN_Mas.AddRow(drChk);
                            drChk.HSNCODE = GeneralClass.BrironexConvert.ToString(dr["HSNCODE"]);
                            drChk.Description = GeneralClass.BrironexConvert.ToString(dr["Description"]);
                            drChk.ShortDesc = GeneralClass.BrironexConvert.ToString(dr["ShortDesc"]);
                            drChk.Exempted = GeneralClass.BrironexConvert.ToBoolean(dr["Exempted"]);
                            // When no local GST code matches, FKGSTID keeps the new row's default
                            // value.
                            if (drGSTRows.Length > 0)
                            {
                                drChk.FKGSTID = GeneralClass.BrironexConvert.ToInt64(drGSTRows[0]["PKID"]);
                            }
                            drChk.FKUserID = objSystemDef.UserID;
                            drChk.PKID = 0;
                            //Import
                            lngID = objblHSNMaster.blSaveData(true, ref strMessage);
                            // Records the local ID so that products referring to this HSN can be
                            // resolved through SetID.
                            drRows[0]["FKLinkedID"] = lngID;
                            dsChk.Clear();
                        }
                    }
                }
            }

            /// <summary>
            /// Creates each exported GenericSchedule_Mas row whose link row is marked -1, copying
            /// its schedule, colour and description, and records the new local ID.
            /// </summary>
            private void ImportSchedule(DataSet dsExport, DataSet dsLinkedID)
            {
                //Import Schedule
                if (dsLinkedID.Tables.Contains("Schedule"))
                {
                    // One business object serves the whole loop; its dataset is cleared after each
                    // save.
                    BL.Inventory.blGenericScheduleMaster objblGenericScheduleMaster = new BL.Inventory.blGenericScheduleMaster(ConnectionString, objSystemDef, objReturnTypes);
                    long lngID = 0;
                    string strMessage = "";
                    foreach (DataRow dr in dsExport.Tables["GenericSchedule_Mas"].Rows)
                    {
                        DataRow[] drRows = dsLinkedID.Tables["Schedule"].Select("PartyMasterID=" + GeneralClass.BrironexConvert.ToInt64(dr["PKID"]).ToString());
                        if (drRows.Length > 0 && GeneralClass.BrironexConvert.ToString(drRows[0]["FKLinkedID"]) == "-1")
                        {
                            dsGenericSchedule dsChk = objblGenericScheduleMaster.dsGenericSchedule;
                            drGenericSchedule drChk = dsChk.Generic_Mas.GetNewRow();
                            dsChk.Generic_Mas.AddRow(drChk);
                            drChk.Schedule = GeneralClass.BrironexConvert.ToString(dr["Schedule"]);
                            drChk.ScheduleColor = GeneralClass.BrironexConvert.ToString(dr["ScheduleColor"]);
                            drChk.Description = GeneralClass.BrironexConvert.ToString(dr["Description"]);
                            drChk.FKUserID = objSystemDef.UserID;
                            drChk.PKID = 0;
                            //Import
                            lngID = objblGenericScheduleMaster.blSaveData(true, ref strMessage);
                            // Writes the new schedule's ID back to the link row.
                            drRows[0]["FKLinkedID"] = lngID;
                            dsChk.Clear();
                        }
                    }
                }
            }

            /// <summary>
            /// Imports exported Generic_Mas rows. Unlinked rows are inserted with their source PKID
            /// or saved with a new ID. Rows that are already linked are overwritten only when
            /// TranAlias is "PROD" and aliases are not in use.
            /// </summary>
            private void ImportGeneric(DataSet dsExport, DataSet dsLinkedID, bool IsUseAlias)
            {
                //Import Generic
                if (dsLinkedID.Tables.Contains("GenericName"))
                {
                    BL.Inventory.blGenericMaster objblGenericMaster = new BL.Inventory.blGenericMaster(ConnectionString, objSystemDef, objReturnTypes);
                    BL.Inventory.blGenericScheduleMaster objblGenericScheduleMaster = new BL.Inventory.blGenericScheduleMaster(ConnectionString, objSystemDef, objReturnTypes);
                    long lngID;
                    string strMessage = "";
                    // Loads the local schedule list so that each generic's Schedule text can be
                    // turned into a local FKScheduleID.
                    objblGenericScheduleMaster.blGetData();
                    DataSet dsGenericSchedule = objblGenericScheduleMaster.dsGenericScheduleList;


                    foreach (DataRow dr in dsExport.Tables["Generic_Mas"].Rows)
                    {
                        // No length check is made here, so each exported generic is expected to
                        // have a link row.
                        DataRow[] drRows = dsLinkedID.Tables["GenericName"].Select("PartyMasterID=" + GeneralClass.BrironexConvert.ToInt64(dr["PKID"]).ToString());
                        //not yet linked
                        if (GeneralClass.BrironexConvert.ToString(drRows[0]["FKLinkedID"]) == "-1")
                        {
                            //not  found in the linked ids
                            if (dr.Table.Columns.Contains("FKUserID")) dr["FKUserID"] = objSystemDef.UserID;
                            // Loads whatever the generic master returns for the source PKID in Add
                            // mode; an empty result is read below as "this ID is free locally".
                            objblGenericMaster.blGetUniqueData(GeneralClass.BrironexConvert.ToInt64(dr["PKID"]), SystemClass.General.FormMode.Add);
                            dsGeneric dsChk = objblGenericMaster.dsGeneric;

                            // Matches by schedule text, so a name that is missing locally leaves
                            // FKScheduleID as it came in the export.
                            DataRow[] drGSTRows = dsGenericSchedule.Tables[0].Select("Schedule='" + dr["Schedule"].ToString() + "'");
                            if (drGSTRows.Length > 0)
                            {
                                dr["FKScheduleID"] = GeneralClass.BrironexConvert.ToInt64(drGSTRows[0]["PKID"]);
                            }
                            //Import
                            if (dsChk.Tables[0].Rows.Count == 0 && !IsUseAlias)
                            {
                                dsChk.Generic_Mas.AddNewRowByItemArray(dr);
                                objblGenericMaster.blGenericImportRowNew(dsChk);
                                // Here the link value is the source PKID itself, because the row
                                // was inserted under that ID.
                                drRows[0]["FKLinkedID"] = GeneralClass.BrironexConvert.ToInt64(dr["PKID"]);
                            }
                            else
                            {
                                // Zeroing PKID makes blSaveData assign a fresh ID, which avoids a
                                // clash with the local row already loaded, or an alias import, in
                                // which IDs are not shared.
                                dr["PKID"] = 0;
                                dsChk.Tables[0].Clear();
                                dsChk.Generic_Mas.AddNewRowByItemArray(dr);
                                lngID = objblGenericMaster.blSaveData(true, ref strMessage);
                                drRows[0]["FKLinkedID"] = lngID;
                            }
                        }
                        else
                        {
                            // The update branch also loads by the exported PKID directly, not by
                            // the link's FKLinkedID, so it expects the two databases to share
                            // generic IDs.
                            if(TranAlias == "PROD" && !IsUseAlias) //found in the linked ids
                            {
                                //Update
                                objblGenericMaster.blGetUniqueData(GeneralClass.BrironexConvert.ToInt64(dr["PKID"]), SystemClass.General.FormMode.Edit);
                                dsGeneric dsChkP = objblGenericMaster.dsGeneric;
                                if (dr.Table.Columns.Contains("FKUserID"))
                                {
                                    dr["FKUserID"] = objSystemDef.UserID;
                                }
                                // Only an existing local row is replaced: the loaded row is
                                // cleared and the exported values are saved in its place.
                                if (dsChkP.Tables[0].Rows.Count > 0)
                                {
                                    dsChkP.Tables[0].Clear();
                                    dsChkP.Generic_Mas.AddNewRowByItemArray(dr);
                                    objblGenericMaster.blSaveData(true, ref strMessage);
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Imports exported Product rows. For new products it remaps each foreign key to its
            /// local ID through SetID and blocks the save when a required link is missing. Already
            /// linked products are updated in PROD mode. Errors go into dsMessages under "Product".
            /// </summary>
            private void ImportProduct(DataSet dsExport, DataSet dsLinkedID, bool IsUseAlias, dsMessage dsMessages)
            {
                //Import Product
                if (dsLinkedID.Tables.Contains("Product"))
                {
                    blProductMaster objblProductMaster = new blProductMaster(ConnectionString, objSystemDef, objReturnTypes);

                    // Passes the current user on to the product master's own system definition.
                    objblProductMaster.objSystemDef.UserID = objSystemDef.UserID;
                    long lngID;
                    string strMessage = "";
                    foreach (DataRow dr in dsExport.Tables["Product"].Rows)
                    {
                        // Reset for each product; any failed required mapping below clears it and
                        // skips the save, while the remaining mappings still run so that every
                        // missing link is reported.
                        bool IsTranClear = true;
                        DataRow[] drRows = dsLinkedID.Tables["Product"].Select("PartyMasterID=" + GeneralClass.BrironexConvert.ToInt64(dr["PKID"]).ToString());
                        //not yet linked
                        if (GeneralClass.BrironexConvert.ToString(drRows[0]["FKLinkedID"]) == "-1")
                        {
                            // Loads the local product for the source PKID in Add mode. An empty
                            // Product table later means that this ID can be inserted as is.
                            objblProductMaster.blGetUniqueData(GeneralClass.BrironexConvert.ToInt64(dr["PKID"]), SystemClass.General.FormMode.Add);
                            dsProductMaster dsProd = objblProductMaster.dsProduct;
                            // The exported row is changed in place, so dsExport holds local IDs
                            // after this loop runs.
                            if (dr.Table.Columns.Contains("FKUserID")) dr["FKUserID"] = objSystemDef.UserID;
                            // The manufacturer group is always cleared for new products rather
                            // than mapped.
                            if (dr.Table.Columns.Contains("FKMfgGroupID")) dr["FKMfgGroupID"] = DBNull.Value;
                            // Mapping example: if the MktGroup link row with PartyMasterID 12 has
                            // FKLinkedID 45, FKMktGroupID becomes 45. If the link is still -1,
                            // SetID returns 0 and its message is logged.
                            long lngMktGrpID = SetID(dsLinkedID, "MktGroup", GeneralClass.BrironexConvert.ToInt64(dr["FKMktGroupID"]), ref strMessage);
                            if (lngMktGrpID == 0)
                            {
                                blSetErrorMessage(dsMessages, strMessage, "Product");
                                IsTranClear = false;
                            }
                            else
                                dr["FKMktGroupID"] = lngMktGrpID;
                            // Purchase tax and sale tax are both resolved through the same "Tax"
                            // link table; the variable is reused for every mapping.
                            lngMktGrpID = SetID(dsLinkedID, "Tax", GeneralClass.BrironexConvert.ToInt64(dr["FKPurchaseTaxID"]), ref strMessage);
                            if (lngMktGrpID == 0)
                            {
                                blSetErrorMessage(dsMessages, strMessage, "Product");
                                IsTranClear = false;
                            }
                            else
                                dr["FKPurchaseTaxID"] = lngMktGrpID;
                            lngMktGrpID = SetID(dsLinkedID, "Tax", GeneralClass.BrironexConvert.ToInt64(dr["FKSaleTaxID"]), ref strMessage);
                            if (lngMktGrpID == 0)
                            {
                                blSetErrorMessage(dsMessages, strMessage, "Product");
                                IsTranClear = false;
                            }
                            else
                                dr["FKSaleTaxID"] = lngMktGrpID;
                            lngMktGrpID = SetID(dsLinkedID, "Category", GeneralClass.BrironexConvert.ToInt64(dr["FKProdCatgId"]), ref strMessage);
                            if (lngMktGrpID == 0)
                            {
                                blSetErrorMessage(dsMessages, strMessage, "Product");
                                IsTranClear = false;
                            }
                            else
                                dr["FKProdCatgId"] = lngMktGrpID;
                            // HSN is optional. It is mapped only when the table, the column and a
                            // positive ID are all present; otherwise FKHSNID is set to null. A
                            // failed lookup still blocks the save.
                            if (dsLinkedID.Tables.Contains("HSN") && dr.Table.Columns.Contains("FKHSNID") && GeneralClass.BrironexConvert.ToInt64(dr["FKHSNID"]) > 0)
                            {
                                lngMktGrpID = SetID(dsLinkedID, "HSN", GeneralClass.BrironexConvert.ToInt64(dr["FKHSNID"]), ref strMessage);
                                if (lngMktGrpID == 0)
                                {
                                    blSetErrorMessage(dsMessages, strMessage, "Product");
                                    IsTranClear = false;
                                }
                                else
                                    dr["FKHSNID"] = lngMktGrpID;
                            }
                            else if (dr.Table.Columns.Contains("FKHSNID"))
                                dr["FKHSNID"] = DBNull.Value;
                            if (dsExport.Tables.Contains("ProdAttr_Dtl"))
                            {
                                // Takes this product's attribute rows from ProdAttr_Dtl, matching
                                // FKProdID to the source PKID.
                                DataRow[] drAttrRows = dsExport.Tables["ProdAttr_Dtl"].Select("FKProdID = " + GeneralClass.BrironexConvert.ToInt64(dr["PKID"]).ToString());
                                if (drAttrRows.Length > 0)
                                {
                                    foreach (DataRow drAttrRow in drAttrRows)
                                    {
                                        // The attribute ID becomes the local linked ID. The result
                                        // is not checked, so an untagged attribute is added with
                                        // SetID's 0 or unchanged value.
                                        drAttrRow["PKID"] = SetID(dsLinkedID, "Attribute", GeneralClass.BrironexConvert.ToInt64(drAttrRow["PKID"]), ref strMessage);
                                        // Clearing FKProdID leaves the product key to be filled in
                                        // when the attribute is saved together with its product.
                                        drAttrRow["FKProdID"] = DBNull.Value;
                                        dsProd.ProductAttribute.AddNewRowByItemArray(drAttrRow);
                                    }
                                }
                            }
                            // Generic links are optional: an ID that cannot be resolved becomes
                            // null instead of raising an error.
                            if (dsLinkedID.Tables.Contains("GenericName") && dr.Table.Columns.Contains("FKGenericID1") && GeneralClass.BrironexConvert.ToInt64(dr["FKGenericID1"]) > 0)
                            {
                                lngMktGrpID = SetID(dsLinkedID, "GenericName", GeneralClass.BrironexConvert.ToInt64(dr["FKGenericID1"]), ref strMessage);
                                if (lngMktGrpID == 0)
                                {
                                    dr["FKGenericID1"] = DBNull.Value;
                                }
                                else
                                {
                                    dr["FKGenericID1"] = lngMktGrpID;
                                }
                            }
                            else if (dr.Table.Columns.Contains("FKGenericID1"))
                            {
                                dr["FKGenericID1"] = DBNull.Value;
                            }

                            if (dsLinkedID.Tables.Contains("GenericName") && dr.Table.Columns.Contains("FKGenericID2") && GeneralClass.BrironexConvert.ToInt64(dr["FKGenericID2"]) > 0)
                            {
                                lngMktGrpID = SetID(dsLinkedID, "GenericName", GeneralClass.BrironexConvert.ToInt64(dr["FKGenericID2"]), ref strMessage);
                                if (lngMktGrpID == 0)
                                {
                                    dr["FKGenericID2"] = DBNull.Value;
                                }
                                else
                                {
                                    dr["FKGenericID2"] = lngMktGrpID;
                                }
                            }
                            else if (dr.Table.Columns.Contains("FKGenericID2"))
                            {
                                dr["FKGenericID2"] = DBNull.Value;
                            }

                            // While nothing failed, the product is saved. Attribute rows were
                            // already added to dsProd above, whatever the outcome.
                            if (IsTranClear)
                            {
                                //Import
                                if (!IsUseAlias)
                                {
                                    // Inserts with the source PKID only when no local product was
                                    // loaded for it; in either case the link is set to that PKID.
                                    if (dsProd.Tables[0].Rows.Count == 0)
                                    {
                                        dsProd.Product.AddNewRowByItemArray(dr);
                                        objblProductMaster.blImportProductDataRow(dsProd);
                                    }
                                    drRows[0]["FKLinkedID"] = GeneralClass.BrironexConvert.ToInt64(dr["PKID"]);
                                }
                                else
                                {
                                    // For alias imports, the product is stored under a new ID:
                                    // PKID is zeroed and the Product table cleared before the row
                                    // is added.
                                    dr["PKID"] = 0;
                                    dsProd.Tables[0].Clear();
                                    dsProd.Product.AddNewRowByItemArray(dr);
                                    //Import
                                    lngID = objblProductMaster.blSetProductData(dsProd, 1, true);
                                    // A result of 0 or less means no product was created; the link
                                    // stays -1 and the failure is logged.
                                    if (lngID > 0)
                                    {
                                        drRows[0]["FKLinkedID"] = lngID;
                                    }
                                    else
                                    {
                                        blSetErrorMessage(dsMessages, "Unable to add Product", "Product");
                                    }
                                }
                            }
                        }
                        else // found in the linked ids
                        {
                            // Linked products are updated only in PROD mode with aliases off,
                            // loading by the exported PKID directly.
                            if (TranAlias == "PROD" && !IsUseAlias)
                            {
                                //Update
                                objblProductMaster.blGetUniqueData(GeneralClass.BrironexConvert.ToInt64(dr["PKID"]), SystemClass.General.FormMode.Edit);
                                dsProductMaster dsProd = objblProductMaster.dsProduct;
                                if (dr.Table.Columns.Contains("FKUserID"))
                                {
                                    dr["FKUserID"] = objSystemDef.UserID;
                                }
                                // The update path remaps only market group, category and HSN; the
                                // tax IDs keep whatever values the export supplied.
                                long lngMktGrpID = SetID(dsLinkedID, "MktGroup", GeneralClass.BrironexConvert.ToInt64(dr["FKMktGroupID"]), ref strMessage);
                                if (lngMktGrpID == 0)
                                {
                                    blSetErrorMessage(dsMessages, strMessage, "Product");
                                    IsTranClear = false;
                                }
                                else
                                    dr["FKMktGroupID"] = lngMktGrpID;
                                lngMktGrpID = SetID(dsLinkedID, "Category", GeneralClass.BrironexConvert.ToInt64(dr["FKProdCatgId"]), ref strMessage);
                                if (lngMktGrpID == 0)
                                {
                                    blSetErrorMessage(dsMessages, strMessage, "Product");
                                    IsTranClear = false;
                                }
                                else
                                    dr["FKProdCatgId"] = lngMktGrpID;
                                if (dsLinkedID.Tables.Contains("HSN") && dr.Table.Columns.Contains("FKHSNID") && GeneralClass.BrironexConvert.ToInt64(dr["FKHSNID"]) > 0)
                                {
                                    lngMktGrpID = SetID(dsLinkedID, "HSN", GeneralClass.BrironexConvert.ToInt64(dr["FKHSNID"]), ref strMessage);
                                    if (lngMktGrpID == 0)
                                    {
                                        blSetErrorMessage(dsMessages, strMessage, "Product");
                                        IsTranClear = false;
                                    }
                                    else
                                        dr["FKHSNID"] = lngMktGrpID;
                                }
                                else if (dr.Table.Columns.Contains("FKHSNID"))
                                    dr["FKHSNID"] = DBNull.Value;
                                // Every attribute row already on the local product gets ModeForm 2
                                // before the exported attributes are added next to them.
                                foreach (drProdAttribute drAttr in dsProd.ProductAttribute.Rows)
                                {
                                    drAttr.ModeForm = 2;
                                }
                                DataRow[] drAttrRows = dsExport.Tables.Contains("ProdAttr_Dtl") ? dsExport.Tables["ProdAttr_Dtl"].Select("FKProdID = " + GeneralClass.BrironexConvert.ToInt64(dr["PKID"]).ToString()) : new DataRow[0];
                                if (drAttrRows.Length > 0)
                                {
                                    foreach (DataRow drAttrRow in drAttrRows)
                                    {
                                        // Unlike the add path, FKProdID is left as exported here.
                                        drAttrRow["PKID"] = SetID(dsLinkedID, "Attribute", GeneralClass.BrironexConvert.ToInt64(drAttrRow["PKID"]), ref strMessage);
                                        dsProd.ProductAttribute.AddNewRowByItemArray(drAttrRow);
                                    }
                                }
                                if (IsTranClear)
                                {
                                    //Import
                                    if (dsProd.Tables[0].Rows.Count > 0)
                                    {
                                        // Saves the local manufacturer group before the row is
                                        // replaced and restores it afterward, so an update never
                                        // takes that value from the export.
                                        long lngMfgGrpID = dsProd.Product[0].FKMfgGroupID;
                                        dsProd.Tables[0].Clear();
                                        dsProd.Product.AddNewRowByItemArray(dr);
                                        dsProd.Product[0].FKMfgGroupID = lngMfgGrpID;
                                        objblProductMaster.blSetProductData(dsProd, 2, true);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Imports products from a CSV-built dataset, matching link rows by display name rather
            /// than by ID. Unlinked names are created by blImportProductDataFromCSV; linked ones
            /// only get an HSN refresh when UpdateHSN is set.
            /// </summary>
            private void ImportProductCSV(DataSet dsExport, DataSet dsLinkedID, bool IsUseAlias, dsMessage dsMessages)
            {
                //Import Product
                if (dsLinkedID.Tables.Contains("Product"))
                {
                    blProductMaster objblProductMaster = new blProductMaster(ConnectionString, objSystemDef, objReturnTypes);
                    objblProductMaster.objSystemDef.UserID = objSystemDef.UserID;
                    long lngID = 0;

                    // Overwrites ProductImport.txt in the executable folder with the full incoming
                    // dataset as XML on each call.
                    File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\ProductImport.txt", dsExport.GetXml().ToString());
                    foreach (DataRow dr in dsExport.Tables["Product"].Rows)
                    {
                        // Single quotes are doubled for the DataTable filter; for example, a
                        // display name O'Neil becomes 'O''Neil'.
                        DataRow[] drRows = dsLinkedID.Tables["Product"].Select("PartyMasterName='" + GeneralClass.BrironexConvert.ToString(dr["NameToDisplay"]).Replace("'", "''") + "'");
                        //not yet linked
                        if (GeneralClass.BrironexConvert.ToString(drRows[0]["FKLinkedID"]) == "-1")
                        {
                            // A positive result is the new product ID. Zero is a general failure,
                            // and a negative value names the missing piece.
                            lngID = objblProductMaster.blImportProductDataFromCSV(dr);
                            //Import
                            if (lngID > 0)
                            {
                                drRows[0]["FKLinkedID"] = lngID;
                            }
                            else
                            {
                                // Zero gives the generic "Unable to add Product" message with the
                                // product name.
                                if (lngID == 0)
                                {
                                    blSetErrorMessage(dsMessages, "Unable to add Product : " + dr["NameToDisplay"].ToString(), "Product");
                                }
                                else
                                {
                                    // Codes map as follows: -1 HSN Code, -2 Taxes, -3 Category, -4
                                    // Purchase Tax, -5 Sale Tax. Any other negative value keeps
                                    // the default text. For example, -3 for "Syrup" logs "Category
                                    // not available, Unable to add Product : Syrup".
                                    string ErrMgs = "Sufficient Information";
                                    if (lngID == -1) ErrMgs = "HSN Code";
                                    if (lngID == -2) ErrMgs = "Taxes";
                                    if (lngID == -3) ErrMgs = "Category";
                                    if (lngID == -4) ErrMgs = "Purchase Tax";
                                    if (lngID == -5) ErrMgs = "Sale Tax";

                                    blSetErrorMessage(dsMessages, ErrMgs + " not available, Unable to add Product : " + dr["NameToDisplay"].ToString(), "Product");
                                }
                            }
                        }
                        else // found in the linked ids
                        {
                            // Existing products are not imported again; when UpdateHSN is set, the
                            // row and its linked local ID are passed to ImportHSN.
                            if (objSystemDef.UpdateHSN)
                            {
                                ImportHSN(dr,GeneralClass.BrironexConvert.ToInt64(drRows[0]["FKLinkedID"]));
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Translates a source ID into its local ID through the named link table. A return of 0
            /// comes with a "Should Be Tagged" message in msg. When the table exists but the ID is
            /// 0 or negative, the ID is returned as is and msg is cleared.
            /// </summary>
            private long SetID(DataSet dsLinkedID, string TableName, long ID, ref string msg)
            {
                if (dsLinkedID.Tables.Contains(TableName))
                {
                    msg = "";
                    if (GeneralClass.BrironexConvert.ToInt64(ID) > 0)
                    {
                        // Only the first link row found for this source ID is read.
                        DataRow[] drLinkedRows = dsLinkedID.Tables[TableName].Select("PartyMasterID=" + ID.ToString());
                        if (drLinkedRows.Length > 0)
                        {
                            // A link value of -1 or 0 counts as untagged; the message names the
                            // source record, for example "Tax: Should Be Tagged For GST 5%".
                            if (GeneralClass.BrironexConvert.ToInt64(drLinkedRows[0]["FKLinkedID"]) > 0)
                                ID = GeneralClass.BrironexConvert.ToInt64(drLinkedRows[0]["FKLinkedID"]);
                            else
                            {
                                ID = 0;
                                msg = TableName + ": Should Be Tagged For " + drLinkedRows[0]["PartyMasterName"].ToString();
                            }
                        }
                        else
                        {
                            // The source ID has no link row at all.
                            ID = 0;
                            msg = TableName + ": Should Be Tagged ";
                        }
                    }
                }
                else
                {
                    // A missing link table fails every lookup, even for an ID of 0.
                    ID = 0;
                    msg = TableName + ": Should Be Tagged ";
                }

                return ID;
            }
        #endregion

        #region Shortcut Keys
            /// <summary>
            /// Wraps the single table returned by uspGetShortcutKeys in a new DataSet, filtered by
            /// form type, transaction type and tag.
            /// </summary>
            public DataSet blGetShortCutKeys(char FormType, char TrnType,string Tag)
            {
                DataSet ds = new DataSet();
                string[] argnames = new string[] { "FormType", "TrnType","Tag" };
                object[] argvalues = new object[] { FormType, TrnType , Tag };
                ds.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspGetShortcutKeys", argnames, argvalues, ConnectionString));
                return ds;
            }

            public void blUpdateBranchChanged()
            {
                // Runs the procedure with no arguments.
                SystemClass.GlobalConnection.ExecuteSP("uspUpdateBranchChanged",null , null, ConnectionString);
            }
        #endregion

        #region Barcode

            /// <summary>
            /// Returns true when the procedure's scalar is a positive number. A null or non-numeric
            /// result reads as false, assuming BrironexConvert returns 0 for them.
            /// </summary>
            public bool blIsBarcodeChanged(long FKProdID, long Barcode, long FKLotID, string Batch, string Color,
            decimal MRP, object ExpiryDate, object MfgDate, long FKMfgGroupID, decimal SaleRate, DateTime StockDate, string LotAlias)
            {
                // Names and values are matched by position, so the two arrays must stay in the
                // same order.
                string[] argnames = new string[] { "FKProdID", "Barcode", "FKLotID", "Batch", "Color", "MRP", "ExpiryDate", "MfgDate", "FKMfgGroupID", "SaleRate","StockDate", "LotAlias" };
                object[] argvalues = new object[] { FKProdID, Barcode, FKLotID, Batch, Color, MRP, ExpiryDate, MfgDate, FKMfgGroupID, SaleRate,StockDate,LotAlias };
                object objResult = SystemClass.GlobalConnection.GetScallerValue("uspIsBarcodeChanged", argnames, argvalues, ConnectionString);
                return GeneralClass.BrironexConvert.ToInt32(objResult) > 0;
            }

            /// <summary>
            /// Returns true when uspPrintBarcodeLogGet returns a positive number for this product
            /// and lot.
            /// </summary>
            public bool blPrintBarcodeLogCountGet(long FKProdID, long FKLotID)
            {
                string[] argnames = new string[] { "FKProdID", "FKLotID" };
                object[] argvalues = new object[] { FKProdID, FKLotID };
                object objResult = SystemClass.GlobalConnection.GetScallerValue("uspPrintBarcodeLogGet", argnames, argvalues, ConnectionString);
                return GeneralClass.BrironexConvert.ToInt32(objResult) > 0;
            }

            /// <summary>
            /// Same positional name/value pairing as blIsBarcodeChanged, without LotAlias; returns
            /// true when the procedure's scalar is positive.
            /// </summary>
            public bool blIsLotIDChanged(long FKProdID, long Barcode, long FKLotID, string Batch, string Color,
            decimal MRP, object ExpiryDate, object MfgDate, long FKMfgGroupID, decimal SaleRate, DateTime StockDate)
            {
                string[] argnames = new string[] { "FKProdID", "Barcode", "FKLotID", "Batch", "Color", "MRP", "ExpiryDate", "MfgDate", "FKMfgGroupID", "SaleRate", "StockDate" };
                object[] argvalues = new object[] { FKProdID, Barcode, FKLotID, Batch, Color, MRP, ExpiryDate, MfgDate, FKMfgGroupID, SaleRate, StockDate };
                object objResult = SystemClass.GlobalConnection.GetScallerValue("uspIsLotIDChanged", argnames, argvalues, ConnectionString);
                return GeneralClass.BrironexConvert.ToInt32(objResult) > 0;
            }
        #endregion

        #region SQL Method
            /// <summary>
            /// Passes the memory size to uspSetSQLConfig; the ID that ExecuteSPReturnId returns is
            /// discarded.
            /// </summary>
            public void blSetSQLMemory(long MemSize)
            {
                string[] argnames = new string[] { "MemSize" };
                object[] argvalues = new object[] { MemSize };
                SystemClass.GlobalConnection.ExecuteSPReturnId("uspSetSQLConfig", argnames, argvalues, ConnectionString);
            }
        #endregion

        #region Port Settings
            /// <summary>
            /// Accepts only non-empty text made of letters, digits, underscore, dot, dollar sign,
            /// hyphen and space. These are the values that get written into the net use command
            /// lines below.
            /// </summary>
            private static bool IsSafeNetUseToken(string value)
            {
                return !string.IsNullOrEmpty(value) && Regex.IsMatch(value, @"^[A-Za-z0-9_.$\- ]+$");
            }

            /// <summary>
            /// Maps the dot-matrix port to the printer share that the server reports. It returns an
            /// empty string when this succeeds or when no printer rows exist, "RunAsAdmin" when the
            /// user is not an administrator, "InvalidPrinter" when a value fails the character
            /// check, or the batch file's error output otherwise.
            /// </summary>
            public string blSetPrinterPort()
            {
                String strResult = "";
                //Get Server Printers Settings
                DataSet dsServer = SystemClass.GlobalConnection.GetDataSet("uspGetNetworkPrinter", ConnectionString);
                if (dsServer != null && dsServer.Tables.Count > 0)
                {
                    DataTable dtPrint = dsServer.Tables[0];
                    if (dtPrint.Rows.Count > 0)
                    {
                        WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
                        bool isAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);//// if admin then this will be true else false

                        if (isAdmin)
                        {
                            //Net Use LPT1: /Delete
                            String strPort = objSystemDef.DotMatrixPort == "" ? "LPT1" : objSystemDef.DotMatrixPort;
                            // The first column of row 0 is used as the computer name and that of
                            // row 1 as the share name, so two rows are read.
                            if (!IsSafeNetUseToken(strPort) || !IsSafeNetUseToken(dtPrint.Rows[0][0].ToString()) || !IsSafeNetUseToken(dtPrint.Rows[1][0].ToString()))
                            {
                                strResult = "InvalidPrinter";
                            }
                            else
                            {
                                // The first batch file removes any existing mapping on the port
                                // before the new one is written.
                                StreamWriter writer = new StreamWriter(SystemClass.General.gblstrExecutableDir + "\\NetUseDelete.Bat");
                                writer.WriteLine("Net Use " + strPort + ": /Delete");
                                writer.Close();
                                Process.Start(SystemClass.General.gblstrExecutableDir + "\\NetUseDelete.Bat");

                                //Net Use LPT1: \\Computer_Name\Printer
                                writer = new StreamWriter(SystemClass.General.gblstrExecutableDir + "\\NetUse.Bat");
                                // Example: port LPT1 with rows SRV and EPSON writes "Net Use LPT1:
                                // \\SRV\EPSON".
                                writer.WriteLine("Net Use " + strPort + ": \\\\" + dtPrint.Rows[0][0].ToString() + "\\" + dtPrint.Rows[1][0].ToString());
                                writer.Close();

                                Process myProcess = new Process();
                                myProcess.StartInfo.CreateNoWindow = true;
                                myProcess.EnableRaisingEvents = true;

                                // Redirecting standard error requires UseShellExecute to be false;
                                // the captured text becomes the result.
                                myProcess.StartInfo.UseShellExecute = false;
                                myProcess.StartInfo.RedirectStandardError = true;
                                myProcess.StartInfo.FileName = SystemClass.General.gblstrExecutableDir + "\\NetUse.Bat";

                                myProcess.StartInfo.Arguments = "";
                                myProcess.Start();
                                myProcess.PriorityClass = ProcessPriorityClass.High;

                                // Reads all error output before WaitForExit, so the call waits
                                // until the batch file has finished.
                                string result = myProcess.StandardError.ReadToEnd();
                                myProcess.WaitForExit();
                                if (result.Length > 0)
                                {
                                    strResult = result;
                                }
                            }
                        }
                        else
                        {
                            strResult = "RunAsAdmin";
                        }
                    }
                }
                return strResult;
            }
        #endregion

        #region Format
            /// <summary>
            /// Returns the dataset from uspGetFormatName unchanged.
            /// </summary>
            public DataSet blGetFormatName()
            {
                return SystemClass.GlobalConnection.GetDataSet("uspGetFormatName", ConnectionString);
            }

            /// <summary>
            /// Returns the format rows from uspGetFormat for the given prefix.
            /// </summary>
            public System.Data.DataTable blGetFormat(string Prefix)
            {
                string[] argnames = new string[] { "Prefix" };
                object[] argvalues = new object[] { Prefix };
                return SystemClass.GlobalConnection.GetDataTable("uspGetFormat", argnames, argvalues, ConnectionString);
            }
        #endregion

        #region CSV Export/Import
            /// <summary>
            /// Passes the call through unchanged to CreateJSONFromDataSet.
            /// </summary>
            public string blCreateJSONFromDataSet(DataSet dsCSV, string TranAlias, char TranType, bool IsAlreadyUpdate)
            {
                return CreateJSONFromDataSet(dsCSV, TranAlias, TranType, IsAlreadyUpdate);
            }

            public StringBuilder blCreateCSVFromDataSet(DataSet dsCSV)
            {
                return CreateCSVFromDataSet(dsCSV);
            }

            /// <summary>
            /// Builds a dataset from the file at Path, using dsCSV as the target.
            /// </summary>
            public DataSet blCreateDataSetFromCSV(string Path, DataSet dsCSV)
            {
                return CreateDataSetFromCSV(Path, dsCSV);
            }

            public StringBuilder blCreateCSVFromDataSetA1(DataSet dsCSV, bool ForGST)
            {
                return CreateCSVFromDataSetA1(dsCSV, ForGST);
            }

            /// <summary>
            /// Passes the arguments on, but moves ForGST to the last position of the inner call.
            /// </summary>
            public DataSet blCreateDataSetFromCSVA1(string Path, DataSet dsCSV, bool ForGST, string VersionNo, char SchemeDiscType, ref string ErrorLog)
            {
                return CreateDataSetFromCSVA1(Path, dsCSV, VersionNo, SchemeDiscType, ref ErrorLog, ForGST);
            }

            public DataSet blCreateDataSetFromSamarth(string Path, DataSet dsCSV, char SchmeDiscType, ref string ErrorLog)
            {
                return CreateDataSetFromSamarth(Path, dsCSV, SchmeDiscType, ref ErrorLog);
            }

            /// <summary>
            /// Delegates to CreateCSVFromDataSetDalmelia.
            /// </summary>
            public StringBuilder blCreateCSVFromDataSetSamarth(DataSet dsCSV)
            {
                return CreateCSVFromDataSetDalmelia(dsCSV);
            }

            /// <summary>
            /// Passes the format dataset through so that the inner method can apply it to the file
            /// at Path; any problems are reported in ErrorLog.
            /// </summary>
            public DataSet blCreateDataSetFromCSVFormat(string Path, DataSet dsCSV, DataSet dsCSVFormat, string VersionNo, char SchemeDiscType, ref string ErrorLog)
            {
                return CreateDataSetFromCSVFormat(Path, dsCSV, dsCSVFormat, VersionNo, SchemeDiscType, ref ErrorLog);
            }

            public DataSet blCreateDataSetFromPriceListFormat(string Path, DataSet dsCSV, DataSet dsCSVFormat, ref string ErrorLog)
            {
                return CreateDataSetFromPriceListFormat(Path, dsCSV, dsCSVFormat, ref ErrorLog);
            }

            /// <summary>
            /// Works on an already loaded dsImport instead of a file path.
            /// </summary>
            public DataSet blCreateDataSetFromPriceListExcelFormat(DataSet dsImport, DataSet dsCSV, DataSet dsCSVFormat, ref string ErrorLog)
            {
                return CreateDataSetFromPriceListExcelFormat(dsImport, dsCSV, dsCSVFormat, ref ErrorLog);
            }
        #endregion
    }
}
