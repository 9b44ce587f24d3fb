/*
 * Holds the job-work transaction behaviour shared by the issue and receive classes derived from
 * it, on top of blTran. SetDefaults labels dsInvoice with alias PJ_O, tag 355 and its flags, then
 * calls blSetProperties. The two property overrides replace the base's procedure names, validation
 * switches and column defaults. blValidData prepares or rejects rows before handing over to base
 * validation. blCalculateCostRate spreads the purchase cost of the Return rows over the Detail
 * rows in proportion to their sale value.
 */
using BrironexDataControls.DataSets;
using SystemClass;
using GeneralClass;

namespace BL.Job_Work
{
    class blJobWork : BL.Main.blTran
    {
        public blJobWork()
        {
            SetDefaults();
        }

        public blJobWork(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        /// <summary>
        /// For a derived object this runs first, through the base constructor, and the derived
        /// SetDefaults runs after it. The derived class's extended properties therefore overwrite
        /// these values, and blSetProperties is called twice.
        /// </summary>
        private void SetDefaults()
        {
            dsInvoice.ExtendedProperties["TranAlias"] = "PJ_O";
            dsInvoice.ExtendedProperties["Tag"] = 355;
            dsInvoice.ExtendedProperties["TranType"] = 'P';
            dsInvoice.ExtendedProperties["StockFlag"] = 'N';
            dsInvoice.ExtendedProperties["PostInAc"] = false;
            blSetProperties();
        }

        public override void blSetBaseProperties()
        {
            // The base is called first so that the names and switches below replace whatever
            // blTran sets.
            base.blSetBaseProperties();
            GetDataSP = "uspJobWorkGet";
            SaveDataSP = "uspJobWorkAddUpd";
            GetPartyDetailSP = "uspGetVendorInfo";
            CheckRefrencesSP = "uspJobWorkIsExist";
            DeleteDataSP = "uspJobWorkDelete";
            GetDataForListSP = "uspJobWorkGetAll";
            CancelDataSP = "uspJobWorkConvertToDraft";

            UniqueColumn = "PKJobID";
            TranTableName = "tblJobWork_Trn";

            // These switches turn off the footer, reference, batch/colour, rate, price list, zero
            // quantity/rate and detail count checks for job work. blJobWorkReceive turns
            // batch/colour and detail count checking back on.
            ValidateFooter = false;
            ValidateRefrences = false;
            ValidateBatchColor = false;
            ValidateRates = false;
            ApplyPriceList = false;
            CheckZeroQtyNRate = false;
            CheckDetailCount = false;
        }

        public override void blPostSetProperties()
        {
            // Base defaults come first. Detail and Return rows then get the saleable return type
            // and tax calculation method 'N'. blJobWorkReceive calls this and afterwards changes
            // the Detail method to 'T'.
            base.blPostSetProperties();
            dsInvoice.Detail.FKReturnTypeIDColumn.DefaultValue = objReturnTypes.SaleableID;
            dsInvoice.Return.FKReturnTypeIDColumn.DefaultValue = objReturnTypes.SaleableID;
            dsInvoice.Return.SrNoColumn.DefaultValue = 1000000;
            dsInvoice.Return.FreeQtyColumn.Caption = "FreeQty/N";
            dsInvoice.Return.FreeQtyUnitColumn.Caption = "FreeQtyUnit/N";
            dsInvoice.Return.TaxCodeColumn.Caption = "TaxCode/N";
            dsInvoice.Return.TaxForVatColumn.Caption = "TaxForVat/N";
            dsInvoice.Return.TaxRateColumn.Caption = "TaxRate/N";
            dsInvoice.Return.SchemeDiscAmtColumn.Caption = "SchemeDiscAmt/N";
            dsInvoice.Return.SchemeDiscColumn.Caption = "SchemeDisc/N";
            dsInvoice.Return.SchemeDiscTypeColumn.Caption = "SchemeDiscType/N";
            dsInvoice.Return.LotDiscColumn.Caption = "LotDisc/N";
            dsInvoice.Return.TradeDiscAmtColumn.Caption = "TradeDiscAmt/N";
            dsInvoice.Return.TradeDiscColumn.Caption = "TradeDisc/N";
            dsInvoice.Return.SaleRateColumn.Caption = "SaleRate/L";
            dsInvoice.Return.SchemeColumn.Caption = "Scheme/N";
            dsInvoice.Return.TaxCalcMethodColumn.DefaultValue = 'N';

            dsInvoice.Detail.FreeQtyColumn.Caption = "FreeQty/N";
            dsInvoice.Detail.FreeQtyUnitColumn.Caption = "FreeQtyUnit/N";
            dsInvoice.Detail.TaxCodeColumn.Caption = "TaxCode/N";
            dsInvoice.Detail.TaxForVatColumn.Caption = "TaxForVat/N";
            dsInvoice.Detail.TaxRateColumn.Caption = "TaxRate/N";
            dsInvoice.Detail.SchemeDiscAmtColumn.Caption = "SchemeDiscAmt/N";
            dsInvoice.Detail.SchemeDiscColumn.Caption = "SchemeDisc/N";
            dsInvoice.Detail.SchemeDiscTypeColumn.Caption = "SchemeDiscType/N";
            dsInvoice.Detail.LotDiscColumn.Caption = "LotDisc/N";
            dsInvoice.Detail.TradeDiscAmtColumn.Caption = "TradeDiscAmt/N";
            dsInvoice.Detail.TradeDiscColumn.Caption = "TradeDisc/N";
            dsInvoice.Detail.TaxCalcMethodColumn.DefaultValue = 'N';
            dsInvoice.Detail.SchemeColumn.Caption = "Scheme/N";
            dsInvoice.Detail.TaxCalcMethodColumn.DefaultValue = 'N';
        }

        public override dsMessage blValidData()
        {
            drDetail[] rows;
            // With a linked receipt (FKRcptID above 0), Detail rows with zero Qty, and Return rows
            // with zero Qty and zero ReturnQty, get ModeForm 2 before base validation runs.
            if (dsInvoice.Transaction[0].FKRcptID > 0)
            {
                rows = dsInvoice.Detail.GetSelectedRows("Qty=0");
                foreach (drDetail dr in rows)
                    dr["ModeForm"] = 2;
                rows = dsInvoice.Return.GetSelectedRows("Qty=0 And ReturnQty=0");
                foreach (drDetail dr in rows)
                    dr["ModeForm"] = 2;
            }
            else if (TranAlias == "PJ_R" && dsInvoice.Transaction[0].FKRcptID == 0)
            {
                // Without a linked receipt, a receive (alias PJ_R) fails at once with the SelJW
                // header error and skips base validation. Other aliases go straight to base
                // validation.
                dsMessages = new dsMessage();
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("SelJW"), "Header");
                return dsMessages;
            }

            // The method returns the dsMessages field rather than the value returned by
            // base.blValidData.
            base.blValidData();
            return dsMessages;
        }

        public System.Data.DataTable blGetJobWorkData(long FKPartyID, char JStatus, long FKID, long FKSeriesID)
        {
            // The current user's ID is sent alongside the filters. Names and values pair by
            // position.
            string[] cParName = new string[] { "PartyID", "FKUserID", "JobStatus", "FKID", "FKSeriesID" };
            object[] cParValue = new object[] { FKPartyID, objSystemDef.UserID, JStatus, FKID, FKSeriesID };
            return GlobalConnection.GetDataTable("uspGetJobWorkData", cParName, cParValue, ConnectionString);
        }

        public void blCalculateCostRate(dsPurchase dsJobWork, bool UpdateLot, ref decimal SaleCost, ref decimal NetPurchCost, ref decimal MRPCost)
        { 
            BL.Main.blGeneral objGenreal = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            decimal rate = 0.0M, apptCost = 0.0M, RCostRate = 0.0M;
            
            // RateFactor and MRPFactor start at 1 and are not reset per row. A row whose Color
            // lacks the RateFactor: prefix uses the factor from the last row that had one.
            int RateFactor = 1, MRPFactor = 1;
            NetPurchCost = 0.0M; 
            SaleCost = 0.0M;
            MRPCost = 0.0M; 
            foreach (drDetail drR in dsJobWork.Return.Rows)
            {
                // Color can carry "RateFactor:" followed by the factor. Up to 9 characters after
                // the 11-character prefix are parsed, so "RateFactor:12" gives Substring(11, 2) =
                // "12" and RateFactor 12.
                if (drR["Color"].ToString().Length > 11 && ((string)drR["Color"]).Substring(0, 11) == "RateFactor:")
                {
                    RateFactor = (GeneralClass.BrironexConvert.ToInt32(GeneralClass.BrironexConvert.ToDecimal(((string)drR["Color"]).Substring(11, System.Math.Min(((string)drR["Color"]).Length - 11, 9)))));
                }
                // Each Return row adds its ReturnQty priced at PurchaseRate to NetPurchCost, and
                // priced at Rate to RCostRate. Both go through blGetGrossAmt with the row's units,
                // ProdConv1 and RateFactor.
                NetPurchCost += blGetGrossAmt((char)drR["PurchaseRateUnit"], (char)drR["QtyUnit"], (decimal)drR["ReturnQty"], (decimal)drR["PurchaseRate"], (decimal)drR["ProdConv1"], RateFactor);
                RCostRate += blGetGrossAmt((char)drR["RateUnit"], (char)drR["QtyUnit"], (decimal)drR["ReturnQty"], (decimal)drR["Rate"], (decimal)drR["ProdConv1"], RateFactor);
            }

            foreach (drDetail dr in dsJobWork.Detail.Rows)
            {
                if (dr["Color"].ToString().Length > 11 && ((string)dr["Color"]).Substring(0, 11) == "RateFactor:")
                {
                    RateFactor = GeneralClass.BrironexConvert.ToInt32(GeneralClass.BrironexConvert.ToDecimal(((string)dr["Color"]).Substring(11, System.Math.Min(((string)dr["Color"]).Length - 11, 9))));
                    // Detail Color strings longer than 31 characters also carry the MRP factor,
                    // read from index 32 to the end.
                    if (((string)dr["Color"]).Length > 31)
                        MRPFactor = GeneralClass.BrironexConvert.ToInt32(GeneralClass.BrironexConvert.ToDecimal(((string)dr["Color"]).Substring(32)));
                }
                // SaleCost and MRPCost total the Detail rows' Qty at SaleRate and at MRP, using
                // MRPFactor rather than RateFactor.
                SaleCost += blGetGrossAmt((char)dr["MRPUnit"], (char)dr["QtyUnit"], (decimal)dr["Qty"], (decimal)dr["SaleRate"], (decimal)dr["ProdConv1"], MRPFactor);
                MRPCost += blGetGrossAmt((char)dr["MRPUnit"], (char)dr["QtyUnit"], (decimal)dr["Qty"], (decimal)dr["MRP"], (decimal)dr["ProdConv1"], MRPFactor);
            }
            //Cost Price must b applied at Minimum Sale Unit. If any RateUnit Rate may change.
            foreach (drDetail dr in dsJobWork.Detail.Rows)
            {
                // This guards the division. When the Detail rows have no sale value, CostRate is
                // left unchanged on every row.
                if (SaleCost > 0.0M)
                {
                    // The purchase total is shared out by sale value. With NetPurchCost 500 and
                    // SaleCost 1000, a row with SaleRate 40 gets rate 20 before unit conversion.
                    rate = NetPurchCost / SaleCost * (decimal)dr["SaleRate"];
                    apptCost = RCostRate / SaleCost * (decimal)dr["SaleRate"];
                    // Factors are read again per row because the previous loop left them at the
                    // last Detail row's values.
                    if (dr["Color"].ToString().Length > 11 && ((string)dr["Color"]).Substring(0, 11) == "RateFactor:")
                    {
                        RateFactor = GeneralClass.BrironexConvert.ToInt32(GeneralClass.BrironexConvert.ToDecimal(((string)dr["Color"]).Substring(11, System.Math.Min(((string)dr["Color"]).Length - 11 ,9))));
                        if (((string)dr["Color"]).Length > 31)
                            MRPFactor = GeneralClass.BrironexConvert.ToInt32(GeneralClass.BrironexConvert.ToDecimal(((string)dr["Color"]).Substring(32)));
                    }
                    //The rate is coverted to MinorUnit
                    ConvertRate((char)dr["MRPUnit"], (char)dr["RateUnit"], (decimal)dr["ProdConv1"], MRPFactor, RateFactor, ref rate);
                    ConvertRate((char)dr["MRPUnit"], (char)dr["RateUnit"], (decimal)dr["ProdConv1"], MRPFactor, RateFactor, ref apptCost);
                    dr["CostRate"] = rate;
                    // With UpdateLot, the converted rate is also written against the row's product
                    // and lot through blUpdateCostRate.
                    if (UpdateLot)
                    {
                        blUpdateCostRate((long)dr["FKProdID"], dr.FKLotID, rate);
                    }
                }
            }
        }
    }
}
