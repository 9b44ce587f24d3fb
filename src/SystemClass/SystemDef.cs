/*
 * Holds the running session's configuration as public get/set auto-properties, grouped by value
 * type: texts, switches, one-letter options, whole numbers, record IDs, exact amounts and dates.
 * There is no constructor, validation or logic. Every property starts at its type's default (null,
 * false, '\0', 0, 0m or DateTime.MinValue) until outside code assigns it, and any value, however
 * out of range, is stored as given. Because this is a class, a change made through one reference
 * is seen at once by every holder of the same instance. Two nested static classes carry enums
 * whose members have fixed numeric values.
 */
using System;

namespace SystemClass
{
    /// <summary>
    /// The settings of the running session: the registration read by blRegistration, the user and
    /// branch set by blLogin, and the system defaults that General.SetSysDefToGeneral copies from
    /// the settings table (one row per setting, SysDefKey / SysDefValue). One object is created at
    /// the start and handed to every BL class.
    /// </summary>
    public class SystemDef
    {
        #region Texts: names, addresses, codes, formats, passwords and keys

        /// <summary>
        /// String properties start as null, not empty, so calling Trim or Length on one that was
        /// never assigned throws NullReferenceException; string.IsNullOrEmpty covers both the unset
        /// and the blank case. No property parses or checks its text. Any conversion to a number or
        /// date, and what to do when the text does not convert, belongs to the reader; int.TryParse
        /// or DateTime.TryParseExact avoid an exception on bad text.
        /// </summary>
        public string AgeingPeriod { get; set; }
        public string AutoFeedInPendingOrder { get; set; }
        public string AutoFeedInPendingSalesOrder { get; set; }
        public string AWACS { get; set; }
        public string AWACSDevID { get; set; }
        public string BackupPath { get; set; }
        public string BarcodeCancel { get; set; }
        public string BarcodePort { get; set; }
        public string BarcodePrefix { get; set; }
        public string BarcodePrint { get; set; }
        public string BarcodeSave { get; set; }
        public string BranchAdd { get; set; }
        public string BranchAlias { get; set; }
        public string BranchContact1 { get; set; }
        public string BranchContact2 { get; set; }
        public string BranchEmail { get; set; }
        public string BranchGSTIN { get; set; }
        public string BranchLIC1 { get; set; }
        public string BranchName { get; set; }
        public string BranchPAN { get; set; }
        public string BranchPincode { get; set; }
        public string BranchStation { get; set; }
        public string BranchType { get; set; }
        public string CashDrawerCmd { get; set; }
        public string CashDrawerPort { get; set; }
        public string ChangeProdName { get; set; }
        public string CMSpassword { get; set; }
        public string CMSUserID { get; set; }
        public string CompanyAdd { get; set; }
        public string CompanyAlias { get; set; }
        public string CompanyName { get; set; }
        public string ComputerName { get; set; }
        public string Contact1 { get; set; }
        public string Contact2 { get; set; }
        public string Contact3 { get; set; }
        public string CouponFormatFile { get; set; }
        public string CP { get; set; }
        public string CST { get; set; }
        /// <summary>
        /// Kept as a string rather than a DateTime, like the LICn date texts and TINIDate/TINVDate,
        /// so it carries no format of its own. If it holds a date, the same text can parse to
        /// different days under different cultures (day-month versus month-day), so it should be
        /// parsed with one explicit format.
        /// </summary>
        public string CSTDate { get; set; }
        public string CUAliasPrefix { get; set; }
        public string CustSelectInRcpt { get; set; }
        public string CutCommand { get; set; }
        /// <summary>
        /// Nothing here checks that this is a usable format pattern. It stays plain text until a
        /// call such as DateTime.ToString(string) uses it, and that call throws FormatException for
        /// some invalid patterns. DateFormatMfgExp is a separate text, so changing one leaves the
        /// other as it was.
        /// </summary>
        public string DateFormat { get; set; }
        public string DateFormatMfgExp { get; set; }
        public string DefaultRemark { get; set; }
        public string DefaultSeries { get; set; }
        public string DotMatrixPort { get; set; }
        /// <summary>
        /// Font settings come in parallel triples (Edit, LBL and Rep), each split into name, size
        /// and style texts. Building a font from a triple means converting size and style from text
        /// first. A missing or bad member of a triple does not affect the other two.
        /// </summary>
        public string EditFont { get; set; }
        public string EditFontSize { get; set; }
        public string EditFontStyle { get; set; }
        public string Email { get; set; }
        public string ERPUserID { get; set; }
        public string EwayPassword { get; set; }
        public string EwayUserID { get; set; }
        public string ExpiryDay { get; set; }
        public string ExtraFlags { get; set; }
        public string Fax { get; set; }
        public string GSTSureEMailID { get; set; }
        public string GSTSurePwd { get; set; }
        public string HomeCurrencyName { get; set; }
        public string ICICIPWD { get; set; }
        public string InitialProdBarcode { get; set; }
        public string JMActivationCode { get; set; }
        public string JMDeviceMfg { get; set; }
        public string JMMerchantID { get; set; }
        public string JMTerminalID { get; set; }
        public string KarvyEMailID { get; set; }
        public string KarvyPwd { get; set; }
        public string LaserPort { get; set; }
        public string LastDesktop { get; set; }
        public string LBLFont { get; set; }
        public string LBLFontSize { get; set; }
        public string LBLFontStyle { get; set; }
        /// <summary>
        /// LIC1 to LIC5 each have their own LICnIDate and LICnVDate texts. These fifteen are
        /// separate properties, not a collection, so code that walks all five must name each one.
        /// Adding a sixth means three new properties plus a change at every place that lists them.
        /// </summary>
        public string LIC1 { get; set; }
        public string LIC1IDate { get; set; }
        public string LIC1VDate { get; set; }
        public string LIC2 { get; set; }
        public string LIC2IDate { get; set; }
        public string LIC2VDate { get; set; }
        public string LIC3 { get; set; }
        public string LIC3IDate { get; set; }
        public string LIC3VDate { get; set; }
        public string LIC4 { get; set; }
        public string LIC4IDate { get; set; }
        public string LIC4VDate { get; set; }
        public string LIC5 { get; set; }
        public string LIC5IDate { get; set; }
        public string LIC5VDate { get; set; }
        public string LicenseNoForDL { get; set; }
        public string LicenseNoForPAN { get; set; }
        /// <summary>
        /// MachineID and MachineIDMaster are independent properties, as are RegSrNo and
        /// MasterRegSrNo, UserID and UserIDMaster, and PKLogID and PKLogIDMaster. Setting one of a
        /// pair never touches the other, so code that needs them to agree must assign both.
        /// </summary>
        public string MachineID { get; set; }
        public string MachineIDMaster { get; set; }
        public string MasterRegSrNo { get; set; }
        public string MinMargin { get; set; }
        public string MirrorVideoPath { get; set; }
        public string NodeBackupPath { get; set; }
        public string NoOfLinesToMoveForward { get; set; }
        public string NumberFormat { get; set; }
        public string OTPMessage { get; set; }
        public string PAN { get; set; }
        public string PathForUpdate { get; set; }
        public string PaytmPWD { get; set; }
        public string PExciseType { get; set; }
        public string Pincode { get; set; }
        public string PortForECR { get; set; }
        public string PrinterName { get; set; }
        public string ProdConv1 { get; set; }
        public string ProdConv2 { get; set; }
        public string ProdNameStyle { get; set; }
        public string ProductCodeString { get; set; }
        public string ProfitValuationRate { get; set; }
        /// <summary>
        /// Prompt1 to Prompt3 pair by number with WidthPrompt1 to WidthPrompt3 in the int group,
        /// and NoOfPrompt sits beside those widths. None of these is tied to the others here, so a
        /// NoOfPrompt above 3 or a width of 0 is stored without complaint.
        /// </summary>
        public string Prompt1 { get; set; }
        public string Prompt2 { get; set; }
        public string Prompt3 { get; set; }
        public string PurchaseValuationRate { get; set; }
        /// <summary>
        /// RateFlagRateUnit4 to RateFlagRateUnit9 and RateFlagRateUnitCaseLot line up with Unit4 to
        /// Unit9 and UnitCaseLot, and with Unit4RateFactor to Unit9RateFactor among the decimals.
        /// Unit1 to Unit3 have no flag and no factor, and UnitCaseLot has a flag but no factor.
        /// Code that loops over all units must handle those cases separately.
        /// </summary>
        public string RateFlagRateUnit4 { get; set; }
        public string RateFlagRateUnit5 { get; set; }
        public string RateFlagRateUnit6 { get; set; }
        public string RateFlagRateUnit7 { get; set; }
        public string RateFlagRateUnit8 { get; set; }
        public string RateFlagRateUnit9 { get; set; }
        public string RateFlagRateUnitCaseLot { get; set; }
        public string RegAddress { get; set; }
        public string RegBrand { get; set; }
        public string RegBusinessType { get; set; }
        public string RegKey { get; set; }
        public string RegLocations { get; set; }
        public string RegPassword { get; set; }
        public string RegSrNo { get; set; }
        public string RegStation { get; set; }
        public string RegTo { get; set; }
        /// <summary>
        /// RegUsers and RegLocations are text, while NoOfRegUsers and NoOfRegLocations are ints.
        /// The class keeps no link between the text and number forms, so one can be assigned while
        /// the other stays null or 0.
        /// </summary>
        public string RegUsers { get; set; }
        public string RepFont { get; set; }
        public string RepFontSize { get; set; }
        public string RepFontStyle { get; set; }
        public string RestrictedSeries { get; set; }
        public string SalesValuationRate { get; set; }
        public string SerialPort { get; set; }
        /// <summary>
        /// Text, not an IPAddress, so a malformed value is stored as given; IPAddress.TryParse
        /// reports it without throwing.
        /// </summary>
        public string ServerIPAddress { get; set; }
        public string SKUDefinition { get; set; }
        public string Station { get; set; }
        public string StockBasis { get; set; }
        public string StockTrnValuationRate { get; set; }
        public string StockValCalcOn { get; set; }
        public string STRN { get; set; }
        public string TAN { get; set; }
        public string TCSPWD { get; set; }
        public string TDSPWD { get; set; }
        public string TIN { get; set; }
        public string TINIDate { get; set; }
        public string TINVDate { get; set; }
        public string Unit1 { get; set; }
        public string Unit2 { get; set; }
        public string Unit3 { get; set; }
        public string Unit4 { get; set; }
        public string Unit5 { get; set; }
        public string Unit6 { get; set; }
        public string Unit7 { get; set; }
        public string Unit8 { get; set; }
        public string Unit9 { get; set; }
        public string UnitCaseLot { get; set; }
        public string UserDefLocation { get; set; }
        public string UserLocation { get; set; }
        public string UserLocationID { get; set; }
        public string UserName { get; set; }
        public string UserPassword { get; set; }
        public string WalkInAccount { get; set; }
        public string WalkInCustomerName { get; set; }
        /// <summary>
        /// Plain text, not a Uri object, so an ill-formed address is found only when something
        /// builds a Uri from it. At that point new Uri throws UriFormatException and Uri.TryCreate
        /// returns false.
        /// </summary>
        public string WebServiceUri { get; set; }

        #endregion

        #region Switches

        /// <summary>
        /// Every switch starts false, so an instance whose switches were never loaded acts as if
        /// all of them are off. A setting meant to default to on must be written explicitly by
        /// whatever fills this object. Each switch is an independent property, and no setter
        /// changes another.
        /// </summary>
        public bool AddCashDiscInPurRate { get; set; }
        public bool AddFreeProdInPurRate { get; set; }
        public bool AddFreeQtyInPurRate { get; set; }
        public bool AddFreightInPurRate { get; set; }
        public bool AddFutureSchemePurRate { get; set; }
        public bool AddLotDiscInPurRate { get; set; }
        public bool AddressToPrint { get; set; }
        public bool AddSchemeDiscInPurRate { get; set; }
        public bool AddTaxInPurRate { get; set; }
        public bool AddTradeDiscInPurRate { get; set; }
        public bool AddWeightWithBarcode { get; set; }
        public bool AliasInReports { get; set; }
        public bool AliasToPrint { get; set; }
        public bool AllowBackDateAdj { get; set; }
        public bool AllowBirthday { get; set; }
        public bool AllowDebtorsInVoucher { get; set; }
        public bool AllowDecimalQty { get; set; }
        public bool AllowDiffLocInvInRtn { get; set; }
        public bool AllowDiffRateSameSKU { get; set; }
        public bool AllowDiscCust { get; set; }
        public bool AllowDiscCustInList { get; set; }
        public bool AllowEditAfterPymt { get; set; }
        public bool AllowEditAfterRcpt { get; set; }
        public bool AllowExpired { get; set; }
        public bool AllowNewSKU { get; set; }
        public bool AllowProdSelection { get; set; }
        public bool AllowProdSelInPurRtn { get; set; }
        public bool AllowReports { get; set; }
        public bool AllowRtnWithoutInv { get; set; }
        public bool AllowSchemeQty { get; set; }
        public bool AllowSendMail { get; set; }
        public bool AllowThirdParty { get; set; }
        public bool AllowTransaction { get; set; }
        public bool AllowUserDefine { get; set; }
        public bool AllowWalkingCustomer { get; set; }
        public bool AllScan { get; set; }
        public bool AmountOnFourDec { get; set; }
        public bool ApplyDiscounts { get; set; }
        public bool ApplyLT { get; set; }
        public bool ApplyPackingMasOnPur { get; set; }
        public bool ApplyPackingMasOnSales { get; set; }
        public bool ApplyPostInAc { get; set; }
        public bool ApplyPromotion { get; set; }
        public bool AutoAddReferBy { get; set; }
        public bool AutoAlreadyPurchase { get; set; }
        public bool AutoApplyPromotionMsg { get; set; }
        public bool AutoBackup { get; set; }
        public bool AutoClearOrdInPurchase { get; set; }
        public bool AutoClearOrdInSales { get; set; }
        public bool AutoCuAlias { get; set; }
        public bool AutoGenUniqueID { get; set; }
        public bool AutoInvInRtn { get; set; }
        public bool AutoIssueAvaliableStk { get; set; }
        public bool AutoUploadEInvoice { get; set; }
        public bool AutoVerifyVoucher { get; set; }
        public bool BackupOnNode { get; set; }
        public bool BranchComposition { get; set; }
        public bool BranchHandling { get; set; }
        public bool BrandWiseProdList { get; set; }
        public bool CalcPerBasicSalary { get; set; }
        public bool CalculateTCS { get; set; }
        public bool CalculateTDS { get; set; }
        public bool CalculateTDSOnSales { get; set; }
        public bool Capillary { get; set; }
        public bool CarryFwdFilter { get; set; }
        public bool CashAtPaymentCounter { get; set; }
        public bool CashAtSalesCounter { get; set; }
        public bool CatgGrpInTouchScreen { get; set; }
        public bool ChallanInMultiInv { get; set; }
        public bool CheckEmptyMobile { get; set; }
        public bool CheckEmptyPAN { get; set; }
        public bool CheckProdOnOrdBook { get; set; }
        public bool ConfirmImportPRAsSR { get; set; }
        public bool ConfirmUpdateRates { get; set; }
        public bool CrBillsInPymtCounter { get; set; }
        public bool CreateHalfScheme { get; set; }
        /// <summary>
        /// DeductionByInvoiceDate and DeductionByLRDate, like InvoiceDate and LRDate further down,
        /// are separate booleans. Nothing here stops both being true or both false, so code
        /// choosing between them must decide which one wins.
        /// </summary>
        public bool DeductionByInvoiceDate { get; set; }
        public bool DeductionByLRDate { get; set; }
        public bool DefBatch { get; set; }
        public bool DefColor { get; set; }
        public bool DefExpDate { get; set; }
        public bool DefMfgDate { get; set; }
        public bool DefSellLoose { get; set; }
        public bool DefUniqueID { get; set; }
        public bool Dimension { get; set; }
        public bool DiscItemTillStock { get; set; }
        public bool DiscOnSalesDisc { get; set; }
        public bool DiscOnSalesRate { get; set; }
        public bool DistributionRate { get; set; }
        public bool DotMatrixPrinter { get; set; }
        /// <summary>
        /// DRateInclusiveTax, RateInclusiveTax and TRateInclusiveTax are three separate flags;
        /// changing one does not change the others.
        /// </summary>
        public bool DRateInclusiveTax { get; set; }
        public bool EditableBatch { get; set; }
        public bool EditableColour { get; set; }
        public bool EditableSeriesTouchScr { get; set; }
        public bool EditableSKU { get; set; }
        public bool EditCashDisc { get; set; }
        public bool EditDate { get; set; }
        public bool EditDisc { get; set; }
        public bool EditDiscForPur { get; set; }
        public bool EditMRP { get; set; }
        public bool EditNoAlias { get; set; }
        public bool EditPromoProdQty { get; set; }
        public bool EditPurchasePayMode { get; set; }
        public bool EditPurDateForPur { get; set; }
        public bool EditPurRateForPur { get; set; }
        public bool EditRate { get; set; }
        public bool EditSalesPayMode { get; set; }
        public bool EnableParty { get; set; }
        public bool ExpLockForSameBatch { get; set; }
        public bool FixedLengthFormat { get; set; }
        public bool HideHistoryOnRowChange { get; set; }
        public bool HistoryInFooter { get; set; }
        public bool HSNInEInvoice { get; set; }
        public bool ICICI { get; set; }
        public bool ImpTradeRate { get; set; }
        public bool IMS { get; set; }
        public bool InvoiceDate { get; set; }
        public bool InvSelByBranch { get; set; }
        public bool iOrder { get; set; }
        /// <summary>
        /// Role switches such as IsAdmin, IsInventoryManager and IsPurchaseManager are plain
        /// settable properties like the rest, and nothing here ties them to FKRoleID.
        /// </summary>
        public bool IsAdmin { get; set; }
        public bool IsAliasInProdList { get; set; }
        public bool IsInventoryManager { get; set; }
        public bool IsPDC { get; set; }
        public bool IsPurchaseManager { get; set; }
        public bool IsServInv { get; set; }
        public bool IsVirtualProdRpt { get; set; }
        public bool ItemByBarcode { get; set; }
        public bool LaserPrinter { get; set; }
        public bool LastLotRateInPur { get; set; }
        public bool LastYearSalesinPOrd { get; set; }
        public bool LayoutInCache { get; set; }
        public bool LessByOnNegDisc { get; set; }
        public bool LicAgrFirstTime { get; set; }
        public bool LockAfterPaymentAtCounter { get; set; }
        public bool LotDisc { get; set; }
        public bool LRDate { get; set; }
        public bool LRInfoWithPayment { get; set; }
        /// <summary>
        /// MarginOnMRP, MarginOnNetPurRate and MarginOnSellingRate are separate flags. No rule here
        /// limits them to at most one true, so any such rule is kept only by the code that sets
        /// them.
        /// </summary>
        public bool MarginOnMRP { get; set; }
        public bool MarginOnNetPurRate { get; set; }
        public bool MarginOnSellingRate { get; set; }
        public bool MastersFromHO { get; set; }
        public bool MergeOnBarcode { get; set; }
        public bool MergeOnLotAlias { get; set; }
        public bool MergeOnScan { get; set; }
        public bool MessageBoxSound { get; set; }
        public bool MessageForPendingTran { get; set; }
        public bool MinRibbon { get; set; }
        public bool MirrorDisplay { get; set; }
        public bool MoreOneMRPOnSave { get; set; }
        public bool MoveToNext { get; set; }
        public bool MultiAdjInRCPH { get; set; }
        public bool MultiColumnQtyEditor { get; set; }
        public bool MultiLocation { get; set; }
        public bool NegStock { get; set; }
        public bool NegStockNonSaleable { get; set; }
        public bool NewLotOnlyOnNewSKU { get; set; }
        public bool NilRatedTaxInB2B { get; set; }
        public bool NoCounterManagement { get; set; }
        public bool OrderGenBatchWise { get; set; }
        public bool OrderGenie { get; set; }
        public bool OTPOnPointRedemption { get; set; }
        public bool Pharmarack { get; set; }
        public bool PharmarackFENROTOR { get; set; }
        public bool Phone1ToPrint { get; set; }
        public bool Phone2ToPrint { get; set; }
        public bool PickLastExcise { get; set; }
        public bool PincodeToPrint { get; set; }
        public bool PointsInDecimal { get; set; }
        public bool ProdBarcode { get; set; }
        public bool ProdBatch { get; set; }
        public bool ProdCatgWiseProdList { get; set; }
        public bool ProdColor { get; set; }
        public bool ProdExpiryDt { get; set; }
        public bool ProdMfgDt { get; set; }
        public bool ProductWiseProdList { get; set; }
        public bool ProdUniqueID { get; set; }
        public bool ProdVendorWise { get; set; }
        public bool PullDownMenu { get; set; }
        public bool PurSchemeInSales { get; set; }
        /// <summary>
        /// PWDAlphaReq, PWDCapAlphaReq, PWDDigitReq and PWDSymbolReq go with PWDMinLength and
        /// PWDExpDays in the int group. Until assigned, the four switches are false and the two
        /// numbers are 0. No check here keeps the minimum length non-negative.
        /// </summary>
        public bool PWDAlphaReq { get; set; }
        public bool PWDCapAlphaReq { get; set; }
        public bool PWDDigitReq { get; set; }
        public bool PWDSymbolReq { get; set; }
        public bool RateInclusiveTax { get; set; }
        public bool RateOnColourBasis { get; set; }
        public bool RcptForCrBills { get; set; }
        public bool ReCalcSalRate { get; set; }
        public bool ReduceDiscFreeQty { get; set; }
        public bool ReferBySingle { get; set; }
        public bool ReferByWiseCustomer { get; set; }
        public bool ReferByWisePosting { get; set; }
        public bool RemarkInB2C { get; set; }
        public bool Retailio { get; set; }
        public bool RoundBasicSalary { get; set; }
        public bool RoundNetSalary { get; set; }
        public bool RoundOfInv { get; set; }
        public bool RunSchOnPrint { get; set; }
        public bool SaleBelowCostRate { get; set; }
        public bool ScheduleBackup { get; set; }
        public bool SchemeDisc { get; set; }
        public bool SellLoose { get; set; }
        public bool ShelfWisePrinting { get; set; }
        public bool ShowAlertMsg { get; set; }
        public bool ShowLastPurDtl { get; set; }
        public bool ShowLastSalesDtl { get; set; }
        public bool ShowMsgForAlreadyPurchased { get; set; }
        public bool ShowSchemeOnQty { get; set; }
        public bool ShowSMSEMailPopupOnTran { get; set; }
        public bool SKUSelInReconcile { get; set; }
        public bool SmartStockist { get; set; }
        public bool SPSLInCrLimit { get; set; }
        public bool StandingOrder { get; set; }
        public bool StationToPrint { get; set; }
        public bool ThermalPrinter { get; set; }
        public bool ThousandSepInAmt { get; set; }
        public bool TradeDisc { get; set; }
        public bool TradeRate { get; set; }
        public bool TranFilterForOFF { get; set; }
        public bool TRateInclusiveTax { get; set; }
        public bool TwoStepOrdSel { get; set; }
        public bool UniqueAlias { get; set; }
        public bool UniqueDLInCustomer { get; set; }
        public bool UniqueMobNoInCust { get; set; }
        public bool UnitInProdName { get; set; }
        public bool UpdateHSN { get; set; }
        public bool UpdatePromotion { get; set; }
        public bool UseAccDtlInGSTR { get; set; }
        public bool UseCaptionMaster { get; set; }
        public bool UseCaseLotForExtRate { get; set; }
        public bool UseColForProdCatg { get; set; }
        public bool UseDecimalQty { get; set; }
        public bool UseLic5OfCustAsCardDtl { get; set; }
        public bool UseLotWiseRate { get; set; }
        public bool UseMiddleSize { get; set; }
        public bool UsePriceList { get; set; }
        public bool UseRefNoInGSTR { get; set; }
        public bool UseUnitDefination { get; set; }
        public bool UseZeroTearFacility { get; set; }
        public bool VirtualItem { get; set; }
        public bool WarningOfCostRate { get; set; }
        public bool WarnOnDupProd { get; set; }
        public bool WarnOnOnlyFree { get; set; }
        public bool WarnOnZeroBillAmt { get; set; }
        public bool WildCard { get; set; }

        #endregion

        #region One-letter options

        /// <summary>
        /// One-letter options start as '\0', the null character, which equals no letter. A test
        /// such as option == 'A' is therefore false for every letter until the option is set, and a
        /// switch over letter codes falls to its default branch.
        /// </summary>
        public char BatchListSorting { get; set; }
        public char CashDiscCalcOn { get; set; }
        public char LockOnExpiredDL { get; set; }
        public char OrderStatusOn { get; set; }
        public char ProdListOptOn { get; set; }
        public char SortGridDetail { get; set; }
        public char SortPurchGridDetail { get; set; }
        /// <summary>
        /// The four TaxCalcMethod options are set and read independently; one being set says
        /// nothing about the others.
        /// </summary>
        public char TaxCalcMethodDamaged { get; set; }
        public char TaxCalcMethodExpiry { get; set; }
        public char TaxCalcMethodRtnAft { get; set; }
        public char TaxCalcMethodRtnWth { get; set; }

        #endregion

        #region Counts, lengths, days, sizes and decimals of rounding

        /// <summary>
        /// Whole-number settings start at 0, so an unset count, length, size or day span cannot be
        /// told from one deliberately set to 0. No setter checks sign or range. A value used as a
        /// divisor or loop bound should be checked first, since integer division by 0 throws
        /// DivideByZeroException.
        /// </summary>
        public int AmountRoundOfFactor { get; set; }
        /// <summary>
        /// AmountRoundOfFactor and AmtRoundOfFactorRpt are ints, while RoundOffFactorForSales is a
        /// decimal in the amounts group. Moving a value between them needs a conversion, and a
        /// decimal-to-int cast truncates, so (int)0.5m becomes 0.
        /// </summary>
        public int AmtRoundOfFactorRpt { get; set; }
        public int DataLength { get; set; }
        public int DumpDays { get; set; }
        public int ExtraBarcodeLen { get; set; }
        public int GridStyle { get; set; }
        public int HSNWidthInGSTR { get; set; }
        public int ImageHeight { get; set; }
        public int ImageWidth { get; set; }
        public int Lang { get; set; }
        public int LeftMargin { get; set; }
        public int LockDays { get; set; }
        public int MaxOverDueDays { get; set; }
        /// <summary>
        /// An int, not a switch, so any nonzero value is stored, negatives included. Code testing
        /// it as on or off picks its own rule, such as greater than 0.
        /// </summary>
        public int MultiCompany { get; set; }
        public int NoofColumns { get; set; }
        public int NoOfDaysNearExp { get; set; }
        public int NoOfPrompt { get; set; }
        public int NoOfRecentDoc { get; set; }
        public int NoOfRegLocations { get; set; }
        public int NoOfRegUsers { get; set; }
        public int OverDueFlag { get; set; }
        public int PointsExpDays { get; set; }
        public int PrintCount { get; set; }
        public int ProductCodeBrand { get; set; }
        public int ProductCodeCategory { get; set; }
        /// <summary>
        /// ProductCodeLength, ProductCodeBrand, ProductCodeCategory, ProductCodeManufacturing,
        /// ProductCodeMarketing and ProductCodeProduct are separate ints, and no relation among
        /// them is checked here.
        /// </summary>
        public int ProductCodeLength { get; set; }
        public int ProductCodeManufacturing { get; set; }
        public int ProductCodeMarketing { get; set; }
        public int ProductCodeProduct { get; set; }
        public int ProductCount { get; set; }
        public int PWDExpDays { get; set; }
        public int PWDMinLength { get; set; }
        public int RightMargin { get; set; }
        /// <summary>
        /// Declared as char, unlike the ints around it, so it starts as '\0' and compares against
        /// characters, not numbers. Assigning an int needs an explicit cast, and (char)1 is a
        /// control character, not the digit '1'.
        /// </summary>
        public char SchemeDiscType { get; set; }
        public int SchExpDays { get; set; }
        public int TaxPeriod { get; set; }
        public int UploadImageHeight { get; set; }
        public int UploadImageWidth { get; set; }
        public int UserLocationCount { get; set; }
        public int UserLockDays { get; set; }
        public int UserRptLockDays { get; set; }
        /// <summary>
        /// Held as a full int, so values outside the TCP port range of 0 to 65535 are accepted
        /// here. They fail only when an endpoint is built with them; IPEndPoint, for example,
        /// throws ArgumentOutOfRangeException for such a port.
        /// </summary>
        public int WebSocketPort { get; set; }
        public int WidthPrompt1 { get; set; }
        public int WidthPrompt2 { get; set; }
        public int WidthPrompt3 { get; set; }

        #endregion

        #region Record IDs: accounts, groups, locations, billing heads, the user and the session

        /// <summary>
        /// Record IDs start at 0, so an ID that was never loaded reads as 0. Code that looks one up
        /// should treat 0 as not set. If a real record can carry key 0, the two cases cannot be
        /// told apart.
        /// </summary>
        public long AccBranchNo { get; set; }
        public long AccCashDisc { get; set; }
        public long AccCashInHand { get; set; }
        public long AccCustomer { get; set; }
        public long AccDiscount { get; set; }
        public long AccFreightInward { get; set; }
        public long AccFreightOutward { get; set; }
        public long AccOpBalDiff { get; set; }
        public long AccOtherAdjPurch { get; set; }
        public long AccOtherAdjSale { get; set; }
        public long AccPayInterest { get; set; }
        public long AccPayRebate { get; set; }
        public long AccRcptInterest { get; set; }
        public long AccRcptRebate { get; set; }
        public long BankGroup { get; set; }
        public long BankOverdraft { get; set; }
        public long BHTCSCollected { get; set; }
        public long BHTDSCollected { get; set; }
        public long BHTDSDeducted { get; set; }
        public long BHTDSDrNote { get; set; }
        public long BillingHeadRedemption { get; set; }
        public long BranchNo { get; set; }
        public long CashGroup { get; set; }
        public long DefaultCard { get; set; }
        public long DefaultStatus { get; set; }
        public long DefaultWalkinRefBy { get; set; }
        public long ExpenseAccount { get; set; }
        public long FKBranchStationID { get; set; }
        public long FKRoleID { get; set; }
        public long HoldStockLoc { get; set; }
        public long HomeCurrency { get; set; }
        public long InTransitStockLoc { get; set; }
        public long JMCardID { get; set; }
        public long JMDeviceID { get; set; }
        public long MSwipeCardID { get; set; }
        public long NonSalableStockLoc { get; set; }
        public long OpeningStock { get; set; }
        public long PKLogID { get; set; }
        public long PKLogIDMaster { get; set; }
        public long PurchaseAccount { get; set; }
        public long RoundOfAccId { get; set; }
        public long SalesAccount { get; set; }
        public long SundryCreditors { get; set; }
        public long SundryDebtors { get; set; }
        public long UnIdentifyVendorID { get; set; }
        public long UserDefLocationID { get; set; }
        public long UserID { get; set; }
        public long UserIDMaster { get; set; }
        /// <summary>
        /// WalkInCustomer, WalkInPostinAc and DefaultWalkinRefBy are IDs, while WalkInCustomerName
        /// and WalkInAccount are text; nothing here links an ID to its name.
        /// </summary>
        public long WalkInCustomer { get; set; }
        public long WalkInPostinAc { get; set; }

        #endregion

        #region Amounts, rates and rounding factors

        /// <summary>
        /// Amounts and rates are decimal, which is exact in base ten, so 0.1m + 0.2m is exactly
        /// 0.3m, unlike double. They start at 0m. The class fixes no scale, so writer and reader
        /// must agree on whether a rate is a percent or a fraction.
        /// </summary>
        public decimal CompRate { get; set; }
        public decimal MaxOthAdjAmt { get; set; }
        public decimal MinEWayAmtI { get; set; }
        public decimal MinEWayAmtS { get; set; }
        public decimal PromotionQtyRatio { get; set; }
        public decimal RoundOffFactorForSales { get; set; }
        public decimal TaxRateFor1 { get; set; }
        public decimal TaxRateFor12 { get; set; }
        public decimal TaxRateFor4 { get; set; }
        /// <summary>
        /// The four TCS rates, along with TDSRateWthPAN and TDSRateWithoutPAN, are separate
        /// decimals. TCSCurrentDate, TCSRevisedDate and TDSCurrentDate sit in the date group, and
        /// nothing here picks which rate applies on a given day.
        /// </summary>
        public decimal TCSCurrentRateWithoutPAN { get; set; }
        public decimal TCSCurrentRateWthPAN { get; set; }
        public decimal TCSRevisedRateWithoutPAN { get; set; }
        public decimal TCSRevisedRateWthPAN { get; set; }
        public decimal TCSSalesLimit { get; set; }
        public decimal TDSLimit { get; set; }
        public decimal TDSRateWithoutPAN { get; set; }
        public decimal TDSRateWthPAN { get; set; }
        /// <summary>
        /// Each UnitnRateFactor starts at 0m. Multiplying a rate by an unset factor gives 0 (50m *
        /// 0m = 0m), and dividing by one throws DivideByZeroException, as decimal division by zero
        /// does.
        /// </summary>
        public decimal Unit4RateFactor { get; set; }
        public decimal Unit5RateFactor { get; set; }
        public decimal Unit6RateFactor { get; set; }
        public decimal Unit7RateFactor { get; set; }
        public decimal Unit8RateFactor { get; set; }
        public decimal Unit9RateFactor { get; set; }

        #endregion

        #region Dates

        /// <summary>
        /// Dates start at DateTime.MinValue, the earliest value the type holds, so any real date
        /// compares later than an unset one. A check such as date &gt;= LockDate passes for every
        /// date while LockDate is unassigned. Each value's Kind is whatever the writer gave it.
        /// </summary>
        public DateTime AscDueDate { get; set; }
        public DateTime BranchCompIDate { get; set; }
        public DateTime BranchCompVDate { get; set; }
        public DateTime BranchGSTDate { get; set; }
        /// <summary>
        /// CurrFRDate/CurrTODate and FRDate/TODate are two independent pairs. No setter keeps a
        /// from date at or before its to date, and assigning one pair leaves the other unchanged.
        /// </summary>
        public DateTime CurrFRDate { get; set; }
        public DateTime CurrTODate { get; set; }
        public DateTime FRDate { get; set; }
        /// <summary>
        /// LockDate and LockDateMax, like RptLockDate and RptLockDateMax, are separate values with
        /// no order enforced between them. LockDays, UserLockDays and UserRptLockDays in the int
        /// group are not turned into these dates here.
        /// </summary>
        public DateTime LockDate { get; set; }
        public DateTime LockDateMax { get; set; }
        public DateTime RefDateForPosting { get; set; }
        public DateTime RptLockDate { get; set; }
        public DateTime RptLockDateMax { get; set; }
        public DateTime TCSCurrentDate { get; set; }
        public DateTime TCSRevisedDate { get; set; }
        public DateTime TDSCurrentDate { get; set; }
        public DateTime TODate { get; set; }
        /// <summary>
        /// While unset it holds DateTime.MinValue, so DateTime.Now &gt; ValidTill is true until it
        /// is assigned.
        /// </summary>
        public DateTime ValidTill { get; set; }

        #endregion

        /// <summary>Form tags that rights and screens are keyed by.</summary>
        public static class PermissionOptions
        {
            /// <summary>
            /// The enclosing class is static, so this enum is reached as
            /// SystemDef.PermissionOptions.PayrollPermissions without an instance. Members carry
            /// explicit values, so their numbers stay fixed even if the members are reordered. Code
            /// that stores or compares these as plain ints relies on 901 and 902 staying as they
            /// are, and an int read back becomes a member through a cast such as
            /// (PayrollPermissions)901.
            /// </summary>
            public enum PayrollPermissions
            {
                TrnSalFixation = 901,
                TrnGuestUserReg = 902
            }
        }

        /// <summary>Whom a salary head's criteria apply to (CriteriaType of the head).</summary>
        public static class GlobalEmployeeType
        {
            /// <summary>
            /// Only 0 and 2 have names. (EmployeeType)1 is still a legal value: its ToString gives
            /// "1" and Enum.IsDefined returns false for it. A field of this type that is never set
            /// holds Common, because the default is 0.
            /// </summary>
            public enum EmployeeType
            {
                Common = 0,
                Company = 2
            }
        }
    }
}
