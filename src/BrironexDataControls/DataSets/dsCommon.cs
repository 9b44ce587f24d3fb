/*
 * Builds an untyped six-table dataset for moving a whole document between systems as XML. The
 * constructor adds the tables in a fixed order, so each table's position in Tables comes from the
 * order of the Add calls. It declares no relations or constraints between the tables. Each table
 * class sets its name through its default constructor and declares its columns with their .NET
 * types. None of these tables has a typed row class, so rows are read and written by column name.
 * When the dataset is written as XML, the dataset, table and column names become the element names
 * that the reading side must match.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>
    /// A document in the exchange layout that the invoice export (blGeneral.AddData) writes and the
    /// imports read: its header (Transaction), its lines (Detail), its unique product IDs
    /// (ProdUnique_Mas), its credit-note adjustments (InvAdj_Dtl), its service lines (ServInv_Dtl)
    /// and its charges (BillingHead_Dtl), sent as XML. The imports read the first four by position.
    /// </summary>
    public class dsCommon : BrironexDataSet
    {
        /// <summary>
        /// The tables land at indexes 0 to 5 in Add order: Transaction 0, Detail 1, ProdUnique_Mas
        /// 2, InvAdj_Dtl 3, ServInv_Dtl 4, BillingHead_Dtl 5. Moving any line here shifts the
        /// positions that readers using indexes rely on.
        /// </summary>
        public dsCommon()
        {
            // This becomes the root element name when the dataset is written as XML, so changing
            // it changes the layout the other side reads.
            this.DataSetName = "dsCommon";
            this.Tables.Add(new dtCommonTransaction());
            this.Tables.Add(new dtCommonDetail());
            // Unlike the other five, this table gets its name from the argument here rather than
            // from its own default constructor.
            this.Tables.Add(new dtProdUnique("ProdUnique_Mas"));
            this.Tables.Add(new dtCommonInvAdj());
            this.Tables.Add(new dtCommonServInv());
            this.Tables.Add(new dtCommonBillingHead());
        }
    }

    /// <summary>The header of an imported document.</summary>
    public class dtCommonTransaction : BrironexDataTable
    {
        /// <summary>
        /// "Transaction" is the element name of header rows in the XML. The string overload builds
        /// the same columns under another name.
        /// </summary>
        public dtCommonTransaction() : this("Transaction") { }

        public dtCommonTransaction(string tableName) : base(tableName)
        {
            // No relation is declared between this ID and any column of the other tables, so the
            // code that fills them must keep any matching values in step itself.
            AddColumn("ID", typeof(long));
            AddColumn("DocumentNo", typeof(string));
            AddColumn("EntryDate", typeof(DateTime));
            AddColumn("PartyStation", typeof(string));
            // Money columns are decimal. CashDiscType and FreightType sit beside their amounts as
            // plain strings, and RatesInclTax is a bool.
            AddColumn("NetAmt", typeof(decimal));
            AddColumn("CashDiscAmt", typeof(decimal));
            AddColumn("CashDiscType", typeof(string));
            AddColumn("OtherAdjAmt", typeof(decimal));
            AddColumn("FreightAmt", typeof(decimal));
            AddColumn("FreightType", typeof(string));
            AddColumn("RatesInclTax", typeof(bool));
            AddColumn("SeriesID", typeof(long));
            AddColumn("RGRegNo", typeof(string));
            AddColumn("PartyID", typeof(long));
            AddColumn("SenderName", typeof(string));
            AddColumn("PartyAlias", typeof(string));
            AddColumn("FKUserID", typeof(long));
            AddColumn("PartyDocumentNo", typeof(string));
            AddColumn("PartyInvDate", typeof(DateTime));
            AddColumn("Remarks", typeof(string));
            AddColumn("CreditDate", typeof(DateTime));
            AddColumn("MasterRegNo", typeof(string));
            AddColumn("Series", typeof(string));
            AddColumn("EntryNo", typeof(long));
            AddColumn("License1", typeof(string));
            AddColumn("License2", typeof(string));
            AddColumn("License3", typeof(string));
            AddColumn("License4", typeof(string));
            AddColumn("License5", typeof(string));
            AddColumn("PartyRegNo", typeof(string));
            AddColumn("PartyAddress", typeof(string));
            // PartyType is a char column. A value set here is converted to one character, so a
            // string longer than one character fails the assignment.
            AddColumn("PartyType", typeof(char));
            AddColumn("SalesPerID", typeof(long));
            AddColumn("SalePer", typeof(string));
            AddColumn("PartyName", typeof(string));
            AddColumn("PartyAdd1", typeof(string));
            AddColumn("Phone1", typeof(string));
            AddColumn("Phone2", typeof(string));
            AddColumn("Pincode", typeof(string));
            AddColumn("PartyState", typeof(string));
            AddColumn("Website", typeof(string));
            AddColumn("Contact", typeof(string));
            AddColumn("EMail", typeof(string));
            AddColumn("PartyInvAmt", typeof(decimal));
            AddColumn("ReferBy", typeof(long));
            AddColumn("GrossAmt", typeof(decimal));
            AddColumn("TaxID", typeof(long));
            AddColumn("Code", typeof(string));
            AddColumn("PermitNo", typeof(string));
            AddColumn("TradeDiscAmt", typeof(decimal));
            AddColumn("SchemeDiscAmt", typeof(decimal));
            AddColumn("LotDiscAmt", typeof(decimal));
            AddColumn("TaxAmt", typeof(decimal));
            AddColumn("TotalAmt", typeof(decimal));
            // CashDisc and CashDiscAmt are distinct columns, as are RecvAmt and ReceivedAmt
            // further down. Each is filled and read on its own.
            AddColumn("CashDisc", typeof(decimal));
            AddColumn("AdjAmt", typeof(decimal));
            AddColumn("RecvAmt", typeof(decimal));
            AddColumn("CashAmt", typeof(decimal));
            // Each payment mode is a bool flag followed by its own amount and details: credit
            // (IsCreditInv, CreditAmt), cheque, credit card and through-bank. The flag and amount
            // are separate columns, so nothing in the table makes them agree.
            AddColumn("IsCreditInv", typeof(bool));
            AddColumn("CreditAmt", typeof(decimal));
            AddColumn("IsCheque", typeof(bool));
            AddColumn("ChequeNo", typeof(string));
            AddColumn("ChequeAmt", typeof(decimal));
            AddColumn("ChequeDate", typeof(DateTime));
            AddColumn("BankChequeId", typeof(long));
            AddColumn("IsCreditCard", typeof(bool));
            AddColumn("CreditCardAmt", typeof(decimal));
            AddColumn("CreditCardNo", typeof(string));
            AddColumn("CreditCardDate", typeof(DateTime));
            AddColumn("BankCreditCardID", typeof(long));
            AddColumn("IsThroughBank", typeof(bool));
            AddColumn("ThroughBankAmt", typeof(decimal));
            AddColumn("ThroughBankID", typeof(long));
            // These are transport details: LR number and date, the carrier as both text and
            // CarrierID, and a road permit number.
            AddColumn("TranType", typeof(string));
            AddColumn("LRNo", typeof(string));
            AddColumn("LRDate", typeof(DateTime));
            AddColumn("Carrier", typeof(string));
            AddColumn("CarrierID", typeof(long));
            AddColumn("RoadPermitNo", typeof(string));
            AddColumn("RoundOfDiff", typeof(decimal));
            AddColumn("ReceivedAmt", typeof(decimal));
            AddColumn("PostAccID", typeof(long));
            // EntryStatus and TrnStatus are strings while DraftMode and PostInAc are bools, and
            // PRINT_COUNT is the only int column in the header.
            AddColumn("EntryStatus", typeof(string));
            AddColumn("DraftMode", typeof(bool));
            AddColumn("TrnStatus", typeof(string));
            AddColumn("UserName", typeof(string));
            AddColumn("DATE_MODIFIED", typeof(DateTime));
            AddColumn("PRINT_COUNT", typeof(int));
            AddColumn("ICAmt", typeof(decimal));
            AddColumn("ExciseAmt", typeof(decimal));
            AddColumn("FKBranchID", typeof(long));
            AddColumn("PostInAc", typeof(bool));
            AddColumn("GRNo", typeof(string));
            AddColumn("GRDt", typeof(DateTime));
            AddColumn("ReferBy1", typeof(string));
            AddColumn("ReferBy2", typeof(string));
            AddColumn("ReferBy3", typeof(string));
            AddColumn("DeliveryDate", typeof(DateTime));
            AddColumn("NoOfCases", typeof(string));
            // AdjGrossAmt and InvGrossAmt are decimal columns stored beside GrossAmt. No
            // expression ties them to it here.
            AddColumn("AdjGrossAmt", typeof(decimal));
            AddColumn("InvGrossAmt", typeof(decimal));
            AddColumn("EWayNo", typeof(string));
        }
    }

    /// <summary>The lines of an imported document.</summary>
    public class dtCommonDetail : BrironexDataTable
    {
        /// <summary>
        /// "Detail" is the element name of line rows in the XML.
        /// </summary>
        public dtCommonDetail() : this("Detail") { }

        public dtCommonDetail(string tableName) : base(tableName)
        {
            // SrNo is an int here, while BillingHead_Dtl's SrNo is a long, so values copied
            // between them need converting.
            AddColumn("ID", typeof(long));
            AddColumn("SrNo", typeof(int));
            AddColumn("GroupAlias", typeof(string));
            AddColumn("GroupName", typeof(string));
            AddColumn("Category", typeof(string));
            AddColumn("ColorToPrint", typeof(string));
            // Color and Colour are two distinct columns, as are Batch and BatchToPrint. MRP is a
            // decimal while MRPToPrint is a string.
            AddColumn("Color", typeof(string));
            AddColumn("Brand", typeof(string));
            AddColumn("Strength", typeof(string));
            AddColumn("MfgDate", typeof(DateTime));
            AddColumn("Alias", typeof(string));
            AddColumn("NameToDisplay", typeof(string));
            AddColumn("Batch", typeof(string));
            AddColumn("BatchToPrint", typeof(string));
            AddColumn("ExpiryDate", typeof(DateTime));
            AddColumn("SCRate", typeof(decimal));
            AddColumn("TaxRate", typeof(decimal));
            AddColumn("TradeRate", typeof(decimal));
            AddColumn("ReturnTypeID", typeof(long));
            AddColumn("Rate", typeof(decimal));
            AddColumn("MRP", typeof(decimal));
            AddColumn("MRPToPrint", typeof(string));
            AddColumn("AdSCRate", typeof(decimal));
            // Quantities are decimal, and each one has separate unit code and description strings
            // (QtyUnit with QtyUnitDesc, FreeQtyUnit with FreeQtyUnitDesc).
            AddColumn("Qty", typeof(decimal));
            AddColumn("FreeQty", typeof(decimal));
            AddColumn("RateUnit", typeof(string));
            AddColumn("QtyUnit", typeof(string));
            AddColumn("FreeQtyUnit", typeof(string));
            AddColumn("QtyUnitDesc", typeof(string));
            AddColumn("FreeQtyUnitDesc", typeof(string));
            AddColumn("TradeDisc", typeof(decimal));
            AddColumn("SchemeDisc", typeof(decimal));
            AddColumn("SchemeDiscType", typeof(string));
            AddColumn("LotDisc", typeof(decimal));
            AddColumn("ExciseRate", typeof(decimal));
            AddColumn("BarCode", typeof(string));
            AddColumn("HSNCODE", typeof(string));
            AddColumn("Remarks", typeof(string));
            AddColumn("ExciseType", typeof(string));
            AddColumn("TotalAftDisc", typeof(decimal));
            AddColumn("Scheme", typeof(string));
            AddColumn("Charged", typeof(decimal));
            AddColumn("Free", typeof(decimal));
            // ModeForm is an int that gets no DefaultValue in this table, unlike in InvAdj_Dtl and
            // ServInv_Dtl.
            AddColumn("FKSeriesID", typeof(long));
            AddColumn("FKProdID", typeof(long));
            AddColumn("FKLocationID", typeof(long));
            AddColumn("ModeForm", typeof(int));
            // Order and invoice links each come as a group of three longs: an ID, a series-row ID
            // and a serial number. The challan group follows the same shape at FKChallanID,
            // FKChallanSrID and ChallanSrNo.
            AddColumn("OrderID", typeof(long));
            AddColumn("OrderSrID", typeof(long));
            AddColumn("OrderSrNo", typeof(long));
            AddColumn("FKInvID", typeof(long));
            AddColumn("FKInvSrID", typeof(long));
            AddColumn("InvSrNo", typeof(long));
            AddColumn("ReturnSrNo", typeof(long));
            AddColumn("NameToPrint", typeof(string));
            AddColumn("FKProdCatgID", typeof(long));
            AddColumn("FKMktGroupID", typeof(long));
            AddColumn("MfgGroupName", typeof(string));
            AddColumn("MfgGroupAlias", typeof(string));
            AddColumn("SCAmt", typeof(decimal));
            AddColumn("AdSCAmt", typeof(decimal));
            AddColumn("Colour", typeof(string));
            AddColumn("FKLotID", typeof(long));
            AddColumn("ReturnType", typeof(string));
            AddColumn("DistributionRate", typeof(decimal));
            AddColumn("SaleRate", typeof(decimal));
            AddColumn("StockDate", typeof(DateTime));
            AddColumn("RateUnitDesc", typeof(string));
            AddColumn("CurrQty", typeof(decimal));
            AddColumn("OrderedQty", typeof(decimal));
            AddColumn("ProdConv1", typeof(decimal));
            AddColumn("GrossAmt", typeof(decimal));
            AddColumn("TradeDiscAmt", typeof(decimal));
            AddColumn("FKTaxID", typeof(long));
            AddColumn("Code", typeof(string));
            AddColumn("STaxCode", typeof(string));
            AddColumn("TaxAmt", typeof(decimal));
            AddColumn("TaxableAmt", typeof(decimal));
            AddColumn("FKLinkedProdID", typeof(long));
            AddColumn("MinStock", typeof(decimal));
            AddColumn("MaxStock", typeof(decimal));
            // IsFreeProduct is a string column, while the Is*Applied flags after it are bools.
            // Code reading it must compare text rather than cast to bool.
            AddColumn("IsFreeProduct", typeof(string));
            AddColumn("SellLoose", typeof(bool));
            AddColumn("IsExpiryApplied", typeof(bool));
            AddColumn("IsMfgDateApplied", typeof(bool));
            AddColumn("IsUniqueIDApplied", typeof(bool));
            AddColumn("IsColorApplied", typeof(bool));
            AddColumn("IsBarCodeApplied", typeof(bool));
            AddColumn("IsBatchApplied", typeof(bool));
            AddColumn("FinalAmt", typeof(decimal));
            AddColumn("SchemeDiscAmt", typeof(decimal));
            AddColumn("TotQty", typeof(decimal));
            AddColumn("MRPAmount", typeof(decimal));
            // MRPUnit, pQtyUnit and pFreeQtyUnit are single-char columns. pQty is a string while
            // pFreeQty is a decimal, so the two are filled differently.
            AddColumn("MRPUnit", typeof(char));
            AddColumn("pQty", typeof(string));
            AddColumn("pQtyUnit", typeof(char));
            AddColumn("pFreeQty", typeof(decimal));
            AddColumn("pFreeQtyUnit", typeof(char));
            AddColumn("ValID", typeof(long));
            AddColumn("AddLT", typeof(bool));
            AddColumn("UniqueID", typeof(string));
            AddColumn("PKProdUniqueID", typeof(long));
            AddColumn("Unit1", typeof(string));
            AddColumn("Unit2", typeof(string));
            AddColumn("ICRate", typeof(decimal));
            AddColumn("FKMfgGroupId", typeof(long));
            AddColumn("FKChallanID", typeof(long));
            AddColumn("FKChallanSrID", typeof(long));
            AddColumn("ChallanSrNo", typeof(long));
            AddColumn("ChallanNo", typeof(string));
            AddColumn("InvoiceNo", typeof(string));
            AddColumn("ReturnNo", typeof(string));
            AddColumn("CauseOfVirtual", typeof(bool));
            AddColumn("CategoryGroup", typeof(string));
            AddColumn("ChargedRate", typeof(decimal));
            AddColumn("OrderBookQty", typeof(decimal));
            AddColumn("Deduction", typeof(decimal));
            // The Ref*No columns hold document numbers as text, separate from the numeric link
            // columns above.
            AddColumn("RefOrderNo", typeof(string));
            AddColumn("RefChallanNo", typeof(string));
            AddColumn("RefInvoiceNo", typeof(string));
            AddColumn("RefReturnNo", typeof(string));
            AddColumn("LotAlias", typeof(string));
            AddColumn("MasterLotID", typeof(long));
        }
    }

    /// <summary>The credit notes and returns adjusted against an exported invoice.</summary>
    public class dtCommonInvAdj : BrironexDataTable
    {
        /// <summary>
        /// "InvAdj_Dtl" names this table, which sits at position 3 in the dataset.
        /// </summary>
        public dtCommonInvAdj() : this("InvAdj_Dtl") { }

        public dtCommonInvAdj(string tableName) : base(tableName)
        {
            // Each row carries an invoice line (FKInvID, FKInvSrID, SeriesrNo) alongside
            // credit-slip columns and sales-return columns.
            AddColumn("FKInvID", typeof(long));
            AddColumn("FKInvSrID", typeof(long));
            AddColumn("SeriesrNo", typeof(long));
            AddColumn("FKCreditSlipID", typeof(long));
            AddColumn("FKCreditSlipSrID", typeof(long));
            AddColumn("CreditSlipNo", typeof(string));
            AddColumn("SalesRtnID", typeof(long));
            AddColumn("SalesRtnSrID", typeof(long));
            // EntryNo is a string here, while the header's EntryNo is a long, so values copied
            // between the two need converting.
            AddColumn("EntryNo", typeof(string));
            AddColumn("EntryDate", typeof(DateTime));
            AddColumn("FKAccountID", typeof(long));
            AddColumn("CreditAmt", typeof(decimal));
            AddColumn("AdjAmt", typeof(decimal));
            AddColumn("EntryRemark", typeof(string));
            AddColumn("EntryAdjAmt", typeof(decimal));
            // ModeForm defaults to the int 0, boxed as an int to match the column type, so an
            // adjustment row added without it reads 0 instead of DBNull.
            AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
        }
    }

    /// <summary>The service lines of an exported sales or purchase service invoice.</summary>
    public class dtCommonServInv : BrironexDataTable
    {
        /// <summary>
        /// "ServInv_Dtl" names this table, at position 4.
        /// </summary>
        public dtCommonServInv() : this("ServInv_Dtl") { }

        public dtCommonServInv(string tableName) : base(tableName)
        {
            AddColumn("FKServInvID", typeof(long));
            AddColumn("FKServInvSrID", typeof(long));
            AddColumn("ServSeriesNo", typeof(long));
            AddColumn("FKServID", typeof(long));
            AddColumn("ServName", typeof(string));
            // No expression is set on these columns, so GrossAmt and the tax amounts are stored
            // values, not worked out from ChargePUnit and ConsumedQty.
            AddColumn("ServCharge", typeof(decimal));
            AddColumn("ServUnit", typeof(string));
            AddColumn("ChargePUnit", typeof(decimal));
            AddColumn("ConsumedQty", typeof(decimal));
            AddColumn("GrossAmt", typeof(decimal));
            AddColumn("TaxAmt", typeof(decimal));
            // Three tax rates each come with their own amount column: ServTax, EduTax and
            // HighEduTax.
            AddColumn("ServTax", typeof(decimal));
            AddColumn("ServTaxAmt", typeof(decimal));
            AddColumn("EduTax", typeof(decimal));
            AddColumn("EduTaxAmt", typeof(decimal));
            AddColumn("HighEduTax", typeof(decimal));
            AddColumn("HighEduTaxAmt", typeof(decimal));
            AddColumn("TotalAftDisc", typeof(decimal));
            // This ModeForm has the same int default of 0 as in InvAdj_Dtl, so a service row added
            // without it reads 0.
            AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
            AddColumn("Remarks", typeof(string));
            AddColumn("ServType", typeof(string));
            // ServFrDate and ServToDate are separate DateTime columns. Nothing here checks that
            // the start is not after the end.
            AddColumn("ServFrDate", typeof(DateTime));
            AddColumn("ServToDate", typeof(DateTime));
            AddColumn("PostingAccId", typeof(long));
            AddColumn("ServDisc", typeof(decimal));
            AddColumn("FKServCatgID", typeof(long));
            AddColumn("ServCatgName", typeof(string));
        }
    }

    /// <summary>The charges added to or taken from an imported document.</summary>
    public class dtCommonBillingHead : BrironexDataTable
    {
        /// <summary>
        /// "BillingHead_Dtl" names this table, the last one, at position 5.
        /// </summary>
        public dtCommonBillingHead() : this("BillingHead_Dtl") { }

        public dtCommonBillingHead(string tableName) : base(tableName)
        {
            // A charge row names its document by FKInvID and FKSeriesID, and its charge by
            // FKBillingHeadID together with the BillingHead text.
            AddColumn("FKInvID", typeof(long));
            AddColumn("FKSeriesID", typeof(long));
            AddColumn("BillingHead", typeof(string));
            AddColumn("GrossAmt", typeof(decimal));
            AddColumn("Amount", typeof(decimal));
            AddColumn("FinalAmt", typeof(decimal));
            AddColumn("AddLessDesc", typeof(string));
            AddColumn("FKBillingHeadID", typeof(long));
            AddColumn("SrNo", typeof(long));
            AddColumn("FKAccountID", typeof(long));
            AddColumn("AccountName", typeof(string));
            AddColumn("FKTaxID", typeof(long));
            AddColumn("Code", typeof(string));
            // TaxCalcMethod is a single char with TaxCalcMethodDesc as its text, so a code longer
            // than one character cannot be stored in it.
            AddColumn("TaxCalcMethod", typeof(char));
            AddColumn("TaxCalcMethodDesc", typeof(string));
            AddColumn("TotalAftDisc", typeof(decimal));
            // ICRate, TaxableAmt, TaxAmt, HSNCODE, SCAmt and AdSCAmt share their names and types
            // with columns in Detail, so values can be copied between the two tables by column
            // name.
            AddColumn("ICRate", typeof(decimal));
            AddColumn("ICAmt", typeof(decimal));
            AddColumn("TaxableAmt", typeof(decimal));
            AddColumn("TaxAmt", typeof(decimal));
            AddColumn("AddLess", typeof(string));
            AddColumn("EntryRemark", typeof(string));
            AddColumn("HSNCODE", typeof(string));
            AddColumn("SCAmt", typeof(decimal));
            AddColumn("AdSCAmt", typeof(decimal));
        }
    }
}
