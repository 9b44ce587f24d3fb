/*
 * Adds invoice business-logic helpers for four jobs: finding the documents a payment, receipt or
 * other voucher can be adjusted against; re-linking invoice detail rows to matching orders;
 * applying return-type rules to detail rows; and building a print dataset. Every method except
 * blGetInvoiceListDtl works on the shared dsInvoice dataset. blResetOrderRef and
 * SetAfterChangeRtnType read header values from its first Transaction row, so that row must exist
 * before they are called.
 */
using GeneralClass;
using BrironexDataControls.DataSets;
using BrironexDataControls.DataSets.dsInvoiceTableAdapters;
using System;
using System.Data;

namespace BL.Main
{
    internal partial class blTran : blBase
    {

        /// <summary>
        /// Chooses one of four stored procedures from TranAlias and the credit-card flag, then
        /// returns the dataset that procedure produces. Each branch builds its parameter names and
        /// values in matching order. When AllowBackDateAdj is true, null is sent in place of
        /// EntryDate.
        /// </summary>
        public DataSet blGetInvoiceListDtl(long AccountID, long FKSeriesID, long nUID, bool PostInAc,
                                        bool RcptByCreditCard, long PartyID, string TranAlias,
                                        char Partyflag, long FKLocationID, bool OnlySales, DateTime EntryDate,
                                        long FKReferByID, bool AllowBackDateAdj, bool ForJSon = false)
        {
            DataSet ds = new DataSet();
            // PYMT and PYMH go to the purchase-invoice payment procedure, with PartyID passed as
            // the vendor.
            if (TranAlias == "PYMT" || TranAlias == "PYMH")
            {
                string[] sParamNames1 = { "FKAccountID", "FKVendorID", "FKSeriesID", "PayID", "PostInAc", "EntryDate", "ForJSon" };
                object[] ParamValues1;
                if (AllowBackDateAdj)
                    ParamValues1 = new object[] { AccountID, PartyID, FKSeriesID, nUID, PostInAc, null, ForJSon };
                else
                    ParamValues1 = new object[] { AccountID, PartyID, FKSeriesID, nUID, PostInAc, EntryDate, ForJSon };

                ds = SystemClass.GlobalConnection.GetDataSet("uspPInvGetListPayDtlGet", sParamNames1, ParamValues1, ConnectionString);
            }
            else if (TranAlias == "RCPT" || TranAlias == "RCPH")
            {
                // Credit-card receipts use a procedure that takes no customer, so PartyID is not
                // sent.
                if (RcptByCreditCard)
                {
                    string[] sParamNames1 = { "AccountID", "FKSeriesID", "RcptID", "PostInAc", "EntryDate", "ForJSon" };
                    object[] ParamValues1;
                    if (AllowBackDateAdj)
                        ParamValues1 = new object[] { AccountID, FKSeriesID, nUID, PostInAc, null, ForJSon };
                    else
                        ParamValues1 = new object[] { AccountID, FKSeriesID, nUID, PostInAc, EntryDate, ForJSon };

                    ds = SystemClass.GlobalConnection.GetDataSet("uspRcptCreditCardDtlGet", sParamNames1, ParamValues1, ConnectionString);
                }
                else
                {
                    // Ordinary receipts also send OnlySales, FKReferByID and the current user from
                    // objSystemDef.
                    string[] sParamNames1 = { "AccountID", "FKCustomerID", "FKSeriesID", "RcptID", "PostInAc", "OnlySales", "EntryDate", "FKReferByID", "ForJSon", "FKUserID" };
                    object[] ParamValues1;
                    if (AllowBackDateAdj)
                        ParamValues1 = new object[] { AccountID, PartyID, FKSeriesID, nUID, PostInAc, OnlySales, null, FKReferByID, ForJSon, objSystemDef.UserID };
                    else
                        ParamValues1 = new object[] { AccountID, PartyID, FKSeriesID, nUID, PostInAc, OnlySales, EntryDate, FKReferByID, ForJSon, objSystemDef.UserID };

                    ds = SystemClass.GlobalConnection.GetDataSet("uspSInvGetListRcptDtlGet", sParamNames1, ParamValues1, ConnectionString);
                }
            }
            else
            {
                // Any alias other than payments and receipts uses uspGetAdjList. A Partyflag of
                // 'B' is sent as an empty string, and any other flag as its one-character string,
                // so 'C' becomes "C".
                string[] sParamNames1 = { "AccountID", "FKSeriesID", "VoucherID", "PostInAc", "FKPartyID", "PartyFlag", "TranAlias", "FKLocationID", "EntryDate", "ForJSon" };
                object[] ParamValues1;
                if (AllowBackDateAdj)
                    ParamValues1 = new object[] { AccountID, FKSeriesID, nUID, PostInAc, PartyID, Partyflag == 'B' ? "" : BrironexConvert.ToString(Partyflag), TranAlias, FKLocationID, null, ForJSon };
                else
                    ParamValues1 = new object[] { AccountID, FKSeriesID, nUID, PostInAc, PartyID, Partyflag == 'B' ? "" : BrironexConvert.ToString(Partyflag), TranAlias, FKLocationID, EntryDate, ForJSon };

                ds = SystemClass.GlobalConnection.GetDataSet("uspGetAdjList", sParamNames1, ParamValues1, ConnectionString);
            }
            return ds;
        }

        /// <summary>
        /// Clears the order link on every detail row. When Reset is true, it first loads candidate
        /// orders for the header's party and entry date, then links each row to the earliest
        /// matching order.
        /// </summary>
        public void blResetOrderRef(bool Reset)
        {
            char FlagSubType = dsInvoice.Transaction[0].DocType;
            string SeriesTaxType = dsInvoice.Transaction[0].SeriesTaxType;
            dsInvoiceList dsInvListNew = new dsInvoiceList();
            if (Reset)
            {
                // For SINV and SPSL, a document type of 'B' is looked up as 'O' orders. Other
                // aliases pass the document type unchanged.
                if (TranAlias == "SINV" || TranAlias == "SPSL")
                    blGetOrderForAutoAdjust(dsInvListNew, dsInvoice.Transaction[0].FKPartyID, dsInvoice.Transaction[0].EntryDate,
                    FlagSubType == 'B' ? 'O' : FlagSubType, SeriesTaxType);
                else
                    blGetOrderForAutoAdjust(dsInvListNew, dsInvoice.Transaction[0].FKPartyID, dsInvoice.Transaction[0].EntryDate,
                        FlagSubType, SeriesTaxType);
            }

            // The clearing runs even when Reset is false, so false leaves every row without an
            // order reference.
            foreach (drDetail drDetail in dsInvoice.Detail.Rows)
            {
                drDetail.FKOrderID = 0;
                drDetail.FKOrderSrID = 0;
                drDetail.OrderSrNo = 0;
                drDetail["OrderNo"] = "";

                if (Reset)
                {
                    if (dsInvListNew.InvList.Count > 0)
                    {
                        // A row matches an order on the same product when the order's batch is
                        // empty or equal to the row's batch. Its colour must be not applied,
                        // empty, or equal to the row's colour. Single quotes are doubled so a
                        // value such as O'B cannot break the filter expression. Sorting by
                        // EntryDate makes Rows[0] the oldest order.
                        dsInvoiceList.InvListRow[] Rows = dsInvListNew.InvList.GetSelectedRows("FKProdID = " + drDetail["FKProdID"].ToString() + " And (IsNull(Batch,'')='' Or Batch='" +
                            drDetail["Batch"].ToString().Replace("'", "''") + "') And (IsColorApplied=0 Or IsNull(Color,'')='' Or Color='" + drDetail["Color"].ToString().Replace("'", "''") + "')", "EntryDate");
                        if (Rows.Length > 0)
                        {
                            // Several rows can be linked to the same order, because no quantity is
                            // checked here.
                            dsInvoiceList.InvListRow drOrder = Rows[0];
                            drDetail["FKOrderID"] = drOrder["ID"];
                            drDetail["FKOrderSrID"] = drOrder["FKSeriesID"];
                            drDetail["OrderSrNo"] = drOrder["SrNo"];
                            drDetail["OrderNo"] = drOrder["OrderNo"];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only rows whose return type is Expiry or ShelfExpiry get their deduction recomputed and
        /// their expression recalculated with TranType. The casts require ReturnTypeID to hold a
        /// long.
        /// </summary>
        public void blSetExpiryDeduction()
        {
            foreach (drDetail drInvoice in dsInvoice.Detail.Rows)
            {
                if ((long)drInvoice["ReturnTypeID"] == objReturnTypes.ExpiryID || (long)drInvoice["ReturnTypeID"] == objReturnTypes.ShelfExpiryID)
                {
                    blSetExpiryDeduction(drInvoice, dsInvoice);
                    blCalculateExpression(drInvoice, TranType);
                }
            }
        }

        /// <summary>
        /// Reapplies a row's return-type rules in this order: stock location, deduction, tax method
        /// for return aliases, then stock flag.
        /// </summary>
        public void SetAfterChangeRtnType(drDetail drInvoice, bool IsReturn)
        {
            if ((long)drInvoice["ReturnTypeID"] == objReturnTypes.ExpiryID ||
                (long)drInvoice["ReturnTypeID"] == objReturnTypes.DamagedID ||
                (long)drInvoice["ReturnTypeID"] == objReturnTypes.MRPExpiryID ||
                (long)drInvoice["ReturnTypeID"] == objReturnTypes.MRPDamagedID)
            {
                // Expiry, Damaged, MRPExpiry and MRPDamaged rows go to the header's non-saleable
                // location. When that location is 0, they go to the system-wide non-saleable
                // location instead.
                drInvoice["FKLocationID"] = dsInvoice.Transaction[0].FKNonSaleableID != 0 ? dsInvoice.Transaction[0].FKNonSaleableID : objSystemDef.NonSalableStockLoc;
            }
            else
            {
                drInvoice["FKLocationID"] = dsInvoice.Transaction[0].FKLocationID;
            }

            if ((long)drInvoice["ReturnTypeID"] == objReturnTypes.ExpiryID || (long)drInvoice["ReturnTypeID"] == objReturnTypes.ShelfExpiryID)
            {
                blSetExpiryDeduction(drInvoice, dsInvoice);
            }
            else if ((long)drInvoice["ReturnTypeID"] == objReturnTypes.DamagedID)
            {
                // Damaged rows copy DeductionDamaged. MRPExpiry and MRPDamaged rows fall through
                // to a deduction of 0, even though they are moved to non-saleable stock.
                drInvoice["Deduction"] = (decimal)drInvoice["DeductionDamaged"];
            }
            else
            {
                drInvoice["Deduction"] = 0;
            }

            // The tax calculation method is reset only for the SCRN, SRTN, PDRN and PRTN aliases.
            if (TranAlias == "SCRN" || TranAlias == "SRTN"
                || TranAlias == "PDRN" || TranAlias == "PRTN"
                )
                SetTaxCalcMethod(drInvoice, (long)drInvoice["ReturnTypeID"]);
            SetStockFlag(drInvoice, IsReturn);
        }

        /// <summary>
        /// Forwards the shared dsInvoice to the overload. Validity and any error text come back
        /// through the ref parameters.
        /// </summary>
        public DataSet CreatePrintDataset(string TranAlias, bool CheckAmt, ref bool IsValidDataSet, ref string ErrorMsg)
        {
            return CreatePrintDataset(dsInvoice, TranAlias, CheckAmt, ref IsValidDataSet, ref ErrorMsg);
        }
    }
}
