/*
 * Maps the tables of the invoice DataSet into a transaction view model, and works out per-form
 * settings and button rights. SetTableDetails walks dsInvoice.Tables by position. It turns each
 * table into JSON and reads it back into the matching section of the model, then fills description
 * fields on detail rows through SetSchemeDiscType and SetReturnType. SetExtProperties copies the
 * DataSet's extended properties into an ExtendedProperties object. SetUserRights reads FKFormID
 * from that object, so the form ID must be filled in first, as SetExtProperties does.
 * SetUserRights then narrows the edit rights from a stored-procedure row and passes them on to
 * SetEditRights.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using ERP.Data.ViewModel;
using ERP.Data.ViewModel.Master;
using ERP.Data.ViewModel.Transaction;
using EO = ERP.Data.ViewModel;
using GeneralClass;
using static ErrorClass.ErrorLog;
using static GeneralClass.FinFunctions;
using SystemClass;
using System.CodeDom;
using static ErrorClass.ErrorLog;
using static GeneralClass.ERPFunctions;
using RestSharp;
using Azure.Storage.Blobs;

namespace BL.Main
{
    partial class blTran : blBase
    {
        /// <summary>
        /// When the header table has rows, Trans is replaced by its first row, so anything set on
        /// the passed-in model before the call is lost.
        /// </summary>
        protected void SetTableDetails(ref EO.Transaction.TransactionModel Trans)
        {
            // The switch goes by each table's position, not its name, so the tables must arrive in
            // the fixed order 0 (header) through 10 (attribute links); tables after index 10 fall
            // through the switch and are ignored.
            int i = 0;
            foreach (DataTable dtCurrentTable in dsInvoice.Tables)
            {
                var JSONString = Newtonsoft.Json.JsonConvert.SerializeObject(dtCurrentTable);
                // Newtonsoft writes a DataTable as a JSON array, so an empty table gives "[]"
                // rather than an empty string and still reaches the switch.
                if (!string.IsNullOrEmpty(JSONString))
                {
                    switch (i)
                    {
                        case 0:
                            // The header table is serialized as a JSON array. Its first row
                            // becomes the model.
                            var data = BrironexJsonConvert.DeserializeObject<List<EO.Transaction.TransactionModel>>(JSONString);
                            if (data != null && data.Count > 0)
                            {
                                Trans = data[0];
                                // PKID takes the invoice key so that later code working with PKID
                                // sees this invoice.
                                Trans.PKID =Trans.PKInvID;
                                // The remark lookup uses the series, the invoice key and the form
                                // Tag, and only the first column of its first row is read.
                                var dsm = blGetRemark(Trans.FKSeriesID, Trans.PKID, BrironexConvert.ToInt32(dsInvoice.ExtendedProperties["Tag"]));
                                if (dsm.Tables[0].Rows.Count > 0)
                                    Trans.Remarks = BrironexConvert.ToString(dsm.Tables[0].Rows[0][0]);

                                // ExtraInfo is optional and found by name; only the Remarks value
                                // of its first row is used.
                                if (dsInvoice.Tables.Contains("ExtraInfo"))
                                {
                                    if (dsInvoice.Tables["ExtraInfo"].Rows.Count > 0)
                                        Trans.ShippingAddressRemark = BrironexConvert.ToString(dsInvoice.Tables["ExtraInfo"].Rows[0]["Remarks"]);
                                }

                                // For example, BillingRate "D" with DRateInclusiveTax on sets
                                // RateInclusiveTax; "M" always sets it. Any other case leaves the
                                // deserialized value alone rather than clearing it.
                                if ((objSystemDef.RateInclusiveTax && Trans.BillingRate == "S") ||
                                    (objSystemDef.DRateInclusiveTax && Trans.BillingRate == "D") ||
                                    (objSystemDef.TRateInclusiveTax && Trans.BillingRate == "T") ||
                                    Trans.BillingRate == "M")
                                    Trans.RateInclusiveTax = true;
                            }
                            break;
                        case 1:
                            Trans.TransDetail = BrironexJsonConvert.DeserializeObject<List<EO.Transaction.TransDetailModel>>(JSONString);
                            foreach (EO.Transaction.TransDetailModel Dtl in Trans.TransDetail)
                            {
                                // Fills the display description for the scheme discount code and
                                // the return type of each sale row.
                                SetSchemeDiscType(Dtl);
                                SetReturnType(Dtl);
                            }
                            break;
                        case 2:
                            Trans.AdjustmentsHdr = BrironexJsonConvert.DeserializeObject<List<EO.Transaction.AdjustmentsModel>>(JSONString);
                            if (Trans.AdjustmentsHdr != null && Trans.AdjustmentsHdr.Count > 0)
                                Trans.AdjustmentsHdr[0].AmountCrDr = Trans.AdjustmentsHdr.Select(a => a.AdjAmt).Sum();
                            break;
                        case 3:
                            Trans.DtReturn = BrironexJsonConvert.DeserializeObject<List<EO.Transaction.TransDetailModel>>(JSONString);
                            foreach (EO.Transaction.TransDetailModel Dtl in Trans.DtReturn)
                            {
                                // Return rows get the same description fill as the sale rows in
                                // case 1.
                                SetSchemeDiscType(Dtl);
                                SetReturnType(Dtl);
                            }
                            break;
                        case 4:
                            Trans.AdvanceAdj = BrironexJsonConvert.DeserializeObject<List<EO.Transaction.AdvanceAdjModel>>(JSONString);
                            break;
                        case 5:
                            Trans.BillingHeadDtl = BrironexJsonConvert.DeserializeObject<List<ERP.Data.ViewModel.Master.BillingHeadDtlModel>>(JSONString);
                            break;
                            case 6:
							Trans.ProdUnqMas = BrironexJsonConvert.DeserializeObject<List<ERP.Data.ViewModel.Master.ProdUniqueMas>>(JSONString);
							break;
							case 7:
							Trans.ProdUnqMasReturn = BrironexJsonConvert.DeserializeObject<List<ERP.Data.ViewModel.Master.ProdUniqueMas>>(JSONString);
							break;
								case 8:
							Trans.PaymentDtl = BrironexJsonConvert.DeserializeObject<List<EO.Transaction.PaymentDtlModel>>(JSONString);
							break;
							case 9:
							// The e-way table holds a single row, which becomes the e-way model.
							var dataDtlWay = BrironexJsonConvert.DeserializeObject<List<EWayDetailModel>>(JSONString);
							// An empty e-way table leaves dtEWayDetail null instead of an empty
							// model.
							Trans.dtEWayDetail = (dataDtlWay != null && dataDtlWay.Count > 0) ? dataDtlWay[0] : null;
							break;
                        case 10:
							Trans.InvProdAttrLnk = BrironexJsonConvert.DeserializeObject<List<InvProdAttrLnkModel>>(JSONString);
							break;

					}
                }
                // The counter advances even when a table is skipped, so later tables stay on their
                // own case numbers.
                i++;
            }
        }

 

       

        /// <summary>
        /// Maps ReturnTypeID to its name from objReturnTypes. IDs of zero or below, and IDs that
        /// match none of the branches, leave ReturnType unchanged. If two configured IDs were
        /// equal, the first branch in this order would win.
        /// </summary>
        private void SetReturnType(EO.Transaction.TransDetailModel Dtl)
        {
            if (Dtl.ReturnTypeID > 0)
            {
                if (Dtl.ReturnTypeID == objReturnTypes.ExpiryID)
                    Dtl.ReturnType = objReturnTypes.Expiry;
                else if (Dtl.ReturnTypeID == objReturnTypes.ShelfExpiryID)
                    Dtl.ReturnType = objReturnTypes.ShelfExpiry;
                else if (Dtl.ReturnTypeID == objReturnTypes.DamagedID)
                    Dtl.ReturnType = objReturnTypes.Damaged;
                else if (Dtl.ReturnTypeID == objReturnTypes.SaleableID)
                    Dtl.ReturnType = objReturnTypes.Saleable;
                else if (Dtl.ReturnTypeID == objReturnTypes.PriceDiffID)
                    Dtl.ReturnType = objReturnTypes.PriceDiff;
                else if (Dtl.ReturnTypeID == objReturnTypes.RecdShortID)
                    Dtl.ReturnType = objReturnTypes.RecdShort;
                else if (Dtl.ReturnTypeID == objReturnTypes.MRPExpiryID)
                    Dtl.ReturnType = objReturnTypes.MRPExpiry;
                else if (Dtl.ReturnTypeID == objReturnTypes.MRPDamagedID)
                    Dtl.ReturnType = objReturnTypes.MRPDamaged;
            }
        }

        /// <summary>
        /// Maps the one-letter codes R, P, T and A to display text; any other code, including null,
        /// leaves SchemeDiscTypeDesc unchanged.
        /// </summary>
        private void SetSchemeDiscType(EO.Transaction.TransDetailModel Dtl)
        {
            if (Dtl.SchemeDiscType == "R")
            {               
                Dtl.SchemeDiscTypeDesc = "Rs./Unit Before Trade Disc.";
            }
            else if (Dtl.SchemeDiscType == "P")
            {
                Dtl.SchemeDiscTypeDesc = "%Before Trade Disc.";
            }
            else if (Dtl.SchemeDiscType == "T")
            {
                Dtl.SchemeDiscTypeDesc = "Rs./Unit After Trade Disc";
            }
            else if (Dtl.SchemeDiscType == "A")
            {
                Dtl.SchemeDiscTypeDesc = " % After Trade Disc";
            }
        }

        public void SetExtProperties(EO.Transaction.ExtendedProperties ExtProperties)
        {
            // TranAlias, Tag, TranType and StockFlag must be present in ExtendedProperties,
            // because ToString is called on them directly; PostInAc and DocType go through
            // BrironexConvert instead.
            ExtProperties.TranAlias = dsInvoice.ExtendedProperties["TranAlias"].ToString();
            ExtProperties.FKFormID = BrironexConvert.ToInt32(dsInvoice.ExtendedProperties["Tag"].ToString());
            ExtProperties.TranType = dsInvoice.ExtendedProperties["TranType"].ToString();
            ExtProperties.StockFlag = dsInvoice.ExtendedProperties["StockFlag"].ToString();
            ExtProperties.PostInAc = BrironexConvert.ToBoolean(dsInvoice.ExtendedProperties["PostInAc"]);
            ExtProperties.DocType = BrironexConvert.ToString(dsInvoice.ExtendedProperties["DocType"]);
            ExtProperties.TableName = TranTableName;
            ExtProperties.UniqueColumn = UniqueColumn;
        }

        /// <summary>
        /// Rights are only ever narrowed: each flag is ANDed with the database right, so a button
        /// the caller has already turned off stays off. If the procedure returns no row, nothing
        /// changes and SetEditRights is not called.
        /// </summary>
        protected void SetUserRights(EO.Transaction.ExtendedProperties ExtProperties,EO.Transaction.EditRights EditRights,int ModeForm, string TrnStatus,
            bool DraftMode,long PKID,ref string FormHeading)
        {
            string[] paramNames = new string[] { "FKUserID", "FKFormID" };
            object[] paramValues = new object[] { objSystemDef.UserID, ExtProperties.FKFormID };

            // Rights come per user and form, which is why ExtProperties.FKFormID must already be
            // set.
            var tbl = GlobalConnection.GetDataSet("uspUserRightAccessGet", paramNames, paramValues, ConnectionString);

            if (tbl.Tables.Count > 0)
            {
                if (tbl.Tables[0].Rows.Count > 0)
                {
                    DataRow drrights = tbl.Tables[0].Rows[0];

                    ExtProperties.SPName = BrironexConvert.ToString(drrights["SPName"]);
                    // The Connection column is stored encrypted and is decrypted before being kept
                    // on ExtProperties.
                    ExtProperties.Connection = AESEncryption.Decrypt(BrironexConvert.ToString(drrights["Connection"]));
                    ExtProperties.ValidateSPName = BrironexConvert.ToString(drrights["ValidateSPName"]);
                    ExtProperties.PostSPName = BrironexConvert.ToString(drrights["PostSPName"]);

                    EditRights.IsNewButton = EditRights.IsNewButton && BrironexConvert.ToBoolean(drrights["RightAdd"]);
                    // Save is gated by RightAdd here; outside ModeForm 1, when the record is
                    // cancelled or not in draft mode, it is ANDed with RightEdit as well, so it
                    // then needs both rights.
                    EditRights.IsSaveButton = EditRights.IsSaveButton && BrironexConvert.ToBoolean(drrights["RightAdd"]);
                    EditRights.IsPrintButton = EditRights.IsPrintButton && BrironexConvert.ToBoolean(drrights["RightPrint"]);
                    EditRights.IsBrowseButton = EditRights.IsBrowseButton && BrironexConvert.ToBoolean(drrights["RightBrowse"]);
                    EditRights.IsSaveAsDraftButton = EditRights.IsSaveAsDraftButton && BrironexConvert.ToBoolean(drrights["RightDraft"]);
                    EditRights.IsPreviewButton = EditRights.IsPreviewButton;
                    // Uses the class's own TranAlias, not ExtProperties.TranAlias. The listed
                    // receipt, payment and voucher aliases may save locked records, and every
                    // other alias is set to false.
                    if (TranAlias == "RCPT" || TranAlias == "PYMT" || TranAlias == "V_JR" || TranAlias == "V_RC" || TranAlias == "V_PY" || TranAlias == "V_CT")
                    {
                        EditRights.AllowLockedSave = true;
                    }
                    else
                    {
                        EditRights.AllowLockedSave = false;
                    }

                    // ModeForm 1 returns here with only the add, print, browse and draft checks
                    // applied, so the edit, cancel and delete rights and SetEditRights are
                    // skipped.
                    if (ModeForm == 1)
                        return;
                    else if (BrironexConvert.ToString(TrnStatus).Trim() == "C" || !DraftMode)
                    {
                        EditRights.IsSaveButton = EditRights.IsSaveButton && BrironexConvert.ToBoolean(drrights["RightEdit"]);
                        EditRights.IsCancelButton = EditRights.IsCancelButton && BrironexConvert.ToBoolean(drrights["RightCancel"]);
                        EditRights.IsDeleteButton = EditRights.IsDeleteButton && BrironexConvert.ToBoolean(drrights["RightDelete"]);
                        // Convert-to-draft and recall are both gated by the delete right rather
                        // than by rights of their own.
                        EditRights.IsConvertToDraftButton = EditRights.IsConvertToDraftButton && BrironexConvert.ToBoolean(drrights["RightDelete"]);
                        EditRights.IsRecallButton = EditRights.IsRecallButton && BrironexConvert.ToBoolean(drrights["RightDelete"]);
                        EditRights.IsOpenVoucherButton = EditRights.IsOpenVoucherButton;
                    }
                    // Hands over the same rights row so SetEditRights can narrow further by
                    // record, and FormHeading is passed by ref so it can change the caller's
                    // heading.
                    SetEditRights(EditRights, drrights, PKID,ref FormHeading);
                }                
            }
        }

    }
}
