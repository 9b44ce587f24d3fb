/*
 * Sets up a lot entry on top of the purchase base. It keeps the base's dataset, gives it its own
 * alias and flags, switches off several base validations and appends /N to many detail captions.
 * Each override calls the base version first and only then changes values, so the base defaults
 * are in place before they are narrowed.
 */
using SystemClass;
using System.Data;
using GeneralClass;

namespace BL.Purchase
{
    class blProductLot : blPurchase
    {
        #region Constructors
        /// <summary>
        /// Both constructors run the base constructor first and then SetDefaults, which writes into
        /// the dsInvoice the base already holds rather than creating a new one.
        /// </summary>
        public blProductLot() : base()
        {
            SetDefaults();
        }

        public blProductLot(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }


        #endregion

        #region SetDefaults
        /// <summary>
        /// These overwrite any extended properties with the same keys already on dsInvoice, so
        /// blSetProperties runs with the lot entry's alias, tag, transaction type, stock flag and
        /// PostInAc set to false.
        /// </summary>
        private void SetDefaults()
        {
            dsInvoice.ExtendedProperties["TranAlias"] = "PPSL";
            dsInvoice.ExtendedProperties["Tag"] = 0;
            dsInvoice.ExtendedProperties["TranType"] = 'P';
            dsInvoice.ExtendedProperties["StockFlag"] = 'I';
            dsInvoice.ExtendedProperties["PostInAc"] = false;
            blSetProperties();
        }

        /// <summary>
        /// After the base names its procedures, the reference, party, margin, footer and date
        /// validation flags are turned off for this entry.
        /// </summary>
        public override void blSetBaseProperties()
        {
            base.blSetBaseProperties();
            ValidateRefrences = false;
            ValidateParty = false;
            ValidateMargin = false;
            ValidateFooter = false;
            ValidateDate = false;
        }

        /// <summary>
        /// The base captions are applied first and then overwritten here for the quantity, free
        /// quantity, amount, tax, discount, scheme and charge columns.
        /// </summary>
        public override void blPostSetProperties()
        {
            base.blPostSetProperties();
            ((DataColumn)dsInvoice.Detail.QtyColumn).Caption = "Qty/N";
            ((DataColumn)dsInvoice.Detail.QtyUnitDescColumn).Caption = "QtyUnitDesc/N";
            ((DataColumn)dsInvoice.Detail.FreeQtyColumn).Caption = "FreeQty/N";
            ((DataColumn)dsInvoice.Detail.FreeQtyUnitDescColumn).Caption = "FreeQtyUnitDesc/N";
            ((DataColumn)dsInvoice.Detail.TotalAftDiscColumn).Caption = "Amount/N";
            ((DataColumn)dsInvoice.Detail.TaxCodeColumn).Caption = "TaxCode/N";
            ((DataColumn)dsInvoice.Detail.TaxableAmtColumn).Caption = "TaxableAmt/N";
            ((DataColumn)dsInvoice.Detail.TaxAmtColumn).Caption = "TaxAmt/N";
            ((DataColumn)dsInvoice.Detail.TaxRateColumn).Caption = "TaxRate/N";
            ((DataColumn)dsInvoice.Detail.TradeDiscColumn).Caption = "TradeDisc/N";
            ((DataColumn)dsInvoice.Detail.TradeDiscAmtColumn).Caption = "TradeDiscAmt/N";
            ((DataColumn)dsInvoice.Detail.LotDiscColumn).Caption = "LotDisc/N";
            ((DataColumn)dsInvoice.Detail.SchemeDiscColumn).Caption = "SchemeDisc/N";
            ((DataColumn)dsInvoice.Detail.SchemeDiscTypeColumn).Caption = "SchemeDiscType/N";
            ((DataColumn)dsInvoice.Detail.SchemeDiscAmtColumn).Caption = "SchemeDiscAmt/N";
            ((DataColumn)dsInvoice.Detail.FreeColumn).Caption = "Free/N";
            ((DataColumn)dsInvoice.Detail.ChargedColumn).Caption = "Charged/N";
            ((DataColumn)dsInvoice.Detail.FutureSchemeColumn).Caption = "FutureScheme/N";
            ((DataColumn)dsInvoice.Detail.AdSCAmtColumn).Caption = "AdSCAmt/N";
            ((DataColumn)dsInvoice.Detail.AdSCAmt1Column).Caption = "AdSCAmt1/N";
            ((DataColumn)dsInvoice.Detail.AdSCAmt2Column).Caption = "AdSCAmt2/N";
            ((DataColumn)dsInvoice.Detail.AdSCAmt3Column).Caption = "AdSCAmt3/N";
            ((DataColumn)dsInvoice.Detail.AdSCRateColumn).Caption = "AdSCRate/N";
            ((DataColumn)dsInvoice.Detail.AdSCRate1Column).Caption = "AdSCRate1/N";
            ((DataColumn)dsInvoice.Detail.AdSCRate2Column).Caption = "AdSCRate2/N";
            ((DataColumn)dsInvoice.Detail.AdSCRate3Column).Caption = "AdSCRate3/N";
            ((DataColumn)dsInvoice.Detail.SCAmtColumn).Caption = "SCAmt/N";
            ((DataColumn)dsInvoice.Detail.SCRateColumn).Caption = "SCRate/N";
        }
        #endregion
    }
}
