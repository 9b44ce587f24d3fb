/*
 * Saves the system settings by copying the properties of a SystemDef object into the first table
 * of a DataSet, one key and value pair per SetSysDefValues call. Many values are first turned into
 * text with BrironexConvert, and a few have both key and value encrypted with RegSrNo. Partway
 * through, the AliasInReports option also rewrites the report column definition for product names
 * through blReportColAddUpd. Once the writes are done, the table gets a default FKUserID, its
 * changes are accepted, and the DataSet goes to blSetSysDefault together with the branch and
 * password-policy flags. The order matters: every write comes before AcceptChanges, and
 * AcceptChanges comes before the hand-off.
 */
using System.Data;
using GeneralClass;

namespace BL.Main
{
    partial class blGeneral : blBase
    {
        #region SetParameters
        /// <summary>
        /// Copies every field of objSystemDef into the settings table as one named row per setting,
        /// then passes the DataSet to blSetSysDefault with the branch and password-policy flags and
        /// returns its result unchanged. The key strings are the names the settings are stored and
        /// looked up under, so renaming one breaks the link to values already saved.
        /// </summary>
        public int blSetSystemDefault(DataSet dsSysDefault, SystemClass.SystemDef objSystemDef,bool ChangeBranch,bool ChangePWDPolicy)
        {
            // dtSysDef refers to the same table object as dsSysDefault.Tables[0], so writes made
            // through it show up in the DataSet that is later passed to blSetSysDefault. An empty
            // Tables collection makes the indexer throw before any setting is written.
            DataTable dtSysDef;
           
            // Only the first table of the DataSet holds the settings. All the writes below go to
            // it.
            dtSysDef = dsSysDefault.Tables[0];
           
            // The company and contact details in this group reach SetSysDefValues as the SystemDef
            // properties hold them, with no BrironexConvert call. Changing a property's type here
            // changes what SetSysDefValues is handed.
            SetSysDefValues("CompanyName", objSystemDef.CompanyName , dtSysDef);
            SetSysDefValues("CompanyAlias", objSystemDef.CompanyAlias, dtSysDef);
            SetSysDefValues("CompanyAdd", objSystemDef.CompanyAdd, dtSysDef);
            SetSysDefValues("Contact1", objSystemDef.Contact1, dtSysDef);
            SetSysDefValues("Contact2", objSystemDef.Contact2, dtSysDef);
            SetSysDefValues("Contact3", objSystemDef.Contact3, dtSysDef);
            SetSysDefValues("Station", objSystemDef.Station, dtSysDef);
            SetSysDefValues("Pincode", objSystemDef.Pincode, dtSysDef);
            SetSysDefValues("Email", objSystemDef.Email, dtSysDef);
            SetSysDefValues("Fax", objSystemDef.Fax, dtSysDef);

            // CP, CST, TIN and the numbered LIC keys below are also passed without conversion.
            // Each key matches its property name as spelled.
            SetSysDefValues("CP", objSystemDef.CP, dtSysDef);
            SetSysDefValues("CST", objSystemDef.CST, dtSysDef);
            // CSTDate, TINIDate, TINVDate and the LIC date keys do not go through
            // ToDateTimeString, unlike RefDateForPosting, FRDate and TODate further down. Their
            // stored form follows the property as given, so a reader cannot assume one date text
            // format across every date-named key.
            SetSysDefValues("CSTDate", objSystemDef.CSTDate, dtSysDef);
            SetSysDefValues("TIN", objSystemDef.TIN, dtSysDef);
            SetSysDefValues("TINIDate", objSystemDef.TINIDate, dtSysDef);
            SetSysDefValues("TINVDate", objSystemDef.TINVDate, dtSysDef);
            // The LIC settings come in five triples, LIC1 to LIC5, each made of the number key
            // plus IDate and VDate keys built on the same index. For example, LIC3 writes "LIC3",
            // "LIC3IDate" and "LIC3VDate". A sixth licence would need all three keys and three
            // matching properties.
            SetSysDefValues("LIC1", objSystemDef.LIC1, dtSysDef);
            SetSysDefValues("LIC1IDate", objSystemDef.LIC1IDate, dtSysDef);
            SetSysDefValues("LIC1VDate", objSystemDef.LIC1VDate, dtSysDef);
            SetSysDefValues("LIC2", objSystemDef.LIC2, dtSysDef);
            SetSysDefValues("LIC2IDate", objSystemDef.LIC2IDate, dtSysDef);
            SetSysDefValues("LIC2VDate", objSystemDef.LIC2VDate, dtSysDef);
            SetSysDefValues("LIC3", objSystemDef.LIC3, dtSysDef);
            SetSysDefValues("LIC3IDate", objSystemDef.LIC3IDate, dtSysDef);
            SetSysDefValues("LIC3VDate", objSystemDef.LIC3VDate, dtSysDef);
            SetSysDefValues("LIC4", objSystemDef.LIC4, dtSysDef);
            SetSysDefValues("LIC4IDate", objSystemDef.LIC4IDate, dtSysDef);
            SetSysDefValues("LIC4VDate", objSystemDef.LIC4VDate, dtSysDef);
            SetSysDefValues("LIC5", objSystemDef.LIC5, dtSysDef);
            SetSysDefValues("LIC5IDate", objSystemDef.LIC5IDate, dtSysDef);
            SetSysDefValues("LIC5VDate", objSystemDef.LIC5VDate, dtSysDef);
            // Dates are passed through ToDateTimeString, so they are stored as text in one format.
            // FRDate and TODate below use the same conversion, and readers must parse that format.
            SetSysDefValues("RefDateForPosting", BrironexConvert.ToDateTimeString(objSystemDef.RefDateForPosting), dtSysDef);
            // PAN sits among the converted dates but is passed unconverted, like the other
            // registration numbers above.
            SetSysDefValues("PAN", objSystemDef.PAN, dtSysDef);
            // FRDate and TODate are converted and stored as two separate rows. This method does
            // not check that one comes before the other; both are written as given.
            SetSysDefValues("FRDate", BrironexConvert.ToDateTimeString(objSystemDef.FRDate), dtSysDef);
            SetSysDefValues("TODate", BrironexConvert.ToDateTimeString(objSystemDef.TODate), dtSysDef);
            // TAN and STRN follow the same plain, unconverted pattern as PAN.
            SetSysDefValues("TAN", objSystemDef.TAN, dtSysDef);
            SetSysDefValues("STRN", objSystemDef.STRN, dtSysDef);
            // Both the key name and the value are encrypted with RegSrNo, so this row's key is not
            // the plain text "CashDrawerCmd". Code that reads it back must encrypt the key name
            // with the same RegSrNo before looking the row up, then decrypt the value with that
            // RegSrNo.
            SetSysDefValues(AESEncryption.EncryptByRegNo("CashDrawerCmd", objSystemDef.RegSrNo), AESEncryption.EncryptByRegNo(objSystemDef.CashDrawerCmd, objSystemDef.RegSrNo), dtSysDef);
            // CashDrawerPort is stored under a plain key with a plain value, although the drawer
            // command just above is encrypted. A reader finds the port by "CashDrawerPort"
            // directly but needs the encrypted key to find the command.
            SetSysDefValues("CashDrawerPort", objSystemDef.CashDrawerPort, dtSysDef);


            // Lang is stored as its string form, so readers must convert it back to its original
            // type.
            SetSysDefValues("Lang", BrironexConvert.ToString(objSystemDef.Lang), dtSysDef);

            
            // Fonts are saved as three rows per area: a font name, a size and a style, for each of
            // the LBL, Edit and Rep prefixes. All nine are passed unconverted, so size and style
            // reach SetSysDefValues in the property's own type.
            SetSysDefValues("LBLFont", objSystemDef.LBLFont, dtSysDef);
            SetSysDefValues("LBLFontSize", objSystemDef.LBLFontSize, dtSysDef);
            SetSysDefValues("LBLFontStyle", objSystemDef.LBLFontStyle, dtSysDef);
            SetSysDefValues("EditFont", objSystemDef.EditFont, dtSysDef);
            SetSysDefValues("EditFontSize", objSystemDef.EditFontSize, dtSysDef);
            SetSysDefValues("EditFontStyle", objSystemDef.EditFontStyle, dtSysDef);
            SetSysDefValues("RepFont", objSystemDef.RepFont, dtSysDef);
            SetSysDefValues("RepFontSize", objSystemDef.RepFontSize, dtSysDef);
            SetSysDefValues("RepFontStyle", objSystemDef.RepFontStyle, dtSysDef);
            // Two date format settings are kept, a general one and one keyed "DateFormatMfgExp".
            // They are independent rows, and setting one leaves the other as given.
            SetSysDefValues("DateFormat", objSystemDef.DateFormat, dtSysDef);
            SetSysDefValues("DateFormatMfgExp", objSystemDef.DateFormatMfgExp, dtSysDef);
            // The barcode keys in this group are passed unconverted. InitialProdBarcode is a
            // different row from the "Barcode" key written later from ProdBarcode, and the two
            // must not be mixed up when reading.
            SetSysDefValues("BarcodePrint", objSystemDef.BarcodePrint, dtSysDef);
            SetSysDefValues("BarcodeSave", objSystemDef.BarcodeSave, dtSysDef);
            SetSysDefValues("BarcodeCancel", objSystemDef.BarcodeCancel, dtSysDef);
            SetSysDefValues("InitialProdBarcode", objSystemDef.InitialProdBarcode, dtSysDef);
            // The key is "CashBankGroup" but the value comes from CashGroup. The stored name must
            // stay as it is, because it is the lookup key.
            SetSysDefValues("CashBankGroup", BrironexConvert.ToString(objSystemDef.CashGroup), dtSysDef);
            // From here on most values go through BrironexConvert.ToString before storage, so the
            // table holds their text form. Code that reads an account or flag back has to parse
            // that text into its original type.
            SetSysDefValues("BankGroup", BrironexConvert.ToString(objSystemDef.BankGroup), dtSysDef);
            SetSysDefValues("WalkInCustomer",BrironexConvert.ToString(objSystemDef.WalkInCustomer), dtSysDef);
            // The Acc keys in this run match their property names exactly, so a lookup by property
            // name works for them, unlike CashBankGroup above and BranchNo below.
            SetSysDefValues("AccFreightInward", BrironexConvert.ToString(objSystemDef.AccFreightInward), dtSysDef);
            SetSysDefValues("AccFreightOutward",  BrironexConvert.ToString(objSystemDef.AccFreightOutward), dtSysDef);
            SetSysDefValues("AccCashDisc", BrironexConvert.ToString(objSystemDef.AccCashDisc), dtSysDef);
            SetSysDefValues("AccDiscount",  BrironexConvert.ToString(objSystemDef.AccDiscount), dtSysDef);
            SetSysDefValues("AccCashInHand", BrironexConvert.ToString(objSystemDef.AccCashInHand), dtSysDef);
            SetSysDefValues("AccPayRebate", BrironexConvert.ToString(objSystemDef.AccPayRebate), dtSysDef);
            SetSysDefValues("AccPayInterest", BrironexConvert.ToString(objSystemDef.AccPayInterest), dtSysDef);
            SetSysDefValues("AccRcptRebate", BrironexConvert.ToString(objSystemDef.AccRcptRebate), dtSysDef);
            SetSysDefValues("AccRcptInterest", BrironexConvert.ToString(objSystemDef.AccRcptInterest), dtSysDef);
            SetSysDefValues("AccOtherAdjPurch", BrironexConvert.ToString(objSystemDef.AccOtherAdjPurch), dtSysDef);
            SetSysDefValues("AccOpBalDiff", BrironexConvert.ToString(objSystemDef.AccOpBalDiff), dtSysDef);
            SetSysDefValues("AccOtherAdjSale", BrironexConvert.ToString(objSystemDef.AccOtherAdjSale), dtSysDef);
            SetSysDefValues("AccCustomer", BrironexConvert.ToString(objSystemDef.AccCustomer), dtSysDef);
            // The value comes from AccBranchNo but is stored under "BranchNo".
            SetSysDefValues("BranchNo", BrironexConvert.ToString(objSystemDef.AccBranchNo), dtSysDef);
            // The port settings are passed unconverted, while DataLength between them goes through
            // ToString first. Both kinds end up as rows in the same table.
            SetSysDefValues("DotMatrixPort", objSystemDef.DotMatrixPort, dtSysDef);
            SetSysDefValues("LaserPort", objSystemDef.LaserPort, dtSysDef);
            SetSysDefValues("SerialPort", objSystemDef.SerialPort , dtSysDef);
            SetSysDefValues("DataLength",  BrironexConvert.ToString(objSystemDef.DataLength), dtSysDef);
            SetSysDefValues("BarcodePort",objSystemDef.BarcodePort , dtSysDef);
            SetSysDefValues("SortGridDetail",  BrironexConvert.ToString(objSystemDef.SortGridDetail), dtSysDef);
            SetSysDefValues("SortPurchGridDetail", BrironexConvert.ToString(objSystemDef.SortPurchGridDetail), dtSysDef);
            SetSysDefValues("OrderStatusOn", BrironexConvert.ToString(objSystemDef.OrderStatusOn), dtSysDef);
            SetSysDefValues("StockBasis",BrironexConvert.ToString(objSystemDef.StockBasis), dtSysDef);
            SetSysDefValues("BatchListSorting",  BrironexConvert.ToString(objSystemDef.BatchListSorting), dtSysDef);
            // DumpDays is converted with ToString, so a property holding 30 is written as the text
            // "30" and has to be parsed back into a number when read.
            SetSysDefValues("DumpDays",  BrironexConvert.ToString(objSystemDef.DumpDays), dtSysDef);
            SetSysDefValues("MergeOnBarcode",  BrironexConvert.ToString(objSystemDef.MergeOnBarcode), dtSysDef);
            // The image size keys add "Small" to the stored name while the properties are
            // ImageWidth and ImageHeight. The upload pair below keeps the same name in key and
            // property.
            SetSysDefValues("SmallImageWidth",  BrironexConvert.ToString(objSystemDef.ImageWidth), dtSysDef);
            SetSysDefValues("SmallImageHeight",  BrironexConvert.ToString(objSystemDef.ImageHeight), dtSysDef);
            SetSysDefValues("UploadImageWidth",  BrironexConvert.ToString(objSystemDef.UploadImageWidth), dtSysDef);
            SetSysDefValues("UploadImageHeight",  BrironexConvert.ToString(objSystemDef.UploadImageHeight), dtSysDef);
            // Unit1 to Unit9 and UnitCaseLot are stored unconverted, one row each. Rate factors
            // further down exist only for units 4 to 9, so units 1 to 3 get no factor row here.
            SetSysDefValues("Unit1", objSystemDef.Unit1 , dtSysDef);
            SetSysDefValues("Unit2", objSystemDef.Unit2 , dtSysDef);
            SetSysDefValues("Unit3", objSystemDef.Unit3 , dtSysDef);
            SetSysDefValues("Unit4", objSystemDef.Unit4 , dtSysDef);
            SetSysDefValues("Unit5", objSystemDef.Unit5 , dtSysDef);
            SetSysDefValues("Unit6", objSystemDef.Unit6 , dtSysDef);
            SetSysDefValues("Unit7", objSystemDef.Unit7 , dtSysDef);
            SetSysDefValues("Unit8", objSystemDef.Unit8 , dtSysDef);
            SetSysDefValues("Unit9", objSystemDef.Unit9 , dtSysDef);
            SetSysDefValues("UnitCaseLot", objSystemDef.UnitCaseLot , dtSysDef);
            // ProdConv1 and ProdConv2 are passed as-is, next to the unit names.
            SetSysDefValues("ProdConv1",objSystemDef.ProdConv1 , dtSysDef);
            SetSysDefValues("ProdConv2", objSystemDef.ProdConv2 , dtSysDef);
            // Only Unit4 through Unit9 get a RateFactor row, each converted to text and keyed by
            // the unit number, for example "Unit4RateFactor" from Unit4RateFactor.
            SetSysDefValues("Unit4RateFactor",  BrironexConvert.ToString(objSystemDef.Unit4RateFactor), dtSysDef);
            SetSysDefValues("Unit5RateFactor",  BrironexConvert.ToString(objSystemDef.Unit5RateFactor), dtSysDef);
            SetSysDefValues("Unit6RateFactor",  BrironexConvert.ToString(objSystemDef.Unit6RateFactor), dtSysDef);
            SetSysDefValues("Unit7RateFactor",  BrironexConvert.ToString(objSystemDef.Unit7RateFactor), dtSysDef);
            SetSysDefValues("Unit8RateFactor",  BrironexConvert.ToString(objSystemDef.Unit8RateFactor), dtSysDef);
            SetSysDefValues("Unit9RateFactor",  BrironexConvert.ToString(objSystemDef.Unit9RateFactor), dtSysDef);
            // The YN keys take their values from the Def properties, such as "BatchYN" from
            // DefBatch. They are distinct from the product keys further down, like "ProdBatch" and
            // "SellLoose", which come from other properties, so similar-sounding rows can hold
            // different values.
            SetSysDefValues("SellLooseYN",  BrironexConvert.ToString(objSystemDef.DefSellLoose), dtSysDef);
            SetSysDefValues("BatchYN",  BrironexConvert.ToString(objSystemDef.DefBatch), dtSysDef);
            SetSysDefValues("ColorYN",  BrironexConvert.ToString(objSystemDef.DefColor), dtSysDef);
            SetSysDefValues("ExpDateYN",  BrironexConvert.ToString(objSystemDef.DefExpDate), dtSysDef);
            SetSysDefValues("MfgDateYN",  BrironexConvert.ToString(objSystemDef.DefMfgDate), dtSysDef);
            SetSysDefValues("UniqueIDYN",  BrironexConvert.ToString(objSystemDef.DefUniqueID), dtSysDef);
            // Each ToPrint flag is its own converted row. A reader has to compare against the text
            // form BrironexConvert produces, not against a boolean.
            SetSysDefValues("AliasToPrint",  BrironexConvert.ToString(objSystemDef.AliasToPrint), dtSysDef);
            SetSysDefValues("AddressToPrint",  BrironexConvert.ToString(objSystemDef.AddressToPrint), dtSysDef);
            SetSysDefValues("StationToPrint",  BrironexConvert.ToString(objSystemDef.StationToPrint), dtSysDef);
            SetSysDefValues("PincodeToPrint",  BrironexConvert.ToString(objSystemDef.PincodeToPrint), dtSysDef);
            SetSysDefValues("Phone1ToPrint",  BrironexConvert.ToString(objSystemDef.Phone1ToPrint), dtSysDef);
            SetSysDefValues("Phone2ToPrint",  BrironexConvert.ToString(objSystemDef.Phone2ToPrint), dtSysDef);
            // The RateFlagRateUnit keys cover units 4 to 9 plus the case lot, the same units that
            // have rate factors, with UnitCaseLot added. They are passed without conversion,
            // unlike the rate factors.
            SetSysDefValues("RateFlagRateUnit4", objSystemDef.RateFlagRateUnit4 , dtSysDef);
            SetSysDefValues("RateFlagRateUnit5", objSystemDef.RateFlagRateUnit5 , dtSysDef);
            SetSysDefValues("RateFlagRateUnit6", objSystemDef.RateFlagRateUnit6 , dtSysDef);
            SetSysDefValues("RateFlagRateUnit7", objSystemDef.RateFlagRateUnit7 , dtSysDef);
            SetSysDefValues("RateFlagRateUnit8", objSystemDef.RateFlagRateUnit8 , dtSysDef);
            SetSysDefValues("RateFlagRateUnit9", objSystemDef.RateFlagRateUnit9 , dtSysDef);
            SetSysDefValues("RateFlagRateUnitCaseLot", objSystemDef.RateFlagRateUnitCaseLot , dtSysDef);
            // These product options are converted to text one by one, and each key equals its
            // property name.
            SetSysDefValues("ApplyLT",  BrironexConvert.ToString(objSystemDef.ApplyLT), dtSysDef);
            SetSysDefValues("UnitInProdName",  BrironexConvert.ToString(objSystemDef.UnitInProdName), dtSysDef);
            SetSysDefValues("UseLotWiseRate",  BrironexConvert.ToString(objSystemDef.UseLotWiseRate), dtSysDef);
            SetSysDefValues("DiscItemTillStock",  BrironexConvert.ToString(objSystemDef.DiscItemTillStock), dtSysDef);
            SetSysDefValues("IsVirtualProdRpt",  BrironexConvert.ToString(objSystemDef.IsVirtualProdRpt), dtSysDef);
            // "SellLoose" here and "SellLooseYN" above are two rows filled from two properties,
            // SellLoose and DefSellLoose.
            SetSysDefValues("SellLoose",  BrironexConvert.ToString(objSystemDef.SellLoose), dtSysDef);
            // The value comes from ProdBarcode but is stored under "Barcode".
            SetSysDefValues("Barcode",  BrironexConvert.ToString(objSystemDef.ProdBarcode), dtSysDef);
            // ProdBatch, ProdExpiryDt, ProdMfgDt and ProdColor share subject names with the
            // BatchYN, ExpDateYN, MfgDateYN and ColorYN rows above. They are written from
            // different properties and stored independently.
            SetSysDefValues("ProdBatch",  BrironexConvert.ToString(objSystemDef.ProdBatch), dtSysDef);
            SetSysDefValues("ProdExpiryDt",  BrironexConvert.ToString(objSystemDef.ProdExpiryDt), dtSysDef);
            SetSysDefValues("ProdMfgDt",  BrironexConvert.ToString(objSystemDef.ProdMfgDt), dtSysDef);
            SetSysDefValues("ProdColor",  BrironexConvert.ToString(objSystemDef.ProdColor), dtSysDef);
            SetSysDefValues("ProdVendorWise", BrironexConvert.ToString(objSystemDef.ProdVendorWise), dtSysDef);
            SetSysDefValues("UseZeroTearFacility", BrironexConvert.ToString(objSystemDef.UseZeroTearFacility), dtSysDef);
            // NoOfLinesToMoveForward is passed as-is while its neighbours go through ToString, so
            // its stored form follows the property's own type.
            SetSysDefValues("NoOfLinesToMoveForward", objSystemDef.NoOfLinesToMoveForward , dtSysDef);
            SetSysDefValues("FixedLengthFormat",  BrironexConvert.ToString(objSystemDef.FixedLengthFormat), dtSysDef);
            SetSysDefValues("GridStyle",  BrironexConvert.ToString(objSystemDef.GridStyle), dtSysDef);
            // The ProductCode length and part settings are written here as separate converted
            // rows. ProductCodeString is written later and unconverted, so a reader needing the
            // whole product-code setup has to read both groups.
            SetSysDefValues("ProductCodeLength",  BrironexConvert.ToString(objSystemDef.ProductCodeLength), dtSysDef);
            SetSysDefValues("ProductCodeCategory",  BrironexConvert.ToString(objSystemDef.ProductCodeCategory), dtSysDef);
            SetSysDefValues("ProductCodeMarketing",  BrironexConvert.ToString(objSystemDef.ProductCodeMarketing), dtSysDef);
            SetSysDefValues("ProductCodeManufacturing",  BrironexConvert.ToString(objSystemDef.ProductCodeManufacturing), dtSysDef);
            SetSysDefValues("ProductCodeBrand",  BrironexConvert.ToString(objSystemDef.ProductCodeBrand), dtSysDef);
            SetSysDefValues("ProductCodeProduct",  BrironexConvert.ToString(objSystemDef.ProductCodeProduct), dtSysDef);
            SetSysDefValues("ProdUniqueID",  BrironexConvert.ToString(objSystemDef.ProdUniqueID), dtSysDef);
            // TradeDisc, SchemeDisc, SchemeDiscType and LotDisc are each converted to text and
            // stored under their property names.
            SetSysDefValues("TradeDisc",  BrironexConvert.ToString(objSystemDef.TradeDisc), dtSysDef);
            SetSysDefValues("SchemeDisc",  BrironexConvert.ToString(objSystemDef.SchemeDisc), dtSysDef);
            SetSysDefValues("SchemeDiscType",  BrironexConvert.ToString(objSystemDef.SchemeDiscType), dtSysDef);
            SetSysDefValues("LotDisc",  BrironexConvert.ToString(objSystemDef.LotDisc), dtSysDef);
            SetSysDefValues("ShowSchemeOnQty",  BrironexConvert.ToString(objSystemDef.ShowSchemeOnQty), dtSysDef);
            SetSysDefValues("ConfirmUpdateRates",  BrironexConvert.ToString(objSystemDef.ConfirmUpdateRates), dtSysDef);
            // The value comes from ConfirmImportPRAsSR but is stored under "ImportPRAsSR".
            SetSysDefValues("ImportPRAsSR",  BrironexConvert.ToString(objSystemDef.ConfirmImportPRAsSR), dtSysDef);
            // The value comes from RoundOfInv but is stored under "RoundOffSInv".
            SetSysDefValues("RoundOffSInv",  BrironexConvert.ToString(objSystemDef.RoundOfInv), dtSysDef);
            SetSysDefValues("AllowWalkingCustomer",  BrironexConvert.ToString(objSystemDef.AllowWalkingCustomer), dtSysDef);
            // The stored key spells out "Customer" while the property uses "Cust". Lookups must
            // use the key exactly as written here.
            SetSysDefValues("UseLic5OfCustomerAsCardDtl",  BrironexConvert.ToString(objSystemDef.UseLic5OfCustAsCardDtl), dtSysDef);
            SetSysDefValues("WarningOfCostRate",  BrironexConvert.ToString(objSystemDef.WarningOfCostRate), dtSysDef);
            SetSysDefValues("ItemByBarcode",  BrironexConvert.ToString(objSystemDef.ItemByBarcode), dtSysDef);
            SetSysDefValues("AllowNewSKU",  BrironexConvert.ToString(objSystemDef.AllowNewSKU), dtSysDef);
            SetSysDefValues("TwoStepOrdSel",  BrironexConvert.ToString(objSystemDef.TwoStepOrdSel), dtSysDef);
            SetSysDefValues("StandingOrder",  BrironexConvert.ToString(objSystemDef.StandingOrder), dtSysDef);
            // The value comes from RoundOfAccId but is stored under "RoundoffPostAcc".
            SetSysDefValues("RoundoffPostAcc",  BrironexConvert.ToString(objSystemDef.RoundOfAccId), dtSysDef);
            SetSysDefValues("ProdNameStyle", objSystemDef.ProdNameStyle , dtSysDef);
            // The AddInPurRate flags are nine separate rows. One key differs from its property:
            // "AddFutureSchemeInPurRate" is filled from AddFutureSchemePurRate, which has no "In".
            SetSysDefValues("AddCashDiscInPurRate", BrironexConvert.ToString(objSystemDef.AddCashDiscInPurRate), dtSysDef);
            SetSysDefValues("AddFreightInPurRate", BrironexConvert.ToString(objSystemDef.AddFreightInPurRate), dtSysDef);
            SetSysDefValues("AddFreeQtyInPurRate",  BrironexConvert.ToString(objSystemDef.AddFreeQtyInPurRate), dtSysDef);
            SetSysDefValues("AddFreeProdInPurRate",  BrironexConvert.ToString(objSystemDef.AddFreeProdInPurRate), dtSysDef);
            SetSysDefValues("AddFutureSchemeInPurRate",  BrironexConvert.ToString(objSystemDef.AddFutureSchemePurRate), dtSysDef);
            SetSysDefValues("AddLotDiscInPurRate",  BrironexConvert.ToString(objSystemDef.AddLotDiscInPurRate), dtSysDef);
            SetSysDefValues("AddSchemeDiscInPurRate",  BrironexConvert.ToString(objSystemDef.AddSchemeDiscInPurRate), dtSysDef);
            SetSysDefValues("AddTaxInPurRate",  BrironexConvert.ToString(objSystemDef.AddTaxInPurRate), dtSysDef);
            SetSysDefValues("AddTradeDiscInPurRate",  BrironexConvert.ToString(objSystemDef.AddTradeDiscInPurRate), dtSysDef);
            // MaxOthAdjAmt, ImpTradeRate, PickLastExcise and LessByOnNegDisc are converted to text
            // and keyed by their property names.
            SetSysDefValues("MaxOthAdjAmt",  BrironexConvert.ToString(objSystemDef.MaxOthAdjAmt), dtSysDef);
            SetSysDefValues("ImpTradeRate",  BrironexConvert.ToString(objSystemDef.ImpTradeRate), dtSysDef);
            SetSysDefValues("PickLastExcise",  BrironexConvert.ToString(objSystemDef.PickLastExcise), dtSysDef);
            SetSysDefValues("LessByOnNegDisc",  BrironexConvert.ToString(objSystemDef.LessByOnNegDisc), dtSysDef);
            // ProductCodeString is passed unconverted, unlike the ProductCode rows earlier.
            SetSysDefValues("ProductCodeString", objSystemDef.ProductCodeString , dtSysDef);
            SetSysDefValues("ApplyPackingMasOnPur",  BrironexConvert.ToString(objSystemDef.ApplyPackingMasOnPur), dtSysDef);
            SetSysDefValues("ApplyPackingMasOnSales",  BrironexConvert.ToString(objSystemDef.ApplyPackingMasOnSales), dtSysDef);
            // The three printer-type rows are written independently. Nothing in this method makes
            // them exclusive, so more than one can be stored as set.
            SetSysDefValues("DotMatrixPrinter",  BrironexConvert.ToString(objSystemDef.DotMatrixPrinter), dtSysDef);
            SetSysDefValues("ThermalPrinter",  BrironexConvert.ToString(objSystemDef.ThermalPrinter), dtSysDef);
            SetSysDefValues("LaserPrinter",  BrironexConvert.ToString(objSystemDef.LaserPrinter), dtSysDef);
            // The three margin bases are also separate rows, and this method does not check that
            // only one is chosen.
            SetSysDefValues("MarginOnNetPurRate",  BrironexConvert.ToString(objSystemDef.MarginOnNetPurRate), dtSysDef);
            SetSysDefValues("MarginOnSellingRate",  BrironexConvert.ToString(objSystemDef.MarginOnSellingRate), dtSysDef);
            SetSysDefValues("MarginOnMRP",  BrironexConvert.ToString(objSystemDef.MarginOnMRP), dtSysDef);
            // HomeCurrency, CashDiscCalcOn and ProdListOptOn are stored as text under their own
            // names.
            SetSysDefValues("HomeCurrency",  BrironexConvert.ToString(objSystemDef.HomeCurrency), dtSysDef);
            SetSysDefValues("CashDiscCalcOn",  BrironexConvert.ToString(objSystemDef.CashDiscCalcOn), dtSysDef);
            SetSysDefValues("ProdListOptOn",  BrironexConvert.ToString(objSystemDef.ProdListOptOn), dtSysDef);
            // TradeRate and DistributionRate are separate converted rows.
            SetSysDefValues("TradeRate",  BrironexConvert.ToString(objSystemDef.TradeRate), dtSysDef);
            SetSysDefValues("DistributionRate",  BrironexConvert.ToString(objSystemDef.DistributionRate), dtSysDef);
            SetSysDefValues("UseCaptionMaster",  BrironexConvert.ToString(objSystemDef.UseCaptionMaster), dtSysDef);
            SetSysDefValues("LayoutInCache",  BrironexConvert.ToString(objSystemDef.LayoutInCache), dtSysDef);
            SetSysDefValues("MultiColumnQtyEditor",  BrironexConvert.ToString(objSystemDef.MultiColumnQtyEditor), dtSysDef);
            SetSysDefValues("AddWeightWithBarcode",  BrironexConvert.ToString(objSystemDef.AddWeightWithBarcode), dtSysDef);
            // ExtraBarcodeLen and BarcodePrefix both go through ToString before storage.
            SetSysDefValues("ExtraBarcodeLen",  BrironexConvert.ToString(objSystemDef.ExtraBarcodeLen), dtSysDef);
            SetSysDefValues("BarcodePrefix",  BrironexConvert.ToString(objSystemDef.BarcodePrefix), dtSysDef);
            // "UseDecimalQty" here and "AllowDecimalQty" further down are two different keys from
            // two properties, each stored on its own.
            SetSysDefValues("UseDecimalQty",  BrironexConvert.ToString(objSystemDef.UseDecimalQty), dtSysDef);
            // Tax-inclusive rates get three rows, "RateInclusiveTax", "DRateInclusiveTax" and
            // "TRateInclusiveTax", each from the property of the same name.
            SetSysDefValues("RateInclusiveTax",  BrironexConvert.ToString(objSystemDef.RateInclusiveTax), dtSysDef);
            SetSysDefValues("DRateInclusiveTax",  BrironexConvert.ToString(objSystemDef.DRateInclusiveTax), dtSysDef);
            SetSysDefValues("TRateInclusiveTax",  BrironexConvert.ToString(objSystemDef.TRateInclusiveTax), dtSysDef);
            SetSysDefValues("ReferByWisePosting",  BrironexConvert.ToString(objSystemDef.ReferByWisePosting), dtSysDef);
            SetSysDefValues("MessageBoxSound",  BrironexConvert.ToString(objSystemDef.MessageBoxSound), dtSysDef);
            // The key "AllowExpiredBatch" is filled from AllowExpired. The stored name carries the
            // extra word, and readers must use it.
            SetSysDefValues("AllowExpiredBatch",  BrironexConvert.ToString(objSystemDef.AllowExpired), dtSysDef);
            // The stored keys are spelled "Promt", here and in the prompt entries that follow.
            // Lookups must use this spelling, not the property names.
            SetSysDefValues("NoofPromt",  BrironexConvert.ToString(objSystemDef.NoOfPrompt), dtSysDef);
            SetSysDefValues("Promt1", objSystemDef.Prompt1 , dtSysDef);
            SetSysDefValues("Promt2", objSystemDef.Prompt2 , dtSysDef);
            SetSysDefValues("Promt3", objSystemDef.Prompt3 , dtSysDef);
            // The width keys start with a lowercase "width" and use the "Promt" spelling. Both
            // must match exactly what readers look up.
            SetSysDefValues("widthPromt1",  BrironexConvert.ToString(objSystemDef.WidthPrompt1), dtSysDef);
            SetSysDefValues("widthPromt2",  BrironexConvert.ToString(objSystemDef.WidthPrompt2), dtSysDef);
            SetSysDefValues("widthPromt3",  BrironexConvert.ToString(objSystemDef.WidthPrompt3), dtSysDef);
            // DefaultRemark and AgeingPeriod are passed as-is, without conversion.
            SetSysDefValues("DefaultRemark", objSystemDef.DefaultRemark , dtSysDef);
            SetSysDefValues("AgeingPeriod", objSystemDef.AgeingPeriod , dtSysDef);
            SetSysDefValues("RateOnColourBasis",  BrironexConvert.ToString(objSystemDef.RateOnColourBasis), dtSysDef);
            // "UseColourForProdCatg" spells "Colour" in full while the property is
            // UseColForProdCatg. The three ProductList keys below likewise spell out "Product"
            // where the properties shorten it.
            SetSysDefValues("UseColourForProdCatg",  BrironexConvert.ToString(objSystemDef.UseColForProdCatg), dtSysDef);
            SetSysDefValues("ProductCatgWiseProductList",  BrironexConvert.ToString(objSystemDef.ProdCatgWiseProdList), dtSysDef);
            SetSysDefValues("BrandWiseProductList",  BrironexConvert.ToString(objSystemDef.BrandWiseProdList), dtSysDef);
            SetSysDefValues("ProductWiseProductList",  BrironexConvert.ToString(objSystemDef.ProductWiseProdList), dtSysDef);
            SetSysDefValues("ShowMsgForAlreadyPurchased",  BrironexConvert.ToString(objSystemDef.ShowMsgForAlreadyPurchased), dtSysDef);
            // "AutoIssueAvaliableStk" and "UseUnitDefination" further down are stored with the
            // same spelling as their properties. Readers must use those exact spellings.
            SetSysDefValues("AutoIssueAvaliableStk",  BrironexConvert.ToString(objSystemDef.AutoIssueAvaliableStk), dtSysDef);
            SetSysDefValues("UseCaseLotForExtRate",  BrironexConvert.ToString(objSystemDef.UseCaseLotForExtRate), dtSysDef);
            SetSysDefValues("AutoVerifyVoucher",  BrironexConvert.ToString(objSystemDef.AutoVerifyVoucher), dtSysDef);
            SetSysDefValues("UseUnitDefination",  BrironexConvert.ToString(objSystemDef.UseUnitDefination), dtSysDef);
            SetSysDefValues("AllowDiscCust",  BrironexConvert.ToString(objSystemDef.AllowDiscCust), dtSysDef);
            SetSysDefValues("AutoCuAlias",  BrironexConvert.ToString(objSystemDef.AutoCuAlias), dtSysDef);
            SetSysDefValues("ExpLockForSameBatch",  BrironexConvert.ToString(objSystemDef.ExpLockForSameBatch), dtSysDef);
            SetSysDefValues("EditableSKU",  BrironexConvert.ToString(objSystemDef.EditableSKU), dtSysDef);
            // CalculateTCS, CalculateTDSOnSales and CalculateTDS are three separate rows, each
            // converted to text.
            SetSysDefValues("CalculateTCS",  BrironexConvert.ToString(objSystemDef.CalculateTCS), dtSysDef);
            SetSysDefValues("CalculateTDSOnSales",  BrironexConvert.ToString(objSystemDef.CalculateTDSOnSales), dtSysDef);
            SetSysDefValues("CalculateTDS",  BrironexConvert.ToString(objSystemDef.CalculateTDS), dtSysDef);
            SetSysDefValues("ChallanInMultiInv",  BrironexConvert.ToString(objSystemDef.ChallanInMultiInv), dtSysDef);
            SetSysDefValues("AllowDebtorsInVoucher",  BrironexConvert.ToString(objSystemDef.AllowDebtorsInVoucher), dtSysDef);
            SetSysDefValues("AutoClearOrdInSales",  BrironexConvert.ToString(objSystemDef.AutoClearOrdInSales), dtSysDef);
            SetSysDefValues("LRInfoWithPayment",  BrironexConvert.ToString(objSystemDef.LRInfoWithPayment), dtSysDef);
            SetSysDefValues("AutoClearOrdInPurchase",  BrironexConvert.ToString(objSystemDef.AutoClearOrdInPurchase), dtSysDef);
            SetSysDefValues("AllowDiscCustInList",  BrironexConvert.ToString(objSystemDef.AllowDiscCustInList), dtSysDef);
            SetSysDefValues("UseAccDtlInGSTR",  BrironexConvert.ToString(objSystemDef.UseAccDtlInGSTR), dtSysDef);
            SetSysDefValues("SKUSelInReconcile",  BrironexConvert.ToString(objSystemDef.SKUSelInReconcile), dtSysDef);
            SetSysDefValues("CreateHalfScheme",  BrironexConvert.ToString(objSystemDef.CreateHalfScheme), dtSysDef);
            SetSysDefValues("AutoInvInRtn",  BrironexConvert.ToString(objSystemDef.AutoInvInRtn), dtSysDef);
            // CUAliasPrefix is converted, but CouponFormatFile, StockValCalcOn and the stock
            // transfer rate that follow are passed unconverted.
            SetSysDefValues("CUAliasPrefix",  BrironexConvert.ToString(objSystemDef.CUAliasPrefix), dtSysDef);
            SetSysDefValues("CouponFormatFile", objSystemDef.CouponFormatFile , dtSysDef);
            SetSysDefValues("StockValCalcOn", objSystemDef.StockValCalcOn , dtSysDef);
            // The key is "StockTransferValuationRate" while the property is StockTrnValuationRate.
            SetSysDefValues("StockTransferValuationRate",objSystemDef.StockTrnValuationRate , dtSysDef);
            SetSysDefValues("NoOfRecentDoc",  BrironexConvert.ToString(objSystemDef.NoOfRecentDoc), dtSysDef);
            // "NoOfDaysNearExpiry" is filled from NoOfDaysNearExp.
            SetSysDefValues("NoOfDaysNearExpiry",  BrironexConvert.ToString(objSystemDef.NoOfDaysNearExp), dtSysDef);
            SetSysDefValues("UnIdentifyVendorID",  BrironexConvert.ToString(objSystemDef.UnIdentifyVendorID), dtSysDef);
            // The value comes from RoundOffFactorForSales but is stored under
            // "SalesCalcRoundofactor".
            SetSysDefValues("SalesCalcRoundofactor",  BrironexConvert.ToString(objSystemDef.RoundOffFactorForSales), dtSysDef);
            // The three valuation-rate rows are passed unconverted, like StockValCalcOn above.
            SetSysDefValues("SalesValuationRate", objSystemDef.SalesValuationRate , dtSysDef);
            SetSysDefValues("PurchaseValuationRate", objSystemDef.PurchaseValuationRate , dtSysDef);
            SetSysDefValues("ProfitValuationRate", objSystemDef.ProfitValuationRate , dtSysDef);
            // The three salary options are separate converted rows.
            SetSysDefValues("CalcPerBasicSalary",  BrironexConvert.ToString(objSystemDef.CalcPerBasicSalary), dtSysDef);
            SetSysDefValues("RoundNetSalary",  BrironexConvert.ToString(objSystemDef.RoundNetSalary), dtSysDef);
            SetSysDefValues("RoundBasicSalary",  BrironexConvert.ToString(objSystemDef.RoundBasicSalary), dtSysDef);
            // Each row in this run, through RemarkInB2C, is one flag stored as text under the
            // property's own name. They are independent, so setting one writes nothing to the
            // others.
            SetSysDefValues("Pharmarack",  BrironexConvert.ToString(objSystemDef.Pharmarack), dtSysDef);
            SetSysDefValues("IMS",  BrironexConvert.ToString(objSystemDef.IMS), dtSysDef);
            SetSysDefValues("iOrder",  BrironexConvert.ToString(objSystemDef.iOrder), dtSysDef);
            SetSysDefValues("AWACS",  BrironexConvert.ToString(objSystemDef.AWACS), dtSysDef);
            SetSysDefValues("SmartStockist",  BrironexConvert.ToString(objSystemDef.SmartStockist), dtSysDef);
            SetSysDefValues("AllScan",  BrironexConvert.ToString(objSystemDef.AllScan), dtSysDef);
            SetSysDefValues("OrderGenie",  BrironexConvert.ToString(objSystemDef.OrderGenie), dtSysDef);
            // AutoUploadEInvoice and HSNInEInvoice are separate converted rows.
            SetSysDefValues("AutoUploadEInvoice",  BrironexConvert.ToString(objSystemDef.AutoUploadEInvoice), dtSysDef);
            SetSysDefValues("HSNInEInvoice",  BrironexConvert.ToString(objSystemDef.HSNInEInvoice), dtSysDef);
            SetSysDefValues("WildCard", BrironexConvert.ToString(objSystemDef.WildCard), dtSysDef);
            SetSysDefValues("RemarkInB2C", BrironexConvert.ToString(objSystemDef.RemarkInB2C), dtSysDef);

            //HSN
            SetSysDefValues("HSNWidthInGSTR", BrironexConvert.ToString(objSystemDef.HSNWidthInGSTR), dtSysDef);
            //Capillary
            SetSysDefValues("Capillary",  BrironexConvert.ToString(objSystemDef.Capillary), dtSysDef);
            //Retailio
            SetSysDefValues("Retailio", BrironexConvert.ToString(objSystemDef.Retailio), dtSysDef);
            //PharmarackFENROTOR
            SetSysDefValues("PharmarackFENROTOR", BrironexConvert.ToString(objSystemDef.PharmarackFENROTOR), dtSysDef);
            // ICICI
            SetSysDefValues("ICICI", BrironexConvert.ToString(objSystemDef.ICICI), dtSysDef);
            // PullDownMenu, MirrorDisplay and MirrorVideoPath each go through ToString, the path
            // included, so the row holds whatever text BrironexConvert produces for it.
            SetSysDefValues("PullDownMenu", BrironexConvert.ToString(objSystemDef.PullDownMenu), dtSysDef);
            SetSysDefValues("MirrorDisplay", BrironexConvert.ToString(objSystemDef.MirrorDisplay), dtSysDef);
            SetSysDefValues("MirrorVideoPath", BrironexConvert.ToString(objSystemDef.MirrorVideoPath), dtSysDef);
            // These rate, display and tax options are stored under their own names, each converted
            // to text.
            SetSysDefValues("AllowDiffRateSameSKU",  BrironexConvert.ToString(objSystemDef.AllowDiffRateSameSKU), dtSysDef);
            SetSysDefValues("ThousandSepInAmt",  BrironexConvert.ToString(objSystemDef.ThousandSepInAmt), dtSysDef);
            SetSysDefValues("NilRatedTaxInB2B",  BrironexConvert.ToString(objSystemDef.NilRatedTaxInB2B), dtSysDef);
            // CashAtPaymentCounter, CashAtSalesCounter and NoCounterManagement are three separate
            // rows. Nothing in this method keeps them exclusive.
            SetSysDefValues("CashAtPaymentCounter",  BrironexConvert.ToString(objSystemDef.CashAtPaymentCounter), dtSysDef);
            SetSysDefValues("CashAtSalesCounter",  BrironexConvert.ToString(objSystemDef.CashAtSalesCounter), dtSysDef);
            SetSysDefValues("NoCounterManagement",  BrironexConvert.ToString(objSystemDef.NoCounterManagement), dtSysDef);
            SetSysDefValues("SchExpDays",  BrironexConvert.ToString(objSystemDef.SchExpDays), dtSysDef);
            // ServerIPAddress is converted to text and stored like any other setting, with a plain
            // key.
            SetSysDefValues("ServerIPAddress",  BrironexConvert.ToString(objSystemDef.ServerIPAddress), dtSysDef);
            SetSysDefValues("CompRate",  BrironexConvert.ToString(objSystemDef.CompRate), dtSysDef);
            SetSysDefValues("MessageForPendingTran",  BrironexConvert.ToString(objSystemDef.MessageForPendingTran), dtSysDef);
            // AmountOnFourDec and the two round-off factors around the number format are separate
            // converted rows.
            SetSysDefValues("AmountOnFourDec",  BrironexConvert.ToString(objSystemDef.AmountOnFourDec), dtSysDef);
            // The value comes from NumberFormat but is stored under "QtyNumberFormat".
            SetSysDefValues("QtyNumberFormat", objSystemDef.NumberFormat , dtSysDef);
            SetSysDefValues("AmountRoundOfFactor",  BrironexConvert.ToString(objSystemDef.AmountRoundOfFactor), dtSysDef);
            SetSysDefValues("AmtRoundOfFactorRpt",  BrironexConvert.ToString(objSystemDef.AmtRoundOfFactorRpt), dtSysDef);
            // The value comes from PExciseType but is stored under "ExciseType".
            SetSysDefValues("ExciseType", objSystemDef.PExciseType , dtSysDef);
            // Dimension and VirtualItem are converted and stored under their property names.
            SetSysDefValues("Dimension",  BrironexConvert.ToString(objSystemDef.Dimension), dtSysDef);
            SetSysDefValues("VirtualItem",  BrironexConvert.ToString(objSystemDef.VirtualItem), dtSysDef);
            // The three stock location rows each store one converted value under their own key.
            SetSysDefValues("NonSalableStockLoc",  BrironexConvert.ToString(objSystemDef.NonSalableStockLoc), dtSysDef);
            SetSysDefValues("HoldStockLoc",  BrironexConvert.ToString(objSystemDef.HoldStockLoc), dtSysDef);
            SetSysDefValues("InTransitStockLoc",  BrironexConvert.ToString(objSystemDef.InTransitStockLoc), dtSysDef);
            // "AliasInProdList" is filled from IsAliasInProdList, without the "Is".
            SetSysDefValues("AliasInProdList",  BrironexConvert.ToString(objSystemDef.IsAliasInProdList), dtSysDef);
            SetSysDefValues("BillingHeadRedemption",  BrironexConvert.ToString(objSystemDef.BillingHeadRedemption), dtSysDef);
            // PointsExpDays and DefaultWalkinRefBy are stored as text.
            SetSysDefValues("PointsExpDays",  BrironexConvert.ToString(objSystemDef.PointsExpDays), dtSysDef);
            SetSysDefValues("DefaultWalkinRefBy",  BrironexConvert.ToString(objSystemDef.DefaultWalkinRefBy), dtSysDef);
            // The value comes from LRDate but is stored under "CalcDueDateFromLRDate".
            SetSysDefValues("CalcDueDateFromLRDate",  BrironexConvert.ToString(objSystemDef.LRDate ), dtSysDef);
            // In these rows the keys and properties differ: "CalcDeductionFromLRDate" comes from
            // DeductionByLRDate, "CalcDueDateFromInvoiceDate" from InvoiceDate, and
            // "CalcFromInvoiceDate" from DeductionByInvoiceDate. Readers must use the keys.
            SetSysDefValues("CalcDeductionFromLRDate",  BrironexConvert.ToString(objSystemDef.DeductionByLRDate), dtSysDef );
            SetSysDefValues("CalcDueDateFromInvoiceDate",  BrironexConvert.ToString(objSystemDef.InvoiceDate), dtSysDef);
            SetSysDefValues("CalcFromInvoiceDate",  BrironexConvert.ToString(objSystemDef.DeductionByInvoiceDate), dtSysDef );
            // "CustomerSelectionInReceipt" is filled from CustSelectInRcpt without conversion, and
            // MinMargin is also passed as-is.
            SetSysDefValues("CustomerSelectionInReceipt", objSystemDef.CustSelectInRcpt , dtSysDef);
            SetSysDefValues("MinMargin", objSystemDef.MinMargin , dtSysDef);
            // "ReferBySingleSelection" comes from ReferBySingle.
            SetSysDefValues("ReferBySingleSelection", BrironexConvert.ToString(objSystemDef.ReferBySingle), dtSysDef);
            SetSysDefValues("ShowAlertMsg", BrironexConvert.ToString(objSystemDef.ShowAlertMsg), dtSysDef);
            SetSysDefValues("ApplyPostInAc", BrironexConvert.ToString(objSystemDef.ApplyPostInAc), dtSysDef);
            // Tax rate rows are written for keys ending in 1, 4 and 12, and only those three. Each
            // is converted to text.
            SetSysDefValues("TaxRateFor1", BrironexConvert.ToString(objSystemDef.TaxRateFor1), dtSysDef);
            SetSysDefValues("TaxRateFor4", BrironexConvert.ToString(objSystemDef.TaxRateFor4), dtSysDef);
            SetSysDefValues("TaxRateFor12", BrironexConvert.ToString(objSystemDef.TaxRateFor12), dtSysDef);
            // ShelfWisePrinting and the two DiscOnSales rows are converted to text.
            SetSysDefValues("ShelfWisePrinting", BrironexConvert.ToString(objSystemDef.ShelfWisePrinting), dtSysDef);
            SetSysDefValues("DiscOnSalesRate", BrironexConvert.ToString(objSystemDef.DiscOnSalesRate), dtSysDef);
            SetSysDefValues("DiscOnSalesDisc", BrironexConvert.ToString(objSystemDef.DiscOnSalesDisc), dtSysDef);
            // AutoFeedInPendingOrder is passed unconverted, and so is AutoFeedInPendingSalesOrder
            // below.
            SetSysDefValues("AutoFeedInPendingOrder", objSystemDef.AutoFeedInPendingOrder , dtSysDef);
            // The account-group keys here are converted and stored under their property names.
            // They are separate from the Acc rows written earlier.
            SetSysDefValues("BankOverdraft",  BrironexConvert.ToString(objSystemDef.BankOverdraft), dtSysDef);
            SetSysDefValues("OpeningStock",  BrironexConvert.ToString(objSystemDef.OpeningStock), dtSysDef);
            SetSysDefValues("SundryCreditors",  BrironexConvert.ToString(objSystemDef.SundryCreditors), dtSysDef);
            SetSysDefValues("SundryDebtors",  BrironexConvert.ToString(objSystemDef.SundryDebtors), dtSysDef);
            SetSysDefValues("SalesAccount",  BrironexConvert.ToString(objSystemDef.SalesAccount), dtSysDef);
            SetSysDefValues("PurchaseAccount",  BrironexConvert.ToString(objSystemDef.PurchaseAccount), dtSysDef);
            SetSysDefValues("ExpenseAccount",  BrironexConvert.ToString(objSystemDef.ExpenseAccount), dtSysDef);
            // ReferByWiseCustomer, AllowDecimalQty, UniqueAlias and MultiAdjInRCPH are converted
            // to text.
            SetSysDefValues("ReferByWiseCustomer",  BrironexConvert.ToString(objSystemDef.ReferByWiseCustomer), dtSysDef);
            SetSysDefValues("AllowDecimalQty",  BrironexConvert.ToString(objSystemDef.AllowDecimalQty), dtSysDef);
            SetSysDefValues("UniqueAlias",  BrironexConvert.ToString(objSystemDef.UniqueAlias), dtSysDef);
            SetSysDefValues("MultiAdjInRCPH",  BrironexConvert.ToString(objSystemDef.MultiAdjInRCPH), dtSysDef);
            // AutoFeedInPendingSalesOrder and SKUDefinition are passed as-is.
            SetSysDefValues("AutoFeedInPendingSalesOrder", objSystemDef.AutoFeedInPendingSalesOrder , dtSysDef);
            SetSysDefValues("OrderGenBatchWise", BrironexConvert.ToString(objSystemDef.OrderGenBatchWise), dtSysDef);
            SetSysDefValues("SKUDefinition", objSystemDef.SKUDefinition , dtSysDef);
            // These last-detail and auto options are stored as text, each under its own key.
            SetSysDefValues("ShowLastPurDtl", BrironexConvert.ToString(objSystemDef.ShowLastPurDtl), dtSysDef);
            SetSysDefValues("LastYearSalesinPOrd", BrironexConvert.ToString(objSystemDef.LastYearSalesinPOrd), dtSysDef);
            SetSysDefValues("ShowLastSalesDtl", BrironexConvert.ToString(objSystemDef.ShowLastSalesDtl), dtSysDef);
            SetSysDefValues("AutoAlreadyPurchase", BrironexConvert.ToString(objSystemDef.AutoAlreadyPurchase), dtSysDef);
            SetSysDefValues("AutoAddReferBy", BrironexConvert.ToString(objSystemDef.AutoAddReferBy), dtSysDef);
            SetSysDefValues("AutoGenUniqueID", BrironexConvert.ToString(objSystemDef.AutoGenUniqueID), dtSysDef);
            // ExpiryDay and CutCommand go in as-is. The cut command, unlike the cash drawer
            // command, is stored with a plain key and a plain value.
            SetSysDefValues("ExpiryDay", objSystemDef.ExpiryDay , dtSysDef);
            SetSysDefValues("CutCommand", objSystemDef.CutCommand , dtSysDef);
            // The key is "NOofColumns" with a capital "NO", while the property is NoofColumns.
            SetSysDefValues("NOofColumns", BrironexConvert.ToString(objSystemDef.NoofColumns), dtSysDef);
            SetSysDefValues("LeftMargin", BrironexConvert.ToString(objSystemDef.LeftMargin), dtSysDef);
            SetSysDefValues("RightMargin", BrironexConvert.ToString(objSystemDef.RightMargin), dtSysDef);
            // UpdatePromotion and PromotionQtyRatio are converted rows.
            SetSysDefValues("UpdatePromotion",  BrironexConvert.ToString(objSystemDef.UpdatePromotion), dtSysDef);
            SetSysDefValues("PromotionQtyRatio",  BrironexConvert.ToString(objSystemDef.PromotionQtyRatio), dtSysDef);
            // PrinterName and ComputerName are stored unconverted.
            SetSysDefValues("PrinterName", objSystemDef.PrinterName , dtSysDef);
            SetSysDefValues("ComputerName", objSystemDef.ComputerName , dtSysDef);
            SetSysDefValues("UsePriceList", BrironexConvert.ToString(objSystemDef.UsePriceList), dtSysDef);
            // ScheduleBackup, BackupOnNode and AutoBackup are converted, while BackupPath and
            // NodeBackupPath are passed as-is. PathForUpdate goes through ToString.
            SetSysDefValues("ScheduleBackup", BrironexConvert.ToString(objSystemDef.ScheduleBackup), dtSysDef);
            SetSysDefValues("BackupPath", objSystemDef.BackupPath, dtSysDef);
            SetSysDefValues("NodeBackupPath", objSystemDef.NodeBackupPath, dtSysDef);
            SetSysDefValues("BackupOnNode", BrironexConvert.ToString(objSystemDef.BackupOnNode), dtSysDef);
            SetSysDefValues("AutoBackup", BrironexConvert.ToString(objSystemDef.AutoBackup), dtSysDef);
            SetSysDefValues("PathForUpdate", BrironexConvert.ToString(objSystemDef.PathForUpdate), dtSysDef);
            // The password rules are written into the table whatever ChangePWDPolicy holds,
            // because the flag only travels on to blSetSysDefault. The same holds for the
            // "BranchNo" row and ChangeBranch.
            SetSysDefValues("PWDMinLength",  BrironexConvert.ToString(objSystemDef.PWDMinLength), dtSysDef);
            SetSysDefValues("PWDAlphaReq",  BrironexConvert.ToString(objSystemDef.PWDAlphaReq), dtSysDef);
            SetSysDefValues("PWDCapAlphaReq",  BrironexConvert.ToString(objSystemDef.PWDCapAlphaReq), dtSysDef);
            SetSysDefValues("PWDDigitReq",  BrironexConvert.ToString(objSystemDef.PWDDigitReq), dtSysDef);
            SetSysDefValues("PWDSymbolReq",  BrironexConvert.ToString(objSystemDef.PWDSymbolReq), dtSysDef);
            SetSysDefValues("PWDExpDays", BrironexConvert.ToString(objSystemDef.PWDExpDays), dtSysDef);
            // Like the cash-drawer command, the merchant ID is stored under an encrypted key with
            // an encrypted value, both tied to RegSrNo. A plain-text lookup of "JMMerchantID" will
            // not find this row.
            SetSysDefValues(AESEncryption.EncryptByRegNo("JMMerchantID", objSystemDef.RegSrNo), AESEncryption.EncryptByRegNo(objSystemDef.JMMerchantID, objSystemDef.RegSrNo), dtSysDef);
            // The key and value are encrypted with RegSrNo, as for JMMerchantID.
            SetSysDefValues(AESEncryption.EncryptByRegNo("JMTerminalID", objSystemDef.RegSrNo), AESEncryption.EncryptByRegNo(objSystemDef.JMTerminalID, objSystemDef.RegSrNo), dtSysDef);
            // The key and value are encrypted with RegSrNo, as for JMMerchantID.
            SetSysDefValues(AESEncryption.EncryptByRegNo("JMActivationCode", objSystemDef.RegSrNo), AESEncryption.EncryptByRegNo(objSystemDef.JMActivationCode, objSystemDef.RegSrNo), dtSysDef);
            // JMDeviceMfg, JMCardID and JMDeviceID are stored with plain keys and values, unlike
            // the three encrypted rows just above.
            SetSysDefValues("JMDeviceMfg", objSystemDef.JMDeviceMfg , dtSysDef);
            SetSysDefValues("JMCardID",  BrironexConvert.ToString(objSystemDef.JMCardID), dtSysDef);
            SetSysDefValues("JMDeviceID",  BrironexConvert.ToString(objSystemDef.JMDeviceID), dtSysDef);
            //MSwipe
            SetSysDefValues("MSwipeCardID", BrironexConvert.ToString(objSystemDef.MSwipeCardID), dtSysDef);
            // TaxPeriod and the TaxCalcMethod rows are each converted with ToString and keyed by
            // their property names.
            SetSysDefValues("TaxPeriod",  BrironexConvert.ToString(objSystemDef.TaxPeriod), dtSysDef);
            SetSysDefValues("TaxCalcMethodRtnWth",  BrironexConvert.ToString(objSystemDef.TaxCalcMethodRtnWth), dtSysDef);
            SetSysDefValues("TaxCalcMethodRtnAft",  BrironexConvert.ToString(objSystemDef.TaxCalcMethodRtnAft), dtSysDef);
            SetSysDefValues("TaxCalcMethodExpiry",  BrironexConvert.ToString(objSystemDef.TaxCalcMethodExpiry), dtSysDef);
            SetSysDefValues("TaxCalcMethodDamaged",  BrironexConvert.ToString(objSystemDef.TaxCalcMethodDamaged), dtSysDef);
            SetSysDefValues("TaxCalcMethodDamaged",  BrironexConvert.ToString(objSystemDef.TaxCalcMethodDamaged), dtSysDef);
            // These stock, edit and lot-rate options are converted to text and keyed by their
            // property names.
            SetSysDefValues("NegStockNonSaleable",  BrironexConvert.ToString(objSystemDef.NegStockNonSaleable), dtSysDef);
            SetSysDefValues("AllowEditAfterRcpt",  BrironexConvert.ToString(objSystemDef.AllowEditAfterRcpt), dtSysDef);
            SetSysDefValues("AllowEditAfterPymt",  BrironexConvert.ToString(objSystemDef.AllowEditAfterPymt), dtSysDef);
            SetSysDefValues("LastLotRateInPur",  BrironexConvert.ToString(objSystemDef.LastLotRateInPur), dtSysDef);
            SetSysDefValues("CatgGrpInTouchScreen",  BrironexConvert.ToString(objSystemDef.CatgGrpInTouchScreen), dtSysDef);
            SetSysDefValues("MergeOnScan",  BrironexConvert.ToString(objSystemDef.MergeOnScan), dtSysDef);
            SetSysDefValues("PurSchemeInSales",  BrironexConvert.ToString(objSystemDef.PurSchemeInSales), dtSysDef);
            SetSysDefValues("MergeOnLotAlias",  BrironexConvert.ToString(objSystemDef.MergeOnLotAlias), dtSysDef);
            // The PAN, DL and mobile checks are separate converted rows, and each can be set
            // independently of the others.
            SetSysDefValues("CheckEmptyPAN",  BrironexConvert.ToString(objSystemDef.CheckEmptyPAN), dtSysDef);
            SetSysDefValues("LockAfterPaymentAtCounter",  BrironexConvert.ToString(objSystemDef.LockAfterPaymentAtCounter), dtSysDef);
            SetSysDefValues("LicenseNoForPAN",  BrironexConvert.ToString(objSystemDef.LicenseNoForPAN), dtSysDef);
            SetSysDefValues("LicenseNoForDL",  BrironexConvert.ToString(objSystemDef.LicenseNoForDL), dtSysDef);
            SetSysDefValues("UniqueDLInCustomer",  BrironexConvert.ToString(objSystemDef.UniqueDLInCustomer), dtSysDef);
            SetSysDefValues("UniqueMobNoInCust",  BrironexConvert.ToString(objSystemDef.UniqueMobNoInCust), dtSysDef);
            SetSysDefValues("CheckEmptyMobile",  BrironexConvert.ToString(objSystemDef.CheckEmptyMobile), dtSysDef);
            SetSysDefValues("AllowRtnWithoutInv",  BrironexConvert.ToString(objSystemDef.AllowRtnWithoutInv), dtSysDef);
            SetSysDefValues("LockOnExpiredDL",  BrironexConvert.ToString(objSystemDef.LockOnExpiredDL), dtSysDef);
            // MinEWayAmtI and MinEWayAmtS are two separate amounts, each converted to text.
            SetSysDefValues("MinEWayAmtI",  BrironexConvert.ToString(objSystemDef.MinEWayAmtI), dtSysDef);
            SetSysDefValues("MinEWayAmtS",  BrironexConvert.ToString(objSystemDef.MinEWayAmtS), dtSysDef);
            // The three warning options are separate rows keyed by their property names.
            SetSysDefValues("WarnOnOnlyFree",  BrironexConvert.ToString(objSystemDef.WarnOnOnlyFree), dtSysDef);
            SetSysDefValues("WarnOnZeroBillAmt",  BrironexConvert.ToString(objSystemDef.WarnOnZeroBillAmt), dtSysDef);
            SetSysDefValues("WarnOnDupProd",  BrironexConvert.ToString(objSystemDef.WarnOnDupProd), dtSysDef);
            SetSysDefValues("UseRefNoInGSTR",  BrironexConvert.ToString(objSystemDef.UseRefNoInGSTR), dtSysDef);
            SetSysDefValues("AllowDiffLocInvInRtn",  BrironexConvert.ToString(objSystemDef.AllowDiffLocInvInRtn), dtSysDef);
            SetSysDefValues("ShowSMSEMailPopupOnTran",  BrironexConvert.ToString(objSystemDef.ShowSMSEMailPopupOnTran), dtSysDef);
            SetSysDefValues("RunSchOnPrint",  BrironexConvert.ToString(objSystemDef.RunSchOnPrint), dtSysDef);
            SetSysDefValues("AutoApplyPromotionMsg",  BrironexConvert.ToString(objSystemDef.AutoApplyPromotionMsg), dtSysDef);
            SetSysDefValues("PointsInDecimal",  BrironexConvert.ToString(objSystemDef.PointsInDecimal), dtSysDef);
            SetSysDefValues("UseMiddleSize",  BrironexConvert.ToString(objSystemDef.UseMiddleSize), dtSysDef);
            SetSysDefValues("AllowBackDateAdj",  BrironexConvert.ToString(objSystemDef.AllowBackDateAdj), dtSysDef);
            // DefaultStatus and TranFilterForOFF are converted to text.
            SetSysDefValues("DefaultStatus",  BrironexConvert.ToString(objSystemDef.DefaultStatus), dtSysDef);
            SetSysDefValues("TranFilterForOFF",  BrironexConvert.ToString(objSystemDef.TranFilterForOFF), dtSysDef);
            // AliasInReports is stored here and then read again straight away to choose the report
            // column expression. The stored row and the report column are therefore set from the
            // same value in this call.
            SetSysDefValues("AliasInReports",  BrironexConvert.ToString(objSystemDef.AliasInReports), dtSysDef);
            // The report column for product names depends on AliasInReports, so it is rebuilt on
            // every save. Switching the option off therefore restores the plain name expression.
            string ColumnExpr = "";
            // A true flag chooses the expression with the bracketed alias, and false falls to the
            // plain name.
            if (objSystemDef.AliasInReports)
            {
                // This appends the alias in brackets only when it is neither null nor empty. For
                // example, the name "Paracetamol" with alias "P500" shows as "Paracetamol(P500)".
                // A null or empty alias shows just "Paracetamol", with no empty "()".
                ColumnExpr = "Prod.NameToDisplay +(Case When IsNull(Prod.Alias,'')<>'' Then '('+Prod.Alias+')' Else '' End)";
               
            }
            else
            {
                 // With the option off, the column shows only the display name and no part of the
                 // alias.
                 ColumnExpr = "Prod.NameToDisplay";
            }
          
                // This runs on every save, whichever branch set ColumnExpr. GroupByExpr always
                // lists both Prod.NameToDisplay and Prod.Alias, so grouping stays valid whether or
                // not the alias is shown. The column is declared as nvarchar(350), which must be
                // wide enough for the name plus the bracketed alias.
                blReportColAddUpd(new string[] { "ColumnName", "ColumnExpr", "SumInSummary", "GroupByExpr", "DataType" },
                   new object[] { "NameToDisplay", ColumnExpr, "", "Prod.NameToDisplay|Prod.Alias", "nvarchar(350)" });
            // After the report column update, the plain key and value pattern resumes for the
            // counter and receipt options.
            SetSysDefValues("CrBillsInPymtCounter",  BrironexConvert.ToString(objSystemDef.CrBillsInPymtCounter), dtSysDef);
            SetSysDefValues("EditableSeriesTouchScr",  BrironexConvert.ToString(objSystemDef.EditableSeriesTouchScr), dtSysDef);
            SetSysDefValues("RcptForCrBills",  BrironexConvert.ToString(objSystemDef.RcptForCrBills), dtSysDef);
            SetSysDefValues("AllowSchemeQty",  BrironexConvert.ToString(objSystemDef.AllowSchemeQty), dtSysDef);
            SetSysDefValues("DefaultCard",  BrironexConvert.ToString(objSystemDef.DefaultCard), dtSysDef);
            SetSysDefValues("InvSelByBranch",  BrironexConvert.ToString(objSystemDef.InvSelByBranch), dtSysDef);
            SetSysDefValues("HistoryInFooter",  BrironexConvert.ToString(objSystemDef.HistoryInFooter), dtSysDef);
            SetSysDefValues("HideHistoryOnRowChange",  BrironexConvert.ToString(objSystemDef.HideHistoryOnRowChange), dtSysDef);
            // MoveToNext and the options above it are converted flags stored under their property
            // names.
            SetSysDefValues("MoveToNext",  BrironexConvert.ToString(objSystemDef.MoveToNext), dtSysDef);
            // The flag is turned into a string before encryption, because EncryptByRegNo takes
            // text here. A reader must decrypt the value and then parse that string back into a
            // flag. The key is also encrypted with RegSrNo.
            SetSysDefValues(AESEncryption.EncryptByRegNo("OTPOnPointRedemption", objSystemDef.RegSrNo), AESEncryption.EncryptByRegNo(BrironexConvert.ToString(objSystemDef.OTPOnPointRedemption), objSystemDef.RegSrNo), dtSysDef);
            SetSysDefValues("CarryFwdFilter",  BrironexConvert.ToString(objSystemDef.CarryFwdFilter), dtSysDef);
            SetSysDefValues("CheckProdOnOrdBook",  BrironexConvert.ToString(objSystemDef.CheckProdOnOrdBook), dtSysDef);
            SetSysDefValues("MoreOneMRPOnSave",  BrironexConvert.ToString(objSystemDef.MoreOneMRPOnSave), dtSysDef);
            SetSysDefValues("SPSLInCrLimit",  BrironexConvert.ToString(objSystemDef.SPSLInCrLimit), dtSysDef);
            SetSysDefValues("UpdateHSN",  BrironexConvert.ToString(objSystemDef.UpdateHSN), dtSysDef);
            // OTPMessage is stored with a plain key and an unconverted value, while the
            // OTPOnPointRedemption flag just above is encrypted.
            SetSysDefValues("OTPMessage", objSystemDef.OTPMessage , dtSysDef);

            // DefaultValue only affects rows added to the table after this point. It does not
            // change the FKUserID of rows that already exist. The user ID is stored as a string.
            dsSysDefault.Tables[0].Columns["FKUserID"].DefaultValue = objSystemDef.UserID.ToString();
            // After AcceptChanges, every row is marked Unchanged and HasChanges() returns false.
            // Anything downstream that selects rows by RowState will see no modified rows.
            dsSysDefault.AcceptChanges();

            // Whether the branch and password-policy changes are applied is decided inside
            // blSetSysDefault, through these two flags. This method forwards them as they are.
            return blSetSysDefault(dsSysDefault, ChangeBranch, ChangePWDPolicy);
        }
        #endregion
    }
}
