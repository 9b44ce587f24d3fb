/*
 * Drives a stock valuation transaction. SetDefaults stores the alias, tag and flags, then calls
 * blSetProperties. The base-properties override names the procedures, key column and table, and
 * turns off validations, including the detail check. blCreateStockValuation fills the dataset from
 * a report procedure and keeps the current header row. blGetData loads a saved valuation with its
 * remark and records the form mode. blValidData checks the licence date, entry date and series.
 * blSaveData then writes the header and detail tables in add or edit mode, based on the mode
 * blGetData stored.
 */
using System;
using System.Data;

using static SystemClass.General;

namespace BL.Inventory
{
    class blStkValuation : Main.blTran
    {
        public blStkValuation()
        {
            this.SetDefaults();
        }
        public blStkValuation(string ConnectionString,SystemClass.SystemDef objSystemDef,SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString,objSystemDef,objReturnTypes)
        {
            this.SetDefaults();
        }
        private void SetDefaults()
        {
            //TransactionTypes,PostingInAccounts,StockMaintained
            this.dsInvoice.ExtendedProperties["TranAlias"] = "CSTK";
            //StockTransactionTypeTag,AccountSubGroupTag,IncomeSource
            this.dsInvoice.ExtendedProperties["Tag"] = 6208;
            //Sale/Purchase/Stock Transactions
            this.dsInvoice.ExtendedProperties["TranType"] = 'I';
            // Yes/No/Inventory
            this.dsInvoice.ExtendedProperties["StockFlag"] = 'N';
            // Yes/No
            this.dsInvoice.ExtendedProperties["PostInAc"] = false;
            
            this.blSetProperties();
            
        }

        public override void blSetBaseProperties()
        {
            base.blSetBaseProperties();

            this.GetDataSP = "uspStkValuationGet";
            this.SaveDataSP = "uspStkValuationAddUpd";
            this.DeleteDataSP = "uspStkValuationDelete";
            this.GetDataForListSP = "uspStkValuationGetAll";
            this.TranTableName = "tblStkValuation_Trn";
            this.UniqueColumn = "PKStockValID";
            ValidateFooter = false;
            // Check ref before save
            // Whenever EnCashed|isconfirmed|converted to Invoice
            ValidateRefrences = false;
            //PKSalesManID,FKCustomerDetId, FKLocationID
            ValidateMargin = false; 
            // Check for Minmum margin for each product
            ValidateBatchColor = false;

            ValidateRates = false;

            ApplyPriceList = false;
            ValidateParty = false;

            // With CheckDetails off, a valuation is not required to pass the base class's detail
            // checks.
            this.CheckDetails = false;
        }
        public override void blGetData(long FKSeriesID, long nUID,FormMode ModeForm, bool IncludeImage = false)
        {
            // The mode is kept as an int; blSaveData reads it back and saves in add mode 'A' only
            // when it equals 1, otherwise in edit mode 'E'.
            this.dsInvoice.ExtendedProperties["ModeForm"] = (int)ModeForm;

            // An ID of 0 means a new entry, so the dataset is just emptied and nothing is fetched.
            if (nUID == 0)
            {
                dsInvoice.Clear();
            }
            else
            {
                string[] ParamNames = { "FKSeriesID", "PKID" };
                object[] ParamValues = { FKSeriesID, nUID };

                SystemClass.GlobalConnection.GetDataSet(dsInvoice, GetDataSP, ParamNames, ParamValues, this.ConnectionString);
                // New detail rows default their ID to the loaded header's ID, which keeps them
                // linked to it.
                dsInvoice.Detail.IDColumn.DefaultValue = nUID;
                
                if (dsInvoice.Transaction.Count > 0)
                {
                    // The remark lookup uses this object's tag (6208). The first column of its
                    // first row becomes the header's Remarks.
                    DataSet dsRmk = blGetRemark(FKSeriesID, nUID,GeneralClass.BrironexConvert.ToInt32(this.dsInvoice.ExtendedProperties["Tag"]));
                    if (dsRmk.Tables[0].Rows.Count > 0)
                    {
                        dsInvoice.Transaction[0].Remarks = GeneralClass.BrironexConvert.ToString(dsRmk.Tables[0].Rows[0][0]);
                    }
                    // Totals are recomputed only when a header row was actually returned.
                    blSetTotalForGrid();
                }
            }

            // Narration is reset on every load, whether new or existing.
            Narration = "";
        }
        public override BrironexDataControls.DataSets.dsMessage blValidData()
        {
            string ErrMsg = "";
            int ValidR = 1;

            this.dsMessages = new BrironexDataControls.DataSets.dsMessage();
           
            // Entry is refused when a licence end date is set and the entry date falls more than
            // 60 days past it. The comparison uses dates only and is strict, so an entry 60 days
            // after ValidTill passes and one 61 days after fails.
            if(objSystemDef.ValidTill!= DateTime.MinValue  && objSystemDef.ValidTill.AddDays(60).Date<this.dsInvoice.Transaction[0].EntryDate.Date)
            {
                BrironexDataControls.DataSets.drMessage dr = this.dsMessages.Messages.GetNewRow();
                dr.MessageCenter = "Services Discontinued";
                dr.Message = "Your License is Valid Till Date : " + GeneralClass.BrironexConvert.ToString(objSystemDef.ValidTill.GetDateTimeFormats(objGl)[103]).Substring(0,16) + "\r\nTo Continue Further Upgrades And Services Please Contact to BRIRONEX";
                this.dsMessages.Messages.AddRow(dr);
            }
            else
            {

                // Errors are appended with a leading comma and reported together through
                // SetHeaderMsg. blCheckEntryDate still runs afterwards even when these checks
                // fail.
                if (GeneralClass.BrironexConvert.ToString(this.dsInvoice.Tables[this.dsInvoice.Transaction.TableName].Rows[0]["EntryDate"]) == "")
                {
                    ErrMsg += "," + SystemClass.GlobalError.GetMessage("EntryDt");
                    ValidR = 0;
                }
                if (dsInvoice.Transaction[0].FKSeriesID == 0)
                {
                    ErrMsg += "," + SystemClass.GlobalError.GetMessage("Series");
                    ValidR = 0;
                }
                if (ValidR == 0 && ErrMsg.Length > 0)
                    this.SetHeaderMsg(ErrMsg);
                this.blCheckEntryDate();
            }

            return this.dsMessages;
        }

        public override Int64 blSaveData(bool GenerateNewLotNo, ref string ErrorMessage)
        {
            bool pReturn = true;
            if(pReturn)
            {
                bool DraftMode = false;
                long PKInvID = 0, FKSeriesID = 0;
                PKInvID = this.dsInvoice.Transaction[0].PKInvID;
                FKSeriesID = this.dsInvoice.Transaction[0].FKSeriesID;
                DraftMode = this.dsInvoice.Transaction[0].DraftMode;

                // A null EntryNo is replaced with 0 before saving.
                if (this.dsInvoice.Transaction[0]["EntryNo"] == DBNull.Value)
                {
                    this.dsInvoice.Transaction[0]["EntryNo"] = 0;
                }

                ConstraintErrMsg = "";
                AdjErrMsg = "";
                // Columns are removed before the table list is built, so dtList (header and detail
                // only) reflects the trimmed tables.
                this.RemoveColumns();

                this.SetTableList();
                char ModeForm = GeneralClass.BrironexConvert.ToInt32(this.dsInvoice.ExtendedProperties["ModeForm"]) == 1 ? 'A' : 'E';
                    PKInvID = SystemClass.GlobalConnection.SetAddDataXML(this.SaveDataSP,this.dtList, ModeForm, PKInvID, this.TranTableName, ref ConstraintErrMsg, ref AdjErrMsg, GeneralClass.BrironexConvert.ToInt32(this.dsInvoice.ExtendedProperties["Tag"]), dsInvoice.Transaction[0].Connection, dsInvoice.Transaction[0].SPName, ExtraParamArray, ExtraValueArray, this.ConnectionString, ref dsExtraSpOutput);

                        // Any constraint message makes the method return 0; only AlreadyUpd also
                        // fills ErrorMessage.
                        if (ConstraintErrMsg != "")
                        {
                            if (ConstraintErrMsg == "AlreadyUpd")
                                ErrorMessage = SystemClass.GlobalError.GetMessage("AlreadyUpd");
                            PKInvID = 0;
                        }
                    return PKInvID;
            }
            else
            {
                return 0;
            }
        }

        public override void SetTableList()
        {
            base.SetTableList();

            this.dtList = new DataTable[]{dtTransaction, dtDetail};
        }
        /// <summary>
        /// Needs a header row to exist. Its values are copied before the report procedure refills
        /// the dataset and are then added back as a row, so the user's header survives the fill.
        /// </summary>
        public void blCreateStockValuation(DateTime StockDate, string Basisof, string ValuationOn, DataTable FilterProduct, DataTable FilterLocation)
        {
            object[] objTran = dsInvoice.Transaction[0].ItemArray;
            string[] ParamName = { "StockDate", "Basisof", "ValuationOn", "FilterProduct", "FilterLocation" };
            object[] ParamValue = { StockDate, Basisof, ValuationOn, FilterProduct, FilterLocation };
            SystemClass.GlobalConnection.GetDataSet(dsInvoice, "uspRptStkValuation", ParamName, ParamValue, ConnectionString);
            dsInvoice.Transaction.Rows.Add(objTran);
        }

        /// <summary>
        /// Fetches the highest entry number recorded for stock valuations.
        /// </summary>
        public DataSet blGetMaxEntryNo()
        {
            return SystemClass.GlobalConnection.GetDataSet("uspStockValuationGetMaxEntryNo", this.ConnectionString);
        }

    }
}
