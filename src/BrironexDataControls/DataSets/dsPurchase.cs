/*
 * Defines the typed table schema for purchase entry: a data set that registers a fixed list of
 * tables, plus table and row classes for most of them. Each table class declares its columns in
 * its constructor. Each row class reads and writes cells by literal column name through Get and
 * Set. The set's constructor adds the tables in an order that other code relies on by position,
 * and its properties find the same tables again by name, so each table class's default name must
 * match the string its property uses. Several tables also expose typed column handles through
 * Column, and the tax detail table adds a composite primary key with a Find wrapper over it.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>
    /// Aggregates the purchase tables. Two table classes are used twice under different names
    /// (ReturnDtl and ProdUniqueMasReturn), which gives the return side exactly the same columns as
    /// the main lines and unique-product rows.
    /// </summary>
    public class dsPurchase : BrironexDataSet
    {
        /// <summary>
        /// Every table is created eagerly, so every typed property below can be read straight after
        /// construction. Inserting, removing or reordering an Add shifts the position of each later
        /// table and breaks readers that index by position, so new tables belong at the end.
        /// </summary>
        public dsPurchase()
        {
            this.DataSetName = "dsPurchase";
            // The voucher, receipt, payment and transaction models read these tables by position:
            // 0 header, 1 lines, 2 adjustments, 3 returns, 4 advance adjustments, 5 billing heads,
            // 6 and 7 unique products, 8 payments, 9 e-way details, 10 attribute links,
            // 13 voucher detail, 19 cost centres.
            this.Tables.Add(new dtTransaction());
            // The default name Detail is what the Detail property looks up.
            this.Tables.Add(new dtDetail());
            this.Tables.Add(new dtAdjustments());
            // A second dtDetail needs its own name because a data set can't hold two tables with
            // the same name. ReturnDtl gives the return lines the same columns as the main lines,
            // and it is the name the Return property reads.
            this.Tables.Add(new dtDetail("ReturnDtl"));
            this.Tables.Add(new dtAdvanceAdj());
            this.Tables.Add(new dtBillingHeadDtl());
            this.Tables.Add(new dtProdUnique());
            // Renamed for the same reason as ReturnDtl, so it can sit beside ProdUniqueMas; the
            // ProdUniqueMasReturn property reads it by this name.
            this.Tables.Add(new dtProdUnique("ProdUniqueMasReturn"));
            this.Tables.Add(new dtPaymentDtl());
            this.Tables.Add(new dtEWayDetail());
            this.Tables.Add(new dtInvProdAttrLnk());
            // Sits at index 11, between the attribute links and the receipt entry table; the
            // VoucherTrn property finds it under the name Voucher_Trn.
            this.Tables.Add(new dtVoucherTrn());
            // Sits at index 12. The ReceiptEntry property finds it only if this table is named
            // ReceiptEntry, so that name has to stay in step with the receipt-entry table class.
            this.Tables.Add(new dsReceiptEntry.ReceiptEntryDataTable());
            this.Tables.Add(new dtVoucherDtl());
            // Sits at index 14. This table declares a primary key, which lets dtTaxDetail.Find
            // locate a row by its tax, calculation method and posting accounts.
            this.Tables.Add(new dtTaxDetail());
            this.Tables.Add(new dtITC());
            this.Tables.Add(new dtPromotions());
            this.Tables.Add(new dtAdvanceAdjList());
            this.Tables.Add(new dtEInvocieDetail());
            // Besides the position readers, the CostCenterDtl property reaches it by its default
            // name CostCenterDtl.
            this.Tables.Add(new dtCostCenterDtl());
            this.Tables.Add(new dtSalHeadAttn());
            // Sits at index 21; no typed property here reads it, so access goes through the Tables
            // collection by position or by name.
            this.Tables.Add(new dtPendingBills());
            // Sits at index 22, the last table. Its name PurchaseInvAdj_Dtl comes from the
            // dtPurchaseInvAdjDtl default constructor, and no typed property reads it.
            this.Tables.Add(new dtPurchaseInvAdjDtl());
        }

        /// <summary>
        /// Each property looks its table up by name on every read and casts it; nothing is cached.
        /// A table swapped in under the same name is picked up, and a table of another class under
        /// that name makes the cast throw InvalidCastException.
        /// </summary>
        public dtTransaction Transaction => (dtTransaction)this.Tables["Transaction"];

        /// <summary>
        /// Returns the main lines table, which is the same class as the one Return gives back, so
        /// code written against dtDetail works on either.
        /// </summary>
        public dtDetail Detail => (dtDetail)this.Tables["Detail"];

        public dtPaymentDtl PaymentDtl => (dtPaymentDtl)this.Tables["PaymentDtl"];

        /// <summary>
        /// The lookup string AdjustmentsHdr is the name set by dtAdjustments' default constructor,
        /// even though the class itself is called dtAdjustments.
        /// </summary>
        public dtAdjustments AdjustmentsHdr => (dtAdjustments)this.Tables["AdjustmentsHdr"];

        /// <summary>
        /// Reads the ReturnDtl table, a dtDetail with the same columns as Detail. Because both
        /// properties return the same type, the compiler can't catch one being used in place of the
        /// other.
        /// </summary>
        public dtDetail Return => (dtDetail)this.Tables["ReturnDtl"];

        /// <summary>
        /// The lookup string keeps the underscore in BillingHead_Dtl; it must stay identical to the
        /// name set in dtBillingHeadDtl's default constructor.
        /// </summary>
        public dtBillingHeadDtl BillingHeadDtl => (dtBillingHeadDtl)this.Tables["BillingHead_Dtl"];

        public dtAdvanceAdj AdvanceAdj => (dtAdvanceAdj)this.Tables["AdvanceAdj"];

        /// <summary>
        /// Voucher_Trn and the Voucher_Dtl lookup below both use underscores, matching the defaults
        /// in dtVoucherTrn and dtVoucherDtl.
        /// </summary>
        public dtVoucherTrn VoucherTrn => (dtVoucherTrn)this.Tables["Voucher_Trn"];

        public dtVoucherDtl VoucherDtl => (dtVoucherDtl)this.Tables["Voucher_Dtl"];

        public dtCostCenterDtl CostCenterDtl => (dtCostCenterDtl)this.Tables["CostCenterDtl"];

        /// <summary>
        /// ProdUniqueMas and ProdUniqueMasReturn are both dtProdUnique, so choosing between them
        /// depends only on the property name; the types give no protection.
        /// </summary>
        public dtProdUnique ProdUniqueMas => (dtProdUnique)this.Tables["ProdUniqueMas"];

        public dtProdUnique ProdUniqueMasReturn => (dtProdUnique)this.Tables["ProdUniqueMasReturn"];

        public dtEWayDetail EWayDetail => (dtEWayDetail)this.Tables["EWayDetail"];

        public dtInvProdAttrLnk InvProdAttrLnk => (dtInvProdAttrLnk)this.Tables["InvProdAttrLnk"];

        /// <summary>
        /// Typed as the receipt-entry table class; the cast fails if the table stored as
        /// ReceiptEntry is of another class.
        /// </summary>
        public dsReceiptEntry.ReceiptEntryDataTable ReceiptEntry => (dsReceiptEntry.ReceiptEntryDataTable)this.Tables["ReceiptEntry"];

        public dtTaxDetail TaxDetail => (dtTaxDetail)this.Tables["TaxDetail"];

        public dtITC ITC => (dtITC)this.Tables["ITC"];

        public dtPromotions Promotions => (dtPromotions)this.Tables["Promotions"];

        public dtAdvanceAdjList AdvanceAdjList => (dtAdvanceAdjList)this.Tables["AdvanceAdjList"];

        /// <summary>
        /// Table and property keep the spelling EInvocieDetail, so a by-name lookup must use
        /// exactly that spelling to find it.
        /// </summary>
        public dtEInvocieDetail EInvocieDetail => (dtEInvocieDetail)this.Tables["EInvocieDetail"];

        public dtSalHeadAttn SalHeadAttn => (dtSalHeadAttn)this.Tables["SalHeadAttn"];

    }

    /// <summary>
    /// Header table whose columns hold party, series, payment-mode, amount, print and licence
    /// values side by side. Some columns are exposed through drTransaction properties, some through
    /// the Column handles at the end, and the rest only by name. Every amount column is declared
    /// with just a name and a type, so totals such as NetAmt and TotalAmt are stored values that
    /// code has to set and keep consistent itself.
    /// </summary>
    public class dtTransaction : BrironexDataTable<drTransaction>
    {
        /// <summary>
        /// Uses the name Transaction, the one dsPurchase.Transaction reads.
        /// </summary>
        public dtTransaction() : this("Transaction") { }

        /// <summary>
        /// Any other name builds the same columns but leaves the table out of reach of
        /// dsPurchase.Transaction, which only looks for Transaction.
        /// </summary>
        public dtTransaction(string tableName) : base(tableName)
        {
            // The payment-mode flags are bools, and each has a decimal amount column elsewhere in
            // the list: Cash with CashAmt, Cheque with ChequeAmt, CreditCard with CreditCardAmt,
            // ThroughBank with ThroughBankAmt, and NetBanking with NetBankingAmt. Each of those
            // five flags also has a Column handle at the end of the class.
            AddColumn("Cash", typeof(bool));
            AddColumn("Cheque", typeof(bool));
            AddColumn("CreditCard", typeof(bool));
            // RcptByCreditCard has no drTransaction property, so RcptByCreditCardColumn or access
            // by name are its only routes.
            AddColumn("RcptByCreditCard", typeof(bool));
            AddColumn("ThroughBank", typeof(bool));
            AddColumn("ThroughBankAmt", typeof(decimal));
            AddColumn("FKBankThroughBankID", typeof(long));
            // ChequeDate and CreditCardDate both have Column handles, and drTransaction reads them
            // as DateTime, unlike drVoucherDtl.ChequeDate, which is typed object.
            AddColumn("ChequeDate", typeof(DateTime));
            AddColumn("CreditCardDate", typeof(DateTime));
            // FKRebateAcID and FKInterestAcID are longs; the decimal Rebate and Interest columns
            // come next. All four have both Column handles and drTransaction properties.
            AddColumn("FKRebateAcID", typeof(long));
            AddColumn("FKInterestAcID", typeof(long));
            // AccCurBalance has no row property; AccCurBalanceColumn is its only typed handle.
            AddColumn("AccCurBalance", typeof(decimal));
            AddColumn("Rebate", typeof(decimal));
            AddColumn("Interest", typeof(decimal));
            AddColumn("FKPostAccID", typeof(long));
            AddColumn("FKSeriesID", typeof(long));
            AddColumn("CashAmt", typeof(decimal));
            AddColumn("CreditCardAmt", typeof(decimal));
            AddColumn("ChequeAmt", typeof(decimal));
            // DraftMode and pDraftMode are separate bool columns with separate properties, so
            // setting one leaves the other unchanged.
            AddColumn("DraftMode", typeof(bool));
            AddColumn("FKLocationID", typeof(long));
            // PKInvID is a long here and in Voucher_Trn, so the header and voucher rows can carry
            // the same ID value without conversion.
            AddColumn("PKInvID", typeof(long));
            AddColumn("PaidAmt", typeof(decimal));
            AddColumn("ChequeNo", typeof(string));
            AddColumn("FKBankChequeID", typeof(long));
            AddColumn("AddLessAmt", typeof(decimal));
            AddColumn("NetBankingAmt", typeof(decimal));
            AddColumn("TotalAmt", typeof(decimal));
            // The column name is Basisof, and BasisofColumn and any by-name access use that exact
            // spelling.
            AddColumn("Basisof", typeof(string));
            AddColumn("FKBankPostID", typeof(long));
            AddColumn("FKBankCreditCardID", typeof(long));
            // EntryDate is a DateTime in every table of this set that declares it.
            AddColumn("EntryDate", typeof(DateTime));
            AddColumn("Credit", typeof(bool));
            AddColumn("ReferBy2", typeof(string));
            AddColumn("FKReferByID2", typeof(long));
            AddColumn("AllowZeroRate", typeof(bool));
            AddColumn("FKPartyID", typeof(long));
            AddColumn("RefNo", typeof(string));
            AddColumn("Series", typeof(string));
            // EntryNo is a long here, and drTransaction.EntryNo reads it as long. In Detail,
            // AdjustmentsHdr, AdvanceAdj, Voucher_Trn, AdvanceAdjList and PurchaseInvAdj_Dtl it is
            // a string, so moving it between the header and those tables needs a conversion.
            AddColumn("EntryNo", typeof(long));
            AddColumn("FKReferByID1", typeof(long));
            AddColumn("FKReferByID3", typeof(long));
            AddColumn("Remarks", typeof(string));
            AddColumn("SeriesTaxType", typeof(string));
            // OverDueDays and StmtPeriod are ints; only OverDueDays has a drTransaction property.
            AddColumn("OverDueDays", typeof(int));
            AddColumn("StmtPeriod", typeof(int));
            AddColumn("Party", typeof(string));
            AddColumn("AdjPostAmt", typeof(decimal));
            AddColumn("AdvanceAdjAmt", typeof(decimal));
            AddColumn("ReceivedAmt", typeof(decimal));
            AddColumn("RefundAmt", typeof(decimal));
            AddColumn("SingleUniqueID", typeof(bool));
            // FKStateID and FKStateIDLoc are longs with row properties, while StateCode and
            // StateCodeLoc further down hold codes as strings, also with properties.
            AddColumn("FKStateID", typeof(long));
            AddColumn("FKStateIDLoc", typeof(long));
            AddColumn("License2", typeof(string));
            // Upper-case names such as DATE_MODIFIED and PRINT_COUNT are kept as written;
            // drTransaction.DATE_MODIFIED uses the same spelling.
            AddColumn("DATE_MODIFIED", typeof(DateTime));
            AddColumn("FKSalesPerID", typeof(long));
            AddColumn("CFTradeDisc", typeof(bool));
            AddColumn("FreightType", typeof(string));
            AddColumn("FreightAmt", typeof(decimal));
            AddColumn("CashDiscAmt", typeof(decimal));
            AddColumn("AutoAddCustomer", typeof(bool));
            AddColumn("AllowWalkIn", typeof(bool));
            AddColumn("PostingAccount", typeof(string));
            AddColumn("CustomerType", typeof(char));
            AddColumn("InvGrossAmt", typeof(decimal));
            AddColumn("PostInAc", typeof(bool));
            AddColumn("UploadEInvoice", typeof(bool));
            // Connection and SPName are plain strings with row properties; nothing in these
            // classes reads or interprets them.
            AddColumn("Connection", typeof(string));
            AddColumn("SPName", typeof(string));
            AddColumn("pDraftMode", typeof(bool));
            AddColumn("FKCreditCardPostID", typeof(long));
            AddColumn("ToLocationID", typeof(long));
            AddColumn("FKNonSaleableID", typeof(long));
            AddColumn("AutoApplyPromo", typeof(bool));
            AddColumn("GrossAmt", typeof(decimal));
            AddColumn("ApplyDiscount", typeof(bool));
            AddColumn("MultiQtyEditor", typeof(bool));
            AddColumn("LRDate", typeof(DateTime));
            AddColumn("AllowFreeQty", typeof(bool));
            // DocType is a char here and in drTransaction.DocType, but a string in the Detail and
            // InvList tables, so copying it across needs converting. CustomerType, SeriesPayMode
            // and ExciseType are single chars too.
            AddColumn("DocType", typeof(char));
            AddColumn("AutoOpenBatchList", typeof(bool));
            AddColumn("SellLooseUnit", typeof(bool));
            AddColumn("DefQty", typeof(bool));
            AddColumn("BranchGSTIN", typeof(string));
            AddColumn("StateCode", typeof(string));
            AddColumn("StateCodeLoc", typeof(string));
            AddColumn("ProdCatgFilter", typeof(string));
            AddColumn("CashDiscType", typeof(string));
            // TDS is an int and ApplyTDS a bool. drTransaction exposes ApplyTDS and ApplyTCS but
            // not TDS, which is reached by name.
            AddColumn("TDS", typeof(int));
            AddColumn("ApplyTDS", typeof(bool));
            // NetAmt and TaxAmt are stored decimals with row properties; no column expression
            // keeps them in step with the line tables.
            AddColumn("NetAmt", typeof(decimal));
            AddColumn("TaxAmt", typeof(decimal));
            AddColumn("ApplyTCS", typeof(bool));
            // RoundOfDiff holds the decimal and RoundOff further down the bool flag. The names
            // differ in spelling, so by-name access must use each exactly.
            AddColumn("RoundOfDiff", typeof(decimal));
            AddColumn("VendorInvAmt", typeof(decimal));
            AddColumn("OtherAdjAmt", typeof(decimal));
            AddColumn("CreditAmt", typeof(decimal));
            AddColumn("StatusMessage", typeof(string));
            AddColumn("BalAmt", typeof(decimal));
            AddColumn("ZeroValue", typeof(bool));
            AddColumn("InvTotalAmt", typeof(decimal));
            AddColumn("AdjAmt", typeof(decimal));
            // CreditDate is a DateTime and CreditDays an int further down; the table holds them
            // independently, with no column computed from another.
            AddColumn("CreditDate", typeof(DateTime));
            AddColumn("RefDate", typeof(DateTime));
            AddColumn("NetBanking", typeof(bool));
            AddColumn("NetBankingType", typeof(string));
            AddColumn("FKNetBankID", typeof(long));
            AddColumn("CrAccNo", typeof(string));
            AddColumn("DrAccNo", typeof(string));
            AddColumn("IFSCCode", typeof(string));
            AddColumn("ApplyPromotion", typeof(bool));
            AddColumn("AllowPartScheme", typeof(bool));
            // GRDate here and GRNo further down differ only in letter case from Voucher_Trn's
            // GrDate and GrNo, so code that pairs columns by exact, case-sensitive name won't link
            // them.
            AddColumn("GRDate", typeof(DateTime));
            AddColumn("CreditDays", typeof(int));
            AddColumn("PaymentMode", typeof(string));
            AddColumn("PaymentDays", typeof(int));
            // SeriesPayMode is a single char, read as char by drTransaction.SeriesPayMode.
            AddColumn("SeriesPayMode", typeof(char));
            AddColumn("DueAmt", typeof(decimal));
            AddColumn("BillingRate", typeof(string));
            AddColumn("FKTaxID", typeof(long));
            AddColumn("FKCarrierID", typeof(long));
            AddColumn("Carrier", typeof(string));
            AddColumn("PartyAlias", typeof(string));
            AddColumn("Address", typeof(string));
            AddColumn("CreditLimit", typeof(decimal));
            AddColumn("EMail", typeof(string));
            AddColumn("EMailCC", typeof(string));
            AddColumn("FKStationID", typeof(long));
            AddColumn("DOB", typeof(DateTime));
            AddColumn("Contact", typeof(string));
            AddColumn("Station", typeof(string));
            AddColumn("State", typeof(string));
            AddColumn("District", typeof(string));
            AddColumn("Country", typeof(string));
            AddColumn("Phone1", typeof(string));
            AddColumn("Phone2", typeof(string));
            AddColumn("Pincode", typeof(string));
            AddColumn("CurrentBal", typeof(string));
            AddColumn("License1", typeof(string));
            AddColumn("License3", typeof(string));
            AddColumn("License4", typeof(string));
            AddColumn("License5", typeof(string));
            AddColumn("PartyGSTType", typeof(string));
            AddColumn("PartyGSTNo", typeof(string));
            AddColumn("PartyGSTDate", typeof(DateTime));
            AddColumn("ReferBy1", typeof(string));
            // RateHikeBy and LockExtendDays are ints; only RateHikeBy has a row property.
            AddColumn("RateHikeBy", typeof(int));
            AddColumn("FKSeriesReferByID", typeof(long));
            AddColumn("FKPartyReferByIDPD", typeof(long));
            AddColumn("FKPartyReferByID", typeof(long));
            AddColumn("LockExtendDays", typeof(int));
            AddColumn("ReturnAmt", typeof(decimal));
            AddColumn("EditPromo", typeof(bool));
            AddColumn("ReferByMandatory", typeof(bool));
            AddColumn("GRNo", typeof(string));
            AddColumn("Points", typeof(decimal));
            // The discount totals come in parallel decimal sets: Inv-prefixed, Adj-prefixed and
            // unprefixed trade, scheme and lot values, all with drTransaction properties. The
            // TradeDiscAmt, SchemeDiscAmt and LotDiscAmt trio further down has no properties and
            // is reached by name.
            AddColumn("InvTradeDisc", typeof(decimal));
            AddColumn("InvSchemeDisc", typeof(decimal));
            AddColumn("InvLotDisc", typeof(decimal));
            AddColumn("AdjGrossAmt", typeof(decimal));
            AddColumn("AdjTradeDisc", typeof(decimal));
            AddColumn("AdjSchemeDisc", typeof(decimal));
            AddColumn("AdjLotDisc", typeof(decimal));
            // BHGrossAmt, InvGrossAmt, AdjGrossAmt and GrossAmt are four separate gross figures,
            // each with its own row property.
            AddColumn("BHGrossAmt", typeof(decimal));
            AddColumn("TradeDisc", typeof(decimal));
            AddColumn("SchemeDisc", typeof(decimal));
            AddColumn("LotDisc", typeof(decimal));
            AddColumn("TotalDisc", typeof(decimal));
            // SCAmt, AdSCAmt and ICAmt are single decimal totals here, whereas the Detail and
            // TaxDetail tables split AdSC into numbered parts 1 to 3.
            AddColumn("SCAmt", typeof(decimal));
            AddColumn("AdSCAmt", typeof(decimal));
            AddColumn("IsReceived", typeof(bool));
            AddColumn("ReplAmt", typeof(decimal));
            AddColumn("MRPReturnAmt", typeof(decimal));
            AddColumn("MRPReplAmt", typeof(decimal));
            AddColumn("ReturnOtherAdj", typeof(decimal));
            AddColumn("ReturnCashDiscAmt", typeof(decimal));
            // RoundOff is the bool flag; the decimal difference lives in RoundOfDiff.
            AddColumn("RoundOff", typeof(bool));
            AddColumn("ICAmt", typeof(decimal));
            AddColumn("ExciseAmt", typeof(decimal));
            AddColumn("CashDisc", typeof(decimal));
            AddColumn("ReturnCashDisc", typeof(decimal));
            AddColumn("ReturnCashDiscType", typeof(string));
            AddColumn("FKUserID", typeof(long));
            AddColumn("DeliveryDate", typeof(DateTime));
            AddColumn("TranID", typeof(long));
            AddColumn("NetBankingRemarks", typeof(string));
            // OTP, Response and ReqID are declared with no constraints, and each has a plain typed
            // property.
            AddColumn("OTP", typeof(string));
            AddColumn("Response", typeof(string));
            AddColumn("ReqID", typeof(long));
            AddColumn("FKRcptID", typeof(long));
            AddColumn("VoucherNarration", typeof(string));
            AddColumn("TrnStatus", typeof(string));
            AddColumn("AutoVerify", typeof(bool));
            AddColumn("FKAccGrpID", typeof(long));
            AddColumn("AllowOrder", typeof(bool));
            AddColumn("TempLocationID", typeof(long));
            AddColumn("FKHoldID", typeof(long));
            AddColumn("TaxCode", typeof(string));
            // PRINT_COUNT is an int with no typed property, so callers use the exact upper-case
            // name.
            AddColumn("PRINT_COUNT", typeof(int));
            AddColumn("PCExists", typeof(string));
            AddColumn("AllowChallan", typeof(bool));
            AddColumn("AllowAdj", typeof(bool));
            AddColumn("AutoOpenPay", typeof(bool));
            AddColumn("CursorOnDetail", typeof(bool));
            AddColumn("StockLocation", typeof(string));
            AddColumn("SeriesDesc", typeof(string));
            AddColumn("AutoOpenShipping", typeof(bool));
            AddColumn("DefaultQty", typeof(decimal));
            // BHCount is a stored int; nothing in the schema derives it from the rows of
            // BillingHead_Dtl.
            AddColumn("BHCount", typeof(int));
            AddColumn("ReturnType", typeof(string));
            AddColumn("Customer", typeof(string));
            AddColumn("CustomerRegNo", typeof(string));
            AddColumn("CustomerAdd", typeof(string));
            AddColumn("CrNoteExists", typeof(string));
            AddColumn("CrNoteNo", typeof(string));
            AddColumn("LRNo", typeof(string));
            AddColumn("PermitNo", typeof(string));
            AddColumn("NoOfCases", typeof(string));
            AddColumn("BankCheque", typeof(string));
            AddColumn("CreditCardNo", typeof(string));
            AddColumn("FKCrNoteID", typeof(long));
            AddColumn("FKCrNoteSrID", typeof(long));
            AddColumn("ExciseType", typeof(char));
            AddColumn("FKSeriesBankAcID", typeof(long));
            AddColumn("DocumentNo", typeof(string));
            AddColumn("TotalQty", typeof(decimal));
            // TotalItem is a long and TotalQty a decimal, and neither has a row property.
            AddColumn("TotalItem", typeof(long));
            AddColumn("TotalMRP", typeof(decimal));
            AddColumn("TradeDiscAmt", typeof(decimal));
            AddColumn("SchemeDiscAmt", typeof(decimal));
            AddColumn("LotDiscAmt", typeof(decimal));
            AddColumn("DefaultRemark", typeof(string));
            AddColumn("RegBrand", typeof(string));
            AddColumn("CurrFrDate", typeof(DateTime));
            AddColumn("CurrToDate", typeof(DateTime));
            AddColumn("CurrentUser", typeof(string));
            AddColumn("TranAlias", typeof(string));
            AddColumn("RemarkInB2C", typeof(bool));
            AddColumn("NetAmtAftAdj", typeof(decimal));
            AddColumn("ShippingAddress", typeof(string));
            AddColumn("QRCodeDetails", typeof(string));
            AddColumn("UPI", typeof(string));
            AddColumn("CompanyAccountNo", typeof(string));
            AddColumn("CompanyIFSCCode", typeof(string));
            // The Print columns are all strings, including PrintOrderDate and PrintChallanDate, so
            // they hold text rather than DateTime values.
            AddColumn("PrintOrderNo", typeof(string));
            AddColumn("PrintChallanNo", typeof(string));
            AddColumn("PrintOrderDate", typeof(string));
            AddColumn("PrintChallanDate", typeof(string));
            AddColumn("PrintInvoiceNo", typeof(string));
            AddColumn("PrintReturnNo", typeof(string));
            AddColumn("PartyAddress", typeof(string));
            AddColumn("Fax", typeof(string));
            AddColumn("PartyStateCode", typeof(string));
            AddColumn("PartyState", typeof(string));
            AddColumn("Locality", typeof(string));
            // Each of the five party licence slots has two DateTime columns, the Date and the
            // VDate. The account licence slots below repeat that pattern and add a Desc string per
            // slot. License1 to License5 above are strings, and only License2 has a row property.
            AddColumn("PartyLic1Date", typeof(DateTime));
            AddColumn("PartyLic2Date", typeof(DateTime));
            AddColumn("PartyLic3Date", typeof(DateTime));
            AddColumn("PartyLic4Date", typeof(DateTime));
            AddColumn("PartyLic5Date", typeof(DateTime));
            AddColumn("PartyLic1VDate", typeof(DateTime));
            AddColumn("PartyLic2VDate", typeof(DateTime));
            AddColumn("PartyLic3VDate", typeof(DateTime));
            AddColumn("PartyLic4VDate", typeof(DateTime));
            AddColumn("PartyLic5VDate", typeof(DateTime));
            AddColumn("AccLic1Date", typeof(DateTime));
            AddColumn("AccLic2Date", typeof(DateTime));
            AddColumn("AccLic3Date", typeof(DateTime));
            AddColumn("AccLic4Date", typeof(DateTime));
            AddColumn("AccLic5Date", typeof(DateTime));
            AddColumn("AccLic1VDate", typeof(DateTime));
            AddColumn("AccLic2VDate", typeof(DateTime));
            AddColumn("AccLic3VDate", typeof(DateTime));
            AddColumn("AccLic4VDate", typeof(DateTime));
            AddColumn("AccLic5VDate", typeof(DateTime));
            AddColumn("AccLic1Desc", typeof(string));
            AddColumn("AccLic2Desc", typeof(string));
            AddColumn("AccLic3Desc", typeof(string));
            AddColumn("AccLic4Desc", typeof(string));
            AddColumn("AccLic5Desc", typeof(string));
            AddColumn("AccAddress", typeof(string));
            AddColumn("AccGSTNo", typeof(string));
            AddColumn("AccGSTDate", typeof(DateTime));
            AddColumn("LocalityManager", typeof(string));
            AddColumn("AreaManager", typeof(string));
            AddColumn("RegionManager", typeof(string));
            AddColumn("ZoneManager", typeof(string));
            AddColumn("Bank", typeof(string));
            AddColumn("AccountNo", typeof(string));
            AddColumn("Website", typeof(string));
            AddColumn("PartyRemark", typeof(string));
            AddColumn("ToLocation", typeof(string));
            AddColumn("ToLocationAdd", typeof(string));
            // TCSAmt is a decimal and TCSRemark a string; neither has a drTransaction property.
            AddColumn("TCSAmt", typeof(decimal));
            AddColumn("TCSRemark", typeof(string));
            AddColumn("TDSAmt", typeof(string));
            AddColumn("TDSRemark", typeof(string));
        }

        /// <summary>
        /// Each handle calls Column with the literal name on every access, so renaming a column
        /// above without changing the string here breaks the handle. For AccCurBalance, Basisof and
        /// RcptByCreditCard, which have no row property, these handles are the only typed path.
        /// </summary>
        public BrironexDataColumn AccCurBalanceColumn => Column("AccCurBalance");

        public BrironexDataColumn BasisofColumn => Column("Basisof");

        public BrironexDataColumn CashColumn => Column("Cash");

        public BrironexDataColumn ChequeColumn => Column("Cheque");

        /// <summary>
        /// ChequeDateColumn and CreditCardDateColumn point at DateTime columns that drTransaction
        /// also exposes as DateTime properties.
        /// </summary>
        public BrironexDataColumn ChequeDateColumn => Column("ChequeDate");

        public BrironexDataColumn CreditCardColumn => Column("CreditCard");

        public BrironexDataColumn CreditCardDateColumn => Column("CreditCardDate");

        public BrironexDataColumn FKInterestAcIDColumn => Column("FKInterestAcID");

        public BrironexDataColumn FKRebateAcIDColumn => Column("FKRebateAcID");

        public BrironexDataColumn InterestColumn => Column("Interest");

        /// <summary>
        /// NetBankingColumn addresses the bool flag, not NetBankingAmt, which has neither a handle
        /// nor a property.
        /// </summary>
        public BrironexDataColumn NetBankingColumn => Column("NetBanking");

        public BrironexDataColumn RcptByCreditCardColumn => Column("RcptByCreditCard");

        public BrironexDataColumn RebateColumn => Column("Rebate");

        /// <summary>
        /// TempLocationID is a separate long column next to FKLocationID and ToLocationID; the
        /// handle and the row property both read it by this name.
        /// </summary>
        public BrironexDataColumn TempLocationIDColumn => Column("TempLocationID");

        public BrironexDataColumn ThroughBankColumn => Column("ThroughBank");
    }

    /// <summary>
    /// Typed view of a header row. Each property reads with Get&lt;T&gt; and writes with Set using
    /// the literal column name, so T must match the column's declared type (char for DocType, long
    /// for EntryNo) and the name must exist in dtTransaction. Only some of the columns have a
    /// property; the rest are reached by name or through the table's Column handles.
    /// </summary>
    public class drTransaction : BrironexDataRow
    {
        /// <summary>
        /// DataRow subclasses need a DataRowBuilder constructor; this one passes the builder
        /// straight to the base.
        /// </summary>
        public drTransaction(DataRowBuilder builder) : base(builder) { }

        public decimal AdSCAmt { get => Get<decimal>("AdSCAmt"); set => Set("AdSCAmt", value); }

        public decimal AddLessAmt { get => Get<decimal>("AddLessAmt"); set => Set("AddLessAmt", value); }

        public string Address { get => Get<string>("Address"); set => Set("Address", value); }

        public decimal AdjAmt { get => Get<decimal>("AdjAmt"); set => Set("AdjAmt", value); }

        public decimal AdjGrossAmt { get => Get<decimal>("AdjGrossAmt"); set => Set("AdjGrossAmt", value); }

        public decimal AdjLotDisc { get => Get<decimal>("AdjLotDisc"); set => Set("AdjLotDisc", value); }

        public decimal AdjPostAmt { get => Get<decimal>("AdjPostAmt"); set => Set("AdjPostAmt", value); }

        public decimal AdjSchemeDisc { get => Get<decimal>("AdjSchemeDisc"); set => Set("AdjSchemeDisc", value); }

        public decimal AdjTradeDisc { get => Get<decimal>("AdjTradeDisc"); set => Set("AdjTradeDisc", value); }

        public decimal AdvanceAdjAmt { get => Get<decimal>("AdvanceAdjAmt"); set => Set("AdvanceAdjAmt", value); }

        public bool AllowOrder { get => Get<bool>("AllowOrder"); set => Set("AllowOrder", value); }

        public bool AllowPartScheme { get => Get<bool>("AllowPartScheme"); set => Set("AllowPartScheme", value); }

        public bool AllowWalkIn { get => Get<bool>("AllowWalkIn"); set => Set("AllowWalkIn", value); }

        public bool AllowZeroRate { get => Get<bool>("AllowZeroRate"); set => Set("AllowZeroRate", value); }

        public bool ApplyDiscount { get => Get<bool>("ApplyDiscount"); set => Set("ApplyDiscount", value); }

        public bool ApplyPromotion { get => Get<bool>("ApplyPromotion"); set => Set("ApplyPromotion", value); }

        public bool ApplyTCS { get => Get<bool>("ApplyTCS"); set => Set("ApplyTCS", value); }

        public bool ApplyTDS { get => Get<bool>("ApplyTDS"); set => Set("ApplyTDS", value); }

        public bool AutoAddCustomer { get => Get<bool>("AutoAddCustomer"); set => Set("AutoAddCustomer", value); }

        public bool AutoApplyPromo { get => Get<bool>("AutoApplyPromo"); set => Set("AutoApplyPromo", value); }

        public bool AutoOpenBatchList { get => Get<bool>("AutoOpenBatchList"); set => Set("AutoOpenBatchList", value); }

        public bool AutoVerify { get => Get<bool>("AutoVerify"); set => Set("AutoVerify", value); }

        public decimal BHGrossAmt { get => Get<decimal>("BHGrossAmt"); set => Set("BHGrossAmt", value); }

        public decimal BalAmt { get => Get<decimal>("BalAmt"); set => Set("BalAmt", value); }

        public string BankCheque { get => Get<string>("BankCheque"); set => Set("BankCheque", value); }

        public string BillingRate { get => Get<string>("BillingRate"); set => Set("BillingRate", value); }

        public string BranchGSTIN { get => Get<string>("BranchGSTIN"); set => Set("BranchGSTIN", value); }

        public bool CFTradeDisc { get => Get<bool>("CFTradeDisc"); set => Set("CFTradeDisc", value); }

        public bool Cash { get => Get<bool>("Cash"); set => Set("Cash", value); }

        public decimal CashAmt { get => Get<decimal>("CashAmt"); set => Set("CashAmt", value); }

        public decimal CashDisc { get => Get<decimal>("CashDisc"); set => Set("CashDisc", value); }

        public decimal CashDiscAmt { get => Get<decimal>("CashDiscAmt"); set => Set("CashDiscAmt", value); }

        public string CashDiscType { get => Get<string>("CashDiscType"); set => Set("CashDiscType", value); }

        public bool Cheque { get => Get<bool>("Cheque"); set => Set("Cheque", value); }

        public decimal ChequeAmt { get => Get<decimal>("ChequeAmt"); set => Set("ChequeAmt", value); }

        /// <summary>
        /// Read as DateTime, matching the column type; drVoucherDtl reads its own ChequeDate as
        /// object instead.
        /// </summary>
        public DateTime ChequeDate { get => Get<DateTime>("ChequeDate"); set => Set("ChequeDate", value); }

        public string ChequeNo { get => Get<string>("ChequeNo"); set => Set("ChequeNo", value); }

        public string Connection { get => Get<string>("Connection"); set => Set("Connection", value); }

        public string CrAccNo { get => Get<string>("CrAccNo"); set => Set("CrAccNo", value); }

        public bool Credit { get => Get<bool>("Credit"); set => Set("Credit", value); }

        public decimal CreditAmt { get => Get<decimal>("CreditAmt"); set => Set("CreditAmt", value); }

        public bool CreditCard { get => Get<bool>("CreditCard"); set => Set("CreditCard", value); }

        public decimal CreditCardAmt { get => Get<decimal>("CreditCardAmt"); set => Set("CreditCardAmt", value); }

        public DateTime CreditCardDate { get => Get<DateTime>("CreditCardDate"); set => Set("CreditCardDate", value); }

        public string CreditCardNo { get => Get<string>("CreditCardNo"); set => Set("CreditCardNo", value); }

        public DateTime CreditDate { get => Get<DateTime>("CreditDate"); set => Set("CreditDate", value); }

        public int CreditDays { get => Get<int>("CreditDays"); set => Set("CreditDays", value); }

        public decimal CreditLimit { get => Get<decimal>("CreditLimit"); set => Set("CreditLimit", value); }

        /// <summary>
        /// char, matching the single-character column.
        /// </summary>
        public char CustomerType { get => Get<char>("CustomerType"); set => Set("CustomerType", value); }

        public DateTime DATE_MODIFIED { get => Get<DateTime>("DATE_MODIFIED"); set => Set("DATE_MODIFIED", value); }

        public bool DefQty { get => Get<bool>("DefQty"); set => Set("DefQty", value); }

        public DateTime DeliveryDate { get => Get<DateTime>("DeliveryDate"); set => Set("DeliveryDate", value); }

        /// <summary>
        /// Reads DocType as char, matching this table's column; in dtDetail the same name is a
        /// string, and drDetail has no DocType property.
        /// </summary>
        public char DocType { get => Get<char>("DocType"); set => Set("DocType", value); }

        public string DrAccNo { get => Get<string>("DrAccNo"); set => Set("DrAccNo", value); }

        public bool DraftMode { get => Get<bool>("DraftMode"); set => Set("DraftMode", value); }

        public decimal DueAmt { get => Get<decimal>("DueAmt"); set => Set("DueAmt", value); }

        public DateTime EntryDate { get => Get<DateTime>("EntryDate"); set => Set("EntryDate", value); }

        /// <summary>
        /// A long, matching the header column; the EntryNo properties on drAdjustments,
        /// drAdvanceAdj and drAdvanceAdjList are strings.
        /// </summary>
        public long EntryNo { get => Get<long>("EntryNo"); set => Set("EntryNo", value); }

        public decimal ExciseAmt { get => Get<decimal>("ExciseAmt"); set => Set("ExciseAmt", value); }

        public long FKAccGrpID { get => Get<long>("FKAccGrpID"); set => Set("FKAccGrpID", value); }

        public long FKBankChequeID { get => Get<long>("FKBankChequeID"); set => Set("FKBankChequeID", value); }

        public long FKBankCreditCardID { get => Get<long>("FKBankCreditCardID"); set => Set("FKBankCreditCardID", value); }

        public long FKBankPostID { get => Get<long>("FKBankPostID"); set => Set("FKBankPostID", value); }

        public long FKCarrierID { get => Get<long>("FKCarrierID"); set => Set("FKCarrierID", value); }

        public long FKCrNoteID { get => Get<long>("FKCrNoteID"); set => Set("FKCrNoteID", value); }

        public long FKCrNoteSrID { get => Get<long>("FKCrNoteSrID"); set => Set("FKCrNoteSrID", value); }

        public long FKCreditCardPostID { get => Get<long>("FKCreditCardPostID"); set => Set("FKCreditCardPostID", value); }

        public long FKHoldID { get => Get<long>("FKHoldID"); set => Set("FKHoldID", value); }

        public long FKInterestAcID { get => Get<long>("FKInterestAcID"); set => Set("FKInterestAcID", value); }

        public long FKLocationID { get => Get<long>("FKLocationID"); set => Set("FKLocationID", value); }

        public long FKNetBankID { get => Get<long>("FKNetBankID"); set => Set("FKNetBankID", value); }

        public long FKNonSaleableID { get => Get<long>("FKNonSaleableID"); set => Set("FKNonSaleableID", value); }

        public long FKPartyID { get => Get<long>("FKPartyID"); set => Set("FKPartyID", value); }

        public long FKPostAccID { get => Get<long>("FKPostAccID"); set => Set("FKPostAccID", value); }

        public long FKRcptID { get => Get<long>("FKRcptID"); set => Set("FKRcptID", value); }

        public long FKRebateAcID { get => Get<long>("FKRebateAcID"); set => Set("FKRebateAcID", value); }

        public long FKReferByID1 { get => Get<long>("FKReferByID1"); set => Set("FKReferByID1", value); }

        public long FKReferByID2 { get => Get<long>("FKReferByID2"); set => Set("FKReferByID2", value); }

        public long FKSalesPerID { get => Get<long>("FKSalesPerID"); set => Set("FKSalesPerID", value); }

        public long FKSeriesID { get => Get<long>("FKSeriesID"); set => Set("FKSeriesID", value); }

        public long FKStateID { get => Get<long>("FKStateID"); set => Set("FKStateID", value); }

        public long FKStateIDLoc { get => Get<long>("FKStateIDLoc"); set => Set("FKStateIDLoc", value); }

        public long FKTaxID { get => Get<long>("FKTaxID"); set => Set("FKTaxID", value); }

        public long FKUserID { get => Get<long>("FKUserID"); set => Set("FKUserID", value); }

        public decimal FreightAmt { get => Get<decimal>("FreightAmt"); set => Set("FreightAmt", value); }

        public string FreightType { get => Get<string>("FreightType"); set => Set("FreightType", value); }

        public decimal GrossAmt { get => Get<decimal>("GrossAmt"); set => Set("GrossAmt", value); }

        public decimal ICAmt { get => Get<decimal>("ICAmt"); set => Set("ICAmt", value); }

        public string IFSCCode { get => Get<string>("IFSCCode"); set => Set("IFSCCode", value); }

        public decimal Interest { get => Get<decimal>("Interest"); set => Set("Interest", value); }

        public decimal InvGrossAmt { get => Get<decimal>("InvGrossAmt"); set => Set("InvGrossAmt", value); }

        public decimal InvLotDisc { get => Get<decimal>("InvLotDisc"); set => Set("InvLotDisc", value); }

        public decimal InvSchemeDisc { get => Get<decimal>("InvSchemeDisc"); set => Set("InvSchemeDisc", value); }

        public decimal InvTotalAmt { get => Get<decimal>("InvTotalAmt"); set => Set("InvTotalAmt", value); }

        public decimal InvTradeDisc { get => Get<decimal>("InvTradeDisc"); set => Set("InvTradeDisc", value); }

        public bool IsReceived { get => Get<bool>("IsReceived"); set => Set("IsReceived", value); }

        public DateTime LRDate { get => Get<DateTime>("LRDate"); set => Set("LRDate", value); }

        /// <summary>
        /// The only licence string with a property; License1 and License3 to License5 are reached
        /// by name.
        /// </summary>
        public string License2 { get => Get<string>("License2"); set => Set("License2", value); }

        public decimal LotDisc { get => Get<decimal>("LotDisc"); set => Set("LotDisc", value); }

        public decimal MRPReplAmt { get => Get<decimal>("MRPReplAmt"); set => Set("MRPReplAmt", value); }

        public decimal MRPReturnAmt { get => Get<decimal>("MRPReturnAmt"); set => Set("MRPReturnAmt", value); }

        public bool MultiQtyEditor { get => Get<bool>("MultiQtyEditor"); set => Set("MultiQtyEditor", value); }

        public decimal NetAmt { get => Get<decimal>("NetAmt"); set => Set("NetAmt", value); }

        public bool NetBanking { get => Get<bool>("NetBanking"); set => Set("NetBanking", value); }

        public decimal NetBankingAmt { get => Get<decimal>("NetBankingAmt"); set => Set("NetBankingAmt", value); }

        public string NetBankingRemarks { get => Get<string>("NetBankingRemarks"); set => Set("NetBankingRemarks", value); }

        public string NetBankingType { get => Get<string>("NetBankingType"); set => Set("NetBankingType", value); }

        public string OTP { get => Get<string>("OTP"); set => Set("OTP", value); }

        public decimal OtherAdjAmt { get => Get<decimal>("OtherAdjAmt"); set => Set("OtherAdjAmt", value); }

        public int OverDueDays { get => Get<int>("OverDueDays"); set => Set("OverDueDays", value); }

        public long PKInvID { get => Get<long>("PKInvID"); set => Set("PKInvID", value); }

        public decimal PaidAmt { get => Get<decimal>("PaidAmt"); set => Set("PaidAmt", value); }

        public string Party { get => Get<string>("Party"); set => Set("Party", value); }

        public string PartyAlias { get => Get<string>("PartyAlias"); set => Set("PartyAlias", value); }

        public string PartyGSTType { get => Get<string>("PartyGSTType"); set => Set("PartyGSTType", value); }

        public string Phone2 { get => Get<string>("Phone2"); set => Set("Phone2", value); }

        public decimal Points { get => Get<decimal>("Points"); set => Set("Points", value); }

        public bool PostInAc { get => Get<bool>("PostInAc"); set => Set("PostInAc", value); }

        public string PostingAccount { get => Get<string>("PostingAccount"); set => Set("PostingAccount", value); }

        public string ProdCatgFilter { get => Get<string>("ProdCatgFilter"); set => Set("ProdCatgFilter", value); }

        /// <summary>
        /// int, as the column is declared.
        /// </summary>
        public int RateHikeBy { get => Get<int>("RateHikeBy"); set => Set("RateHikeBy", value); }

        public decimal Rebate { get => Get<decimal>("Rebate"); set => Set("Rebate", value); }

        public decimal ReceivedAmt { get => Get<decimal>("ReceivedAmt"); set => Set("ReceivedAmt", value); }

        public DateTime RefDate { get => Get<DateTime>("RefDate"); set => Set("RefDate", value); }

        public string RefNo { get => Get<string>("RefNo"); set => Set("RefNo", value); }

        public string ReferBy2 { get => Get<string>("ReferBy2"); set => Set("ReferBy2", value); }

        public bool ReferByMandatory { get => Get<bool>("ReferByMandatory"); set => Set("ReferByMandatory", value); }

        public decimal RefundAmt { get => Get<decimal>("RefundAmt"); set => Set("RefundAmt", value); }

        public string Remarks { get => Get<string>("Remarks"); set => Set("Remarks", value); }

        public decimal ReplAmt { get => Get<decimal>("ReplAmt"); set => Set("ReplAmt", value); }

        public long ReqID { get => Get<long>("ReqID"); set => Set("ReqID", value); }

        public string Response { get => Get<string>("Response"); set => Set("Response", value); }

        public decimal ReturnAmt { get => Get<decimal>("ReturnAmt"); set => Set("ReturnAmt", value); }

        public decimal ReturnCashDisc { get => Get<decimal>("ReturnCashDisc"); set => Set("ReturnCashDisc", value); }

        public decimal ReturnCashDiscAmt { get => Get<decimal>("ReturnCashDiscAmt"); set => Set("ReturnCashDiscAmt", value); }

        public string ReturnCashDiscType { get => Get<string>("ReturnCashDiscType"); set => Set("ReturnCashDiscType", value); }

        public decimal ReturnOtherAdj { get => Get<decimal>("ReturnOtherAdj"); set => Set("ReturnOtherAdj", value); }

        public decimal RoundOfDiff { get => Get<decimal>("RoundOfDiff"); set => Set("RoundOfDiff", value); }

        /// <summary>
        /// The bool flag; the decimal difference is RoundOfDiff, spelled differently.
        /// </summary>
        public bool RoundOff { get => Get<bool>("RoundOff"); set => Set("RoundOff", value); }

        public decimal SCAmt { get => Get<decimal>("SCAmt"); set => Set("SCAmt", value); }

        public string SPName { get => Get<string>("SPName"); set => Set("SPName", value); }

        public decimal SchemeDisc { get => Get<decimal>("SchemeDisc"); set => Set("SchemeDisc", value); }

        public bool SellLooseUnit { get => Get<bool>("SellLooseUnit"); set => Set("SellLooseUnit", value); }

        public string Series { get => Get<string>("Series"); set => Set("Series", value); }

        public char SeriesPayMode { get => Get<char>("SeriesPayMode"); set => Set("SeriesPayMode", value); }

        public string SeriesTaxType { get => Get<string>("SeriesTaxType"); set => Set("SeriesTaxType", value); }

        public bool SingleUniqueID { get => Get<bool>("SingleUniqueID"); set => Set("SingleUniqueID", value); }

        public string StateCode { get => Get<string>("StateCode"); set => Set("StateCode", value); }

        public string StateCodeLoc { get => Get<string>("StateCodeLoc"); set => Set("StateCodeLoc", value); }

        public decimal TaxAmt { get => Get<decimal>("TaxAmt"); set => Set("TaxAmt", value); }

        public string TaxCode { get => Get<string>("TaxCode"); set => Set("TaxCode", value); }

        public long TempLocationID { get => Get<long>("TempLocationID"); set => Set("TempLocationID", value); }

        public bool ThroughBank { get => Get<bool>("ThroughBank"); set => Set("ThroughBank", value); }

        public long ToLocationID { get => Get<long>("ToLocationID"); set => Set("ToLocationID", value); }

        public decimal TotalAmt { get => Get<decimal>("TotalAmt"); set => Set("TotalAmt", value); }

        public decimal TotalDisc { get => Get<decimal>("TotalDisc"); set => Set("TotalDisc", value); }

        public decimal TradeDisc { get => Get<decimal>("TradeDisc"); set => Set("TradeDisc", value); }

        public long TranID { get => Get<long>("TranID"); set => Set("TranID", value); }

        public string TrnStatus { get => Get<string>("TrnStatus"); set => Set("TrnStatus", value); }

        public bool UploadEInvoice { get => Get<bool>("UploadEInvoice"); set => Set("UploadEInvoice", value); }

        public decimal VendorInvAmt { get => Get<decimal>("VendorInvAmt"); set => Set("VendorInvAmt", value); }

        public string VoucherNarration { get => Get<string>("VoucherNarration"); set => Set("VoucherNarration", value); }

        public bool ZeroValue { get => Get<bool>("ZeroValue"); set => Set("ZeroValue", value); }

        /// <summary>
        /// Independent of DraftMode; the two columns are read and written separately.
        /// </summary>
        public bool pDraftMode { get => Get<bool>("pDraftMode"); set => Set("pDraftMode", value); }
    }

    /// <summary>
    /// Line-level table that dsPurchase uses twice, as Detail and as ReturnDtl, so every column
    /// declared here exists in both. Its rows are read through drDetail. Around two hundred columns
    /// are declared, some of them also reachable through Column handles.
    /// </summary>
    public class dtDetail : BrironexDataTable<drDetail>
    {
        /// <summary>
        /// Default name Detail; dsPurchase passes ReturnDtl for its second instance.
        /// </summary>
        public dtDetail() : this("Detail") { }

        /// <summary>
        /// The name parameter is the only difference between instances; the column list is
        /// identical.
        /// </summary>
        public dtDetail(string tableName) : base(tableName)
        {
            // Rebate, Interest and PayRcptAmt each have a p-prefixed twin of the same decimal type
            // right after them. drDetail exposes five of the six; pInterest has only
            // pInterestColumn.
            AddColumn("Rebate", typeof(decimal));
            AddColumn("Interest", typeof(decimal));
            AddColumn("PayRcptAmt", typeof(decimal));
            AddColumn("pRebate", typeof(decimal));
            AddColumn("pInterest", typeof(decimal));
            AddColumn("pPayRcptAmt", typeof(decimal));
            // CrDr is an int, while AmountCrDr and Amount are decimals; the table stores all three
            // independently.
            AddColumn("CrDr", typeof(int));
            AddColumn("AmountCrDr", typeof(decimal));
            AddColumn("Amount", typeof(decimal));
            AddColumn("SeriesNo", typeof(string));
            AddColumn("EntryDate", typeof(DateTime));
            AddColumn("FKPartyID", typeof(long));
            AddColumn("PartyName", typeof(string));
            AddColumn("CreditAmt", typeof(decimal));
            AddColumn("NetAmt", typeof(decimal));
            AddColumn("DueQty", typeof(decimal));
            // New rows start with ModeForm 0, whereas PrevModeForm further down has no default set
            // here.
            AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
            AddColumn("SrNo", typeof(long));
            AddColumn("Qty", typeof(decimal));
            AddColumn("Rate", typeof(decimal));
            AddColumn("IsAlreadyPurchased", typeof(bool));
            AddColumn("OrderBookQty", typeof(decimal));
            // Select is a bool here and in InvList, with SelectColumn as its typed handle.
            AddColumn("Select", typeof(bool));
            AddColumn("FKOrderID", typeof(long));
            AddColumn("FKOrderSrID", typeof(long));
            AddColumn("OrderSrNo", typeof(long));
            AddColumn("FKLinkedProdID", typeof(long));
            AddColumn("TranAlias", typeof(string));
            AddColumn("CauseOfVirtual", typeof(bool));
            // FKLotID and pFKLotID further down are both longs, and drDetail exposes both.
            AddColumn("FKLotID", typeof(long));
            AddColumn("IsVirtual", typeof(bool));
            AddColumn("AutoAlreadyPurchased", typeof(bool));
            AddColumn("ReturnTypeID", typeof(long));
            // StockFlag is a char, as in InvList and drDetail.StockFlag.
            AddColumn("StockFlag", typeof(char));
            AddColumn("FKLocationID", typeof(long));
            AddColumn("FKProdID", typeof(long));
            AddColumn("DiscDtl", typeof(string));
            AddColumn("FKChallanID", typeof(long));
            // Batch, Color and MRP each have a ToPrint companion of the same type (BatchToPrint,
            // ColorToPrint, MRPToPrint), kept as separate columns so one can change without the
            // other.
            AddColumn("Batch", typeof(string));
            AddColumn("Color", typeof(string));
            AddColumn("Brand", typeof(string));
            AddColumn("FKMktGroupID", typeof(long));
            AddColumn("FKProdCatgID", typeof(long));
            AddColumn("ProdProduct", typeof(string));
            // InvoiceNo, HdrInvoiceNo, InvNoToPrint and RefInvoiceNo are four separate strings;
            // nothing here copies one into another.
            AddColumn("InvoiceNo", typeof(string));
            AddColumn("InvoiceDate", typeof(DateTime));
            AddColumn("LotDisc", typeof(decimal));
            AddColumn("StockDate", typeof(DateTime));
            AddColumn("Category", typeof(string));
            AddColumn("FKAccountID", typeof(long));
            AddColumn("Account", typeof(string));
            AddColumn("ChequeNo", typeof(string));
            AddColumn("ChequeDate", typeof(DateTime));
            AddColumn("ChequeAmt", typeof(decimal));
            AddColumn("FKBankChequeID", typeof(long));
            AddColumn("ChequeBank", typeof(string));
            AddColumn("FKChequeDepositID", typeof(long));
            // UniqueID is a string and PKProdUniqueID further down a long, matching the UniqueID
            // and PKProdUniqueID columns of the ProdUniqueMas tables.
            AddColumn("UniqueID", typeof(string));
            AddColumn("ChallanNo", typeof(string));
            AddColumn("ChallanSrNo", typeof(long));
            AddColumn("MfgDate", typeof(DateTime));
            AddColumn("OrderNo", typeof(string));
            AddColumn("Location", typeof(string));
            AddColumn("CustomerMargin", typeof(decimal));
            AddColumn("VendorMargin", typeof(decimal));
            AddColumn("MRPMargin", typeof(decimal));
            AddColumn("NetRateMargin", typeof(decimal));
            // Deduction is a single decimal; DeductionExpired, DeductionDamaged and the int
            // DeductionDays are declared separately further down.
            AddColumn("Deduction", typeof(decimal));
            AddColumn("FKReturnTypeID", typeof(long));
            // TaxCalcMethod is a char here, in BillingHead_Dtl and in TaxDetail, where it is part
            // of the primary key; TaxCalcMethodDesc holds the readable string.
            AddColumn("TaxCalcMethod", typeof(char));
            AddColumn("FreeQty", typeof(decimal));
            AddColumn("ID", typeof(long));
            AddColumn("ChargedRate", typeof(decimal));
            AddColumn("HdrInvoiceNo", typeof(string));
            AddColumn("MfgGroupName", typeof(string));
            AddColumn("LotAlias", typeof(string));
            AddColumn("ReturnType", typeof(string));
            // BestBefore is an int and BestBeforeUnit a string, so a reader needs both to make
            // sense of the period.
            AddColumn("BestBefore", typeof(int));
            AddColumn("BestBeforeUnit", typeof(string));
            AddColumn("InvNoToPrint", typeof(string));
            AddColumn("InvDateToPrint", typeof(DateTime));
            AddColumn("GrossAmt", typeof(decimal));
            // TotQty and TotFreeQty each have a Unit2 variant, and the same pairing appears for
            // TotalQty and pTotalQty further down; all are decimals.
            AddColumn("TotQty", typeof(decimal));
            AddColumn("TotFreeQty", typeof(decimal));
            AddColumn("TotQtyUnit2", typeof(decimal));
            AddColumn("TotFreeQtyUnit2", typeof(decimal));
            AddColumn("TotalAftDisc", typeof(decimal));
            AddColumn("TotalQty", typeof(decimal));
            AddColumn("MRPAmount", typeof(decimal));
            AddColumn("TradeDiscAmt", typeof(decimal));
            AddColumn("SchemeDiscAmt", typeof(decimal));
            AddColumn("TaxAmt", typeof(decimal));
            AddColumn("SCAmt", typeof(decimal));
            AddColumn("AdSCAmt", typeof(decimal));
            AddColumn("FinalAmt", typeof(decimal));
            AddColumn("ICAmt", typeof(decimal));
            AddColumn("ExciseAmt", typeof(decimal));
            AddColumn("TotalQtyUnit2", typeof(decimal));
            // FreeQtyUnit, QtyUnit, RateUnit, MRPUnit, PurchaseRateUnit and StockUnit are single
            // chars. All but StockUnit have a Desc string column holding the readable unit.
            AddColumn("FreeQtyUnit", typeof(char));
            AddColumn("TaxCode", typeof(string));
            AddColumn("TaxForVat", typeof(bool));
            AddColumn("TaxRate", typeof(decimal));
            AddColumn("SchemeDisc", typeof(decimal));
            AddColumn("SchemeDiscType", typeof(string));
            AddColumn("TradeDisc", typeof(decimal));
            AddColumn("Scheme", typeof(string));
            AddColumn("IssueType", typeof(char));
            AddColumn("ActualQty", typeof(decimal));
            AddColumn("ReturnQty", typeof(decimal));
            AddColumn("SaleRate", typeof(decimal));
            AddColumn("MfgGroupAlias", typeof(string));
            AddColumn("MRP", typeof(decimal));
            AddColumn("CurrQty", typeof(decimal));
            AddColumn("QtyUnitDesc", typeof(string));
            AddColumn("FreeQtyUnitDesc", typeof(string));
            AddColumn("TaxableAmt", typeof(decimal));
            AddColumn("Free", typeof(decimal));
            AddColumn("Charged", typeof(decimal));
            AddColumn("FutureScheme", typeof(decimal));
            // AdSC is split into numbered amount, rate and on-amount columns 1 to 3 beside the
            // unnumbered AdSCAmt, AdSCRate and AdSCOnAmt. TaxDetail repeats the same split with
            // the same names, so values move between them column for column.
            AddColumn("AdSCAmt1", typeof(decimal));
            AddColumn("AdSCAmt2", typeof(decimal));
            AddColumn("AdSCAmt3", typeof(decimal));
            AddColumn("AdSCRate", typeof(decimal));
            AddColumn("AdSCRate1", typeof(decimal));
            AddColumn("AdSCRate2", typeof(decimal));
            AddColumn("AdSCRate3", typeof(decimal));
            AddColumn("SCRate", typeof(decimal));
            AddColumn("SaleCharged", typeof(decimal));
            AddColumn("SaleFree", typeof(decimal));
            AddColumn("SaleSchemeDisc", typeof(decimal));
            AddColumn("SaleSchemeQty", typeof(decimal));
            AddColumn("MinApplyQty", typeof(decimal));
            AddColumn("STaxCode", typeof(string));
            AddColumn("TradeRate", typeof(decimal));
            AddColumn("DistributionRate", typeof(decimal));
            // HSNCODE keeps its upper-case spelling, as in BillingHead_Dtl.
            AddColumn("HSNCODE", typeof(string));
            AddColumn("StockUnit", typeof(char));
            AddColumn("Shortage", typeof(decimal));
            AddColumn("Surplus", typeof(decimal));
            AddColumn("ActualStock", typeof(decimal));
            // SalesSrNo is a string, unlike the long SrNo, OrderSrNo, ChallanSrNo and InvoiceSrNo
            // columns.
            AddColumn("SalesSrNo", typeof(string));
            AddColumn("MRPUnitDesc", typeof(string));
            AddColumn("MRPUnit", typeof(char));
            AddColumn("PurchaseRateUnitDesc", typeof(string));
            AddColumn("PurchaseRateUnit", typeof(char));
            AddColumn("FKTaxID", typeof(long));
            AddColumn("MinStock", typeof(decimal));
            AddColumn("MaxStock", typeof(decimal));
            AddColumn("IsExpiryApplied", typeof(bool));
            AddColumn("IsMfgDateApplied", typeof(bool));
            AddColumn("IsColorApplied", typeof(bool));
            AddColumn("IsBarCodeApplied", typeof(bool));
            AddColumn("IsBatchApplied", typeof(bool));
            AddColumn("pFreeQty", typeof(decimal));
            AddColumn("pFreeQtyUnit", typeof(char));
            AddColumn("SellLoose", typeof(bool));
            AddColumn("AddLT", typeof(bool));
            AddColumn("FKChallanSrID", typeof(long));
            AddColumn("CostRate", typeof(decimal));
            AddColumn("SaleRateCalcMethod", typeof(string));
            AddColumn("SuggestedRate", typeof(decimal));
            AddColumn("PurchaseRate", typeof(decimal));
            AddColumn("ICRate", typeof(decimal));
            AddColumn("ExciseRate", typeof(decimal));
            AddColumn("ExciseType", typeof(char));
            // The Prod-prefixed rates are decimals kept apart from SaleRate, MRP, TradeRate and
            // the other rate columns; the table holds both sets and relates neither.
            AddColumn("ProdSaleRate", typeof(decimal));
            AddColumn("ProdMRP", typeof(decimal));
            AddColumn("ProdTradeRate", typeof(decimal));
            AddColumn("ProdDistributionRate", typeof(decimal));
            AddColumn("ProdPurchaseRate", typeof(decimal));
            AddColumn("ProdSuggestedRate", typeof(decimal));
            AddColumn("ProdCostRate", typeof(decimal));
            AddColumn("ProdStrength", typeof(string));
            AddColumn("ProdDesc", typeof(string));
            AddColumn("FKSaleTaxID", typeof(long));
            AddColumn("MarginPer", typeof(decimal));
            AddColumn("FKMfgGroupID", typeof(long));
            AddColumn("CaseLot", typeof(string));
            AddColumn("ProdCatgColor", typeof(string));
            AddColumn("CategoryGroup", typeof(string));
            // pSaleRate, pTradeRate and pDistributionRate mirror the decimal type of their
            // unprefixed counterparts and have Column handles but no row properties.
            AddColumn("pSaleRate", typeof(decimal));
            AddColumn("pTradeRate", typeof(decimal));
            AddColumn("pDistributionRate", typeof(decimal));
            // IsFreeProduct is a string, unlike the bool Is-prefixed flags in this table.
            AddColumn("IsFreeProduct", typeof(string));
            AddColumn("OrderedQty", typeof(decimal));
            AddColumn("NetSalesRate", typeof(decimal));
            AddColumn("SaleRateOnMRP", typeof(decimal));
            AddColumn("MarginAmt", typeof(decimal));
            AddColumn("MarginOn", typeof(string));
            AddColumn("DiscountPer", typeof(decimal));
            AddColumn("DiscountAmt", typeof(decimal));
            AddColumn("DiscountOn", typeof(string));
            AddColumn("LessFreeProdAmt", typeof(decimal));
            AddColumn("GrossAmtOfFreeProd", typeof(decimal));
            AddColumn("DiscountOnAmt", typeof(decimal));
            AddColumn("MarginOnAmt", typeof(decimal));
            AddColumn("SaleRateCalcRound", typeof(decimal));
            AddColumn("LastCostRate", typeof(decimal));
            AddColumn("QtyInNos", typeof(decimal));
            AddColumn("MRPCalcFactor", typeof(decimal));
            AddColumn("MRPCalcRound", typeof(decimal));
            AddColumn("TradeRateOn", typeof(string));
            AddColumn("TradeRateMargin", typeof(decimal));
            AddColumn("TradeRateRoundoff", typeof(decimal));
            AddColumn("DistRateOn", typeof(string));
            AddColumn("DistRateMargin", typeof(decimal));
            AddColumn("DistRateRoundOff", typeof(decimal));
            AddColumn("SaleTaxRate", typeof(decimal));
            // SaleTaxOnMRP is a bool flag, while SaleTaxRate next to it is the decimal rate.
            AddColumn("SaleTaxOnMRP", typeof(bool));
            AddColumn("MRPToPrint", typeof(decimal));
            AddColumn("BatchToPrint", typeof(string));
            AddColumn("ColorToPrint", typeof(string));
            // InvoiceSrNo is a long, matching FKInvoiceID and FKInvoiceSrID after it.
            AddColumn("InvoiceSrNo", typeof(long));
            AddColumn("FKInvoiceID", typeof(long));
            AddColumn("FKInvoiceSrID", typeof(long));
            AddColumn("FKReplID", typeof(long));
            AddColumn("FKReplSrID", typeof(long));
            AddColumn("TaxCalcMethodDesc", typeof(string));
            AddColumn("ReturnNo", typeof(string));
            AddColumn("PKProdUniqueID", typeof(long));
            AddColumn("UniqueIDRemarks", typeof(string));
            AddColumn("ActProd", typeof(string));
            AddColumn("Stock", typeof(decimal));
            AddColumn("pTotalQty", typeof(decimal));
            AddColumn("pTotalQtyUnit2", typeof(decimal));
            AddColumn("FKSeriesID", typeof(long));
            AddColumn("RateUnit", typeof(char));
            AddColumn("QtyUnit", typeof(char));
            AddColumn("Remarks", typeof(string));
            AddColumn("pQty", typeof(decimal));
            AddColumn("pQtyUnit", typeof(char));
            AddColumn("Exempted", typeof(bool));
            AddColumn("ChallanDate", typeof(DateTime));
            // Barcode is a long while ProdBarcode further down is a string. A long drops leading
            // zeros and can't hold letters, so only ProdBarcode keeps such codes as entered.
            AddColumn("Barcode", typeof(long));
            AddColumn("NameToPrint", typeof(string));
            AddColumn("NetPurchaseRate", typeof(decimal));
            AddColumn("NameToDisplay", typeof(string));
            AddColumn("PromoDtl", typeof(string));
            AddColumn("ExpiryDate", typeof(DateTime));
            AddColumn("RateUnitDesc", typeof(string));
            AddColumn("SerialNo", typeof(string));
            AddColumn("Code", typeof(string));
            AddColumn("OrderDate", typeof(DateTime));
            AddColumn("ProdConv1", typeof(decimal));
            AddColumn("Alias", typeof(string));
            AddColumn("ProdAlias", typeof(string));
            AddColumn("FKHSNID", typeof(long));
            AddColumn("Unit2", typeof(string));
            AddColumn("Unit1", typeof(string));
            AddColumn("IsUniqueIDApplied", typeof(bool));
            AddColumn("MasterLotID", typeof(long));
            AddColumn("FKPurchaseTaxID", typeof(long));
            AddColumn("SKUDefinition", typeof(string));
            AddColumn("MaxDiscount", typeof(decimal));
            AddColumn("EditedDisc", typeof(string));
            AddColumn("pFKLotID", typeof(long));
            AddColumn("BarcodeScaned", typeof(bool));
            AddColumn("FKMktCompanyID", typeof(long));
            AddColumn("LotRemarks", typeof(string));
            AddColumn("RefInvoiceNo", typeof(string));
            AddColumn("RefNo", typeof(string));
            AddColumn("RefDate", typeof(DateTime));
            AddColumn("GroupName", typeof(string));
            AddColumn("GroupAlias", typeof(string));
            AddColumn("ProdStock", typeof(decimal));
            AddColumn("ProdBarcode", typeof(string));
            AddColumn("ShelfID", typeof(long));
            AddColumn("AllowDecimal", typeof(bool));
            AddColumn("ProdConv2", typeof(decimal));
            AddColumn("Generic1", typeof(string));
            AddColumn("Generic2", typeof(string));
            AddColumn("Schedule", typeof(string));
            // MRPOn is a single char.
            AddColumn("MRPOn", typeof(char));
            AddColumn("DeductionExpired", typeof(decimal));
            AddColumn("DeductionDamaged", typeof(decimal));
            AddColumn("DeductionDays", typeof(int));
            AddColumn("IncreaseSaleRateBy", typeof(decimal));
            AddColumn("SKUStock", typeof(decimal));
            // Status is a string here but a bool in InvList, so values don't copy between them
            // directly.
            AddColumn("Status", typeof(string));
            AddColumn("FKRcptID", typeof(long));
            AddColumn("FKRcptSrID", typeof(long));
            AddColumn("ExciseToAdd", typeof(decimal));
            AddColumn("StockLocation", typeof(string));
            // DocType is a string here but a char in the Transaction table.
            AddColumn("DocType", typeof(string));
            AddColumn("OrderStatus", typeof(string));
            AddColumn("pProdConv1", typeof(decimal));
            // An int with no default, next to the ModeForm column that defaults to 0.
            AddColumn("PrevModeForm", typeof(int));
            // A string here but a long in the Transaction table.
            AddColumn("EntryNo", typeof(string));
            AddColumn("RefOrderNo", typeof(string));
            // The on-amount columns follow the SC and AdSC amount and rate columns. All are plain
            // decimals with no expression, so each has to be set explicitly.
            AddColumn("SCOnAmt", typeof(decimal));
            AddColumn("AdSCOnAmt", typeof(decimal));
            AddColumn("AdSCOnAmt1", typeof(decimal));
            AddColumn("AdSCOnAmt2", typeof(decimal));
            AddColumn("AdSCOnAmt3", typeof(decimal));
        }

        /// <summary>
        /// Each handle calls Column with the literal name on every access, so a column renamed in
        /// the constructor must be renamed here too, or the handle no longer resolves.
        /// </summary>
        public BrironexDataColumn AccountColumn => Column("Account");

        public BrironexDataColumn ActProdColumn => Column("ActProd");

        public BrironexDataColumn ActualQtyColumn => Column("ActualQty");

        public BrironexDataColumn ActualStockColumn => Column("ActualStock");

        public BrironexDataColumn AdSCAmtColumn => Column("AdSCAmt");

        public BrironexDataColumn AdSCAmt1Column => Column("AdSCAmt1");

        public BrironexDataColumn AdSCAmt2Column => Column("AdSCAmt2");

        public BrironexDataColumn AdSCAmt3Column => Column("AdSCAmt3");

        public BrironexDataColumn AdSCRateColumn => Column("AdSCRate");

        public BrironexDataColumn AdSCRate1Column => Column("AdSCRate1");

        public BrironexDataColumn AdSCRate2Column => Column("AdSCRate2");

        public BrironexDataColumn AdSCRate3Column => Column("AdSCRate3");

        public BrironexDataColumn AddLTColumn => Column("AddLT");

        public BrironexDataColumn AmountColumn => Column("Amount");

        public BrironexDataColumn AmountCrDrColumn => Column("AmountCrDr");

        public BrironexDataColumn BatchToPrintColumn => Column("BatchToPrint");

        public BrironexDataColumn BestBeforeColumn => Column("BestBefore");

        public BrironexDataColumn BestBeforeUnitColumn => Column("BestBeforeUnit");

        public BrironexDataColumn BrandColumn => Column("Brand");

        public BrironexDataColumn CaseLotColumn => Column("CaseLot");

        public BrironexDataColumn CategoryColumn => Column("Category");

        public BrironexDataColumn CategoryGroupColumn => Column("CategoryGroup");

        public BrironexDataColumn CauseOfVirtualColumn => Column("CauseOfVirtual");

        public BrironexDataColumn ChallanNoColumn => Column("ChallanNo");

        public BrironexDataColumn ChallanSrNoColumn => Column("ChallanSrNo");

        public BrironexDataColumn ChargedColumn => Column("Charged");

        public BrironexDataColumn ChargedRateColumn => Column("ChargedRate");

        public BrironexDataColumn ChequeAmtColumn => Column("ChequeAmt");

        public BrironexDataColumn ChequeBankColumn => Column("ChequeBank");

        public BrironexDataColumn ChequeDateColumn => Column("ChequeDate");

        public BrironexDataColumn ChequeNoColumn => Column("ChequeNo");

        public BrironexDataColumn ColorToPrintColumn => Column("ColorToPrint");

        public BrironexDataColumn CostRateColumn => Column("CostRate");

        public BrironexDataColumn CrDrColumn => Column("CrDr");

        public BrironexDataColumn CreditAmtColumn => Column("CreditAmt");

        public BrironexDataColumn CurrQtyColumn => Column("CurrQty");

        public BrironexDataColumn CustomerMarginColumn => Column("CustomerMargin");

        public BrironexDataColumn DeductionColumn => Column("Deduction");

        public BrironexDataColumn DiscountAmtColumn => Column("DiscountAmt");

        public BrironexDataColumn DiscountOnColumn => Column("DiscountOn");

        public BrironexDataColumn DiscountOnAmtColumn => Column("DiscountOnAmt");

        public BrironexDataColumn DiscountPerColumn => Column("DiscountPer");

        public BrironexDataColumn DistRateMarginColumn => Column("DistRateMargin");

        public BrironexDataColumn DistRateOnColumn => Column("DistRateOn");

        public BrironexDataColumn DistRateRoundOffColumn => Column("DistRateRoundOff");

        public BrironexDataColumn DistributionRateColumn => Column("DistributionRate");

        public BrironexDataColumn DueQtyColumn => Column("DueQty");

        public BrironexDataColumn EntryDateColumn => Column("EntryDate");

        public BrironexDataColumn ExciseAmtColumn => Column("ExciseAmt");

        public BrironexDataColumn ExciseRateColumn => Column("ExciseRate");

        public BrironexDataColumn ExciseTypeColumn => Column("ExciseType");

        public BrironexDataColumn FKAccountIDColumn => Column("FKAccountID");

        public BrironexDataColumn FKBankChequeIDColumn => Column("FKBankChequeID");

        public BrironexDataColumn FKChallanIDColumn => Column("FKChallanID");

        public BrironexDataColumn FKChallanSrIDColumn => Column("FKChallanSrID");

        public BrironexDataColumn FKChequeDepositIDColumn => Column("FKChequeDepositID");

        public BrironexDataColumn FKInvoiceIDColumn => Column("FKInvoiceID");

        public BrironexDataColumn FKInvoiceSrIDColumn => Column("FKInvoiceSrID");

        public BrironexDataColumn FKLinkedProdIDColumn => Column("FKLinkedProdID");

        public BrironexDataColumn FKLotIDColumn => Column("FKLotID");

        public BrironexDataColumn FKMfgGroupIDColumn => Column("FKMfgGroupID");

        public BrironexDataColumn FKOrderIDColumn => Column("FKOrderID");

        public BrironexDataColumn FKOrderSrIDColumn => Column("FKOrderSrID");

        public BrironexDataColumn FKPartyIDColumn => Column("FKPartyID");

        public BrironexDataColumn FKProdIDColumn => Column("FKProdID");

        public BrironexDataColumn FKReplIDColumn => Column("FKReplID");

        public BrironexDataColumn FKReplSrIDColumn => Column("FKReplSrID");

        public BrironexDataColumn FKReturnTypeIDColumn => Column("FKReturnTypeID");

        public BrironexDataColumn FKSaleTaxIDColumn => Column("FKSaleTaxID");

        public BrironexDataColumn FKTaxIDColumn => Column("FKTaxID");

        public BrironexDataColumn FinalAmtColumn => Column("FinalAmt");

        public BrironexDataColumn FreeColumn => Column("Free");

        public BrironexDataColumn FreeQtyColumn => Column("FreeQty");

        public BrironexDataColumn FreeQtyUnitColumn => Column("FreeQtyUnit");

        public BrironexDataColumn FreeQtyUnitDescColumn => Column("FreeQtyUnitDesc");

        public BrironexDataColumn FutureSchemeColumn => Column("FutureScheme");

        public BrironexDataColumn GrossAmtColumn => Column("GrossAmt");

        public BrironexDataColumn GrossAmtOfFreeProdColumn => Column("GrossAmtOfFreeProd");

        public BrironexDataColumn HSNCODEColumn => Column("HSNCODE");

        public BrironexDataColumn HdrInvoiceNoColumn => Column("HdrInvoiceNo");

        public BrironexDataColumn ICAmtColumn => Column("ICAmt");

        public BrironexDataColumn ICRateColumn => Column("ICRate");

        public BrironexDataColumn IDColumn => Column("ID");

        public BrironexDataColumn InterestColumn => Column("Interest");

        public BrironexDataColumn InvDateToPrintColumn => Column("InvDateToPrint");

        public BrironexDataColumn InvNoToPrintColumn => Column("InvNoToPrint");

        public BrironexDataColumn InvoiceDateColumn => Column("InvoiceDate");

        public BrironexDataColumn InvoiceNoColumn => Column("InvoiceNo");

        public BrironexDataColumn InvoiceSrNoColumn => Column("InvoiceSrNo");

        public BrironexDataColumn IsAlreadyPurchasedColumn => Column("IsAlreadyPurchased");

        public BrironexDataColumn IsBarCodeAppliedColumn => Column("IsBarCodeApplied");

        public BrironexDataColumn IsBatchAppliedColumn => Column("IsBatchApplied");

        public BrironexDataColumn IsColorAppliedColumn => Column("IsColorApplied");

        public BrironexDataColumn IsExpiryAppliedColumn => Column("IsExpiryApplied");

        public BrironexDataColumn IsFreeProductColumn => Column("IsFreeProduct");

        public BrironexDataColumn IsMfgDateAppliedColumn => Column("IsMfgDateApplied");

        public BrironexDataColumn IssueTypeColumn => Column("IssueType");

        public BrironexDataColumn LastCostRateColumn => Column("LastCostRate");

        public BrironexDataColumn LessFreeProdAmtColumn => Column("LessFreeProdAmt");

        public BrironexDataColumn LocationColumn => Column("Location");

        public BrironexDataColumn LotAliasColumn => Column("LotAlias");

        public BrironexDataColumn LotDiscColumn => Column("LotDisc");

        public BrironexDataColumn MRPColumn => Column("MRP");

        public BrironexDataColumn MRPAmountColumn => Column("MRPAmount");

        public BrironexDataColumn MRPCalcFactorColumn => Column("MRPCalcFactor");

        public BrironexDataColumn MRPCalcRoundColumn => Column("MRPCalcRound");

        public BrironexDataColumn MRPMarginColumn => Column("MRPMargin");

        public BrironexDataColumn MRPToPrintColumn => Column("MRPToPrint");

        public BrironexDataColumn MRPUnitColumn => Column("MRPUnit");

        public BrironexDataColumn MRPUnitDescColumn => Column("MRPUnitDesc");

        public BrironexDataColumn MarginAmtColumn => Column("MarginAmt");

        public BrironexDataColumn MarginOnColumn => Column("MarginOn");

        public BrironexDataColumn MarginOnAmtColumn => Column("MarginOnAmt");

        public BrironexDataColumn MarginPerColumn => Column("MarginPer");

        public BrironexDataColumn MaxStockColumn => Column("MaxStock");

        public BrironexDataColumn MfgDateColumn => Column("MfgDate");

        public BrironexDataColumn MfgGroupAliasColumn => Column("MfgGroupAlias");

        public BrironexDataColumn MfgGroupNameColumn => Column("MfgGroupName");

        public BrironexDataColumn MinApplyQtyColumn => Column("MinApplyQty");

        public BrironexDataColumn MinStockColumn => Column("MinStock");

        /// <summary>
        /// Handle to the column whose default is 0, so on a new row it yields 0 until set.
        /// </summary>
        public BrironexDataColumn ModeFormColumn => Column("ModeForm");

        public BrironexDataColumn NetAmtColumn => Column("NetAmt");

        public BrironexDataColumn NetRateMarginColumn => Column("NetRateMargin");

        public BrironexDataColumn NetSalesRateColumn => Column("NetSalesRate");

        public BrironexDataColumn OrderBookQtyColumn => Column("OrderBookQty");

        public BrironexDataColumn OrderNoColumn => Column("OrderNo");

        public BrironexDataColumn OrderSrNoColumn => Column("OrderSrNo");

        public BrironexDataColumn OrderedQtyColumn => Column("OrderedQty");

        public BrironexDataColumn PKProdUniqueIDColumn => Column("PKProdUniqueID");

        public BrironexDataColumn PartyNameColumn => Column("PartyName");

        public BrironexDataColumn PayRcptAmtColumn => Column("PayRcptAmt");

        public BrironexDataColumn ProdCatgColorColumn => Column("ProdCatgColor");

        public BrironexDataColumn ProdCostRateColumn => Column("ProdCostRate");

        public BrironexDataColumn ProdDescColumn => Column("ProdDesc");

        public BrironexDataColumn ProdDistributionRateColumn => Column("ProdDistributionRate");

        public BrironexDataColumn ProdMRPColumn => Column("ProdMRP");

        public BrironexDataColumn ProdPurchaseRateColumn => Column("ProdPurchaseRate");

        public BrironexDataColumn ProdSaleRateColumn => Column("ProdSaleRate");

        public BrironexDataColumn ProdStrengthColumn => Column("ProdStrength");

        public BrironexDataColumn ProdSuggestedRateColumn => Column("ProdSuggestedRate");

        public BrironexDataColumn ProdTradeRateColumn => Column("ProdTradeRate");

        public BrironexDataColumn PurchaseRateColumn => Column("PurchaseRate");

        public BrironexDataColumn PurchaseRateUnitColumn => Column("PurchaseRateUnit");

        public BrironexDataColumn PurchaseRateUnitDescColumn => Column("PurchaseRateUnitDesc");

        public BrironexDataColumn QtyColumn => Column("Qty");

        public BrironexDataColumn QtyInNosColumn => Column("QtyInNos");

        public BrironexDataColumn QtyUnitDescColumn => Column("QtyUnitDesc");

        public BrironexDataColumn RateColumn => Column("Rate");

        public BrironexDataColumn RebateColumn => Column("Rebate");

        public BrironexDataColumn ReturnNoColumn => Column("ReturnNo");

        public BrironexDataColumn ReturnQtyColumn => Column("ReturnQty");

        public BrironexDataColumn ReturnTypeColumn => Column("ReturnType");

        public BrironexDataColumn SCAmtColumn => Column("SCAmt");

        public BrironexDataColumn SCRateColumn => Column("SCRate");

        public BrironexDataColumn STaxCodeColumn => Column("STaxCode");

        public BrironexDataColumn SaleChargedColumn => Column("SaleCharged");

        public BrironexDataColumn SaleFreeColumn => Column("SaleFree");

        public BrironexDataColumn SaleRateColumn => Column("SaleRate");

        public BrironexDataColumn SaleRateCalcMethodColumn => Column("SaleRateCalcMethod");

        public BrironexDataColumn SaleRateCalcRoundColumn => Column("SaleRateCalcRound");

        public BrironexDataColumn SaleRateOnMRPColumn => Column("SaleRateOnMRP");

        public BrironexDataColumn SaleSchemeDiscColumn => Column("SaleSchemeDisc");

        public BrironexDataColumn SaleSchemeQtyColumn => Column("SaleSchemeQty");

        public BrironexDataColumn SaleTaxOnMRPColumn => Column("SaleTaxOnMRP");

        public BrironexDataColumn SaleTaxRateColumn => Column("SaleTaxRate");

        public BrironexDataColumn SalesSrNoColumn => Column("SalesSrNo");

        public BrironexDataColumn SchemeColumn => Column("Scheme");

        public BrironexDataColumn SchemeDiscColumn => Column("SchemeDisc");

        public BrironexDataColumn SchemeDiscAmtColumn => Column("SchemeDiscAmt");

        public BrironexDataColumn SchemeDiscTypeColumn => Column("SchemeDiscType");

        public BrironexDataColumn SelectColumn => Column("Select");

        public BrironexDataColumn SellLooseColumn => Column("SellLoose");

        public BrironexDataColumn SeriesNoColumn => Column("SeriesNo");

        public BrironexDataColumn ShortageColumn => Column("Shortage");

        public BrironexDataColumn SrNoColumn => Column("SrNo");

        public BrironexDataColumn StockColumn => Column("Stock");

        public BrironexDataColumn StockDateColumn => Column("StockDate");

        public BrironexDataColumn StockFlagColumn => Column("StockFlag");

        public BrironexDataColumn StockUnitColumn => Column("StockUnit");

        public BrironexDataColumn SuggestedRateColumn => Column("SuggestedRate");

        public BrironexDataColumn SurplusColumn => Column("Surplus");

        public BrironexDataColumn TaxAmtColumn => Column("TaxAmt");

        public BrironexDataColumn TaxCalcMethodColumn => Column("TaxCalcMethod");

        public BrironexDataColumn TaxCalcMethodDescColumn => Column("TaxCalcMethodDesc");

        public BrironexDataColumn TaxCodeColumn => Column("TaxCode");

        public BrironexDataColumn TaxForVatColumn => Column("TaxForVat");

        public BrironexDataColumn TaxRateColumn => Column("TaxRate");

        public BrironexDataColumn TaxableAmtColumn => Column("TaxableAmt");

        public BrironexDataColumn TotFreeQtyColumn => Column("TotFreeQty");

        public BrironexDataColumn TotFreeQtyUnit2Column => Column("TotFreeQtyUnit2");

        public BrironexDataColumn TotQtyColumn => Column("TotQty");

        public BrironexDataColumn TotQtyUnit2Column => Column("TotQtyUnit2");

        public BrironexDataColumn TotalAftDiscColumn => Column("TotalAftDisc");

        public BrironexDataColumn TradeDiscColumn => Column("TradeDisc");

        public BrironexDataColumn TradeDiscAmtColumn => Column("TradeDiscAmt");

        public BrironexDataColumn TradeRateColumn => Column("TradeRate");

        public BrironexDataColumn TradeRateMarginColumn => Column("TradeRateMargin");

        public BrironexDataColumn TradeRateOnColumn => Column("TradeRateOn");

        public BrironexDataColumn TradeRateRoundoffColumn => Column("TradeRateRoundoff");

        public BrironexDataColumn UniqueIDColumn => Column("UniqueID");

        public BrironexDataColumn UniqueIDRemarksColumn => Column("UniqueIDRemarks");

        public BrironexDataColumn VendorMarginColumn => Column("VendorMargin");

        /// <summary>
        /// The p-prefixed handles cover only some of the p columns. pQty, pQtyUnit, pFKLotID and
        /// pProdConv1 have row properties instead, and pTotalQtyUnit2 has a handle but no property.
        /// </summary>
        public BrironexDataColumn pDistributionRateColumn => Column("pDistributionRate");

        public BrironexDataColumn pFreeQtyColumn => Column("pFreeQty");

        public BrironexDataColumn pFreeQtyUnitColumn => Column("pFreeQtyUnit");

        public BrironexDataColumn pInterestColumn => Column("pInterest");

        public BrironexDataColumn pPayRcptAmtColumn => Column("pPayRcptAmt");

        public BrironexDataColumn pRebateColumn => Column("pRebate");

        public BrironexDataColumn pSaleRateColumn => Column("pSaleRate");

        public BrironexDataColumn pTotalQtyColumn => Column("pTotalQty");

        public BrironexDataColumn pTotalQtyUnit2Column => Column("pTotalQtyUnit2");

        public BrironexDataColumn pTradeRateColumn => Column("pTradeRate");
    }

    /// <summary>
    /// Typed view of a line row, shared by the Detail and ReturnDtl tables and, through InvListRow,
    /// by the InvList table. Each property calls Get&lt;T&gt; or Set with a literal column name, so
    /// the name must exist in whichever table owns the row and T must fit that column's type.
    /// </summary>
    public class drDetail : BrironexDataRow
    {
        public drDetail(DataRowBuilder builder) : base(builder) { }

        public decimal ActualStock { get => Get<decimal>("ActualStock"); set => Set("ActualStock", value); }

        public bool AddLT { get => Get<bool>("AddLT"); set => Set("AddLT", value); }

        public long Barcode { get => Get<long>("Barcode"); set => Set("Barcode", value); }

        public bool BarcodeScaned { get => Get<bool>("BarcodeScaned"); set => Set("BarcodeScaned", value); }

        public string Batch { get => Get<string>("Batch"); set => Set("Batch", value); }

        public string BatchToPrint { get => Get<string>("BatchToPrint"); set => Set("BatchToPrint", value); }

        public string Brand { get => Get<string>("Brand"); set => Set("Brand", value); }

        public bool CauseOfVirtual { get => Get<bool>("CauseOfVirtual"); set => Set("CauseOfVirtual", value); }

        public long ChallanSrNo { get => Get<long>("ChallanSrNo"); set => Set("ChallanSrNo", value); }

        public string Color { get => Get<string>("Color"); set => Set("Color", value); }

        public string ColorToPrint { get => Get<string>("ColorToPrint"); set => Set("ColorToPrint", value); }

        public decimal CostRate { get => Get<decimal>("CostRate"); set => Set("CostRate", value); }

        public decimal CurrQty { get => Get<decimal>("CurrQty"); set => Set("CurrQty", value); }

        public decimal DistributionRate { get => Get<decimal>("DistributionRate"); set => Set("DistributionRate", value); }

        public decimal ExciseAmt { get => Get<decimal>("ExciseAmt"); set => Set("ExciseAmt", value); }

        public char ExciseType { get => Get<char>("ExciseType"); set => Set("ExciseType", value); }

        public bool Exempted { get => Get<bool>("Exempted"); set => Set("Exempted", value); }

        /// <summary>
        /// Typed object though the column is DateTime, so callers cast the result themselves. The
        /// same holds for SaleCharged, SaleFree, SaleSchemeDisc and SaleSchemeQty below, whose
        /// columns are decimal.
        /// </summary>
        public object ExpiryDate { get => Get<object>("ExpiryDate"); set => Set("ExpiryDate", value); }

        public long FKChallanID { get => Get<long>("FKChallanID"); set => Set("FKChallanID", value); }

        public long FKChallanSrID { get => Get<long>("FKChallanSrID"); set => Set("FKChallanSrID", value); }

        public long FKInvoiceID { get => Get<long>("FKInvoiceID"); set => Set("FKInvoiceID", value); }

        public long FKInvoiceSrID { get => Get<long>("FKInvoiceSrID"); set => Set("FKInvoiceSrID", value); }

        public long FKLinkedProdID { get => Get<long>("FKLinkedProdID"); set => Set("FKLinkedProdID", value); }

        public long FKLocationID { get => Get<long>("FKLocationID"); set => Set("FKLocationID", value); }

        public long FKLotID { get => Get<long>("FKLotID"); set => Set("FKLotID", value); }

        public long FKMktGroupID { get => Get<long>("FKMktGroupID"); set => Set("FKMktGroupID", value); }

        public long FKOrderID { get => Get<long>("FKOrderID"); set => Set("FKOrderID", value); }

        public long FKOrderSrID { get => Get<long>("FKOrderSrID"); set => Set("FKOrderSrID", value); }

        public long FKPartyID { get => Get<long>("FKPartyID"); set => Set("FKPartyID", value); }

        public long FKProdCatgID { get => Get<long>("FKProdCatgID"); set => Set("FKProdCatgID", value); }

        public long FKProdID { get => Get<long>("FKProdID"); set => Set("FKProdID", value); }

        public long FKReturnTypeID { get => Get<long>("FKReturnTypeID"); set => Set("FKReturnTypeID", value); }

        public long FKSeriesID { get => Get<long>("FKSeriesID"); set => Set("FKSeriesID", value); }

        public long FKTaxID { get => Get<long>("FKTaxID"); set => Set("FKTaxID", value); }

        public decimal FinalAmt { get => Get<decimal>("FinalAmt"); set => Set("FinalAmt", value); }

        public decimal FreeQty { get => Get<decimal>("FreeQty"); set => Set("FreeQty", value); }

        public char FreeQtyUnit { get => Get<char>("FreeQtyUnit"); set => Set("FreeQtyUnit", value); }

        public string FreeQtyUnitDesc { get => Get<string>("FreeQtyUnitDesc"); set => Set("FreeQtyUnitDesc", value); }

        public decimal FutureScheme { get => Get<decimal>("FutureScheme"); set => Set("FutureScheme", value); }

        public decimal GrossAmt { get => Get<decimal>("GrossAmt"); set => Set("GrossAmt", value); }

        public decimal GrossAmtOfFreeProd { get => Get<decimal>("GrossAmtOfFreeProd"); set => Set("GrossAmtOfFreeProd", value); }

        public long ID { get => Get<long>("ID"); set => Set("ID", value); }

        public decimal Interest { get => Get<decimal>("Interest"); set => Set("Interest", value); }

        public DateTime InvDateToPrint { get => Get<DateTime>("InvDateToPrint"); set => Set("InvDateToPrint", value); }

        public DateTime InvoiceDate { get => Get<DateTime>("InvoiceDate"); set => Set("InvoiceDate", value); }

        public string InvoiceNo { get => Get<string>("InvoiceNo"); set => Set("InvoiceNo", value); }

        public long InvoiceSrNo { get => Get<long>("InvoiceSrNo"); set => Set("InvoiceSrNo", value); }

        public bool IsAlreadyPurchased { get => Get<bool>("IsAlreadyPurchased"); set => Set("IsAlreadyPurchased", value); }

        public bool IsExpiryApplied { get => Get<bool>("IsExpiryApplied"); set => Set("IsExpiryApplied", value); }

        public bool IsUniqueIDApplied { get => Get<bool>("IsUniqueIDApplied"); set => Set("IsUniqueIDApplied", value); }

        /// <summary>
        /// IsVirtual and CauseOfVirtual are separate bool columns, and both have properties.
        /// </summary>
        public bool IsVirtual { get => Get<bool>("IsVirtual"); set => Set("IsVirtual", value); }

        public decimal LastCostRate { get => Get<decimal>("LastCostRate"); set => Set("LastCostRate", value); }

        public decimal LessFreeProdAmt { get => Get<decimal>("LessFreeProdAmt"); set => Set("LessFreeProdAmt", value); }

        public string LotAlias { get => Get<string>("LotAlias"); set => Set("LotAlias", value); }

        public decimal LotDisc { get => Get<decimal>("LotDisc"); set => Set("LotDisc", value); }

        public decimal MRP { get => Get<decimal>("MRP"); set => Set("MRP", value); }

        public decimal MRPToPrint { get => Get<decimal>("MRPToPrint"); set => Set("MRPToPrint", value); }

        public char MRPUnit { get => Get<char>("MRPUnit"); set => Set("MRPUnit", value); }

        /// <summary>
        /// An int, matching the column default of 0; drProdUnique.ModeForm is a decimal instead.
        /// </summary>
        public int ModeForm { get => Get<int>("ModeForm"); set => Set("ModeForm", value); }

        public char MrpUnit { get => Get<char>("MrpUnit"); set => Set("MrpUnit", value); }

        public string MrpUnitDesc { get => Get<string>("MrpUnitDesc"); set => Set("MrpUnitDesc", value); }

        public string NameToDisplay { get => Get<string>("NameToDisplay"); set => Set("NameToDisplay", value); }

        public decimal OrderBookQty { get => Get<decimal>("OrderBookQty"); set => Set("OrderBookQty", value); }

        public long OrderSrNo { get => Get<long>("OrderSrNo"); set => Set("OrderSrNo", value); }

        public long PKProdUniqueID { get => Get<long>("PKProdUniqueID"); set => Set("PKProdUniqueID", value); }

        public decimal PayRcptAmt { get => Get<decimal>("PayRcptAmt"); set => Set("PayRcptAmt", value); }

        public decimal ProdConv1 { get => Get<decimal>("ProdConv1"); set => Set("ProdConv1", value); }

        public string ProdProduct { get => Get<string>("ProdProduct"); set => Set("ProdProduct", value); }

        public string PromoDtl { get => Get<string>("PromoDtl"); set => Set("PromoDtl", value); }

        public decimal PurchaseRate { get => Get<decimal>("PurchaseRate"); set => Set("PurchaseRate", value); }

        public char PurchaseRateUnit { get => Get<char>("PurchaseRateUnit"); set => Set("PurchaseRateUnit", value); }

        public decimal Qty { get => Get<decimal>("Qty"); set => Set("Qty", value); }

        public char QtyUnit { get => Get<char>("QtyUnit"); set => Set("QtyUnit", value); }

        public string QtyUnitDesc { get => Get<string>("QtyUnitDesc"); set => Set("QtyUnitDesc", value); }

        public decimal Rate { get => Get<decimal>("Rate"); set => Set("Rate", value); }

        public char RateUnit { get => Get<char>("RateUnit"); set => Set("RateUnit", value); }

        public string RateUnitDesc { get => Get<string>("RateUnitDesc"); set => Set("RateUnitDesc", value); }

        public decimal Rebate { get => Get<decimal>("Rebate"); set => Set("Rebate", value); }

        public string Remarks { get => Get<string>("Remarks"); set => Set("Remarks", value); }

        public long ReturnTypeID { get => Get<long>("ReturnTypeID"); set => Set("ReturnTypeID", value); }

        public string SKUDefinition { get => Get<string>("SKUDefinition"); set => Set("SKUDefinition", value); }

        public object SaleCharged { get => Get<object>("SaleCharged"); set => Set("SaleCharged", value); }

        public object SaleFree { get => Get<object>("SaleFree"); set => Set("SaleFree", value); }

        public decimal SaleRate { get => Get<decimal>("SaleRate"); set => Set("SaleRate", value); }

        public object SaleSchemeDisc { get => Get<object>("SaleSchemeDisc"); set => Set("SaleSchemeDisc", value); }

        public object SaleSchemeQty { get => Get<object>("SaleSchemeQty"); set => Set("SaleSchemeQty", value); }

        public decimal SchemeDiscAmt { get => Get<decimal>("SchemeDiscAmt"); set => Set("SchemeDiscAmt", value); }

        public bool SellLoose { get => Get<bool>("SellLoose"); set => Set("SellLoose", value); }

        public decimal Shortage { get => Get<decimal>("Shortage"); set => Set("Shortage", value); }

        public long SrNo { get => Get<long>("SrNo"); set => Set("SrNo", value); }

        public decimal Stock { get => Get<decimal>("Stock"); set => Set("Stock", value); }

        public char StockFlag { get => Get<char>("StockFlag"); set => Set("StockFlag", value); }

        public decimal SuggestedRate { get => Get<decimal>("SuggestedRate"); set => Set("SuggestedRate", value); }

        public decimal Surplus { get => Get<decimal>("Surplus"); set => Set("Surplus", value); }

        public decimal TaxAmt { get => Get<decimal>("TaxAmt"); set => Set("TaxAmt", value); }

        public char TaxCalcMethod { get => Get<char>("TaxCalcMethod"); set => Set("TaxCalcMethod", value); }

        public decimal TotalAftDisc { get => Get<decimal>("TotalAftDisc"); set => Set("TotalAftDisc", value); }

        public decimal TotalQty { get => Get<decimal>("TotalQty"); set => Set("TotalQty", value); }

        public decimal TotalQtyUnit2 { get => Get<decimal>("TotalQtyUnit2"); set => Set("TotalQtyUnit2", value); }

        public decimal TradeDiscAmt { get => Get<decimal>("TradeDiscAmt"); set => Set("TradeDiscAmt", value); }

        public decimal TradeRate { get => Get<decimal>("TradeRate"); set => Set("TradeRate", value); }

        public string UniqueID { get => Get<string>("UniqueID"); set => Set("UniqueID", value); }

        public string UniqueIDRemarks { get => Get<string>("UniqueIDRemarks"); set => Set("UniqueIDRemarks", value); }

        public string Unit1 { get => Get<string>("Unit1"); set => Set("Unit1", value); }

        public string Unit2 { get => Get<string>("Unit2"); set => Set("Unit2", value); }

        /// <summary>
        /// A long like FKLotID; the two are separate columns with separate properties.
        /// </summary>
        public long pFKLotID { get => Get<long>("pFKLotID"); set => Set("pFKLotID", value); }

        public decimal pFreeQty { get => Get<decimal>("pFreeQty"); set => Set("pFreeQty", value); }

        public char pFreeQtyUnit { get => Get<char>("pFreeQtyUnit"); set => Set("pFreeQtyUnit", value); }

        public decimal pPayRcptAmt { get => Get<decimal>("pPayRcptAmt"); set => Set("pPayRcptAmt", value); }

        public decimal pProdConv1 { get => Get<decimal>("pProdConv1"); set => Set("pProdConv1", value); }

        public decimal pQty { get => Get<decimal>("pQty"); set => Set("pQty", value); }

        public char pQtyUnit { get => Get<char>("pQtyUnit"); set => Set("pQtyUnit", value); }

        public decimal pRebate { get => Get<decimal>("pRebate"); set => Set("pRebate", value); }

        public decimal pTotalQty { get => Get<decimal>("pTotalQty"); set => Set("pTotalQty", value); }


        /// <summary>
        /// Casts the owning table to dtDetail. This works for rows of Detail and ReturnDtl, but an
        /// InvListRow belongs to an InvListDataTable, which isn't a dtDetail, so there the cast
        /// throws InvalidCastException.
        /// </summary>
        public dtDetail dtDetail => (dtDetail)this.Table;
    }

    /// <summary>
    /// Two-column table, Amount and FKBankPostID, read through dsPurchase.PaymentDtl.
    /// </summary>
    public class dtPaymentDtl : BrironexDataTable<drPaymentDtl>
    {
        /// <summary>
        /// PaymentDtl is the name the dsPurchase property looks for.
        /// </summary>
        public dtPaymentDtl() : this("PaymentDtl") { }

        public dtPaymentDtl(string tableName) : base(tableName)
        {
            // Amount is a decimal; FKBankPostID is a long, the same type as the FKBankPostID
            // column on the Transaction table.
            AddColumn("Amount", typeof(decimal));
            AddColumn("FKBankPostID", typeof(long));
        }
    }

    /// <summary>
    /// Exposes both columns by their literal names.
    /// </summary>
    public class drPaymentDtl : BrironexDataRow
    {
        public drPaymentDtl(DataRowBuilder builder) : base(builder) { }

        public decimal Amount { get => Get<decimal>("Amount"); set => Set("Amount", value); }

        public long FKBankPostID { get => Get<long>("FKBankPostID"); set => Set("FKBankPostID", value); }
    }

    /// <summary>
    /// Adjustment rows, named AdjustmentsHdr by default. PurchaseInvAdj_Dtl declares a subset of
    /// these columns with identical names and types, so its rows can be copied into this table
    /// column by column.
    /// </summary>
    public class dtAdjustments : BrironexDataTable<drAdjustments>
    {
        public dtAdjustments() : this("AdjustmentsHdr") { }

        public dtAdjustments(string tableName) : base(tableName)
        {
            // AmountCrDr is a decimal, as in the Detail table.
            AddColumn("AmountCrDr", typeof(decimal));
            AddColumn("FKInvoiceID", typeof(long));
            AddColumn("FKInvoiceSrID", typeof(long));
            // The credit slip is referenced by two long IDs plus CreditSlipNo as a string. The
            // sales return pair below follows the same long-ID pattern without a number column.
            AddColumn("FKCreditSlipID", typeof(long));
            AddColumn("CreditSlipNo", typeof(string));
            AddColumn("FKCreditSlipSrID", typeof(long));
            AddColumn("SalesRtnID", typeof(long));
            AddColumn("FKSalesRtnSrID", typeof(long));
            // A string, as drAdjustments.EntryNo reads it, not the long used in the Transaction
            // table.
            AddColumn("EntryNo", typeof(string));
            AddColumn("EntryDate", typeof(DateTime));
            AddColumn("FKAccountID", typeof(long));
            AddColumn("CreditAmt", typeof(decimal));
            AddColumn("AdjAmt", typeof(decimal));
            AddColumn("Remark", typeof(string));
            // pSalesAdjAmt has no row property and is reached by name.
            AddColumn("pSalesAdjAmt", typeof(decimal));
            // Defaults to 0 for new rows; drAdjustments.ModeForm reads it as int.
            AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
            AddColumn("FKLinkedID", typeof(long));
        }
    }

    /// <summary>
    /// Exposes four of the seventeen columns; the rest are reached by name.
    /// </summary>
    public class drAdjustments : BrironexDataRow
    {
        public drAdjustments(DataRowBuilder builder) : base(builder) { }

        public decimal AdjAmt { get => Get<decimal>("AdjAmt"); set => Set("AdjAmt", value); }

        public string EntryNo { get => Get<string>("EntryNo"); set => Set("EntryNo", value); }

        public long FKLinkedID { get => Get<long>("FKLinkedID"); set => Set("FKLinkedID", value); }

        public int ModeForm { get => Get<int>("ModeForm"); set => Set("ModeForm", value); }
    }

    /// <summary>
    /// Billing-head rows named BillingHead_Dtl; its rows are read through drBillingHead, whose name
    /// differs from the table's.
    /// </summary>
    public class dtBillingHeadDtl : BrironexDataTable<drBillingHead>
    {
        /// <summary>
        /// BillingHead_Dtl, with its underscore, is the name dsPurchase.BillingHeadDtl looks up.
        /// </summary>
        public dtBillingHeadDtl() : this("BillingHead_Dtl") { }

        public dtBillingHeadDtl(string tableName) : base(tableName)
        {
            // ModeForm defaults to 0, while PrevModeForm further down has no default, the same
            // arrangement as in the Detail table.
            AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
            AddColumn("FKBillingHeadID", typeof(long));
            AddColumn("GrossAmt", typeof(decimal));
            AddColumn("FinalAmt", typeof(decimal));
            AddColumn("TotalAftDisc", typeof(decimal));
            AddColumn("TaxAmt", typeof(decimal));
            AddColumn("SCAmt", typeof(decimal));
            AddColumn("AdSCAmt", typeof(decimal));
            AddColumn("ICAmt", typeof(decimal));
            // PerRate is a decimal and PerRateOn a single char, and drBillingHead exposes both.
            AddColumn("PerRate", typeof(decimal));
            AddColumn("PerRateOn", typeof(char));
            AddColumn("Amount", typeof(decimal));
            // A char, as in Detail and TaxDetail. drBillingHead has a property only for
            // TaxCalcMethodDesc, so the char itself is reached by name.
            AddColumn("TaxCalcMethod", typeof(char));
            // AddLess is a string with AddLessDesc as its readable companion, and both have row
            // properties.
            AddColumn("AddLess", typeof(string));
            AddColumn("FKTaxID", typeof(long));
            AddColumn("BillingHead", typeof(string));
            AddColumn("TaxableAmt", typeof(decimal));
            AddColumn("TaxCode", typeof(string));
            AddColumn("TaxRate", typeof(decimal));
            AddColumn("SCRate", typeof(decimal));
            AddColumn("AdSCRate", typeof(decimal));
            AddColumn("FKID", typeof(long));
            AddColumn("FKSeriesID", typeof(long));
            AddColumn("Remarks", typeof(string));
            AddColumn("PrevModeForm", typeof(int));
            AddColumn("FKAccountID", typeof(long));
            AddColumn("Account", typeof(string));
            AddColumn("TaxCalcMethodDesc", typeof(string));
            AddColumn("AddLessDesc", typeof(string));
            AddColumn("IsDefault", typeof(bool));
            AddColumn("SrNo", typeof(long));
            AddColumn("RoundOff", typeof(bool));
            // AmountInclTax is a decimal with no row property.
            AddColumn("AmountInclTax", typeof(decimal));
            AddColumn("ICRate", typeof(decimal));
            AddColumn("SCOnAmt", typeof(decimal));
            AddColumn("AdSCOnAmt", typeof(decimal));
            // FKSPPostAccID, FKTPostAccID, FKSCPostAccID and FKAdSCPostAccID share names and long
            // type with four of the posting-account columns in the TaxDetail primary key.
            AddColumn("FKSPPostAccID", typeof(long));
            AddColumn("FKTPostAccID", typeof(long));
            AddColumn("FKSCPostAccID", typeof(long));
            AddColumn("FKAdSCPostAccID", typeof(long));
            AddColumn("TaxDesc", typeof(string));
            AddColumn("HSNCODE", typeof(string));
            // ApplyCostCenter is a bool here and in Voucher_Dtl.
            AddColumn("ApplyCostCenter", typeof(bool));
        }
    }

    /// <summary>
    /// Typed accessors over BillingHead_Dtl rows covering most columns. SCAmt, AdSCAmt,
    /// TaxCalcMethod, TaxableAmt, the rate columns, HSNCODE and ApplyCostCenter have no property
    /// and are reached by name.
    /// </summary>
    public class drBillingHead : BrironexDataRow
    {
        public drBillingHead(DataRowBuilder builder) : base(builder) { }

        public string Account { get => Get<string>("Account"); set => Set("Account", value); }

        public string AddLess { get => Get<string>("AddLess"); set => Set("AddLess", value); }

        public string AddLessDesc { get => Get<string>("AddLessDesc"); set => Set("AddLessDesc", value); }

        public decimal Amount { get => Get<decimal>("Amount"); set => Set("Amount", value); }

        public string BillingHead { get => Get<string>("BillingHead"); set => Set("BillingHead", value); }

        public long FKAccountID { get => Get<long>("FKAccountID"); set => Set("FKAccountID", value); }

        public long FKAdSCPostAccID { get => Get<long>("FKAdSCPostAccID"); set => Set("FKAdSCPostAccID", value); }

        public long FKBillingHeadID { get => Get<long>("FKBillingHeadID"); set => Set("FKBillingHeadID", value); }

        public long FKID { get => Get<long>("FKID"); set => Set("FKID", value); }

        public long FKSCPostAccID { get => Get<long>("FKSCPostAccID"); set => Set("FKSCPostAccID", value); }

        public long FKSPPostAccID { get => Get<long>("FKSPPostAccID"); set => Set("FKSPPostAccID", value); }

        public long FKSeriesID { get => Get<long>("FKSeriesID"); set => Set("FKSeriesID", value); }

        public long FKTPostAccID { get => Get<long>("FKTPostAccID"); set => Set("FKTPostAccID", value); }

        public long FKTaxID { get => Get<long>("FKTaxID"); set => Set("FKTaxID", value); }

        public decimal FinalAmt { get => Get<decimal>("FinalAmt"); set => Set("FinalAmt", value); }

        public decimal GrossAmt { get => Get<decimal>("GrossAmt"); set => Set("GrossAmt", value); }

        public decimal ICAmt { get => Get<decimal>("ICAmt"); set => Set("ICAmt", value); }

        public bool IsDefault { get => Get<bool>("IsDefault"); set => Set("IsDefault", value); }

        public int ModeForm { get => Get<int>("ModeForm"); set => Set("ModeForm", value); }

        public decimal PerRate { get => Get<decimal>("PerRate"); set => Set("PerRate", value); }

        public char PerRateOn { get => Get<char>("PerRateOn"); set => Set("PerRateOn", value); }

        /// <summary>
        /// An int; the table sets no default for it, unlike ModeForm.
        /// </summary>
        public int PrevModeForm { get => Get<int>("PrevModeForm"); set => Set("PrevModeForm", value); }

        public string Remarks { get => Get<string>("Remarks"); set => Set("Remarks", value); }

        public bool RoundOff { get => Get<bool>("RoundOff"); set => Set("RoundOff", value); }

        public long SrNo { get => Get<long>("SrNo"); set => Set("SrNo", value); }

        public decimal TaxAmt { get => Get<decimal>("TaxAmt"); set => Set("TaxAmt", value); }

        public string TaxCalcMethodDesc { get => Get<string>("TaxCalcMethodDesc"); set => Set("TaxCalcMethodDesc", value); }

        public string TaxCode { get => Get<string>("TaxCode"); set => Set("TaxCode", value); }

        public string TaxDesc { get => Get<string>("TaxDesc"); set => Set("TaxDesc", value); }

        public decimal TotalAftDisc { get => Get<decimal>("TotalAftDisc"); set => Set("TotalAftDisc", value); }
    }

    /// <summary>
    /// Advance-adjustment rows. AdvanceAdjList shares FKSeriesID, SrNo, EntryNo, EntryDate and
    /// IsPDCApplied with this table, but it uses PKID and AdjAmt where this table has FKID and
    /// AdvAdjAmt, so copying between them needs those two mapped by hand.
    /// </summary>
    public class dtAdvanceAdj : BrironexDataTable<drAdvanceAdj>
    {
        public dtAdvanceAdj() : this("AdvanceAdj") { }

        public dtAdvanceAdj(string tableName) : base(tableName)
        {
            // Amount and AdvAdjAmt are separate decimals, both exposed on drAdvanceAdj, alongside
            // Interest and Rebate.
            AddColumn("Amount", typeof(decimal));
            AddColumn("FKID", typeof(long));
            AddColumn("FKSeriesID", typeof(long));
            // New rows start with ModeForm 0.
            AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
            AddColumn("EntryNo", typeof(string));
            AddColumn("SrNo", typeof(long));
            AddColumn("EntryDate", typeof(DateTime));
            AddColumn("AdvAdjAmt", typeof(decimal));
            AddColumn("Interest", typeof(decimal));
            AddColumn("Rebate", typeof(decimal));
            AddColumn("IsPDCApplied", typeof(bool));
        }
    }

    /// <summary>
    /// Exposes every column of the table.
    /// </summary>
    public class drAdvanceAdj : BrironexDataRow
    {
        public drAdvanceAdj(DataRowBuilder builder) : base(builder) { }

        public decimal AdvAdjAmt { get => Get<decimal>("AdvAdjAmt"); set => Set("AdvAdjAmt", value); }

        public decimal Amount { get => Get<decimal>("Amount"); set => Set("Amount", value); }

        public DateTime EntryDate { get => Get<DateTime>("EntryDate"); set => Set("EntryDate", value); }

        public string EntryNo { get => Get<string>("EntryNo"); set => Set("EntryNo", value); }

        public long FKID { get => Get<long>("FKID"); set => Set("FKID", value); }

        public long FKSeriesID { get => Get<long>("FKSeriesID"); set => Set("FKSeriesID", value); }

        public decimal Interest { get => Get<decimal>("Interest"); set => Set("Interest", value); }

        public bool IsPDCApplied { get => Get<bool>("IsPDCApplied"); set => Set("IsPDCApplied", value); }

        public int ModeForm { get => Get<int>("ModeForm"); set => Set("ModeForm", value); }

        public decimal Rebate { get => Get<decimal>("Rebate"); set => Set("Rebate", value); }

        public long SrNo { get => Get<long>("SrNo"); set => Set("SrNo", value); }
    }

    /// <summary>
    /// Voucher header rows at index 11, named Voucher_Trn. PKInvID, FKSeriesID, FKUserID,
    /// VoucherNarration, EntryDate and DraftMode repeat Transaction columns with the same names and
    /// types; EntryNo is the exception, a string here.
    /// </summary>
    public class dtVoucherTrn : BrironexDataTable<drVoucherTrn>
    {
        public dtVoucherTrn() : this("Voucher_Trn") { }

        public dtVoucherTrn(string tableName) : base(tableName)
        {
            AddColumn("VoucherAmt", typeof(decimal));
            AddColumn("PKVoucherID", typeof(long));
            AddColumn("PKInvID", typeof(long));
            AddColumn("FKSeriesID", typeof(long));
            AddColumn("FKUserID", typeof(long));
            AddColumn("VoucherNarration", typeof(string));
            AddColumn("EntryDate", typeof(DateTime));
            AddColumn("EntryNo", typeof(string));
            AddColumn("DraftMode", typeof(bool));
            // GrNo and GrDate differ only in letter case from GRNo and GRDate in the Transaction
            // table, so exact, case-sensitive name matching won't pair them.
            AddColumn("GrNo", typeof(string));
            AddColumn("GrDate", typeof(DateTime));
        }
    }

    /// <summary>
    /// Exposes four columns; PKInvID, EntryNo, EntryDate and the rest are reached by name.
    /// </summary>
    public class drVoucherTrn : BrironexDataRow
    {
        public drVoucherTrn(DataRowBuilder builder) : base(builder) { }

        public long FKSeriesID { get => Get<long>("FKSeriesID"); set => Set("FKSeriesID", value); }

        public long FKUserID { get => Get<long>("FKUserID"); set => Set("FKUserID", value); }

        public long PKVoucherID { get => Get<long>("PKVoucherID"); set => Set("PKVoucherID", value); }

        public decimal VoucherAmt { get => Get<decimal>("VoucherAmt"); set => Set("VoucherAmt", value); }
    }

    /// <summary>
    /// Voucher line rows named Voucher_Dtl. Credit and Debit are separate decimals beside
    /// VoucherAmt and a CreditDebit string, and nothing in the table derives one from the others.
    /// </summary>
    public class dtVoucherDtl : BrironexDataTable<drVoucherDtl>
    {
        public dtVoucherDtl() : this("Voucher_Dtl") { }

        public dtVoucherDtl(string tableName) : base(tableName)
        {
            AddColumn("FKLocationID", typeof(long));
            AddColumn("StockLocation", typeof(string));
            AddColumn("Account", typeof(string));
            // New rows start with ModeForm 0.
            AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
            AddColumn("Party", typeof(string));
            // PartyFlag is a single char.
            AddColumn("PartyFlag", typeof(char));
            AddColumn("FKAccountID", typeof(long));
            AddColumn("Credit", typeof(decimal));
            AddColumn("Debit", typeof(decimal));
            AddColumn("VoucherAmt", typeof(decimal));
            AddColumn("SrNo", typeof(long));
            AddColumn("FKAccGrpID", typeof(long));
            AddColumn("ChequeNo", typeof(string));
            AddColumn("ChequeDate", typeof(DateTime));
            AddColumn("CreditDebit", typeof(string));
            AddColumn("ApplyCostCenter", typeof(bool));
            AddColumn("FKPartyID", typeof(long));
            // AccountGroupMaster is a long beside FKAccGrpID, also a long, and both have row
            // properties.
            AddColumn("AccountGroupMaster", typeof(long));
            AddColumn("FKVoucherID", typeof(long));
            AddColumn("FKSeriesID", typeof(long));
            AddColumn("VoucherNarration", typeof(string));
            AddColumn("FKTaxID", typeof(long));
            AddColumn("TaxableAmt", typeof(decimal));
        }

        /// <summary>
        /// Handles built by calling Column with the name on each access; the location columns they
        /// address have no counterpart in Voucher_Trn.
        /// </summary>
        public BrironexDataColumn FKLocationIDColumn => Column("FKLocationID");

        public BrironexDataColumn StockLocationColumn => Column("StockLocation");
    }

    /// <summary>
    /// Exposes all columns except StockLocation, FKTaxID and TaxableAmt.
    /// </summary>
    public class drVoucherDtl : BrironexDataRow
    {
        public drVoucherDtl(DataRowBuilder builder) : base(builder) { }

        public string Account { get => Get<string>("Account"); set => Set("Account", value); }

        public long AccountGroupMaster { get => Get<long>("AccountGroupMaster"); set => Set("AccountGroupMaster", value); }

        public bool ApplyCostCenter { get => Get<bool>("ApplyCostCenter"); set => Set("ApplyCostCenter", value); }

        /// <summary>
        /// Typed object though the column is DateTime, so callers cast; the Transaction table's
        /// ChequeDate is read as DateTime.
        /// </summary>
        public object ChequeDate { get => Get<object>("ChequeDate"); set => Set("ChequeDate", value); }

        public string ChequeNo { get => Get<string>("ChequeNo"); set => Set("ChequeNo", value); }

        public decimal Credit { get => Get<decimal>("Credit"); set => Set("Credit", value); }

        public string CreditDebit { get => Get<string>("CreditDebit"); set => Set("CreditDebit", value); }

        public decimal Debit { get => Get<decimal>("Debit"); set => Set("Debit", value); }

        public long FKAccGrpID { get => Get<long>("FKAccGrpID"); set => Set("FKAccGrpID", value); }

        public long FKAccountID { get => Get<long>("FKAccountID"); set => Set("FKAccountID", value); }

        public long FKLocationID { get => Get<long>("FKLocationID"); set => Set("FKLocationID", value); }

        public long FKPartyID { get => Get<long>("FKPartyID"); set => Set("FKPartyID", value); }

        public long FKSeriesID { get => Get<long>("FKSeriesID"); set => Set("FKSeriesID", value); }

        public long FKVoucherID { get => Get<long>("FKVoucherID"); set => Set("FKVoucherID", value); }

        public int ModeForm { get => Get<int>("ModeForm"); set => Set("ModeForm", value); }

        public string Party { get => Get<string>("Party"); set => Set("Party", value); }

        public char PartyFlag { get => Get<char>("PartyFlag"); set => Set("PartyFlag", value); }

        public long SrNo { get => Get<long>("SrNo"); set => Set("SrNo", value); }

        public decimal VoucherAmt { get => Get<decimal>("VoucherAmt"); set => Set("VoucherAmt", value); }

        public string VoucherNarration { get => Get<string>("VoucherNarration"); set => Set("VoucherNarration", value); }
    }

    /// <summary>
    /// Cost-centre rows with three columns; the amount is named VoucherAmount here, not VoucherAmt
    /// as in the voucher tables.
    /// </summary>
    public class dtCostCenterDtl : BrironexDataTable<drCostCenterDtl>
    {
        public dtCostCenterDtl() : this("CostCenterDtl") { }

        public dtCostCenterDtl(string tableName) : base(tableName)
        {
            AddColumn("VoucherAmount", typeof(decimal));
            // New rows start with ModeForm 0.
            AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
            AddColumn("SrNo", typeof(long));
        }
    }

    /// <summary>
    /// Exposes only ModeForm; VoucherAmount and SrNo are reached by name.
    /// </summary>
    public class drCostCenterDtl : BrironexDataRow
    {
        public drCostCenterDtl(DataRowBuilder builder) : base(builder) { }

        public int ModeForm { get => Get<int>("ModeForm"); set => Set("ModeForm", value); }
    }

    /// <summary>
    /// Unique-product rows, instantiated twice in dsPurchase as ProdUniqueMas and
    /// ProdUniqueMasReturn. Each row carries in and out references as ID, serial number and series
    /// ID triplets, plus Ref-prefixed copies of the same triplets and a RefPKProdUniqueID.
    /// </summary>
    public class dtProdUnique : BrironexDataTable<drProdUnique>
    {
        public dtProdUnique() : this("ProdUniqueMas") { }

        public dtProdUnique(string tableName) : base(tableName)
        {
            // ModeForm is a decimal here, with default 0m to match that type. Every other ModeForm
            // column declared in these classes is an int with default 0, and drProdUnique.ModeForm
            // reads this one as decimal.
            AddColumn("ModeForm", typeof(decimal)).DefaultValue = 0m;
            AddColumn("PKProdUniqueID", typeof(long));
            AddColumn("Sold", typeof(bool));
            AddColumn("FKProdID", typeof(long));
            AddColumn("UniqueID", typeof(string));
            AddColumn("FKLotID", typeof(long));
            AddColumn("InTrnID", typeof(long));
            AddColumn("InTrnSrNo", typeof(long));
            AddColumn("OutTrnSrNo", typeof(long));
            AddColumn("OutTrnID", typeof(long));
            AddColumn("FKUserID", typeof(long));
            AddColumn("FKLocationID", typeof(long));
            AddColumn("SrNo", typeof(long));
            AddColumn("RefInTrnID", typeof(long));
            AddColumn("RefOutTrnID", typeof(long));
            AddColumn("InTrnFKSeriesID", typeof(long));
            AddColumn("OutTrnFKSeriesID", typeof(long));
            AddColumn("RefInTrnSrNo", typeof(long));
            AddColumn("RefInTrnFKSeriesID", typeof(long));
            AddColumn("RefOutTrnSrNo", typeof(long));
            AddColumn("RefOutTrnFKSeriesID", typeof(long));
            AddColumn("RefPKProdUniqueID", typeof(long));
            AddColumn("NameToDisplay", typeof(string));
            AddColumn("Remarks", typeof(string));
            // PrevModeForm stays an int even though ModeForm in this table is a decimal.
            AddColumn("PrevModeForm", typeof(int));
            AddColumn("Image", typeof(string));
            // NoOfPrompt is an int beside three fixed Prompt and PromptVal string pairs, so the
            // schema holds at most three whatever NoOfPrompt contains.
            AddColumn("NoOfPrompt", typeof(int));
            AddColumn("PromptVal1", typeof(string));
            AddColumn("PromptVal2", typeof(string));
            AddColumn("PromptVal3", typeof(string));
            AddColumn("Prompt1", typeof(string));
            AddColumn("Prompt2", typeof(string));
            AddColumn("Prompt3", typeof(string));
        }

        /// <summary>
        /// Handle for FKUserID, the only column in this table that has one.
        /// </summary>
        public BrironexDataColumn FKUserIDColumn => Column("FKUserID");
    }

    /// <summary>
    /// Exposes most columns; Prompt1 to Prompt3 and NoOfPrompt have no property, while PromptVal1
    /// to PromptVal3 do.
    /// </summary>
    public class drProdUnique : BrironexDataRow
    {
        public drProdUnique(DataRowBuilder builder) : base(builder) { }

        public long FKLocationID { get => Get<long>("FKLocationID"); set => Set("FKLocationID", value); }

        public long FKLotID { get => Get<long>("FKLotID"); set => Set("FKLotID", value); }

        public long FKProdID { get => Get<long>("FKProdID"); set => Set("FKProdID", value); }

        public long FKUserID { get => Get<long>("FKUserID"); set => Set("FKUserID", value); }

        public string Image { get => Get<string>("Image"); set => Set("Image", value); }

        public long InTrnFKSeriesID { get => Get<long>("InTrnFKSeriesID"); set => Set("InTrnFKSeriesID", value); }

        public long InTrnID { get => Get<long>("InTrnID"); set => Set("InTrnID", value); }

        public long InTrnSrNo { get => Get<long>("InTrnSrNo"); set => Set("InTrnSrNo", value); }

        /// <summary>
        /// A decimal, matching this table's ModeForm column, unlike the int ModeForm properties on
        /// the other row classes.
        /// </summary>
        public decimal ModeForm { get => Get<decimal>("ModeForm"); set => Set("ModeForm", value); }

        public string NameToDisplay { get => Get<string>("NameToDisplay"); set => Set("NameToDisplay", value); }

        public long OutTrnFKSeriesID { get => Get<long>("OutTrnFKSeriesID"); set => Set("OutTrnFKSeriesID", value); }

        public long OutTrnID { get => Get<long>("OutTrnID"); set => Set("OutTrnID", value); }

        public long OutTrnSrNo { get => Get<long>("OutTrnSrNo"); set => Set("OutTrnSrNo", value); }

        public long PKProdUniqueID { get => Get<long>("PKProdUniqueID"); set => Set("PKProdUniqueID", value); }

        public int PrevModeForm { get => Get<int>("PrevModeForm"); set => Set("PrevModeForm", value); }

        public string PromptVal1 { get => Get<string>("PromptVal1"); set => Set("PromptVal1", value); }

        public string PromptVal2 { get => Get<string>("PromptVal2"); set => Set("PromptVal2", value); }

        public string PromptVal3 { get => Get<string>("PromptVal3"); set => Set("PromptVal3", value); }

        public long RefInTrnFKSeriesID { get => Get<long>("RefInTrnFKSeriesID"); set => Set("RefInTrnFKSeriesID", value); }

        public long RefInTrnID { get => Get<long>("RefInTrnID"); set => Set("RefInTrnID", value); }

        public long RefInTrnSrNo { get => Get<long>("RefInTrnSrNo"); set => Set("RefInTrnSrNo", value); }

        public long RefOutTrnFKSeriesID { get => Get<long>("RefOutTrnFKSeriesID"); set => Set("RefOutTrnFKSeriesID", value); }

        public long RefOutTrnID { get => Get<long>("RefOutTrnID"); set => Set("RefOutTrnID", value); }

        public long RefOutTrnSrNo { get => Get<long>("RefOutTrnSrNo"); set => Set("RefOutTrnSrNo", value); }

        public long RefPKProdUniqueID { get => Get<long>("RefPKProdUniqueID"); set => Set("RefPKProdUniqueID", value); }

        public string Remarks { get => Get<string>("Remarks"); set => Set("Remarks", value); }

        public bool Sold { get => Get<bool>("Sold"); set => Set("Sold", value); }

        public long SrNo { get => Get<long>("SrNo"); set => Set("SrNo", value); }

        public string UniqueID { get => Get<string>("UniqueID"); set => Set("UniqueID", value); }
    }

    /// <summary>
    /// Attribute-link rows made of the longs FKID, FKSeriesID and SrNo, with the attribute as both
    /// FKInvAttrID and InvAttrName. The constructor declares no primary key, so the table accepts
    /// repeated combinations.
    /// </summary>
    public class dtInvProdAttrLnk : BrironexDataTable<drInvProdAttrLnk>
    {
        public dtInvProdAttrLnk() : this("InvProdAttrLnk") { }

        public dtInvProdAttrLnk(string tableName) : base(tableName)
        {
            AddColumn("FKID", typeof(long));
            AddColumn("FKSeriesID", typeof(long));
            AddColumn("SrNo", typeof(long));
            AddColumn("InvAttrName", typeof(string));
            AddColumn("FKInvAttrID", typeof(long));
        }
    }

    /// <summary>
    /// Exposes the four long columns; InvAttrName is reached by name.
    /// </summary>
    public class drInvProdAttrLnk : BrironexDataRow
    {
        public drInvProdAttrLnk(DataRowBuilder builder) : base(builder) { }

        public long FKID { get => Get<long>("FKID"); set => Set("FKID", value); }

        public long FKInvAttrID { get => Get<long>("FKInvAttrID"); set => Set("FKInvAttrID", value); }

        public long FKSeriesID { get => Get<long>("FKSeriesID"); set => Set("FKSeriesID", value); }

        public long SrNo { get => Get<long>("SrNo"); set => Set("SrNo", value); }
    }

    /// <summary>
    /// Tax summary rows at index 14. Its primary key lets each combination of tax, calculation
    /// method and posting accounts occur at most once, and Find looks rows up by that combination.
    /// </summary>
    public class dtTaxDetail : BrironexDataTable<drTaxDetail>
    {
        public dtTaxDetail() : this("TaxDetail") { }

        public dtTaxDetail(string tableName) : base(tableName)
        {
            // The posting, taxable and MRP figures come as an unprefixed column plus Inv and Adj
            // variants; all are stored decimals with no expression tying them together.
            AddColumn("PostingAmt", typeof(decimal));
            AddColumn("TaxableAmt", typeof(decimal));
            AddColumn("TaxAmt", typeof(decimal));
            AddColumn("SCAmt", typeof(decimal));
            AddColumn("AdSCAmt", typeof(decimal));
            AddColumn("SCOnAmt", typeof(decimal));
            AddColumn("AdSCOnAmt", typeof(decimal));
            AddColumn("InvPostingAmt", typeof(decimal));
            AddColumn("InvTaxableAmt", typeof(decimal));
            AddColumn("InvMRPAmt", typeof(decimal));
            AddColumn("AdjPostingAmt", typeof(decimal));
            AddColumn("AdjTaxableAmt", typeof(decimal));
            AddColumn("AdjMRPAmt", typeof(decimal));
            AddColumn("TotalAmt", typeof(decimal));
            AddColumn("FKTaxID", typeof(long));
            AddColumn("TaxCode", typeof(string));
            AddColumn("TaxRate", typeof(decimal));
            AddColumn("SCRate", typeof(decimal));
            AddColumn("AdSCRate", typeof(decimal));
            AddColumn("AdSCRate1", typeof(decimal));
            AddColumn("AdSCRate2", typeof(decimal));
            AddColumn("AdSCRate3", typeof(decimal));
            AddColumn("GrossAmt", typeof(decimal));
            AddColumn("TradeDiscAmt", typeof(decimal));
            AddColumn("SchemeDiscAmt", typeof(decimal));
            AddColumn("LotDiscAmt", typeof(decimal));
            AddColumn("DiscAmt", typeof(decimal));
            AddColumn("AdSCAmt1", typeof(decimal));
            AddColumn("AdSCOnAmt1", typeof(decimal));
            AddColumn("AdSCAmt2", typeof(decimal));
            AddColumn("AdSCOnAmt2", typeof(decimal));
            AddColumn("AdSCAmt3", typeof(decimal));
            AddColumn("AdSCOnAmt3", typeof(decimal));
            // TaxCalcMethod is a char and part of the key, so Find needs a char in the second key
            // slot.
            AddColumn("TaxCalcMethod", typeof(char));
            AddColumn("TaxCalcMethodDesc", typeof(string));
            // NewFKTaxID and NewTaxCode lie outside the key, so writing them leaves the row's key
            // unchanged, unlike writing FKTaxID.
            AddColumn("NewFKTaxID", typeof(long));
            AddColumn("NewTaxCode", typeof(string));
            AddColumn("FKSPPostAccID", typeof(long));
            AddColumn("FKTPostAccID", typeof(long));
            AddColumn("FKSCPostAccID", typeof(long));
            AddColumn("FKAdSCPostAccID", typeof(long));
            AddColumn("FKAdSCPostAccID1", typeof(long));
            AddColumn("FKAdSCPostAccID2", typeof(long));
            AddColumn("FKAdSCPostAccID3", typeof(long));
            // The three RCM posting-account IDs are not in the primary key, so two rows that
            // differ only in them collide on the key.
            AddColumn("FKRCMTPostAccID", typeof(long));
            AddColumn("FKRCMSCPostAccID", typeof(long));
            AddColumn("FKRCMAdSCPostAccID", typeof(long));
            // Setting PrimaryKey adds a unique constraint over these nine columns and makes each
            // reject DBNull. Every row therefore needs all nine filled, and a second row with the
            // same nine values throws ConstraintException. The order of this array is the order
            // Find expects its values in.
            this.PrimaryKey = new DataColumn[] { Columns["FKTaxID"], Columns["TaxCalcMethod"], Columns["FKSPPostAccID"], Columns["FKTPostAccID"], Columns["FKSCPostAccID"],
                Columns["FKAdSCPostAccID"], Columns["FKAdSCPostAccID1"], Columns["FKAdSCPostAccID2"], Columns["FKAdSCPostAccID3"] };
        }

        /// <summary>The row of a tax, calculation method and posting accounts; null when there is none.</summary>
        public drTaxDetail Find(object[] key)
        {
            // Hands the array to DataRowCollection.Find, which needs exactly nine values in key
            // order (FKTaxID, TaxCalcMethod, then the seven posting-account IDs) and throws
            // ArgumentException for any other count. For example, new object[] { 7L, 'I', 1L, 2L,
            // 3L, 4L, 0L, 0L, 0L } matches only a row holding those exact values; when no row
            // matches, the cast of null returns null.
            return (drTaxDetail)this.Rows.Find(key);
        }
    }

    /// <summary>
    /// Exposes every column of dtTaxDetail. Writing one of the nine key properties changes the
    /// row's key, and the unique constraint rejects a value that makes it equal to another row's
    /// key.
    /// </summary>
    public class drTaxDetail : BrironexDataRow
    {
        public drTaxDetail(DataRowBuilder builder) : base(builder) { }

        public decimal AdSCAmt { get => Get<decimal>("AdSCAmt"); set => Set("AdSCAmt", value); }

        public decimal AdSCAmt1 { get => Get<decimal>("AdSCAmt1"); set => Set("AdSCAmt1", value); }

        public decimal AdSCAmt2 { get => Get<decimal>("AdSCAmt2"); set => Set("AdSCAmt2", value); }

        public decimal AdSCAmt3 { get => Get<decimal>("AdSCAmt3"); set => Set("AdSCAmt3", value); }

        public decimal AdSCOnAmt { get => Get<decimal>("AdSCOnAmt"); set => Set("AdSCOnAmt", value); }

        public decimal AdSCOnAmt1 { get => Get<decimal>("AdSCOnAmt1"); set => Set("AdSCOnAmt1", value); }

        public decimal AdSCOnAmt2 { get => Get<decimal>("AdSCOnAmt2"); set => Set("AdSCOnAmt2", value); }

        public decimal AdSCOnAmt3 { get => Get<decimal>("AdSCOnAmt3"); set => Set("AdSCOnAmt3", value); }

        public decimal AdSCRate { get => Get<decimal>("AdSCRate"); set => Set("AdSCRate", value); }

        public decimal AdSCRate1 { get => Get<decimal>("AdSCRate1"); set => Set("AdSCRate1", value); }

        public decimal AdSCRate2 { get => Get<decimal>("AdSCRate2"); set => Set("AdSCRate2", value); }

        public decimal AdSCRate3 { get => Get<decimal>("AdSCRate3"); set => Set("AdSCRate3", value); }

        public decimal AdjMRPAmt { get => Get<decimal>("AdjMRPAmt"); set => Set("AdjMRPAmt", value); }

        public decimal AdjPostingAmt { get => Get<decimal>("AdjPostingAmt"); set => Set("AdjPostingAmt", value); }

        public decimal AdjTaxableAmt { get => Get<decimal>("AdjTaxableAmt"); set => Set("AdjTaxableAmt", value); }

        public decimal DiscAmt { get => Get<decimal>("DiscAmt"); set => Set("DiscAmt", value); }

        public long FKAdSCPostAccID { get => Get<long>("FKAdSCPostAccID"); set => Set("FKAdSCPostAccID", value); }

        public long FKAdSCPostAccID1 { get => Get<long>("FKAdSCPostAccID1"); set => Set("FKAdSCPostAccID1", value); }

        public long FKAdSCPostAccID2 { get => Get<long>("FKAdSCPostAccID2"); set => Set("FKAdSCPostAccID2", value); }

        public long FKAdSCPostAccID3 { get => Get<long>("FKAdSCPostAccID3"); set => Set("FKAdSCPostAccID3", value); }

        public long FKRCMAdSCPostAccID { get => Get<long>("FKRCMAdSCPostAccID"); set => Set("FKRCMAdSCPostAccID", value); }

        public long FKRCMSCPostAccID { get => Get<long>("FKRCMSCPostAccID"); set => Set("FKRCMSCPostAccID", value); }

        public long FKRCMTPostAccID { get => Get<long>("FKRCMTPostAccID"); set => Set("FKRCMTPostAccID", value); }

        public long FKSCPostAccID { get => Get<long>("FKSCPostAccID"); set => Set("FKSCPostAccID", value); }

        public long FKSPPostAccID { get => Get<long>("FKSPPostAccID"); set => Set("FKSPPostAccID", value); }

        public long FKTPostAccID { get => Get<long>("FKTPostAccID"); set => Set("FKTPostAccID", value); }

        public long FKTaxID { get => Get<long>("FKTaxID"); set => Set("FKTaxID", value); }

        public decimal GrossAmt { get => Get<decimal>("GrossAmt"); set => Set("GrossAmt", value); }

        public decimal InvMRPAmt { get => Get<decimal>("InvMRPAmt"); set => Set("InvMRPAmt", value); }

        public decimal InvPostingAmt { get => Get<decimal>("InvPostingAmt"); set => Set("InvPostingAmt", value); }

        public decimal InvTaxableAmt { get => Get<decimal>("InvTaxableAmt"); set => Set("InvTaxableAmt", value); }

        public decimal LotDiscAmt { get => Get<decimal>("LotDiscAmt"); set => Set("LotDiscAmt", value); }

        public long NewFKTaxID { get => Get<long>("NewFKTaxID"); set => Set("NewFKTaxID", value); }

        public string NewTaxCode { get => Get<string>("NewTaxCode"); set => Set("NewTaxCode", value); }

        public decimal PostingAmt { get => Get<decimal>("PostingAmt"); set => Set("PostingAmt", value); }

        public decimal SCAmt { get => Get<decimal>("SCAmt"); set => Set("SCAmt", value); }

        public decimal SCOnAmt { get => Get<decimal>("SCOnAmt"); set => Set("SCOnAmt", value); }

        public decimal SCRate { get => Get<decimal>("SCRate"); set => Set("SCRate", value); }

        public decimal SchemeDiscAmt { get => Get<decimal>("SchemeDiscAmt"); set => Set("SchemeDiscAmt", value); }

        public decimal TaxAmt { get => Get<decimal>("TaxAmt"); set => Set("TaxAmt", value); }

        public char TaxCalcMethod { get => Get<char>("TaxCalcMethod"); set => Set("TaxCalcMethod", value); }

        public string TaxCalcMethodDesc { get => Get<string>("TaxCalcMethodDesc"); set => Set("TaxCalcMethodDesc", value); }

        public string TaxCode { get => Get<string>("TaxCode"); set => Set("TaxCode", value); }

        public decimal TaxRate { get => Get<decimal>("TaxRate"); set => Set("TaxRate", value); }

        public decimal TaxableAmt { get => Get<decimal>("TaxableAmt"); set => Set("TaxableAmt", value); }

        public decimal TotalAmt { get => Get<decimal>("TotalAmt"); set => Set("TotalAmt", value); }

        public decimal TradeDiscAmt { get => Get<decimal>("TradeDiscAmt"); set => Set("TradeDiscAmt", value); }
    }

    /// <summary>
    /// Three-column table at index 15 holding TaxableAmt, InputTaxCrAmt and FKUserID, each with a
    /// row property.
    /// </summary>
    public class dtITC : BrironexDataTable<drITC>
    {
        public dtITC() : this("ITC") { }

        public dtITC(string tableName) : base(tableName)
        {
            AddColumn("TaxableAmt", typeof(decimal));
            AddColumn("InputTaxCrAmt", typeof(decimal));
            AddColumn("FKUserID", typeof(long));
        }
    }

    public class drITC : BrironexDataRow
    {
        public drITC(DataRowBuilder builder) : base(builder) { }

        public long FKUserID { get => Get<long>("FKUserID"); set => Set("FKUserID", value); }

        public decimal InputTaxCrAmt { get => Get<decimal>("InputTaxCrAmt"); set => Set("InputTaxCrAmt", value); }

        public decimal TaxableAmt { get => Get<decimal>("TaxableAmt"); set => Set("TaxableAmt", value); }
    }

    /// <summary>
    /// Promotion rows at index 16. PromotionApplyUnit, PromotionUnit and PromotionDuring are single
    /// chars, and the quantities and amounts are decimals.
    /// </summary>
    public class dtPromotions : BrironexDataTable<drPromotions>
    {
        public dtPromotions() : this("Promotions") { }

        public dtPromotions(string tableName) : base(tableName)
        {
            // PromotionApplyOn is a string and Apply a bool flag; the table doesn't tie them
            // together.
            AddColumn("PromotionApplyOn", typeof(string));
            AddColumn("Promotion", typeof(string));
            AddColumn("PromotionApplyAmt", typeof(decimal));
            AddColumn("PromotionApplyQty", typeof(decimal));
            AddColumn("Apply", typeof(bool));
            AddColumn("TotalAmt", typeof(decimal));
            AddColumn("Value", typeof(decimal));
            // PKID, FKProdID, FKLotID, FKInvAttrID and FKPromotionProdID are all longs; the row
            // class exposes all but FKInvAttrID.
            AddColumn("PKID", typeof(long));
            AddColumn("FKProdID", typeof(long));
            AddColumn("PromotionDuring", typeof(char));
            AddColumn("FKInvAttrID", typeof(long));
            AddColumn("PromotionApplyUnit", typeof(char));
            AddColumn("PromotionQty", typeof(decimal));
            AddColumn("FKLotID", typeof(long));
            AddColumn("PromotionUnit", typeof(char));
            AddColumn("PromotionAmt", typeof(decimal));
            AddColumn("FKPromotionProdID", typeof(long));
        }
    }

    /// <summary>
    /// Exposes nine of the seventeen columns. Promotion, PromotionApplyOn, PromotionApplyAmt,
    /// Apply, TotalAmt, Value, PromotionDuring and FKInvAttrID are reached by name.
    /// </summary>
    public class drPromotions : BrironexDataRow
    {
        public drPromotions(DataRowBuilder builder) : base(builder) { }

        public long FKLotID { get => Get<long>("FKLotID"); set => Set("FKLotID", value); }

        public long FKProdID { get => Get<long>("FKProdID"); set => Set("FKProdID", value); }

        public long FKPromotionProdID { get => Get<long>("FKPromotionProdID"); set => Set("FKPromotionProdID", value); }

        public long PKID { get => Get<long>("PKID"); set => Set("PKID", value); }

        public decimal PromotionAmt { get => Get<decimal>("PromotionAmt"); set => Set("PromotionAmt", value); }

        public decimal PromotionApplyQty { get => Get<decimal>("PromotionApplyQty"); set => Set("PromotionApplyQty", value); }

        public char PromotionApplyUnit { get => Get<char>("PromotionApplyUnit"); set => Set("PromotionApplyUnit", value); }

        public decimal PromotionQty { get => Get<decimal>("PromotionQty"); set => Set("PromotionQty", value); }

        public char PromotionUnit { get => Get<char>("PromotionUnit"); set => Set("PromotionUnit", value); }
    }

    /// <summary>
    /// Advance-adjustment list rows at index 17, holding the shared subset of AdvanceAdj columns
    /// plus PKID and AdjAmt.
    /// </summary>
    public class dtAdvanceAdjList : BrironexDataTable<drAdvanceAdjList>
    {
        public dtAdvanceAdjList() : this("AdvanceAdjList") { }

        public dtAdvanceAdjList(string tableName) : base(tableName)
        {
            AddColumn("FKSeriesID", typeof(long));
            AddColumn("PKID", typeof(long));
            AddColumn("SrNo", typeof(long));
            AddColumn("EntryNo", typeof(string));
            AddColumn("EntryDate", typeof(DateTime));
            AddColumn("AdjAmt", typeof(decimal));
            AddColumn("IsPDCApplied", typeof(bool));
        }
    }

    /// <summary>
    /// Exposes every column of the table.
    /// </summary>
    public class drAdvanceAdjList : BrironexDataRow
    {
        public drAdvanceAdjList(DataRowBuilder builder) : base(builder) { }

        public decimal AdjAmt { get => Get<decimal>("AdjAmt"); set => Set("AdjAmt", value); }

        public DateTime EntryDate { get => Get<DateTime>("EntryDate"); set => Set("EntryDate", value); }

        public string EntryNo { get => Get<string>("EntryNo"); set => Set("EntryNo", value); }

        public long FKSeriesID { get => Get<long>("FKSeriesID"); set => Set("FKSeriesID", value); }

        public bool IsPDCApplied { get => Get<bool>("IsPDCApplied"); set => Set("IsPDCApplied", value); }

        public long PKID { get => Get<long>("PKID"); set => Set("PKID", value); }

        public long SrNo { get => Get<long>("SrNo"); set => Set("SrNo", value); }
    }

    /// <summary>
    /// Two string columns at index 18, both exposed on drEInvocieDetail under the EInvocie
    /// spelling.
    /// </summary>
    public class dtEInvocieDetail : BrironexDataTable<drEInvocieDetail>
    {
        public dtEInvocieDetail() : this("EInvocieDetail") { }

        public dtEInvocieDetail(string tableName) : base(tableName)
        {
            AddColumn("SignedQRCode", typeof(string));
            AddColumn("SignedInvoice", typeof(string));
        }
    }

    /// <summary>
    /// Both properties address their columns by the literal names SignedInvoice and SignedQRCode.
    /// </summary>
    public class drEInvocieDetail : BrironexDataRow
    {
        public drEInvocieDetail(DataRowBuilder builder) : base(builder) { }

        public string SignedInvoice { get => Get<string>("SignedInvoice"); set => Set("SignedInvoice", value); }

        public string SignedQRCode { get => Get<string>("SignedQRCode"); set => Set("SignedQRCode", value); }
    }

    /// <summary>
    /// Rows at index 20 holding SalHead values per FKID, with ModeForm defaulting to 0 like most
    /// tables here.
    /// </summary>
    public class dtSalHeadAttn : BrironexDataTable<drSalHeadAttn>
    {
        public dtSalHeadAttn() : this("SalHeadAttn") { }

        public dtSalHeadAttn(string tableName) : base(tableName)
        {
            AddColumn("FKID", typeof(long));
            AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
            AddColumn("FKSalHeadID", typeof(long));
            AddColumn("SalHeadFormulaDef", typeof(string));
            AddColumn("SalHeadName", typeof(string));
            // SalHeadFormula is an int beside the SalHeadFormulaDef string; the table stores both
            // and evaluates neither.
            AddColumn("SalHeadFormula", typeof(int));
            AddColumn("SalHeadValue", typeof(decimal));
        }

        /// <summary>
        /// FKIDColumn is the only typed access to FKID, since drSalHeadAttn has no FKID property.
        /// </summary>
        public BrironexDataColumn FKIDColumn => Column("FKID");
    }

    /// <summary>
    /// Exposes every column except FKID.
    /// </summary>
    public class drSalHeadAttn : BrironexDataRow
    {
        public drSalHeadAttn(DataRowBuilder builder) : base(builder) { }

        public long FKSalHeadID { get => Get<long>("FKSalHeadID"); set => Set("FKSalHeadID", value); }

        public int ModeForm { get => Get<int>("ModeForm"); set => Set("ModeForm", value); }

        public int SalHeadFormula { get => Get<int>("SalHeadFormula"); set => Set("SalHeadFormula", value); }

        public string SalHeadFormulaDef { get => Get<string>("SalHeadFormulaDef"); set => Set("SalHeadFormulaDef", value); }

        public string SalHeadName { get => Get<string>("SalHeadName"); set => Set("SalHeadName", value); }

        public decimal SalHeadValue { get => Get<decimal>("SalHeadValue"); set => Set("SalHeadValue", value); }
    }

    /// <summary>
    /// Declared with the base BrironexDataRow as its row type, so its rows get no typed properties
    /// and every cell is reached by column name.
    /// </summary>
    public class dtEWayDetail : BrironexDataTable<BrironexDataRow>
    {
        public dtEWayDetail() : this("EWayDetail") { }

        public dtEWayDetail(string tableName) : base(tableName)
        {
            // Distance is a decimal and TransDocDate a DateTime; the other three columns are
            // strings.
            AddColumn("Distance", typeof(decimal));
            AddColumn("SupplyType", typeof(string));
            AddColumn("TransMode", typeof(string));
            AddColumn("VehicleType", typeof(string));
            AddColumn("TransDocDate", typeof(DateTime));
        }
    }

    /// <summary>
    /// Rows at index 22 named PurchaseInvAdj_Dtl, again without a typed row class. All ten columns
    /// appear in AdjustmentsHdr with the same names and types, so a row there can be filled from a
    /// row here by copying each column by name.
    /// </summary>
    public class dtPurchaseInvAdjDtl : BrironexDataTable<BrironexDataRow>
    {
        public dtPurchaseInvAdjDtl() : this("PurchaseInvAdj_Dtl") { }

        public dtPurchaseInvAdjDtl(string tableName) : base(tableName)
        {
            AddColumn("FKInvoiceID", typeof(long));
            AddColumn("FKInvoiceSrID", typeof(long));
            AddColumn("FKCreditSlipID", typeof(long));
            AddColumn("FKCreditSlipSrID", typeof(long));
            AddColumn("EntryNo", typeof(string));
            AddColumn("FKAccountID", typeof(long));
            AddColumn("CreditAmt", typeof(decimal));
            AddColumn("AdjAmt", typeof(decimal));
            AddColumn("Remark", typeof(string));
            // New rows start with ModeForm 0, the same default as in AdjustmentsHdr.
            AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
        }
    }
}
