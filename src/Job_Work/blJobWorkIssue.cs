/*
 * Specialises job work for issues. SetDefaults builds a blGeneral helper, relabels dsInvoice with
 * alias PJ_I, tag 353 and stock flag I, and calls blSetProperties again. This happens after
 * blJobWork's constructor has done the same for PJ_O. The blPostSetProperties override supplies
 * the issue's row defaults, captions, procedure names and count checks.
 */
using BrironexDataControls.DataSets;
using SystemClass;
using GeneralClass;

namespace BL.Job_Work
{
    class blJobWorkIssue : blJobWork
    {
        BL.Main.blGeneral objGenreal;

        public blJobWorkIssue()
        {
            SetDefaults();
        }

        public blJobWorkIssue(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes):base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        /// <summary>
        /// This runs after blJobWork's SetDefaults, so the extended properties set here replace the
        /// PJ_O values.
        /// </summary>
        private void SetDefaults()
        {
            objGenreal = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);

            dsInvoice.ExtendedProperties["TranAlias"] = "PJ_I";
            dsInvoice.ExtendedProperties["Tag"] = 353;
            dsInvoice.ExtendedProperties["TranType"] = 'P';
            dsInvoice.ExtendedProperties["StockFlag"] = 'I';
            dsInvoice.ExtendedProperties["PostInAc"] = false;
            blSetProperties();
        }

        /// <summary>
        /// This override does not call base, so blJobWork's saleable return type, tax method and
        /// caption settings are not applied to issue rows.
        /// </summary>
        public override void blPostSetProperties()
        {
            dsInvoice.Detail.IssueTypeColumn.DefaultValue = 'I';
            dsInvoice.Detail.StockFlagColumn.DefaultValue = 'N';

            dsInvoice.Return.IssueTypeColumn.DefaultValue = 'O';
            dsInvoice.Return.StockFlagColumn.DefaultValue = 'O';
            dsInvoice.Return.SrNoColumn.DefaultValue = 1000000;
            dsInvoice.Return.ChallanNoColumn.Caption = "ChallanNo/N";
            dsInvoice.Return.ChallanSrNoColumn.Caption = "ChallanSrNo/N";
            dsInvoice.Return.OrderNoColumn.Caption = "OrderNo/L";
            dsInvoice.Return.OrderSrNoColumn.Caption = "OrderSrNo/L";
            dsInvoice.Detail.UniqueIDColumn.Caption = "UniqueID/N";
            dsInvoice.Detail.ChallanNoColumn.Caption = "ChallanNo/N";
            dsInvoice.Detail.ChallanSrNoColumn.Caption = "ChallanSrNo/N";
            dsInvoice.Detail.FKLotIDColumn.Caption = "FKLotID/N";
            dsInvoice.Detail.MfgDateColumn.Caption = "Mfg. Date/N";
            dsInvoice.Detail.MfgGroupAliasColumn.Caption = "Mfg.Group Alias/N";
            dsInvoice.Detail.MfgGroupNameColumn.Caption = "Mfg.Group Name/N";
            dsInvoice.Detail.ActualQtyColumn.Caption = "Total Qty/L";
            dsInvoice.Detail.ReturnQtyColumn.Caption = "Received Qty/L";
            dsInvoice.Return.ReturnQtyColumn.Caption = "Return Qty/L";
            dsInvoice.Return.QtyColumn.Caption = "Qty";
            dsInvoice.Return.OrderBookQtyColumn.Caption = "Consumed Qty/L";
            dsInvoice.Return.OrderedQtyColumn.Caption = "Issued Qty/L";
            dsInvoice.Return.ActualQtyColumn.Caption = "Balance Qty/L";
            
            ValidateMargin = false;

            // These names, and the key column and table below, differ from
            // blJobWork.blSetBaseProperties. Whichever of the two methods runs last sets the
            // values used.
            DeleteDataSP = "uspJobWorkIssueDelete";
            GetDataSP = "uspJobWorkIssueGet";
            SaveDataSP = "uspJobWorkIssueAddUpd";
            CancelDataSP = "uspJobWorkIssueConvertToDraft";
            GetDataForListSP = "uspJobWorkIssueGetAll";
            GetIDListSP = "uspJobWorkIssueGetIDList";
            GetChallanListSP = "uspGetIssueJobDetailChallan";

            UniqueColumn = "PKJobWorkID";
            TranTableName = "tblJobWorkIssue_Trn";
            // Unlike blJobWork, an issue checks the Return row count (CheckReturnCount) while
            // skipping the Detail count and detail checks.
            SetLotsForReturn = true;
            CheckDetailCount = false;
            CheckReturnCount = true;
            CheckDetails = false;
        }
    }
}
