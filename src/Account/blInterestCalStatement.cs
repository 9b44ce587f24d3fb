/*
 * Business logic for an interest-calculation statement, a transaction whose header is in table
 * IntCalStmTrn and whose lines are in IntCalStmDtl of a dsIntCalStm dataset held in dsInvoice.
 * blSetBaseProperties names the procedures and turns off the stock-style checks, and
 * blPostSetProperties sets captions and column defaults. blValidData checks the header and then
 * requires at least one detail row. blSaveData sends the whole dataset as XML with an add or edit
 * tag.
 */
using System;

using GeneralClass;
using BL.Main;
using BrironexDataControls.DataSets;
using Microsoft.Data.SqlClient;

namespace BL.Account
{
    class blInterestCalStatement : blTran
    {
        public blInterestCalStatement()
        {

        }
        public blInterestCalStatement(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        /// <summary>
        /// Replaces dsInvoice with a new, empty typed dataset, dropping anything loaded before. The
        /// constructors that use it call it before writing to dsInvoice.
        /// </summary>
        public void SetDefaults()
        {
            dsInvoice = new dsIntCalStm();
        }
        /// <summary>
        /// Only the alias and tag come from the caller; tran type 'A', stock flag 'N' and PostInAc
        /// false are fixed. They are written first so they are already on the dataset when
        /// blSetProperties runs.
        /// </summary>
        public blInterestCalStatement(object Tag, string TranAlias)
        {
            SetDefaults();
            dsInvoice.ExtendedProperties["TranAlias"] = TranAlias;
            dsInvoice.ExtendedProperties["Tag"] = Tag;
            dsInvoice.ExtendedProperties["TranType"] = 'A';
            dsInvoice.ExtendedProperties["StockFlag"] = 'N';
            dsInvoice.ExtendedProperties["PostInAc"] = false;
            blSetProperties(); // Base Method

        }
        /// <summary>
        /// Writes the same extended properties in the same order as the two-argument constructor.
        /// </summary>
        public blInterestCalStatement(object Tag, string TranAlias, string ConnectionString, SystemClass.SystemDef objSystemDef)
        {
            SetDefaults();
            dsInvoice.ExtendedProperties["TranAlias"] = TranAlias;
            dsInvoice.ExtendedProperties["Tag"] = Tag;
            dsInvoice.ExtendedProperties["TranType"] = 'A';
            dsInvoice.ExtendedProperties["StockFlag"] = 'N';
            dsInvoice.ExtendedProperties["PostInAc"] = false;
            blSetProperties(); // Base Method
        }
        /// <summary>
        /// The base call comes first, so the names and flags assigned below are the ones left in
        /// place afterwards.
        /// </summary>
        public override void blSetBaseProperties()
        {
            base.blSetBaseProperties();

            GetDataSP = "uspIntCalStmGet";
            SaveDataSP = "uspIntCalStmAddUpd";
            DeleteDataSP = "uspIntCalStmMasDelete";
            GetDataForListSP = "uspIntCalStmTrnGetAll";
            UniqueColumn = "PKID";
            TranTableName = "tblIntCalStm_trn";

            // Footer, reference, margin, batch-colour, rate, party and location checks and
            // price-list application are all off for this transaction.
            ValidateFooter = false;
            ValidateRefrences = false;
            ValidateMargin = false;
            ValidateBatchColor = false;
            ValidateRates = false;
            ValidateParty = false;
            ValidateLocation = false;
            ApplyPriceList = false;
            
        }

        public override void blPostSetProperties()
        {

            this.dsInvoice.Tables["IntCalStmDtl"].Columns["EntryNo"].Caption = "V.No";
            this.dsInvoice.Tables["IntCalStmDtl"].Columns["RefNo"].Caption = "Ref.V.No";
            this.dsInvoice.Tables["IntCalStmDtl"].Columns["EntryDate"].Caption = "Date";
            this.dsInvoice.Tables["IntCalStmDtl"].Columns["VoucherAmt"].Caption = "Amount";
            this.dsInvoice.Tables["IntCalStmDtl"].Columns["EffDate"].Caption = "Eff.Date";
            this.dsInvoice.Tables["IntCalStmDtl"].Columns["EffAmt"].Caption = "Eff.Amt";
            this.dsInvoice.Tables["IntCalStmDtl"].Columns["InterestRate"].Caption = "Interest Rate";

            this.dsInvoice.Tables["IntCalStmTrn"].Columns["InterestOn"].DefaultValue = "C";
            this.dsInvoice.Tables["IntCalStmTrn"].Columns["BasisOf"].DefaultValue = "M";
            // DefaultValue holds a fixed value, so DateTime.Now is read once here. Rows added
            // later get this moment, not their own creation time.
            this.dsInvoice.Tables["IntCalStmTrn"].Columns["EntryDate"].DefaultValue = DateTime.Now;
            this.dsInvoice.Tables["IntCalStmTrn"].Columns["ToDate"].DefaultValue = DateTime.Now;
            // FromDate is taken from the global system definition, not from an instance passed to
            // a constructor.
            this.dsInvoice.Tables["IntCalStmTrn"].Columns["FromDate"].DefaultValue = SystemClass.General.objSystemDef.CurrFRDate;

            this.dsInvoice.Tables["IntCalStmTrn"].Columns["FKSeriesID"].DefaultValue = 1;
            this.dsInvoice.Tables["IntCalStmTrn"].Columns["Series"].DefaultValue = "A";
            this.dsInvoice.Tables["IntCalStmTrn"].Columns["Rate"].DefaultValue = 0d;
            this.dsInvoice.Tables["IntCalStmTrn"].Columns["FKUserID"].DefaultValue = BrironexConvert.ToInt64(SystemClass.General.objSystemDef.UserID);
            this.dsInvoice.Tables["IntCalStmDtl"].Columns["EffDate"].DefaultValue = DateTime.Now;
            this.dsInvoice.Tables["IntCalStmDtl"].Columns["EffAmt"].DefaultValue = 0d;
            this.dsInvoice.Tables["IntCalStmDtl"].Columns["ModeForm"].DefaultValue = 0;
            this.dsInvoice.Tables["IntCalStmDtl"].Columns["RefNo"].DefaultValue = "";
        }
        /// <summary>
        /// Header row 0 must exist or the indexer throws. Each header failure appends a comma and a
        /// message to strMsg, and the detail check runs only when both header checks pass. Example:
        /// FKSeriesID 0 with an entry date set gives one message and Sucess 0, and IsDetailGrid is
        /// never called.
        /// </summary>
        public override BrironexDataControls.DataSets.dsMessage blValidData()
        {
            String strMsg = "";
            Int32 Sucess = 1;
            this.dsMessages = new BrironexDataControls.DataSets.dsMessage();

            if (BrironexConvert.ToInt64(this.dsInvoice.Tables["IntCalStmTrn"].Rows[0]["FKSeriesID"]) == 0)
            {

                strMsg = strMsg + "," + SystemClass.GlobalError.GetMessage("Empty", "Series");
                Sucess = 0;
            }
            if (BrironexConvert.ToString(this.dsInvoice.Tables["IntCalStmTrn"].Rows[0]["EntryDate"]) == "")
            {
                strMsg = strMsg + "," + SystemClass.GlobalError.GetMessage("Empty", "Entry Date");
                Sucess = 0;
            }

            
            if (Sucess > 0)
            {
                if (!IsDetailGrid()) Sucess = 0;
            }
           
    
            // When only the detail check failed, strMsg is empty and no header message is added;
            // IsDetailGrid has already recorded its own message under Detail.
            if (Sucess == 0 & (strMsg.Length > 0))
            {
                blSetErrorMessage(dsMessages, strMsg.Substring(2), "Header");
            }

            return dsMessages;
        }

        /// <summary>
        /// ModeForm 1 in the extended properties sends 'A'; any other value sends 'E'. The header
        /// PKID is the key and the Tag property goes to the save call. Constraint and adjustment
        /// messages come back through ConstraintErrMsg and AdjErrMsg, and the returned ID is passed
        /// straight through.
        /// </summary>
        public override Int64 blSaveData(bool GenerateNewLotNo, ref string ErrorMessage)
        {
            char ActionTag;
            Int64 nUID = BrironexConvert.ToInt64(dsInvoice.Tables["IntCalStmTrn"].Rows[0]["PKID"]);

            if (BrironexConvert.ToInt32(dsInvoice.ExtendedProperties["ModeForm"]) == 1)
            {
                ActionTag = 'A';
            }
            else
            {
                ActionTag = 'E';
            }

            return SystemClass.GlobalConnection.SetAddDataXML(SaveDataSP, (System.Data.DataSet)dsInvoice, ActionTag, nUID, TranTableName,
                                            ref ConstraintErrMsg, ref AdjErrMsg, BrironexConvert.ToInt32(dsInvoice.ExtendedProperties["Tag"]), "", "",
                                            ExtraParamArray, ExtraValueArray, ConnectionString);

            
        }

        public override Int64 blDeleteData(Int64 FKSeriesID, Int64 nUID, object DateModified)
        {
            return base.blDeleteData(FKSeriesID, nUID, DateModified);
        }

        /// <summary>
        /// Returns false and records an empty-data message under Detail when the detail table has
        /// no rows.
        /// </summary>
        private bool IsDetailGrid()
        {
            bool Status = true;
            if (dsInvoice.Tables["IntCalStmDtl"].Rows.Count == 0)
            {
                blSetErrorMessage(this.dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Data"), "Detail");
                Status = false;
            }
            return Status;
        }

        /// <summary>
        /// Returns what uspIntCalStmGetAll yields; the DataSet created first is replaced by it.
        /// </summary>
        public System.Data.DataSet blIntCalList()
        {
            System.Data.DataSet ds = new System.Data.DataSet();

            ds = SystemClass.GlobalConnection.GetDataSet("uspIntCalStmGetAll", ConnectionString);
            return ds;
        }
    }
}
