/*
 * Records a product conversion on top of the shared blTran pipeline: the Detail table holds the
 * input lines that are consumed and the Return table the output lines that are produced, as the
 * recipe loading and the 'I'/'O' issue-type defaults map them. A document can be filled from a
 * recipe, have its input quantities rescaled to the entered output quantity, then be validated and
 * saved. Before each save, CalculateCostRate spreads the total cost of the inputs across the
 * outputs in proportion to their sale value. blUpdateNetCostRate reruns that allocation over saved
 * documents in a date range and passes the new cost rates to lots. Rows whose ModeForm is 2 are
 * treated as excluded by most loops here.
 */
using System;
using System.Data;
using System.Linq;
using SystemClass;
using DataSets = BrironexDataControls.DataSets;

namespace BL.Inventory
{
    class blProductConversion : Main.blTran
    {
        /// <summary>
        /// Recipe loader shared by blGetSetDataFromRecipe and blReCalculateQty; each call to
        /// blGetUniqueData reloads its dsRecipe, so it holds whichever recipe was read last.
        /// </summary>
        blRecipe objRecipe;

        public blProductConversion()
        {
            SetDefaults();
        }

        public blProductConversion(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        /// <summary>
        /// Sets the transaction metadata before blSetProperties runs, then creates the recipe
        /// loader with the connection settings the instance has at that point.
        /// </summary>
        private void SetDefaults()
        {
            this.dsInvoice.ExtendedProperties["TranAlias"] = "CONV";
            this.dsInvoice.ExtendedProperties["Tag"] = 343;
            this.dsInvoice.ExtendedProperties["TranType"] = 'S';
            this.dsInvoice.ExtendedProperties["StockFlag"] = 'O';
            this.dsInvoice.ExtendedProperties["PostInAc"] = false;
            blSetProperties();
            this.objRecipe = new blRecipe(ConnectionString, objSystemDef, objReturnTypes);
        }
        /// <summary>
        /// Adjusts the base column setup for conversions, registers the stored procedures and key
        /// used for load, save, delete and listing, and chooses which base validations apply.
        /// </summary>
        public override void blSetBaseProperties()
        {
            base.blSetBaseProperties();
            // Both input and output lines default to the saleable return type.
            this.dsInvoice.Detail.FKReturnTypeIDColumn.DefaultValue = this.objReturnTypes.SaleableID;
            this.dsInvoice.Return.FKReturnTypeIDColumn.DefaultValue = this.objReturnTypes.SaleableID;
            // Tax, scheme, trade and lot discount columns get an "/N" caption suffix and rate
            // columns an "/L" suffix; the suffix strings are read elsewhere in the program.
            this.dsInvoice.Detail.FreeQtyColumn.Caption = "FreeQty/N";
            this.dsInvoice.Detail.FreeQtyUnitColumn.Caption = "FreeQtyUnit/N";
            this.dsInvoice.Detail.TaxableAmtColumn.Caption = "TaxableAmt/N";
            this.dsInvoice.Detail.TaxAmtColumn.Caption = "TaxAmt/N";
            this.dsInvoice.Detail.TaxCalcMethodColumn.Caption = "TaxCalcMethod/N";
            this.dsInvoice.Detail.TaxCalcMethodDescColumn.Caption = "TaxCalcMethodDesc/N";
            this.dsInvoice.Detail.TaxCodeColumn.Caption = "TaxCode/N";
            this.dsInvoice.Detail.TaxForVatColumn.Caption = "TaxForVat/N";
            this.dsInvoice.Detail.TaxRateColumn.Caption = "TaxRate/N";
            this.dsInvoice.Detail.SchemeDiscAmtColumn.Caption = "SchemeDiscAmt/N";
            this.dsInvoice.Detail.SchemeDiscColumn.Caption = "SchemeDisc/N";
            this.dsInvoice.Detail.SchemeDiscTypeColumn.Caption = "SchemeDiscType/N";
            this.dsInvoice.Detail.LotDiscColumn.Caption = "LotDisc/N";
            this.dsInvoice.Detail.TradeDiscAmtColumn.Caption = "TradeDiscAmt/N";
            this.dsInvoice.Detail.TradeDiscColumn.Caption = "TradeDisc/N";
            this.dsInvoice.Detail.SaleRateColumn.Caption = "SaleRate/L";
            this.dsInvoice.Detail.TaxCalcMethodColumn.DefaultValue = 'N';

            this.dsInvoice.Return.FreeQtyColumn.Caption = "FreeQty/N";
            this.dsInvoice.Return.FreeQtyUnitColumn.Caption = "FreeQtyUnit/N";
            this.dsInvoice.Return.TaxableAmtColumn.Caption = "TaxableAmt/N";
            this.dsInvoice.Return.TaxAmtColumn.Caption = "TaxAmt/N";
            this.dsInvoice.Return.TaxCalcMethodColumn.Caption = "TaxCalcMethod/N";
            this.dsInvoice.Return.TaxCalcMethodDescColumn.Caption = "TaxCalcMethodDesc/N";
            this.dsInvoice.Return.TaxCodeColumn.Caption = "TaxCode/N";
            this.dsInvoice.Return.TaxForVatColumn.Caption = "TaxForVat/N";
            this.dsInvoice.Return.TaxRateColumn.Caption = "TaxRate/N";
            this.dsInvoice.Return.SchemeDiscAmtColumn.Caption = "SchemeDiscAmt/N";
            this.dsInvoice.Return.SchemeDiscColumn.Caption = "SchemeDisc/N";
            this.dsInvoice.Return.SchemeDiscTypeColumn.Caption = "SchemeDiscType/N";
            this.dsInvoice.Return.LotDiscColumn.Caption = "LotDisc/N";
            this.dsInvoice.Return.TradeDiscAmtColumn.Caption = "TradeDiscAmt/N";
            this.dsInvoice.Return.TradeDiscColumn.Caption = "TradeDisc/N";
            this.dsInvoice.Return.RateColumn.Caption = "Rate/L";
            this.dsInvoice.Return.LotAliasColumn.Caption = "LotAlias";
            this.dsInvoice.Return.MfgGroupNameColumn.Caption = "Mfg.Group Name";
            this.dsInvoice.Return.TaxCalcMethodColumn.DefaultValue = 'N';

            // Issue type separates inputs ('I') from outputs ('O'); SetDetailData overwrites it
            // with the recipe line's Type.
            this.dsInvoice.Detail.IssueTypeColumn.DefaultValue = 'I';
            this.dsInvoice.Return.IssueTypeColumn.DefaultValue = 'O';

            // Every data operation of the base class goes through these procedures, keyed by
            // PKProdConvID in tblProdConv_Trn.
            GetDataSP = "uspProdConvGet";
            SaveDataSP = "uspProdConvAddUpd";
            DeleteDataSP = "uspProdConvDelete";
            CancelDataSP = "uspProdConvConvertToDraft";
            GetDataForListSP = "uspProdConvGetAll";
            GetIDListSP = "uspProdConvGetIDList";
            UniqueColumn = "PKProdConvID";
            TranTableName = "tblProdConv_Trn";
            // Party, location, rates, references, margin and footer checks are off, and the price
            // list is not applied. Batch and colour are still validated. blValidateFooter below is
            // an override that runs its own in/out quantity check before calling the base.
            ValidateFooter = false; ValidateRefrences = false; ValidateMargin = false; ValidateBatchColor = true;
            ValidateRates = false; ValidateParty = false; ValidateLocation = false;
            ApplyPriceList = false;
            SetLotsForReturn = true;

            this.dsInvoice.Detail.BestBeforeColumn.Caption = "BestBefore";
            this.dsInvoice.Detail.BestBeforeUnitColumn.Caption = "BestBefore Unit";
            // Sends the image database name as an extra parameter on the base calls.
            ExtraParamArray = new string[] { "DBName" };
            ExtraValueArray = new object[] { SystemClass.General.gblstrImageDBName };
        }

        /// <summary>
        /// Excludes blank lines, runs the base checks, then requires a recipe when ordering is not
        /// allowed and at least one usable output line. Messages collect in dsMessages, which is
        /// returned; the base method's own return value is ignored.
        /// </summary>
        public override BrironexDataControls.DataSets.dsMessage blValidData()
        {
            string ErrMsg = "";

            // When the document is tied to a recipe (FKReferByID1, which blReCalculateQty loads as
            // the recipe ID), lines with zero quantity are set to ModeForm 2 so the base checks
            // skip them. A null Qty would make the decimal casts throw.
            if (dsInvoice.Transaction[0].FKReferByID1 > 0)
            {
                foreach (DataSets.drDetail drInput in dsInvoice.Detail.Rows)
                {
                    if ((decimal)drInput["Qty"] == 0)
                        drInput["ModeForm"] = 2;
                }
                foreach (DataSets.drDetail drOutput in dsInvoice.Return.Rows)
                {
                    if ((decimal)drOutput["Qty"] == 0)
                        drOutput["ModeForm"] = 2;
                }
            }
            base.blValidData();
            // With no recipe reference, this message is added only when AllowOrder is false.
            if (dsInvoice.Transaction[0].AllowOrder == false && dsInvoice.Transaction[0].FKReferByID1 == 0)
                this.SetHeaderMsg(GlobalError.GetMessage("EntryWORecipe"));

            // An output line with no product counts as excluded. This runs after the base
            // validation, so the base checks still see those lines.
            foreach (DataSets.drDetail drOutput in dsInvoice.Return.Rows)
            {
                if ((long)drOutput["FKProdID"] == 0)
                    drOutput["ModeForm"] = 2;
            }

            DataSets.drDetail[] drResult;
            // If nothing is left in the output grid, the error is raised. ErrMsg is empty here, so
            // the message starts with a comma.
            drResult = dsInvoice.Return.GetSelectedRows("ModeForm<>2");
            if (drResult.Length == 0)
            {
                ErrMsg = ErrMsg + "," + GlobalError.GetMessage("OutGrdNtEmp");
                this.SetHeaderMsg(ErrMsg);
            }

            return dsMessages;
        }
        /// <summary>
        /// For each active input line, compares the total TotalQtyUnit2 of its ProdProduct on the
        /// input side with the output side, and reports a product whose two totals both exceed zero
        /// but differ. For example, inputs 5 and 3 against an output of 8 pass, while an output of
        /// 6 is reported. An output total of 0 is not checked. The base footer validation then
        /// runs.
        /// </summary>
        public override void blValidateFooter(ref string errMessage, ref int Flag)
        {
            decimal tmpInQty = 0, TmpOutQty = 0;
            foreach (DataSets.drDetail drInput in dsInvoice.Detail.Rows)
            {
                if (!((int)drInput["ModeForm"] == 2))
                {
                    // Single quotes are doubled so the product text can sit inside a DataTable
                    // filter literal. Both sums leave out excluded rows.
                    tmpInQty = dsInvoice.Detail.ComputeSum("TotalQtyUnit2", "ProdProduct='" + drInput["ProdProduct"].ToString().Replace("'", "''") + "' And ModeForm<>2");
                    TmpOutQty = dsInvoice.Return.ComputeSum("TotalQtyUnit2", "ProdProduct='" + drInput["ProdProduct"].ToString().Replace("'", "''") + "' And ModeForm<>2");
                    if (TmpOutQty > 0 && tmpInQty > 0 && TmpOutQty != tmpInQty)
                    {
                        blSetErrorMessage(dsMessages, GlobalError.GetMessage("InOutQty"), (string)drInput["ProdProduct"]);
                    }
                }
            }
            base.blValidateFooter(ref errMessage, ref Flag);
        }
        /// <summary>
        /// Output CostRate, PurchaseRate and GrossAmt are recalculated on the live document before
        /// the base save writes it. The lot table is not touched (UpdateLot false), and the
        /// returned totals are discarded.
        /// </summary>
        public override long blSaveData(bool GenerateNewLotNo, ref string ErrorMessage)
        {
            decimal SaleCost = 0, NetPurchCost = 0, MRPCost = 0;
            CalculateCostRate(dsInvoice, false, ref SaleCost, ref NetPurchCost, ref MRPCost);
            return base.blSaveData(GenerateNewLotNo, ref ErrorMessage);
        }
        /// <summary>
        /// Lists the tables that the base class works on for this transaction. ImageDtl is included
        /// only when the dataset has that table; otherwise its slot is null.
        /// </summary>
        public override void SetTableList()
        {
            base.SetTableList();
            dtList = new DataTable[] {dtTransaction,dtDetail,dtReturn,dsInvoice.ProdUniqueMas,dsInvoice.ProdUniqueMasReturn,
                dsInvoice.Tables.Contains ("ImageDtl") ? dsInvoice.Tables["ImageDtl"] : null};
        }
        /// <summary>
        /// Allocates input cost to output lines. It first sums input gross amounts at CostRate
        /// (NetPurchCost) and at PurchaseRate (XRate), and output gross amounts at the billing rate
        /// (SaleCost). Each output then gets CostRate = NetPurchCost / SaleCost × its billing rate,
        /// and PurchaseRate the same way from XRate. For example, with inputs costing 600, output A
        /// at rate 10 and output B at 20, and SaleCost 600, the ratio is 1, so A costs 10 and B
        /// costs 20. If inputs cost 300, the ratio is 0.5, giving 5 and 10. SaleCost and
        /// NetPurchCost are returned by ref; MRPCost is left untouched.
        /// </summary>
        public void CalculateCostRate(DataSets.dsPurchase dsProdConv, bool UpdateLot, ref decimal SaleCost, ref decimal NetPurchCost, ref decimal MRPCost)
        {
            decimal XMRP = 0, XRate = 0, YMRP = 0;
            decimal Qty = 0;
            int PQRateFactor = 1, SQRateFactor = 1;
            NetPurchCost = 0; SaleCost = 0;

            DataSets.drTransaction drInvoice;
            drInvoice = dsProdConv.Transaction[0];

            string SaleFieldName;
            // BillingRate chooses which output column values the outputs; any code not listed
            // falls back to PurchaseRate.
            if (drInvoice.BillingRate == "M")
                SaleFieldName = "MRP";
            else if (drInvoice.BillingRate == "S")
                SaleFieldName = "SaleRate";
            else if (drInvoice.BillingRate == "P")
                SaleFieldName = "PurchaseRate";
            else if (drInvoice.BillingRate == "T")
                SaleFieldName = "TradeRate";
            else if (drInvoice.BillingRate == "D")
                SaleFieldName = "DistributionRate";
            else if (drInvoice.BillingRate == "C")
                SaleFieldName = "CostRate";
            else
                SaleFieldName = "PurchaseRate";

            // Location-specific sales rates apply only when branch composition is on and the entry
            // date lies within the configured start and end dates. A bound equal to
            // DateTime.MinValue counts as open.
            bool AllowLocSpecific;
            if (objSystemDef.BranchComposition)
                if (objSystemDef.BranchCompIDate == DateTime.MinValue || drInvoice.EntryDate.Date >= objSystemDef.BranchCompIDate)
                    if (objSystemDef.BranchCompVDate == DateTime.MinValue || drInvoice.EntryDate.Date <= objSystemDef.BranchCompVDate)
                        AllowLocSpecific = true;
                    else
                        AllowLocSpecific = false;
                else
                    AllowLocSpecific = false;
            else
                AllowLocSpecific = false;

            foreach (DataSets.drDetail drInput in dsProdConv.Detail.Rows)
            {
                if ((int)drInput["ModeForm"] == 2)
                    continue;
                PQRateFactor = 1;
                // A Color text starting with "RateFactor:" carries a factor in up to nine
                // characters after the prefix, for example "RateFactor:12" gives 12. Without the
                // prefix the factor stays 1. The prefix is written into Color by SetDetailData
                // from the recipe.
                if (drInput["Color"].ToString().Length > 11 && ((string)drInput["Color"]).Substring(0, 11) == "RateFactor:")
                {
                    PQRateFactor = GeneralClass.BrironexConvert.ToInt32(GeneralClass.BrironexConvert.ToDecimal(((string)drInput["Color"]).Substring(11, Math.Min(((string)drInput["Color"]).Length - 11, 9))));
                }
                // Excluded input lines add nothing. The gross amount conversion itself is done by
                // blGetGrossAmt from rate unit, quantity unit, quantity, rate, ProdConv1 and
                // factor.
                NetPurchCost += blGetGrossAmt((char)drInput["PurchaseRateUnit"], (char)drInput["QtyUnit"], (decimal)drInput["Qty"], (decimal)drInput["CostRate"], (decimal)drInput["ProdConv1"], PQRateFactor);

                XRate += blGetGrossAmt((char)drInput["RateUnit"], (char)drInput["QtyUnit"], (decimal)drInput["Qty"], (decimal)drInput["PurchaseRate"], (decimal)drInput["ProdConv1"], PQRateFactor);
            }

            foreach (DataSets.drDetail drOutput in dsProdConv.Return.Rows)
            {
                if ((int)drOutput["ModeForm"] == 2)
                    continue;
                SQRateFactor = 1;
                if (drOutput["Color"].ToString().Length > 11 && ((string)drOutput["Color"]).Substring(0, 11) == "RateFactor:")
                {
                    // For outputs, the factor parsed after the prefix is not used in this loop.
                    // Only the text from index 32 onward, present when Color is longer than 31
                    // characters, sets SQRateFactor, which scales the sale value.
                    PQRateFactor = GeneralClass.BrironexConvert.ToInt32(GeneralClass.BrironexConvert.ToDecimal(((string)drOutput["Color"]).Substring(11, Math.Min(((string)drOutput["Color"]).Length - 11, 9))));

                    if (((string)drOutput["Color"]).Length > 31)
                        SQRateFactor = GeneralClass.BrironexConvert.ToInt32(GeneralClass.BrironexConvert.ToDecimal(((string)drOutput["Color"]).Substring(32)));

                }

                // SaleCost is valued at MRPUnit with the billing-rate column, while Qty totals
                // TotalQty as a fallback divisor.
                SaleCost += blGetGrossAmt((char)drOutput["MRPUnit"], (char)drOutput["QtyUnit"], (decimal)drOutput["Qty"], (decimal)drOutput[SaleFieldName], (decimal)drOutput["ProdConv1"], SQRateFactor);
                Qty += (decimal)drOutput["TotalQty"];
            }
            // When the outputs have no sale value, total output quantity becomes the divisor. If
            // that is also zero or negative, the SaleCost > 0 guard below leaves every output rate
            // unchanged.
            if (SaleCost == 0)
            {
                SaleCost = Qty;
            }
            // This pass visits every output row without checking ModeForm.
            foreach (DataSets.drDetail drOutput in dsProdConv.Return.Rows)
            {
                if (SaleCost > 0)
                {
                    // Each output's share is proportional to its own billing rate, so the
                    // allocated cost across lines adds back to NetPurchCost when each gross amount
                    // works out to quantity times rate and all factors are 1.
                    XMRP = (NetPurchCost / SaleCost) * (decimal)drOutput[SaleFieldName];
                    YMRP = (XRate / SaleCost) * (decimal)drOutput[SaleFieldName];
                    SQRateFactor = 1;
                    PQRateFactor = 1;

                    if (drOutput["Color"].ToString().Length > 11 && ((string)drOutput["Color"]).Substring(0, 11) == "RateFactor:")
                    {
                        PQRateFactor = GeneralClass.BrironexConvert.ToInt32(GeneralClass.BrironexConvert.ToDecimal(((string)drOutput["Color"]).Substring(11, Math.Min(((string)drOutput["Color"]).Length - 11, 9))));

                        if (((string)drOutput["Color"]).Length > 31)
                            SQRateFactor = GeneralClass.BrironexConvert.ToInt32(GeneralClass.BrironexConvert.ToDecimal(((string)drOutput["Color"]).Substring(32)));
                    }
                    // The allocated values are on the MRPUnit basis used for SaleCost. ConvertRate
                    // updates each one in place by ref using the row's RateUnit, ProdConv1 and
                    // both factors.
                    ConvertRate((char)drOutput["MRPUnit"], (char)drOutput["RateUnit"], (decimal)drOutput["ProdConv1"], SQRateFactor, PQRateFactor, ref XMRP);
                    ConvertRate((char)drOutput["MRPUnit"], (char)drOutput["RateUnit"], (decimal)drOutput["ProdConv1"], SQRateFactor, PQRateFactor, ref YMRP);

                    drOutput["CostRate"] = XMRP;
                    drOutput["PurchaseRate"] = YMRP;
                    // The sales rates are then recomputed from the new cost and purchase rates,
                    // using the location-specific flag worked out above.
                    blCalculateSalesRate(drOutput, false, AllowLocSpecific, "NameToDisplay", true, true, true);

                    // Only blUpdateNetCostRate passes true, which sends each output's new cost
                    // rate to its lot.
                    if (UpdateLot == true)
                    {
                        blUpdateCostRate((long)drOutput["FKProdID"], drOutput.FKLotID, XMRP);
                    }
                }
                // GrossAmt is refreshed from Rate for every output row, including when no
                // allocation took place.
                PQRateFactor = 1;
                if (drOutput["Color"].ToString().Length > 11 && ((string)drOutput["Color"]).Substring(0, 11) == "RateFactor:")
                {
                    PQRateFactor = GeneralClass.BrironexConvert.ToInt32(GeneralClass.BrironexConvert.ToDecimal(((string)drOutput["Color"]).Substring(11, Math.Min(((string)drOutput["Color"]).Length - 11, 9))));
                }
                drOutput["GrossAmt"] = blGetGrossAmt((char)drOutput["RateUnit"], (char)drOutput["QtyUnit"], (decimal)drOutput["Qty"], (decimal)drOutput["Rate"], (decimal)drOutput["ProdConv1"], PQRateFactor);
            }
        }

        /// <summary>
        /// Recalculates output cost rates for every conversion in a date range. It loads each
        /// document into a separate instance and updates lot cost rates. No save is called on the
        /// loaded documents.
        /// </summary>
        public void blUpdateNetCostRate(DateTime FromDate, DateTime ToDate)
        {
            decimal SaleCost = 0, NetPurchCost = 0, MRPCost = 0;
            DataSet dsProdConvID = new DataSet();
            blProductConversion objProdConv = new blProductConversion(this.ConnectionString, this.objSystemDef, this.objReturnTypes);
            // IDs are listed through uspProdConvGetIDList, filtered by the date range and the
            // current user.
            dsProdConvID = objProdConv.blGetIDList(new string[] { "@FromDate", "@ToDate", "FKUserID" }, new object[] { FromDate, ToDate, this.objSystemDef.UserID });
            foreach (DataRow dr in dsProdConvID.Tables[0].Rows)
            {
                // The dataset is cleared before each load so lines from the previous document do
                // not carry over into the next allocation.
                objProdConv.dsInvoice.Clear();
                objProdConv.blGetData(GeneralClass.BrironexConvert.ToInt64(dr["FKSeriesID"]), GeneralClass.BrironexConvert.ToInt64(dr["ID"]), SystemClass.General.FormMode.ViewMode, false);
                CalculateCostRate(objProdConv.dsInvoice, true, ref SaleCost, ref NetPurchCost, ref MRPCost);
            }
        }
        /// <summary>
        /// Replaces the document's lines with the given recipe's inputs and outputs. A new document
        /// (PKInvID 0) has its lines cleared. A saved document keeps its existing lines but sets
        /// them to ModeForm 2, the state the rest of this class treats as excluded.
        /// </summary>
        public void blGetSetDataFromRecipe(Int64 RecipeID)
        {
            if (dsInvoice.Transaction[0].PKInvID == 0)
            {
                dsInvoice.Detail.Clear();
                dsInvoice.Return.Clear();
            }
            else
            {
                if (dsInvoice.Detail.Rows.Count > 0)
                {
                    foreach (DataSets.drDetail drInput in dsInvoice.Detail.Rows)
                    {
                        drInput["ModeForm"] = 2;
                    }
                }
                if (dsInvoice.Return.Rows.Count > 0)
                {
                    foreach (DataSets.drDetail drOutput in dsInvoice.Return.Rows)
                    {
                        drOutput["ModeForm"] = 2;
                    }
                }
            }
            // If the recipe master row is missing, no lines are added, and the document is left
            // with its old lines cleared or excluded.
            objRecipe.blGetUniqueData(RecipeID, SystemClass.General.FormMode.ViewMode);
            if (objRecipe.dsRecipe.Recipe_Mas.Rows.Count > 0)
            {
                if (objRecipe.dsRecipe.RecipeDtl.Rows.Count > 0)
                {
                    foreach (DataSets.drRecipeDtl drRecipeDtl in objRecipe.dsRecipe.RecipeDtl.Rows)
                    {
                        DataSets.drDetail drInput = dsInvoice.Detail.GetNewRow();
                        SetDetailData(drRecipeDtl, drInput, false);
                        dsInvoice.Detail.Rows.Add(drInput);

                    }

                }
                if (objRecipe.dsRecipe.RecipeReturn.Rows.Count > 0)
                {
                    foreach (DataSets.drRecipeDtl drOutRecipeDtl in objRecipe.dsRecipe.RecipeReturn.Rows)
                    {
                        DataSets.drDetail drOutput = dsInvoice.Return.GetNewRow();
                        SetDetailData(drOutRecipeDtl, drOutput, true);
                        dsInvoice.Return.Rows.Add(drOutput);
                        // AcceptChanges runs after each output row is added, so every row in
                        // Return, including the ones just set to 2, ends up Unchanged. Detail rows
                        // keep their Added or Modified state.
                        dsInvoice.Return.AcceptChanges();
                    }

                }

            }
        }

        /// <summary>
        /// Fills one document line from a recipe line. The product is set first so
        /// blGetSetProductDetails can load that product's details. The recipe's type, quantity and
        /// unit then overwrite any values it set for those columns.
        /// </summary>
        private void SetDetailData(DataSets.drRecipeDtl drRecipeDtl, DataSets.drDetail drDetail, bool IsReturn)
        {
            drDetail["FKProdID"] = drRecipeDtl.FKProdID;
            blGetSetProductDetails(drDetail, IsReturn, false, false, false, false, true);
            drDetail["IssueType"] = drRecipeDtl.Type;
            drDetail["Qty"] = drRecipeDtl.Qty;
            drDetail["QtyUnit"] = drRecipeDtl.QtyUnit;
            drDetail["QtyUnitDesc"] = drRecipeDtl.QtyUnitDesc;
            // Empty recipe Batch or Color leaves the value already on the line. Color may carry
            // the "RateFactor:" text that CalculateCostRate parses.
            if(drRecipeDtl.Batch!="")
            drDetail["Batch"] = drRecipeDtl.Batch;
            if (drRecipeDtl.Color != "")
                drDetail["Color"] = drRecipeDtl.Color;
            // Recomputes the line's dependent values with the new quantity and unit.
            this.blCalculateExpression(drDetail, this.TranType);
        }

        /// <summary>
        /// Rescales input quantities to match the entered output quantity, using the ratio from the
        /// referenced recipe. For an output product, recipe output 10, recipe input 4 and actual
        /// output 25 give an input of 25 × 4 / 10 = 10. Only the first output product that is found
        /// in the recipe with a nonzero quantity drives the scaling. Both grids are then
        /// recomputed.
        /// </summary>
        public void blReCalculateQty()
        {
            Int64 FKProdID = 0;
            decimal tmpOutQty = 0;
            decimal RecipeOutQty = 0;
            decimal ProductConvQty = 0;
            decimal ProductConvRate = 0;
            char QtyUnit = '1';
            int RecipeSrNo = 0;
            this.objRecipe.blGetUniqueData(this.dsInvoice.Transaction[0].FKReferByID1, SystemClass.General.FormMode.ViewMode);
            // Scaling only happens when the recipe has an output line with SrNo 1; otherwise the
            // method just recomputes expressions.
            DataRow[] drFindByMasterIndex = this.objRecipe.dsRecipe.RecipeReturn.Select("SrNo=1");
            if (drFindByMasterIndex.Length != 0)
            {
                foreach (DataSets.drDetail drOutput in this.dsInvoice.Return.Rows)
                {
                    if (!((int)drOutput["ModeForm"] == 2))
                    {
                        FKProdID = (long)drOutput["FKProdID"];
                        ProductConvQty = 0;
                        ProductConvRate = 0;
                        // Sums the quantity of all active output lines of the same product, so
                        // split lines count as one total.
                        DataRow[] DrInput = this.dsInvoice.Return.Select
                         ("FKProdID = '" + drOutput["FKProdID"].ToString() + "' And ModeForm <> 2");
                        foreach (DataRow dr in DrInput)
                        {
                            ProductConvQty = ProductConvQty + GeneralClass.BrironexConvert.ToDecimal(dr["Qty"]);

                        }
                        DataRow[] drFindRecp = this.objRecipe.dsRecipe.RecipeReturn.Select("FKProdID= '" + drOutput["FKProdID"] + "'");
                        if (drFindRecp.Length != 0)
                        {
                            QtyUnit = GeneralClass.BrironexConvert.ToChar(drFindRecp[0]["QtyUnit"]);
                            ProductConvRate = GeneralClass.BrironexConvert.ToDecimal(drFindRecp[0]["Qty"]);
                            // Quantities not in unit '1' are divided by ProdConv1 and rounded to
                            // four places, so that the document total and the recipe quantity are
                            // compared on the same unit basis.
                            ProductConvQty = Math.Round((char)drOutput["QtyUnit"] == '1' ? ProductConvQty : ProductConvQty / (decimal)drOutput["ProdConv1"], 4, MidpointRounding.AwayFromZero);
                            ProductConvRate = Math.Round(QtyUnit == '1' ? ProductConvRate : ProductConvRate / (decimal)drOutput["ProdConv1"], 4, MidpointRounding.AwayFromZero);
                        }
                        // A product with no recipe output line keeps the rate at 0 and is skipped.
                        // The loop then tries the next output line.
                        if (ProductConvRate != 0)
                        {
                            foreach (DataSets.drDetail DrOutput in this.dsInvoice.Detail.Rows)
                            {
                                if (!((int)DrOutput["ModeForm"] == 2))
                                {
                                    tmpOutQty = 0;
                                    RecipeOutQty = 0;
                                    DataRow[] drOutputs = this.dsInvoice.Detail.Select
                                                ("FKProdID = '" + DrOutput["FKProdID"].ToString() + "' And ModeForm <> 2");
                                    DataRow[] drRecipeOutput = this.objRecipe.dsRecipe.RecipeDtl.Select("FKProdID= '" + DrOutput["FKProdID"] + "'");
                                    if (drRecipeOutput.Length != 0)
                                    {
                                        RecipeOutQty = GeneralClass.BrironexConvert.ToDecimal(drRecipeOutput[0]["Qty"]);
                                        foreach (DataRow drrr in drOutputs)
                                        {
                                            // RecipeSrNo is always the SrNo of the first active
                                            // input line for the product, so only that line
                                            // receives the scaled quantity and any other lines of
                                            // the same product keep theirs.
                                            RecipeSrNo = GeneralClass.BrironexConvert.ToInt16(drOutputs[0]["SrNO"]);
                                            tmpOutQty = tmpOutQty + GeneralClass.BrironexConvert.ToDecimal(drrr["Qty"]);
                                        }
                                        if (RecipeSrNo == (long)DrOutput["SrNo"])
                                        {
                                            // The result keeps its fractions when the recipe
                                            // output unit is '1'; otherwise it is rounded to a
                                            // whole number.
                                            DrOutput["Qty"] = QtyUnit == '1' ? ProductConvQty * RecipeOutQty / ProductConvRate : Math.Round((ProductConvQty * RecipeOutQty / ProductConvRate), 0);
                                        }
                                    }
                                }

                            }
                            // Leaves the output loop after the first product that has a usable
                            // recipe ratio.
                            break;
                        }
                    }

                }
            }
            // Recomputes derived values on both grids, addressed by table name, whether or not any
            // quantity changed.
            this.blCalculateExpression(this.dsInvoice, "Detail", this.TranType);
            this.blCalculateExpression(this.dsInvoice, "ReturnDtl", this.TranType);

        }
    }
}
