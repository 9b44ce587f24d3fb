/*
 * Specialises job work for receipts. SetDefaults relabels dsInvoice with alias PJ_R, tag 354 and
 * PostInAc true, then calls blSetProperties again. blPostSetProperties adds receive defaults on
 * top of blJobWork's, and keeps the issue's save, cancel, list and challan procedures and table
 * but uses its own get and delete procedures. blSaveData marks the whole net amount as credit
 * before the base save. blUpdateKeepMatrial sets Return quantities from the consumed and issued
 * figures.
 */
using BrironexDataControls.DataSets;
using SystemClass;
using GeneralClass;

namespace BL.Job_Work
{
    class blJobWorkReceive: blJobWork
    {
        public blJobWorkReceive()
        {
            SetDefaults();
        }

        public blJobWorkReceive(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes):base (ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            dsInvoice.ExtendedProperties["TranAlias"] = "PJ_R";
            dsInvoice.ExtendedProperties["Tag"] = 354;
            dsInvoice.ExtendedProperties["TranType"] = 'P';
            dsInvoice.ExtendedProperties["StockFlag"] = 'I';
            dsInvoice.ExtendedProperties["PostInAc"] = true;
            blSetProperties();
        }

        public override void blPostSetProperties()
        {
            // The base runs first, so the changes below replace blJobWork's values. For example,
            // tax method 'T' and caption "TaxCode/L" replace 'N' and "TaxCode/N".
            base.blPostSetProperties();
            dsInvoice.Detail.IssueTypeColumn.DefaultValue = 'I';
            dsInvoice.Return.IssueTypeColumn.DefaultValue = 'O';
            dsInvoice.Detail.StockFlagColumn.DefaultValue = 'I';
            dsInvoice.Return.StockFlagColumn.DefaultValue = 'N';
            dsInvoice.Return.SrNoColumn.DefaultValue = 1000000;
            dsInvoice.Detail.OrderNoColumn.Caption = "Order No/L";
            dsInvoice.Detail.OrderSrNoColumn.Caption = "Order SrNo/L";
            dsInvoice.Return.OrderNoColumn.Caption = "Order No/N";
            dsInvoice.Return.OrderSrNoColumn.Caption = "Order SrNo/N";
            dsInvoice.Detail.ChallanNoColumn.Caption = "Challan No/N";
            dsInvoice.Detail.ChallanSrNoColumn.Caption = "Challan SrNo/N";
            dsInvoice.Return.ChallanNoColumn.Caption = "Challan No/N";
            dsInvoice.Return.ChallanSrNoColumn.Caption = "Challan SrNo/N";
            dsInvoice.Return.ReturnQtyColumn.Caption = "Return Qty";
            dsInvoice.Return.OrderBookQtyColumn.Caption = "Consumed Qty/L";
            dsInvoice.Return.OrderedQtyColumn.Caption = "Issued Qty/L";
            dsInvoice.Return.ActualQtyColumn.Caption = "Balance Qty/L";
            dsInvoice.Detail.ActualQtyColumn.Caption = "Total Qty/L";
            dsInvoice.Detail.ReturnQtyColumn.Caption = "Received Qty/L";
            dsInvoice.Detail.TaxCalcMethodColumn.DefaultValue = 'T';
            dsInvoice.Detail.SaleRateColumn.Caption = "Sale Rate";
            dsInvoice.Detail.TaxCodeColumn.Caption = "TaxCode/L";
            
            ValidateMargin = false;
            
            DeleteDataSP = "uspJobWorkReceiveDelete";
            GetDataSP = "uspJobWorkReceiveGet";
            // Save, cancel, list, ID list and challan procedures, and TranTableName, are the
            // issue's. Only the get and delete procedures differ from blJobWorkIssue.
            SaveDataSP = "uspJobWorkIssueAddUpd";
            CancelDataSP = "uspJobWorkIssueConvertToDraft";
            GetDataForListSP = "uspJobWorkIssueGetAll";
            GetIDListSP = "uspJobWorkIssueGetIDList";
            GetChallanListSP = "uspGetIssueJobDetailChallan";

            UniqueColumn = "PKJobWorkID";
            TranTableName = "tblJobWorkIssue_Trn";
            // These re-enable the batch/colour and detail count checks turned off in
            // blJobWork.blSetBaseProperties, and also turn on detail checking.
            ValidateBatchColor = true;
            CheckDetailCount = true;
            CheckDetails = true;
        }

        public void blUpdateKeepMatrial()
        {
            // Sets the header narration to "C". Each Return row then gets a Qty equal to the
            // larger of OrderBookQty (consumed) and OrderedQty (issued): consumed 8 and issued 10
            // gives 10, and on a tie OrderedQty is used, which is the same value.
            dsInvoice.Transaction[0].VoucherNarration = "C";

            foreach (drDetail dr in dsInvoice.Return.Rows)
            {
                if ((decimal)dr["OrderBookQty"] > (decimal)dr["OrderedQty"])
                {
                    dr["Qty"] = (decimal)dr["OrderBookQty"];
                }
                else
                {
                    dr["Qty"] = (decimal)dr["OrderedQty"];
                }
            }
        }

        public override long blSaveData(bool GenerateNewLotNo, ref string ErrorMessage)
        {
            // The whole net amount is set as credit before the base save, so the base receives a
            // header with CreditAmt equal to NetAmt. ErrorMessage and the returned ID come
            // straight from the base.
            dsInvoice.Transaction[0].Credit = true;
            dsInvoice.Transaction[0].CreditAmt = dsInvoice.Transaction[0].NetAmt;
            long PKID = base.blSaveData(GenerateNewLotNo, ref ErrorMessage);
            return PKID;
        }

        public System.Data.DataSet blGetJobWork()
        {
            // Uses the same procedure as blGetJobWorkData, but filters only by the current user
            // and returns a full DataSet.
            string[] cParName = new string[] { "FKUserID" };
            object[] cParValue = new object[] { objSystemDef.UserID };
            return GlobalConnection.GetDataSet("uspGetJobWorkData", cParName, cParValue, ConnectionString);
        }
    }
}
