/*
 * Copies a party's master record into the open transaction row and derives values from it: the
 * balance text with its Dr/Cr side, the GST registration type and the default e-way detail. It
 * also wraps stored procedures that look up party IDs, reference numbers, price lists, pending
 * orders, challans, returns, invoices and advances. It computes a derived MRP and the billing rate
 * for a detail row. Most methods read or write dsInvoice.Transaction[0], so that row must exist
 * before they are called. The lookups pass the user's location or user ID from objSystemDef, plus
 * TranAlias or the current series.
 */
using System;
using System.Data;
using GeneralClass;
using BrironexDataControls;
using SystemClass;
using BrironexDataControls.DataSets;

namespace BL.Main
{
    internal partial class blTran : blBase
    {
        public void blSetPartyDtl(dsParty dsParty, long PartyID, long FKLocationID)
        {
            // A zero or negative PartyID skips everything, so the transaction keeps whatever party
            // data it already held.
            if (PartyID > 0)
            {
                // Fills the passed dataset first. The code below reads its first Party row, its
                // Balance table and five rows of LicDetail, so all of these must be loaded by this
                // call.
                blGetPartyDtl(dsParty, PartyID, FKLocationID);

                drCustVend partyDetails = dsParty.Party[0];
                dsInvoice.Transaction[0]["FKCarrierID"] = partyDetails["FKCarrierID"];
                dsInvoice.Transaction[0]["Carrier"] = partyDetails["Carrier"];
                dsInvoice.Transaction[0]["Party"] = partyDetails["Party"];
                dsInvoice.Transaction[0]["PartyAlias"] = partyDetails["Alias"];
                // The address is built from the Party table through a helper rather than copied
                // from one column.
                dsInvoice.Transaction[0]["Address"] = dsParty.Party.Address(dsParty);

                dsInvoice.Transaction[0]["CreditDays"] = partyDetails["CreditDays"];
                dsInvoice.Transaction[0]["CreditLimit"] = partyDetails["CreditLimit"];
                // The column names differ between the two rows: the party's FKPostingID and
                // Account become FKPostAccID and PostingAccount on the transaction.
                dsInvoice.Transaction[0]["FKPostAccID"] = partyDetails["FKPostingID"];
                dsInvoice.Transaction[0]["PostingAccount"] = partyDetails["Account"];
                dsInvoice.Transaction[0]["EMail"] = partyDetails["Email"];
                dsInvoice.Transaction[0]["EMailCC"] = partyDetails["EmailCC"];
                dsInvoice.Transaction[0]["FKStateID"] = partyDetails["FKStateID"];
                dsInvoice.Transaction[0]["FKStationID"] = partyDetails["FKStationID"];
                dsInvoice.Transaction[0]["DOB"] = partyDetails["DOB"];
                dsInvoice.Transaction[0]["Contact"] = partyDetails["Contact"];

                dsInvoice.Transaction[0]["OverDueDays"] = partyDetails["OverDueDays"];
                dsInvoice.Transaction[0]["StmtPeriod"] = partyDetails["StmtPeriod"];

                dsInvoice.Transaction[0]["Station"] = partyDetails["Station"];
                dsInvoice.Transaction[0]["State"] = partyDetails["State"];
                dsInvoice.Transaction[0]["StateCode"] = partyDetails["StateCode"];
                dsInvoice.Transaction[0]["District"] = partyDetails["District"];
                dsInvoice.Transaction[0]["Country"] = partyDetails["Country"];
                dsInvoice.Transaction[0]["Phone1"] = partyDetails["Phone1"];
                dsInvoice.Transaction[0]["Phone2"] = partyDetails["Phone2"];
                dsInvoice.Transaction[0]["Pincode"] = partyDetails["Pincode"];

                dsInvoice.Transaction[0]["ApplyDiscount"] = partyDetails["ApplyDiscount"];
                dsInvoice.Transaction[0]["ApplyPromotion"] = partyDetails["ApplyPromotion"];
                dsInvoice.Transaction[0]["ApplyTCS"] = partyDetails["ApplyTCS"];
                dsInvoice.Transaction[0]["ApplyTDS"] = partyDetails["ApplyTDS"];
                // With no balance row, CurrentBal is not touched and keeps its earlier text.
                if (dsParty.Balance.Count > 0)
                {
                    // The Dr/Cr side flips with the transaction type. A stored balance of -250
                    // shows as "250 Cr" on a sale ('S') and as "250 Dr" on any other type, after
                    // rounding by AmountRoundOfFactor.
                    if(TranType == 'S')
                    {
                        dsInvoice.Transaction[0]["CurrentBal"] = (BrironexConvert.ToString(BrironexConvert.Round(Math.Abs(dsParty.Balance[0].CurrentBal), objSystemDef.AmountRoundOfFactor)) + (dsParty.Balance[0].CurrentBal >= 0 ? " Dr" : " Cr"));
                    }
                    else
                    {
                        dsInvoice.Transaction[0]["CurrentBal"] = (BrironexConvert.ToString(BrironexConvert.Round(Math.Abs(dsParty.Balance[0].CurrentBal), objSystemDef.AmountRoundOfFactor)) + (dsParty.Balance[0].CurrentBal >= 0 ? " Cr" : " Dr"));
                    }
                }

                // License numbers are copied by position from the first five LicDetail rows. Fewer
                // than five rows makes the Rows index throw.
                dsInvoice.Transaction[0]["License1"] = dsParty.Tables["LicDetail"].Rows[0]["No"];
                dsInvoice.Transaction[0]["License2"] = dsParty.Tables["LicDetail"].Rows[1]["No"];
                dsInvoice.Transaction[0]["License3"] = dsParty.Tables["LicDetail"].Rows[2]["No"];
                dsInvoice.Transaction[0]["License4"] = dsParty.Tables["LicDetail"].Rows[3]["No"];
                dsInvoice.Transaction[0]["License5"] = dsParty.Tables["LicDetail"].Rows[4]["No"];

                dsInvoice.Transaction[0]["PartyGSTNo"] = BrironexConvert.ToString(partyDetails["GSTNo"]).ToUpper();
                // The GST type is chosen in order. "U" applies when there is no GSTIN. "C" applies
                // to a composition party whose entry date falls inside its composition window. "R"
                // applies when the entry date falls inside the GST validity window. Otherwise it
                // is "U". A bound whose text is blank leaves that side of a window open. Example:
                // a non-composition party whose GSTDate is later than the entry date gets "U".
                if (string.IsNullOrEmpty(dsParty.Party[0].GSTNo))
                {
                    dsInvoice.Transaction[0].PartyGSTType = "U";
                }
                else if ((dsParty.Party[0].Composition)
                   && (string.IsNullOrWhiteSpace(dsParty.Party[0].CompIDate.ToString()) || (dsInvoice.Transaction[0].EntryDate >= BrironexConvert.ToDateTime(dsParty.Party[0].CompIDate)))
                   && (string.IsNullOrWhiteSpace(dsParty.Party[0].CompVDate.ToString()) || (dsInvoice.Transaction[0].EntryDate <= BrironexConvert.ToDateTime(dsParty.Party[0].CompVDate))))
                {
                    dsInvoice.Transaction[0].PartyGSTType = "C";
                }
                else if ((string.IsNullOrWhiteSpace(dsParty.Party[0].GSTDate.ToString()) || (dsInvoice.Transaction[0].EntryDate >= BrironexConvert.ToDateTime(dsParty.Party[0].GSTDate)))
                  && (string.IsNullOrWhiteSpace(dsParty.Party[0].GSTVDate.ToString()) || (dsInvoice.Transaction[0].EntryDate <= BrironexConvert.ToDateTime(dsParty.Party[0].GSTVDate))))
                {
                    dsInvoice.Transaction[0].PartyGSTType = "R";
                }
                else
                {
                    dsInvoice.Transaction[0].PartyGSTType = "U";
                }

                // EWayDetail[0] is written below, so an empty table gets one new row first.
                if (dsInvoice.EWayDetail.Rows.Count == 0)
                {
                    dsInvoice.EWayDetail.Rows.Add(dsInvoice.EWayDetail.GetNewRow());
                }

                dsInvoice.EWayDetail[0]["Distance"] = partyDetails["Distance"];
                // Every call resets these transport defaults, which overwrites any values the user
                // set earlier.
                dsInvoice.EWayDetail[0]["SupplyType"] = "Supply";
                dsInvoice.EWayDetail[0]["TransMode"] = "Road";
                dsInvoice.EWayDetail[0]["VehicleType"] = "Regular";
                // The document date is taken from the transaction's LRDate as it stands at this
                // moment. A later change to LRDate does not flow here.
                dsInvoice.EWayDetail[0]["TransDocDate"] = dsInvoice.Transaction[0].LRDate;

                // A party with no bank (0) leaves the transaction's cheque bank as it was.
                if (partyDetails.FKBankID != 0) dsInvoice.Transaction[0].FKBankChequeID = partyDetails.FKBankID;
            }
        }
        /// <summary>
        /// Fills two refer-by slots from the party row. Slot 1 holds the price-difference referrer,
        /// with its rate hike and category filter. Slot 2 holds the transaction referrer.
        /// FKPartyReferByIDPD and FKPartyReferByID record which values came from the party. When
        /// the party changes, a slot that still holds the old party's value is cleared, while a
        /// value entered by hand is kept. Example: party A has PD referrer 7, so slot 1 and
        /// FKPartyReferByIDPD become 7. Switching to party B, which has none, finds 7 equal to 7
        /// and clears slot 1.
        /// </summary>
        public void blSetPartyReferBy()
        {
            // Check for FKReferByID and Update
            if (TranType == 'S')
            {
                // On a sale with no referrer, the configured walk-in referrer is written into the
                // party row itself. Slot 2 below then picks it up.
                if (BrironexConvert.ToInt64(dsParty.Party[0]["FKReferByID"]) == 0 && objSystemDef.DefaultWalkinRefBy > 0)
                {
                    dsParty.Party[0]["FKReferByID"] = objSystemDef.DefaultWalkinRefBy;
                }
            }

            if (BrironexConvert.ToInt64(dsParty.Party[0]["FKReferByIDPD"]) > 0)  // Price Difference
            {
                dsInvoice.Transaction[0]["FKReferByID1"] = dsParty.Party[0]["FKReferByIDPD"];
                dsInvoice.Transaction[0]["ReferBy1"] = dsParty.Party[0]["ReferByPD"];

                dsInvoice.Transaction[0]["RateHikeBy"] = dsParty.Party[0]["RateHikeBy"];
                dsInvoice.Transaction[0]["ProdCatgFilter"] = dsParty.Party[0]["ProdCatgFilter"];
            }
            else if (BrironexConvert.ToInt64(dsInvoice.Transaction[0]["FKReferByID1"]) == BrironexConvert.ToInt64(dsInvoice.Transaction[0]["FKSeriesReferByID"]))
            {
            }
            else if (BrironexConvert.ToInt64(dsInvoice.Transaction[0]["FKReferByID1"]) == BrironexConvert.ToInt64(dsInvoice.Transaction[0]["FKPartyReferByIDPD"]))
            {
                dsInvoice.Transaction[0]["FKReferByID1"] = 0;
                dsInvoice.Transaction[0]["ReferBy1"] = "";
                dsInvoice.Transaction[0]["RateHikeBy"] = 0;
                dsInvoice.Transaction[0]["ProdCatgFilter"] = "";
            }

            if (BrironexConvert.ToInt64(dsParty.Party[0]["FKReferByID"]) > 0) // Transaction
            {
                dsInvoice.Transaction[0]["FKReferByID2"] = dsParty.Party[0]["FKReferByID"];
                dsInvoice.Transaction[0]["ReferBy2"] = dsParty.Party[0]["ReferBy"];
            }
            else if (BrironexConvert.ToInt64(dsInvoice.Transaction[0]["FKReferByID2"]) == BrironexConvert.ToInt64(dsInvoice.Transaction[0]["FKPartyReferByID"]))
            {
                dsInvoice.Transaction[0]["FKReferByID2"] = 0;
                dsInvoice.Transaction[0]["ReferBy2"] = "";
            }

            // These are recorded after the slots are set. The next call compares against them to
            // tell party-supplied values from user-entered ones.
            dsInvoice.Transaction[0]["FKPartyReferByIDPD"] = dsParty.Party[0]["FKReferByIDPD"];
            dsInvoice.Transaction[0]["FKPartyReferByID"] = dsParty.Party[0]["FKReferByID"];
        }

        /// <summary>
        /// Finds a party by name and alias, and returns the party ID with its posting account
        /// through the ref argument. Both are 0 when no row matches. When several rows match, only
        /// the first is used.
        /// </summary>
        public long blGetPartyID(string PartyName, string PartyAlias, ref long FKPostAccID)
        {
            long FKPartyID = 0; FKPostAccID = 0;
            string[] ParameterName = { "PartyName", "PartyAlias" };
            object[] ParameterList ={ PartyName, PartyAlias};
            DataTable dtParty = SystemClass.GlobalConnection.GetDataTable(GetPartyIDSP, ParameterName, ParameterList, ConnectionString);
            if (dtParty.Rows.Count > 0)
            {
                FKPartyID = BrironexConvert.ToInt64(dtParty.Rows[0]["FKPartyID"]); FKPostAccID = BrironexConvert.ToInt64(dtParty.Rows[0]["FKPostingID"]);
            }
            return FKPartyID;
        }

        /// <summary>
        /// Resolves a reference number to a transaction ID within one party, TranAlias and user.
        /// FKSeriesID is set only on a match. On a miss the caller's value is left as is and 0 is
        /// returned.
        /// </summary>
        public long blGetIDbyRefNo(long FKPartyID, string RefNo, ref long FKSeriesID)
        {
            string[] ParameterName = { "FKPartyID", "RefNo", "TranAlias", "FKUserID" };
            object[] ParameterList = { FKPartyID, RefNo, TranAlias, objSystemDef.UserID };
            DataTable dtTran = SystemClass.GlobalConnection.GetDataTable(GetIDByRefNoSP, ParameterName, ParameterList, ConnectionString);
            if (dtTran.Rows.Count > 0)
            {
                FKSeriesID = Convert.ToInt64(dtTran.Rows[0]["FKSeriesID"]);
                return Convert.ToInt64(dtTran.Rows[0]["ID"]);
            }
            else
                return 0;
        }

        /// <summary>
        /// Passes party 0 and returns the whole result table, so the caller can choose among
        /// several matching transactions.
        /// </summary>
        public DataTable blGetIDbyRefNo(string RefNo)
        {
            string[] ParameterName = { "FKPartyID", "RefNo", "TranAlias", "FKUserID" };
            object[] ParameterList = { 0, RefNo, TranAlias, objSystemDef.UserID };
            return SystemClass.GlobalConnection.GetDataTable(GetIDByRefNoSP, ParameterName, ParameterList, ConnectionString);
        }

        /// <summary>
        /// Returns 0 when no price-list procedure is configured. blGetRate treats 0, whether from
        /// here or from the procedure, as "no price-list rate".
        /// </summary>
        public decimal blGetPriceList(long FKPartyID, long FKProdID, string Batch, string Color, decimal MRP, DateTime EntryDate, long FKReferByID)
        {
            if (GetPriceListSP != null)
            {
                string[] ParameterName = { "FKPartyID", "ProdID", "Batch", "Color", "MRP", "TranDate", "FKReferByID" };
                object[] ParameterList = { FKPartyID, FKProdID, Batch, Color, MRP, EntryDate, FKReferByID };
                return BrironexConvert.ToDecimal(SystemClass.GlobalConnection.GetScallerValue(GetPriceListSP, ParameterName, ParameterList, ConnectionString));
            }
            else
                return 0;
        }

        /// <summary>
        /// Differs from blGetOrder by sending ForAutoAdjust = true. It reads the series from
        /// Transaction[0], so that row must exist. Virtual causes are then set on the loaded Detail
        /// table.
        /// </summary>
        public void blGetOrderForAutoAdjust(dsInvoiceList dsPurOrder, long FKPartyID, object EntryDate, char DocumentType, string TaxType)
        {
            string[] ParameterName = { "FKPartyID", "FKLocationID", "EntryDate", "ForAutoAdjust", "DocumentType", "FKSeriesID", "TaxType" };
            object[] ParameterList ={ FKPartyID,objSystemDef.UserLocationID, EntryDate,true, DocumentType, dsInvoice.Transaction[0].FKSeriesID, TaxType };
            SystemClass.GlobalConnection.GetDataSet(dsPurOrder, GetOrderListSP, ParameterName, ParameterList, ConnectionString);
            blSetCauseOfVirtual(dsPurOrder, "Detail");
        }

        /// <summary>
        /// Unlike the auto-adjust and Trn variants, this one tolerates an empty Transaction table
        /// by sending series 0.
        /// </summary>
        public void blGetOrder(dsInvoiceList dsPurOrder, long FKPartyID, object EntryDate, object DocumentType, string TaxType)
        {
            string[] ParameterName = { "FKPartyID", "FKLocationID", "EntryDate", "DocumentType", "FKSeriesID", "TaxType" };
            object[] ParameterList ={ FKPartyID,objSystemDef.UserLocationID, EntryDate, DocumentType,
                                                    dsInvoice.Transaction.Count>0?dsInvoice.Transaction[0].FKSeriesID:0, TaxType };
            SystemClass.GlobalConnection.GetDataSet(dsPurOrder, GetOrderListSP, ParameterName, ParameterList, ConnectionString);
            blSetCauseOfVirtual(dsPurOrder, "Detail");
        }

        /// <summary>
        /// Returns the candidate transactions as a separate DataSet. The caller's selection from it
        /// is passed back to blGetOrderFromTrn.
        /// </summary>
        public DataSet blGetOrderTrn(long FKPartyID, object EntryDate, object DocumentType, string TaxType)
        {
            string[] ParameterName = { "FKPartyID", "FKLocationID", "EntryDate", "DocumentType", "FKSeriesID", "TaxType" };
            object[] ParameterList ={ FKPartyID,objSystemDef.UserLocationID, EntryDate,DocumentType,
                                                    dsInvoice.Transaction[0].FKSeriesID, TaxType };
            return SystemClass.GlobalConnection.GetDataSet(GetOrderListTrnSP, ParameterName, ParameterList, ConnectionString);
        }

        /// <summary>
        /// The chosen transactions travel to the procedure as one XML string from GetXml. The
        /// series is taken from the argument, not from the transaction. TaxType defaults to "A".
        /// </summary>
        public void blGetOrderFromTrn(dsInvoiceList dsPurOrder, long FKPartyID, object EntryDate, object DocumentType, DataSet dsTrnList, long FKSeriesID, string TaxType = "A")
        {
            string[] ParameterName = { "FKPartyID", "FKLocationID", "EntryDate", "DocumentType", "FKSeriesID", "TrnList", "TaxType" };
            object[] ParameterList ={ FKPartyID,objSystemDef.UserLocationID, EntryDate, DocumentType,
                                                    FKSeriesID, dsTrnList.GetXml(), TaxType };
            SystemClass.GlobalConnection.GetDataSet(dsPurOrder, GetOrderListSP, ParameterName, ParameterList, ConnectionString);
            blSetCauseOfVirtual(dsPurOrder, "Detail");
        }

        /// <summary>
        /// Loads pending challans for the party into dsPurChallan, then sets virtual causes on its
        /// Detail table.
        /// </summary>
        public void blGetChallan(dsInvoiceList dsPurChallan, long FKPartyID, bool OnlyAlreadyPurchased, DateTime EntryDate, string DocType, string TaxType)
        {
            string[] ParameterName = { "FKPartyID", "OnlyAlreadyPurchased", "FKUserID", "EntryDate", "DocType", "TaxType" };
            object[] ParameterList = { FKPartyID, OnlyAlreadyPurchased, objSystemDef.UserID, EntryDate, DocType, TaxType };
            SystemClass.GlobalConnection.GetDataSet(dsPurChallan, GetChallanListSP, ParameterName, ParameterList, ConnectionString);
            blSetCauseOfVirtual(dsPurChallan, "Detail");
        }

        /// <summary>
        /// Counterpart to blGetChallanFromTrn. It returns the candidate challan transactions for
        /// selection and sends no TaxType.
        /// </summary>
        public DataSet blGetChallanTrn(long FKPartyID, DateTime EntryDate, string DocType)
        {
            string[] ParameterName = { "FKPartyID", "FKUserID", "EntryDate", "DocType" };
            object[] ParameterList ={ FKPartyID, objSystemDef.UserID, EntryDate, DocType };
            return SystemClass.GlobalConnection.GetDataSet(GetChallanListTrnSP, ParameterName, ParameterList, ConnectionString);
        }

        /// <summary>
        /// Sends the selected challan transactions as XML. It has no DocType parameter, unlike
        /// blGetChallan.
        /// </summary>
        public void blGetChallanFromTrn(dsInvoiceList dsPurChallan, long FKPartyID, DateTime EntryDate, DataSet dsTrnList, string TaxType = "A")
        {
            string[] ParameterName = { "FKPartyID", "FKUserID", "EntryDate", "TrnList", "TaxType" };
            object[] ParameterList ={ FKPartyID, objSystemDef.UserID, EntryDate, dsTrnList.GetXml(), TaxType };
            SystemClass.GlobalConnection.GetDataSet(dsPurChallan, GetChallanListSP, ParameterName, ParameterList, ConnectionString);
            blSetCauseOfVirtual(dsPurChallan, "Detail");
        }

        /// <summary>
        /// Uses a fixed procedure name instead of a configurable procedure property, but loads and
        /// marks the Detail table the same way as the challan loaders.
        /// </summary>
        public void blGetAccomCharge(dsInvoiceList dsPurChallan, long FKPartyID)
        {
            string[] ParameterName = { "FKPartyID" };
            object[] ParameterList ={ FKPartyID };
            SystemClass.GlobalConnection.GetDataSet(dsPurChallan, "uspGetAccomCharges", ParameterName, ParameterList, ConnectionString);
            blSetCauseOfVirtual(dsPurChallan, "Detail");
        }

        /// <summary>
        /// This overload differs from the one above by its last argument type. Its parameter list
        /// carries FKAccommodationID and includes neither DocType nor TaxType.
        /// </summary>
        public void blGetChallan(dsInvoiceList dsPurChallan, long FKPartyID, bool OnlyAlreadyPurchased, DateTime EntryDate, string DocType, long FKAccommodationID)
        {
            string[] ParameterName = { "FKPartyID", "OnlyAlreadyPurchased", "FKUserID", "EntryDate", "FKAccommodationID" };
            object[] ParameterList = { FKPartyID, OnlyAlreadyPurchased, objSystemDef.UserID, EntryDate, FKAccommodationID };
            SystemClass.GlobalConnection.GetDataSet(dsPurChallan, GetChallanListSP, ParameterName, ParameterList, ConnectionString);
            blSetCauseOfVirtual(dsPurChallan, "Detail");
        }

        public void blGetReturn(dsInvoiceList dsPurChallan, long FKPartyID, bool ForReplacement, DateTime EntryDate)
        {
            string[] ParameterName = { "FKPartyID", "ForReplacement", "TranAlias", "FKUserID", "EntryDate" };
            object[] ParameterList = { FKPartyID, ForReplacement, TranAlias, objSystemDef.UserID, EntryDate };
            SystemClass.GlobalConnection.GetDataSet(dsPurChallan, GetReturnListSP, ParameterName, ParameterList, ConnectionString);
            // Virtual causes are applied to the InvList table here, not to "Detail" as in the
            // order and challan loaders.
            blSetCauseOfVirtual(dsPurChallan, dsPurChallan.InvList.TableName);
        }

        /// <summary>
        /// Party and location always come from Transaction[0]. Only the return aliases SCRN, SDRN
        /// and SRTN send IsAllLocation and ReturnOnlyID.
        /// </summary>
        public void blGetInvoice(dsInvoiceList dsInvoiceList, object InvoiceDate, long FKProdID, string InvoiceNo, long FKLotID, string Batch = "", bool ReturnOnlyID = false)
        {
            bool IsAllLocation = false;
            // IsAllLocation becomes true only for these return aliases, and only when the system
            // setting allows invoices from other locations.
            if (TranAlias == "SCRN" || TranAlias == "SDRN" || TranAlias == "SRTN")
            {
                if (objSystemDef.AllowDiffLocInvInRtn)
                {
                    IsAllLocation = true;
                }

                string[] ParameterName = { "FKPartyID", "FKLocationID", "InvoiceDate", "TranAlias", "FKProdID", "InvoiceNo", "FKLotID", "Batch", "IsAllLocation", "ReturnOnlyID" };
                object[] ParameterList = { dsInvoice.Transaction[0].FKPartyID, dsInvoice.Transaction[0].FKLocationID, InvoiceDate, TranAlias,
                                                    FKProdID, InvoiceNo, FKLotID, Batch, IsAllLocation, ReturnOnlyID };
                SystemClass.GlobalConnection.GetDataSet(dsInvoiceList, GetInvoiceListSP, ParameterName, ParameterList, ConnectionString);
            }
            else
            {
                string[] ParameterName = { "FKPartyID", "FKLocationID", "InvoiceDate", "TranAlias", "FKProdID", "InvoiceNo", "FKLotID", "Batch" };
                object[] ParameterList = { dsInvoice.Transaction[0].FKPartyID, dsInvoice.Transaction[0].FKLocationID, InvoiceDate, TranAlias,
                                                    FKProdID, InvoiceNo, FKLotID, Batch };
                SystemClass.GlobalConnection.GetDataSet(dsInvoiceList, GetInvoiceListSP, ParameterName, ParameterList, ConnectionString);
            }
        }

        /// <summary>
        /// Looks up an invoice by series and entry number instead of by date, product or invoice
        /// number. It is still limited to the current transaction's party and location.
        /// </summary>
        public void blGetInvoice(dsInvoiceList dsInvoiceList, long FKSeriesID, long EntryNo)
        {
            string[] ParameterName = { "FKPartyID", "FKLocationID", "FKSeriesID", "EntryNo" };
            object[] ParameterList = { dsInvoice.Transaction[0].FKPartyID, dsInvoice.Transaction[0].FKLocationID, FKSeriesID, EntryNo };
            SystemClass.GlobalConnection.GetDataSet(dsInvoiceList, GetInvoiceListSP, ParameterName, ParameterList, ConnectionString);
        }

        /// <summary>
        /// Recomputes the MRP of a detail row from a base rate chosen by the row's MRPOn. "C" uses
        /// the cost rate, "P" the purchase rate and "S" the sale rate. It then adds a percentage
        /// markup, converts units for C and P, adds sale tax, rounds, and stores the result in both
        /// MRP and MRPToPrint. When MRPOn is blank or "I", the row's MRP is returned and the row is
        /// left untouched.
        /// </summary>
        public decimal blCalculateMRP(drDetail drInvDtl, int MRPFactor, decimal CostRate, decimal PurchaseRate, char RateUnit, char MRPUnit, decimal ProdConv1, int RateFactor)
        {
            decimal MRP = (decimal)drInvDtl["MRP"];
            #region Calculate MRP
            string MRPOn = BrironexConvert.ToString(drInvDtl["MRPOn"]).Trim();
            decimal MRPCalcFactor = BrironexConvert.ToDecimal(drInvDtl["MRPCalcFactor"]);
            decimal MRPCalcRound = BrironexConvert.ToDecimal(drInvDtl["MRPCalcRound"]);

            // These locals exist only to satisfy blCalculateTaxAmt's ref parameters. Only the tax
            // amount it returns is used.
            decimal Amount = 0, QtyToAdjust = 0, TotalAmt = 0, GrossAmt = 0, TaxableAmt = 0, ChgAmount1 = 0, ChgAmount = 0;
            bool AmtEnteredInTax = false, EntryTaxInPcs = false;
            string TaxRef = "";
            decimal ProdTaxPTR = 0, CessTaxPTR = 0, CessTaxPTRWOTax = 0, DiscAmt = 0, TCSAmt = 0, TCSAmt1 = 0, TCSAmt2 = 0, TCSAmt3 = 0,
                TCSAmt4 = 0, TCSAmt5 = 0, TCSRate = 0, TDSAmt = 0, TDSRate = 0;
            if (MRPOn != "I" && MRPOn != "")
            {
                if (MRPOn == "C")
                {
                    MRP = CostRate;
                }
                else if (MRPOn == "P")
                {
                    MRP = PurchaseRate;
                }
                else if (MRPOn == "S")
                {
                    // With tax-inclusive rates, tax is stripped before the markup. Example:
                    // SaleRate 112 at 12% gives 112 × 100/112 = 100. A factor of 10 then makes it
                    // 110 before tax is added back below.
                    if (objSystemDef.RateInclusiveTax)
                    {
                        MRP = (decimal)drInvDtl["SaleRate"] * (100 / (100 + (decimal)drInvDtl["SaleTaxRate"]));
                    }
                    else
                    {
                        MRP = (decimal)drInvDtl["SaleRate"];
                    }
                }
                // An MRPOn code other than C, P or S skips the base assignment, so the markup is
                // applied to the row's current MRP.
                MRP += (MRP * MRPCalcFactor / 100);

                // Only cost and purchase rates are converted from the rate unit to the MRP unit.
                // The sale rate is used in its stored unit.
                if (MRPOn == "P" || MRPOn == "C")
                {
                    ConvertRate(RateUnit, MRPUnit, ProdConv1, RateFactor, MRPFactor, ref MRP);
                }

                // The tax is computed as a sale ('S') on a quantity of 1 at the new MRP. Its
                // result is added on top of that MRP.
                MRP += blCalculateTaxAmt((long)drInvDtl["FKSaleTaxID"], (long)drInvDtl["FKProdID"], (bool)drInvDtl["AddLT"], MRP, MRPUnit, MRP, MRPUnit, 1, MRPUnit, 0, MRPUnit, ProdConv1, MRP, MRP,
                   ref Amount, ref QtyToAdjust, ref TotalAmt, ref GrossAmt, ref TaxableAmt, ref ChgAmount1, ref ChgAmount, ref AmtEnteredInTax,
                   ref EntryTaxInPcs, ref TaxRef, 'S', ref ProdTaxPTR, ref CessTaxPTR, ref CessTaxPTRWOTax, ref DiscAmt, ref TCSAmt, ref TCSAmt1, ref TCSAmt2, ref TCSAmt3, ref TCSAmt4, ref TCSAmt5, ref TCSRate,
                   ref TDSAmt, ref TDSRate);

                // Rounding uses the row's MRPCalcRound step after tax is added, so the stored MRP
                // is the rounded tax-inclusive figure.
                MRP = objblGeneral.RoundAmount(MRP, MRPCalcRound);
                drInvDtl["MRPToPrint"] = drInvDtl["MRP"] = MRP;
            }
            #endregion
            return MRP;
        }

        /// <summary>
        /// Loads only the AdvanceAdjList table of dsInvoice from the advance procedure. Results are
        /// limited to the user's location and the given series.
        /// </summary>
        public void blGetAdvanceDtl(long AccountID, long FKPartyID, bool PostInAc, long FKSeriesID)
        {
            string[] ParameterName = { "AccountID", "FKPartyID", "PostInAc", "LocationFilter", "FKSeriesID" };
            object[] ParameterList = { AccountID, FKPartyID, PostInAc, objSystemDef.UserLocationID, FKSeriesID };
            DataTable[] dt ={ dsInvoice.AdvanceAdjList };
            SystemClass.GlobalConnection.GetDataSet(dsInvoice, GetAdvanceListSP, ParameterName, ParameterList, dt, ConnectionString);
        }

        /// <summary>
        /// Same as the overload above, plus an AsOnDate cut-off sent to the procedure.
        /// </summary>
        public void blGetAdvanceDtl(long AccountID, long FKPartyID, bool PostInAc, DateTime AsOnDate, long FKSeriesID)
        {
            string[] ParameterName = { "AccountID", "FKPartyID", "PostInAc", "LocationFilter", "AsOnDate", "FKSeriesID" };
            object[] ParameterList = { AccountID, FKPartyID, PostInAc, objSystemDef.UserLocationID, AsOnDate, FKSeriesID };
            DataTable[] dt ={ dsInvoice.AdvanceAdjList };
            SystemClass.GlobalConnection.GetDataSet(dsInvoice, GetAdvanceListSP, ParameterName, ParameterList, dt, ConnectionString);
        }

        /// <summary>
        /// Chooses the billing rate for a detail row. A positive price-list rate wins. Otherwise a
        /// rate flag is chosen and passed to GetBillingRate. In both cases the current
        /// transaction's RateHikeBy percentage is added last.
        /// </summary>
        public decimal blGetRate(drDetail drInvoice)
        {
            decimal Rate = 0, pricelistrate = 0;
            // The detail row's own dataset must be a dsPurchase. Its transaction supplies the
            // party, date and PD referrer for the price lookup.
            drTransaction drTran = ((dsPurchase)drInvoice.dtDetail.DataSet).Transaction[0];

            // To Get Pricelist Rated
            if (ApplyPriceList)
            {
                pricelistrate = blGetPriceList(drTran.FKPartyID, (long)drInvoice["FKProdID"], drInvoice["Batch"].ToString(),
                                    drInvoice["Color"].ToString(), (decimal)drInvoice["MRP"], drTran.EntryDate, drTran.FKReferByID1);
            }

            if (pricelistrate > 0)
            {
                Rate = pricelistrate;
            }
            else
            {
                string RateType = "";
                // Any of the four MRP-based return types forces the "M" flag, whatever the row's
                // rate unit is.
                if ((long)drInvoice["ReturnTypeID"] > 0 && ((((long)drInvoice["ReturnTypeID"] == objReturnTypes.MRPDamagedID) || ((long)drInvoice["ReturnTypeID"] == objReturnTypes.MRPExpiryID) ||
                                            ((long)drInvoice["ReturnTypeID"] == objReturnTypes.MRPSaleableID)) || ((long)drInvoice["ReturnTypeID"] == objReturnTypes.MRPReplID)))
                {
                    RateType = "M";
                }
                else
                {
                    // The fallback order is the rate unit's flag, then the transaction's
                    // BillingRate, then "S" when the result is empty or "O".
                    RateType = GetRateFlag((char)drInvoice["RateUnit"]);
                    if (RateType == "") RateType = BrironexConvert.ToString(drTran.BillingRate);
                    if (RateType == "" || RateType == "O") RateType = "S";
                }
                Rate = GetBillingRate(drInvoice, RateType);
            }

            // To Apply P.D. Rate hike by
            if (dsInvoice.Transaction[0].RateHikeBy != 0)
            {
                // The hike is a percentage of whichever rate was chosen. Example: a rate of 200
                // with RateHikeBy 5 becomes 210. A negative hike lowers the rate.
                Rate += Rate * dsInvoice.Transaction[0].RateHikeBy / 100;
            }

            return Rate;
        }

    }
}
