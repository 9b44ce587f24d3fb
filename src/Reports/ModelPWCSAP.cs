/*
 * Declares plain data classes for an invoice exchange. They cover the outgoing document with its
 * line, withholding and custom-column parts, requests to cancel by IRN or e-way bill number, and
 * the response envelopes that carry status, errors and an echo of the submitted request. Every
 * class holds only auto-properties, with no methods, constructors or default values, so reference
 * properties start null and numeric ones zero until a caller fills them. Several shapes appear
 * twice with matching property names but different member types, so moving data between the twins
 * needs explicit conversion. Property names, including lowercase and underscore forms, are the
 * only link to whatever reads or writes these objects.
 */
using System;
using System.Collections.Generic;

namespace BL.Reports
{
    public class ExpDtls
    {
    }
    public class PayDtls
    {
    }
    public class RefDtls
    {
    }
    /// <summary>
    /// Holds three strings per entry. PWCEInvoiceBillList keeps a list of these under Add1DocDtls,
    /// while NicRequestPayload uses the separate Add1DocDtl type under the same property name.
    /// </summary>
    public class Add1DocDtls
    {
        public string Url { get; set; }
        public string Docs { get; set; }
        public string Info { get; set; }
    }
    public class AttribDtls
    {
        public string Nm { get; set; }
        public string Val { get; set; }
    }

    /// <summary>
    /// data is typed object, so it accepts anything from a string to a nested structure, unlike
    /// SignedQRCode, whose data is a string. NicResponsePlaintextJson holds this type, while
    /// NicResponseData keeps SignedInvoice as a plain string.
    /// </summary>
    public class SignedInvoice
    {
        public object data { get; set; }
        public string iss { get; set; }
    }

    /// <summary>
    /// The same three fields reappear as CancelNicRequestPayload inside CancelData, and CnlRsn and
    /// CnlRem also sit on DORBENORTranDtls.
    /// </summary>
    public class CancelIRN
    {
        public string Irn { get; set; }
        public string CnlRsn { get; set; }
        public string CnlRem { get; set; }
    }

    /// <summary>
    /// Keeps ewbNo as text, unlike EwayCancelEwayBill, which holds it as long. Text keeps the value
    /// exactly as given: "0123" stays four characters, while a long would hold 123.
    /// </summary>
    public class CancelEwayBill
    {
        public string ewbNo { get; set; }
        public string cancelRsnCode { get; set; }
        public string cancelRmrk { get; set; }
    }

    /// <summary>
    /// Puts Irn and CancelDate in the same object as the error and status strings, whereas
    /// DORBENORCancelIRNResponse nests the cancel result under data beside a bool error.
    /// </summary>
    public class CancelIRNResponse
    {
        public string Irn { get; set; }
        public string CancelDate { get; set; }

        public string error { get; set; }
        public string status { get; set; }
    }

    /// <summary>
    /// Same fields as CancelEwayBill but with ewbNo as long. An unset number therefore reads 0
    /// rather than null, and no value above 9,223,372,036,854,775,807 fits.
    /// </summary>
    public class EwayCancelEwayBill
    {
        public long ewbNo { get; set; }
        public string cancelRsnCode { get; set; }
        public string cancelRmrk { get; set; }
    }

    /// <summary>
    /// ewayBillNo is a string here, so comparing it with the long sent in EwayCancelEwayBill needs
    /// a conversion first.
    /// </summary>
    public class CancelEWayResponse
    {
        public string ewayBillNo { get; set; }
        public string cancelDate { get; set; }
    }

    /// <summary>
    /// Same shape as AttribDtls, as a separate type. This is the one DORBENORItemList uses for its
    /// AttribDtls list.
    /// </summary>
    public class AttribDtl
    {
        public string Nm { get; set; }
        public string Val { get; set; }
    }


    /// <summary>
    /// Fu11 to Fu30 continue the Fu1 to Fu10 columns on DORBENORItemList, so header and line custom
    /// columns don't share numbers.
    /// </summary>
    public class FuColumns
    {
        public string Fu11 { get; set; }
        public string Fu12 { get; set; }
        public string Fu13 { get; set; }
        public string Fu14 { get; set; }
        public string Fu15 { get; set; }
        public string Fu16 { get; set; }
        public string Fu17 { get; set; }
        public string Fu18 { get; set; }
        public string Fu19 { get; set; }
        public string Fu20 { get; set; }
        public string Fu21 { get; set; }
        public string Fu22 { get; set; }
        public string Fu23 { get; set; }
        public string Fu24 { get; set; }
        public string Fu25 { get; set; }
        public string Fu26 { get; set; }
        public string Fu27 { get; set; }
        public string Fu28 { get; set; }
        public string Fu29 { get; set; }
        public string Fu30 { get; set; }
    }

    /// <summary>
    /// Line item carrying amounts, tax rates, withholding, accounting codes, and custom columns
    /// Mis1 to Mis30 and Fu1 to Fu10. The nested BchDtls, WhtItem and AttribDtls list are null
    /// until assigned.
    /// </summary>
    public class DORBENORItemList
    {
        public string SlNo { get; set; }
        public string OrdLineRef { get; set; }
        public string PrdSlNo { get; set; }
        public string ItemCode { get; set; }
        public string PrdNm { get; set; }
        public string PrdDesc { get; set; }
        public string HsnCd { get; set; }
        public string IsServc { get; set; }
        public string Barcde { get; set; }
        /// <summary>
        /// Quantities, prices, rates and most tax amounts are int, so they hold whole numbers only.
        /// A unit price of 99.50 has no int form, and an unset value reads 0.
        /// </summary>
        public int Qty { get; set; }
        public int FreeQty { get; set; }
        public string Unit { get; set; }
        public int UnitPrice { get; set; }
        public int TotAmt { get; set; }
        public int Discount { get; set; }
        public int OthChrg { get; set; }
        public int Vat { get; set; }
        public int CentralDxcise { get; set; }
        public int StateExcise { get; set; }
        public int ExportDuty { get; set; }
        public int ValueBeforeBcd { get; set; }
        public int Bcd { get; set; }
        public int PreTaxVal { get; set; }
        public int AssAmt { get; set; }
        public int GstRt { get; set; }
        public int CgstRt { get; set; }
        public int SgstRt { get; set; }
        public int IgstRt { get; set; }
        public int CesRt { get; set; }
        public int CesNonAdvolRt { get; set; }
        public int StateCesRt { get; set; }
        /// <summary>
        /// IgstAmt is double, while CgstAmt, SgstAmt and the cess amounts beside it are int. A
        /// value such as 18.5 fits here but not in those.
        /// </summary>
        public double IgstAmt { get; set; }
        public int CgstAmt { get; set; }
        public int SgstAmt { get; set; }
        public int CesAmt { get; set; }
        public int CesNonAdvlAmt { get; set; }
        public int StateCesAmt { get; set; }
        public int StateCesNonAdvlAmt { get; set; }
        /// <summary>
        /// TotItemVal is also double, so a line total can carry fractions even when the int amounts
        /// that feed it cannot.
        /// </summary>
        public double TotItemVal { get; set; }
        public string OrgCntry { get; set; }

        public BchDtls BchDtls { get; set; }

        public List<AttribDtl> AttribDtls { get; set; }

        public WhtItem WhtItem { get; set; }

        public string EligibilityItc { get; set; }

        /// <summary>
        /// The ITC amounts are int like the other tax amounts apart from IgstAmt, so they reject
        /// fractions too.
        /// </summary>
        public int ItcIgst { get; set; }

        public int ItcCgst { get; set; }

        public int ItcSgst { get; set; }

        public int ItcCess { get; set; }

        public string NatureOfExpense { get; set; }

        public string GlCodeRevenueExpense { get; set; }

        public string GlCodeIgst { get; set; }

        public string GlCodeCgst { get; set; }

        public string GlCodeSgst { get; set; }

        public string GlCodeCess { get; set; }

        public string GlCodeIgstItc { get; set; }

        public string GlCodeCgstItc { get; set; }

        public string GlCodeSgstItc { get; set; }

        public string GlCodeCessItc { get; set; }

        /// <summary>
        /// Line-level custom columns. MisColumns on the document continues the numbering at Mis31,
        /// so header and line values don't share numbers.
        /// </summary>
        public string Mis1 { get; set; }
        public string Mis2 { get; set; }
        public string Mis3 { get; set; }
        public string Mis4 { get; set; }
        public string Mis5 { get; set; }
        public string Mis6 { get; set; }
        public string Mis7 { get; set; }
        public string Mis8 { get; set; }
        public string Mis9 { get; set; }
        public string Mis10 { get; set; }
        public string Mis11 { get; set; }
        public string Mis12 { get; set; }
        public string Mis13 { get; set; }
        public string Mis14 { get; set; }
        public string Mis15 { get; set; }
        public string Mis16 { get; set; }
        public string Mis17 { get; set; }
        public string Mis18 { get; set; }
        public string Mis19 { get; set; }
        public string Mis20 { get; set; }
        public string Mis21 { get; set; }
        public string Mis22 { get; set; }
        public string Mis23 { get; set; }
        public string Mis24 { get; set; }
        public string Mis25 { get; set; }
        public string Mis26 { get; set; }
        public string Mis27 { get; set; }
        public string Mis28 { get; set; }
        public string Mis29 { get; set; }
        public string Mis30 { get; set; }

        public string Fu1 { get; set; }
        public string Fu2 { get; set; }
        public string Fu3 { get; set; }
        public string Fu4 { get; set; }
        public string Fu5 { get; set; }
        public string Fu6 { get; set; }
        public string Fu7 { get; set; }
        public string Fu8 { get; set; }
        public string Fu9 { get; set; }
        public string Fu10 { get; set; }

    }


    /// <summary>
    /// Document-level extras: organisational and tracking fields first, then Mis31 to Mis60,
    /// continuing the Mis1 to Mis30 on DORBENORItemList. Both PWCEInvoiceBillList and
    /// NicRequestPayload carry it.
    /// </summary>
    public class MisColumns
    {

        public string Bu { get; set; }

        public string Sbu { get; set; }

        public string Location { get; set; }

        public string User { get; set; }

        public string CompanyCode { get; set; }

        public string CompanyName { get; set; }

        public string TrackingNo { get; set; }

        /// <summary>
        /// int, so an unset count reads 0 and cannot be told apart from a real zero.
        /// </summary>
        public int TransactionCount { get; set; }

        /// <summary>
        /// EwbNo is text here, as in CancelEwayBill, not long as in EwayCancelEwayBill.
        /// </summary>
        public string EwbNo { get; set; }

        public string ReturnPeriod { get; set; }

        public string TdsApplicable { get; set; }

        public string Mis31 { get; set; }

        public string Mis32 { get; set; }

        public string Mis33 { get; set; }

        public string Mis34 { get; set; }

        public string Mis35 { get; set; }

        public string Mis36 { get; set; }

        public string Mis37 { get; set; }

        public string Mis38 { get; set; }

        public string Mis39 { get; set; }

        public string Mis40 { get; set; }

        public string Mis41 { get; set; }

        public string Mis42 { get; set; }

        public string Mis43 { get; set; }

        public string Mis44 { get; set; }

        public string Mis45 { get; set; }

        public string Mis46 { get; set; }

        public string Mis47 { get; set; }

        public string Mis48 { get; set; }

        public string Mis49 { get; set; }

        public string Mis50 { get; set; }

        public string Mis51 { get; set; }

        public string Mis52 { get; set; }

        public string Mis53 { get; set; }

        public string Mis54 { get; set; }

        public string Mis55 { get; set; }

        public string Mis56 { get; set; }

        public string Mis57 { get; set; }

        public string Mis58 { get; set; }

        public string Mis59 { get; set; }

        public string Mis60 { get; set; }
    }

    /// <summary>
    /// Outgoing invoice document. It uses the DORBENOR variant for TranDtls and DocDtls but the
    /// plain ItemList type for lines, not DORBENORItemList.
    /// </summary>
    public class PWCEInvoiceBillList
    {
        public string User_GSTIN { get; set; }
        public string version { get; set; }
        public string IRN { get; set; }
        public string SourceSystem { get; set; }
        /// <summary>
        /// is_irn and is_ewb are strings rather than bools, so whatever flag values are used travel
        /// as text and are not checked here.
        /// </summary>
        public string is_irn { get; set; }
        public string is_ewb { get; set; }
        public string email { get; set; }
        public DORBENORTranDtls TranDtls { get; set; }
        public DORBENORDocDtls DocDtls { get; set; }
        public SellerDtls SellerDtls { get; set; }
        public BuyerDtls BuyerDtls { get; set; }
        public DispDtls DispDtls { get; set; }
        public ShipDtls ShipDtls { get; set; }
        public List<ItemList> ItemList { get; set; }
        public ValDtls ValDtls { get; set; }
        public PayDtls PayDtls { get; set; }
        public RefDtls RefDtls { get; set; }
        /// <summary>
        /// A list, while PayDtls, RefDtls and ExpDtls beside it are single objects. All of them are
        /// null until assigned.
        /// </summary>
        public List<Add1DocDtls> Add1DocDtls { get; set; }
        public ExpDtls ExpDtls { get; set; }
        public EwbDtls EwbDtls { get; set; }
        public WhtHdrsDtls WhtHdrsDtls { get; set; }
        public MisColumns MisColumns { get; set; }
        public FuColumns FuColumns { get; set; }


    }
    /// <summary>
    /// Every field is a string, DiffPercentage included, so numbers and flags are kept as text with
    /// no range check. CnlRsn and CnlRem share their names with CancelIRN's cancel fields.
    /// </summary>
    public class DORBENORTranDtls
    {
        public string TaxSch { get; set; }
        public string OutwardInward { get; set; }
        public string SubType { get; set; }
        public string SubTypeDescription { get; set; }
        public string SupTyp { get; set; }
        public string RegRev { get; set; }
        public string Typ { get; set; }
        public string DiffPercentage { get; set; }
        public string Taxability { get; set; }
        public string IgstOnIntra { get; set; }
        public string CancelFlag { get; set; }
        public string CnlRsn { get; set; }
        public string CnlRem { get; set; }
    }
    /// <summary>
    /// Header withholding details, carried on both PWCEInvoiceBillList and NicRequestPayload. The
    /// dates are strings, so no format is enforced at this level.
    /// </summary>
    public class WhtHdrsDtls
    {
        public string Tan { get; set; }

        public string VendorSiteId { get; set; }

        public string WhtTransCategory { get; set; }

        public string SourceDocType { get; set; }

        public string LineDescription { get; set; }

        public string DateOfDeduction { get; set; }

        public string EntryDate { get; set; }

        public string ProjectCode { get; set; }

        public string TaxCodeErp { get; set; }

        public string Currency { get; set; }

        /// <summary>
        /// int, so only whole exchange rates fit: 82.75 has no int form, and an unset rate reads 0.
        /// </summary>
        public int ExchangeRate { get; set; }

        public string ExchangeType { get; set; }

        public string Notification_21_2012 { get; set; }

        public string CountryRemittance { get; set; }

        public string IsGrossedUp { get; set; }

    }

    /// <summary>
    /// Per-line withholding, reached through DORBENORItemList.WhtItem. The amounts and TdsRate are
    /// int, so they hold whole numbers and read 0 when unset.
    /// </summary>
    public class WhtItem
    {
        public string PoDescription { get; set; }

        public string VoucherId { get; set; }

        public string DebitCreditIdentifier { get; set; }

        public int GrossExpenseAmt { get; set; }

        public int TdsBaseAmt { get; set; }

        public string TdsSection { get; set; }

        public int TdsRate { get; set; }

        public int TdsAmt { get; set; }

        public string OffsetGlCode { get; set; }

        public string TdsGlCode { get; set; }
    }

    /// <summary>
    /// Payload of DORBENORUploadJsoneResponse. error_details lists per-field problems,
    /// nic_request_payload echoes the request, and InfoDtls is typed object, so it accepts any
    /// shape.
    /// </summary>
    public class DORBENORData
    {
        public List<DORBENORErrorDetail> error_details { get; set; }
        public string nic_gen_mode { get; set; }
        public string nic_response_created_date { get; set; }

        public NicRequestPayload nic_request_payload { get; set; }
        public string nic_document_status_created_date { get; set; }
        public string nic_response_status { get; set; }
        public object InfoDtls { get; set; }

    }

    public class Add1DocDtl
    {
    }

    /// <summary>
    /// Echo of the request as it was submitted. It uses TranDtls and DocDtls, not the DORBENOR
    /// variants used when sending.
    /// </summary>
    public class NicRequestPayload
    {
        public string IRN { get; set; }
        public List<Add1DocDtl> Add1DocDtls { get; set; }
        public WhtHdrsDtls WhtHdrsDtls { get; set; }
        public MisColumns MisColumns { get; set; }
        public ValDtls ValDtls { get; set; }
        public DocDtls DocDtls { get; set; }
        public BuyerDtls BuyerDtls { get; set; }
        /// <summary>
        /// version and Version are two separate properties that differ only in case, so a value
        /// stored in one is not seen through the other.
        /// </summary>
        public string version { get; set; }
        public string User_GSTIN { get; set; }
        public string is_ewb { get; set; }
        public string Version { get; set; }
        public List<ItemList> ItemList { get; set; }
        public SellerDtls SellerDtls { get; set; }
        public FuColumns FuColumns { get; set; }
        public string SourceSystem { get; set; }
        public string is_irn { get; set; }
        public TranDtls TranDtls { get; set; }
    }

    /// <summary>
    /// Same four fields as ErrorDetail. DORBENORData lists this type, so ErrorDetail instances must
    /// be mapped across before they can go there.
    /// </summary>
    public class DORBENORErrorDetail
    {
        public string ErrorMessage { get; set; }
        public string ErrorCode { get; set; }
        public string remarks { get; set; }
        public string field_name { get; set; }
    }

    public class DORBENORUploadJsoneResponse
    {
        public bool error { get; set; }
        public string message { get; set; }
        public object status { get; set; }
        public DORBENORData data { get; set; }
    }

    public class ErrorDetail
    {
        public string ErrorMessage { get; set; }
        public string ErrorCode { get; set; }
        public string remarks { get; set; }
        public string field_name { get; set; }
    }

    /// <summary>
    /// Response body for a generated document. It is like DORBENORData but adds nic_response_data,
    /// nic_response_plaintext_json, the QR image string and nic_status, and has no error_details.
    /// </summary>
    public class Data
    {
        public NicResponseData nic_response_data { get; set; }
        public string qr_image_b64_encoded { get; set; }
        public string nic_gen_mode { get; set; }
        public string nic_response_created_date { get; set; }
        public NicRequestPayload nic_request_payload { get; set; }
        public string nic_document_status_created_date { get; set; }
        public string nic_response_status { get; set; }
        public object InfoDtls { get; set; }
        public string nic_status { get; set; }
        public NicResponsePlaintextJson nic_response_plaintext_json { get; set; }
    }

    /// <summary>
    /// The Ewb fields and Remarks are object, so they can hold null or any value. AckNo is long and
    /// reads 0 when absent, while SignedQRCode and SignedInvoice are plain strings.
    /// </summary>
    public class NicResponseData
    {
        public string Status { get; set; }
        public object EwbNo { get; set; }
        public object EwbDt { get; set; }
        public string Irn { get; set; }
        public object EwbValidTill { get; set; }
        public object Remarks { get; set; }
        public string SignedQRCode { get; set; }
        public long AckNo { get; set; }
        public string AckDt { get; set; }
        public string SignedInvoice { get; set; }
    }

    /// <summary>
    /// Same property names as NicResponseData, but SignedQRCode and SignedInvoice are objects with
    /// data and iss. Code moving between the two classes must convert those two members; the rest
    /// copy across directly.
    /// </summary>
    public class NicResponsePlaintextJson
    {
        public string Status { get; set; }
        public object EwbNo { get; set; }
        public object EwbDt { get; set; }
        public string Irn { get; set; }
        public object EwbValidTill { get; set; }
        public object Remarks { get; set; }
        public SignedQRCode SignedQRCode { get; set; }
        public long AckNo { get; set; }
        public string AckDt { get; set; }
        public SignedInvoice SignedInvoice { get; set; }
    }
    /// <summary>
    /// Same two fields as SignedInvoice, but data is a string, so only text fits.
    /// </summary>
    public class SignedQRCode
    {
        public string data { get; set; }
        public string iss { get; set; }
    }

    //cancel model
    public class CancelData
    {
        /// <summary>
        /// Cancel counterpart of Data. It uses nic_response_encoded where Data uses
        /// nic_response_data, and its request payload and plaintext parts are the cancel-specific
        /// types that follow.
        /// </summary>
        public NicResponseEncoded nic_response_encoded { get; set; }
        public string nic_gen_mode { get; set; }
        public string nic_response_created_date { get; set; }
        public CancelNicRequestPayload nic_request_payload { get; set; }
        public string nic_document_status_created_date { get; set; }
        public string nic_response_status { get; set; }
        public CancelNicResponsePlaintextJson nic_response_plaintext_json { get; set; }

        public string nic_status { get; set; }
    }

    /// <summary>
    /// Same three fields as CancelIRN, held in a separate type that CancelData uses for its request
    /// payload.
    /// </summary>
    public class CancelNicRequestPayload
    {
        public string Irn { get; set; }
        public string CnlRem { get; set; }
        public string CnlRsn { get; set; }
    }

    /// <summary>
    /// Carries only Irn and CancelDate, the same pair that CancelIRNResponse holds beside its error
    /// and status.
    /// </summary>
    public class CancelNicResponsePlaintextJson
    {
        public string Irn { get; set; }
        public string CancelDate { get; set; }
    }
    /// <summary>
    /// Same envelope as DORBENORUploadJsoneResponse, but status is a string here rather than an
    /// object, and data is CancelData.
    /// </summary>
    public class DORBENORCancelIRNResponse
    {
        /// <summary>
        /// error is bool, so it reads false when unset, while CancelIRNResponse.error is a string
        /// that reads null when unset.
        /// </summary>
        public bool error { get; set; }
        public string message { get; set; }
        public string status { get; set; }
        public CancelData data { get; set; }
    }
}
