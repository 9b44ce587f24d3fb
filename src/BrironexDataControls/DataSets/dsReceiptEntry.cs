using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsReceiptEntry : dsPurchase
    {
        public dsReceiptEntry()
        {
        }

        public class ReceiptEntryDataTable : BrironexDataTable<drTransaction>
        {
            public ReceiptEntryDataTable() : this("ReceiptEntry") { }

            public ReceiptEntryDataTable(string tableName) : base(tableName)
            {
                AddColumn("Points", typeof(decimal));
                AddColumn("GRNo", typeof(string));
                AddColumn("GRDate", typeof(DateTime));
                AddColumn("ThroughBank", typeof(bool));
                AddColumn("PermitNo", typeof(string));
                AddColumn("Remarks", typeof(string));
                AddColumn("Party", typeof(string));
                AddColumn("FKPostAccID", typeof(long));
                AddColumn("PostingAccount", typeof(string));
                AddColumn("BankCheque", typeof(string));
                AddColumn("FKSeriesID", typeof(long));
                AddColumn("Cash", typeof(bool));
                AddColumn("ChequeNo", typeof(string));
                AddColumn("CreditCardNo", typeof(string));
                AddColumn("CashAmt", typeof(decimal));
                AddColumn("Rebate", typeof(decimal));
                AddColumn("Cheque", typeof(bool));
                AddColumn("ChequeAmt", typeof(decimal));
                AddColumn("ChequeDate", typeof(DateTime));
                AddColumn("FKBankChequeID", typeof(long));
                AddColumn("FKBankPostID", typeof(long));
                AddColumn("PKInvID", typeof(long));
                AddColumn("CreditCard", typeof(bool));
                AddColumn("CreditCardAmt", typeof(decimal));
                AddColumn("CreditCardDate", typeof(DateTime));
                AddColumn("FKBankCreditCardID", typeof(long));
                AddColumn("NetAmt", typeof(decimal));
                AddColumn("Interest", typeof(decimal));
                AddColumn("FKCrNoteID", typeof(long));
                AddColumn("FKCrNoteSrID", typeof(long));
                AddColumn("BalAmt", typeof(decimal));
                AddColumn("NoOfCases", typeof(string));
                AddColumn("AddLessAmt", typeof(decimal));
                AddColumn("TotalAmt", typeof(decimal));
                AddColumn("FKPartyID", typeof(long));
                AddColumn("CustomerType", typeof(char));
                AddColumn("FKUserID", typeof(long));
                AddColumn("TrnStatus", typeof(string));
                AddColumn("DocType", typeof(char));
                AddColumn("Credit", typeof(bool));
                AddColumn("AdvanceAdjAmt", typeof(decimal));
                AddColumn("AdjPostAmt", typeof(decimal));
                AddColumn("PCExists", typeof(string));
                AddColumn("FKLocationID", typeof(long));
                AddColumn("EntryDate", typeof(DateTime));
                AddColumn("FKReferByID1", typeof(long));
                AddColumn("EntryNo", typeof(string));
                AddColumn("RefNo", typeof(string));
                AddColumn("RefDate", typeof(DateTime));
                AddColumn("DraftMode", typeof(bool));
                AddColumn("FKTaxID", typeof(long));
                AddColumn("TaxCode", typeof(string));
                AddColumn("Series", typeof(string));
                AddColumn("BillingRate", typeof(string));
                AddColumn("AutoVerify", typeof(bool));
                AddColumn("AllowWalkIn", typeof(bool));
                AddColumn("SellLooseUnit", typeof(bool));
                AddColumn("SingleUniqueID", typeof(bool));
                AddColumn("AllowChallan", typeof(bool));
                AddColumn("AllowAdj", typeof(bool));
                AddColumn("AllowOrder", typeof(bool));
                AddColumn("AutoOpenPay", typeof(bool));
                AddColumn("CursorOnDetail", typeof(bool));
                AddColumn("AutoApplyPromo", typeof(bool));
                AddColumn("RoundOff", typeof(decimal));
                AddColumn("SeriesPayMode", typeof(char));
                AddColumn("PostInAc", typeof(bool));
                AddColumn("StockLocation", typeof(string));
                AddColumn("MultiQtyEditor", typeof(bool));
                AddColumn("ZeroValue", typeof(decimal));
                AddColumn("SeriesDesc", typeof(string));
                AddColumn("AutoOpenShipping", typeof(bool));
                AddColumn("CFTradeDisc", typeof(bool));
                AddColumn("DefaultQty", typeof(decimal));
                AddColumn("ReferByMandatory", typeof(bool));
                AddColumn("AutoOpenBatchList", typeof(bool));
                AddColumn("FKStateIDLoc", typeof(long));
                AddColumn("StateCodeLoc", typeof(string));
                AddColumn("AllowZeroRate", typeof(bool));
                AddColumn("AllowPartScheme", typeof(bool));
                AddColumn("FKNonSaleableID", typeof(long));
                AddColumn("FKHoldID", typeof(long));
                AddColumn("LockExtendDays", typeof(int));
                AddColumn("BHCount", typeof(int));
                AddColumn("AllowFreeQty", typeof(bool));
                AddColumn("AutoAddCustomer", typeof(bool));
                AddColumn("UploadEInvoice", typeof(bool));
                AddColumn("ReturnType", typeof(string));
                AddColumn("FKSeriesReferByID", typeof(long));
                AddColumn("ReferBy1", typeof(string));
                AddColumn("RateHikeBy", typeof(string));
                AddColumn("ProdCatgFilter", typeof(string));
                AddColumn("ExciseType", typeof(char));
                AddColumn("FKSeriesBankAcID", typeof(long));
                AddColumn("BranchGSTIN", typeof(string));
                AddColumn("SeriesTaxType", typeof(string));
                AddColumn("Address", typeof(string));
                AddColumn("FKStationID", typeof(long));
                AddColumn("Station", typeof(string));
                AddColumn("Pincode", typeof(string));
                AddColumn("State", typeof(string));
                AddColumn("EMail", typeof(string));
                AddColumn("Phone1", typeof(string));
                AddColumn("Phone2", typeof(string));
                AddColumn("Contact", typeof(string));
                AddColumn("ID", typeof(long));
                AddColumn("DocumentNo", typeof(string));
                AddColumn("TotalQty", typeof(decimal));
                AddColumn("TotalItem", typeof(long));
                AddColumn("TotalMRP", typeof(decimal));
                AddColumn("DATE_MODIFIED", typeof(DateTime));
                AddColumn("TradeDiscAmt", typeof(decimal));
                AddColumn("TradeDisc", typeof(decimal));
                AddColumn("SchemeDiscAmt", typeof(decimal));
                AddColumn("SchemeDisc", typeof(decimal));
                AddColumn("LotDiscAmt", typeof(decimal));
                AddColumn("LotDisc", typeof(decimal));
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
                AddColumn("TaxAmt", typeof(decimal));
                AddColumn("SCAmt", typeof(decimal));
                AddColumn("AdSCAmt", typeof(decimal));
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
                AddColumn("PartyGSTType", typeof(string));
                AddColumn("PartyGSTNo", typeof(string));
                AddColumn("PartyGSTDate", typeof(DateTime));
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
                AddColumn("DOW", typeof(DateTime));
                AddColumn("CreditDays", typeof(int));
                AddColumn("CreditLimit", typeof(decimal));
                AddColumn("Bank", typeof(string));
                AddColumn("AccountNo", typeof(string));
                AddColumn("IFSCCode", typeof(string));
                AddColumn("Website", typeof(string));
                AddColumn("PartyRemark", typeof(string));
                AddColumn("AccAlias", typeof(string));
                AddColumn("CurrentBal", typeof(string));
                AddColumn("ToLocationID", typeof(long));
                AddColumn("ToLocation", typeof(string));
                AddColumn("ToLocationAdd", typeof(string));
                AddColumn("TCSAmt", typeof(decimal));
                AddColumn("TCSRemark", typeof(string));
                AddColumn("TDSAmt", typeof(string));
                AddColumn("TDSRemark", typeof(string));
                AddColumn("DeliveryDate", typeof(DateTime));
                AddColumn("CashDisc", typeof(decimal));
                AddColumn("PRINT_COUNT", typeof(int));
                AddColumn("GrNo", typeof(string));
                AddColumn("GrDate", typeof(DateTime));
                AddColumn("IsReceived", typeof(bool));
                AddColumn("TempLocationID", typeof(long));
            }

            public BrironexDataColumn GRDateColumn => Column("GRDate");

            public BrironexDataColumn GRNoColumn => Column("GRNo");

            public BrironexDataColumn PartyColumn => Column("Party");

            public BrironexDataColumn PermitNoColumn => Column("PermitNo");

            public BrironexDataColumn PointsColumn => Column("Points");

            public BrironexDataColumn RemarksColumn => Column("Remarks");

            public BrironexDataColumn ThroughBankColumn => Column("ThroughBank");
        }
    }
}
