/*
 * Wraps the Paytm QR, SMS, refund and EDC gateway calls behind a registration password check, and
 * defines a report over logged gateway responses. Each constructor runs the check once and keeps
 * the result in ValidPWD. Every gateway method tests that flag before creating a new GenerateQR,
 * GenerateSMS or GenerateEDC and forwarding its arguments to it. blGetAPIResponseList reads logged
 * responses through a stored procedure, while SetParamList and SetColumnList add a date range and
 * eight columns to the base report. blSaveParameter writes merchant settings, most of them
 * encrypted, back to the system defaults.
 */
using System;
using System.Data;
using Paytm;
using BrironexDataControls.DataSets;
using GeneralClass;

namespace BL.Account
{
    class blPaytm : BL.Reports.blReports
    {
        /// <summary>
        /// Set by each constructor from the password check; while it is false, every QR, SMS,
        /// refund and EDC method returns null instead of calling the gateway.
        /// </summary>
        public bool ValidPWD = false;


        /// <summary>
        /// Builds the registration check from the inherited ConnectionString, objSystemDef and
        /// objReturnTypes as the base default constructor leaves them.
        /// </summary>
        public blPaytm()
        {        
            BL.Main.blRegistration objblRegistration = new BL.Main.blRegistration(ConnectionString, objSystemDef, objReturnTypes);
            // Only the boolean outcome is kept; the registration object is not stored.
            ValidPWD = objblRegistration.blCheckPassword(objSystemDef.PaytmPWD, objSystemDef.RegSrNo, objSystemDef.RegTo, objSystemDef.RegAddress, objSystemDef.RegStation, objSystemDef.RegKey,
                               "1", "PYTM1.1", "FFFFFFFFFFFFFFFFFFFF", null, "1", null, objSystemDef.RegBrand, string.Empty, "");
        }
        /// <summary>
        /// Same check as the parameterless constructor, but it uses the values just passed to the
        /// base.
        /// </summary>
        public blPaytm(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            BL.Main.blRegistration objblRegistration = new BL.Main.blRegistration(ConnectionString, objSystemDef, objReturnTypes);
            ValidPWD = objblRegistration.blCheckPassword(objSystemDef.PaytmPWD, objSystemDef.RegSrNo, objSystemDef.RegTo, objSystemDef.RegAddress, objSystemDef.RegStation, objSystemDef.RegKey,
                               "1", "PYTM1.1", "FFFFFFFFFFFFFFFFFFFF", null, "1", null, objSystemDef.RegBrand, string.Empty, "");
        }

        /// <summary>
        /// Creates a fresh GenerateQR for each call and returns its QRResponse unchanged, with the
        /// order ID, amount and timestamp passed on as given.
        /// </summary>
        public QRResponse blGetQR(string OrderID, decimal Amt, string RequestTimestamp)
        {
            if (ValidPWD)
            {
                GenerateQR o = new GenerateQR();
                return o.CreateQR(OrderID, Amt, RequestTimestamp);
            }
            else
                return null;
           
        }
    
         /// <summary>
         /// CardTypeParameter is forwarded untouched to GenerateQR.CheckTranStatus.
         /// </summary>
         public StatusResponse blCheckTranStatus(string OrderID, decimal Amount, string RequestTimestamp, string CardTypeParameter)
        {
            if (ValidPWD)
            {
                GenerateQR Req = new GenerateQR();
                return Req.CheckTranStatus(OrderID, Amount, RequestTimestamp, CardTypeParameter);
            }
            else
                return null;
        }

        /// <summary>
        /// Each SMS call builds its own GenerateSMS, so a send and a later resend share no object.
        /// </summary>
        public SMSResponse blSendSMS(string OrderID, decimal Amt, string RequestTimestamp, string MobileNo)
        {
            if (ValidPWD)
            {
                GenerateSMS o = new GenerateSMS();
                return o.SendSMS(OrderID, Amt,  RequestTimestamp, MobileNo);
            }
            else
                return null;
           
        }

        public SMSResponse blResendSMS(string OrderID, decimal Amount, string RequestTimestamp, string MobileNo)
        {
            if (ValidPWD)
            {
                GenerateSMS o = new GenerateSMS();
                return o.ResendSMS(OrderID, Amount, RequestTimestamp, MobileNo);
            }
            else
                return null;
        }

        /// <summary>
        /// Passes OrderID, TransID, RefID and Amount to GenerateQR.ApplyRefund in that order;
        /// blCheckRefundStatus later takes the same OrderID, Amount and RefID but no TransID.
        /// </summary>
        public RefundResponse blApplyRefund(string OrderID, string TransID, string RefID, decimal Amount)
        {
            if (ValidPWD)
            {
                GenerateQR Req = new GenerateQR();
                return Req.ApplyRefund(OrderID, TransID, RefID, Amount);
            }
            else
                return null;
        }

        public RefundStatusResponse blCheckRefundStatus(string OrderID, decimal Amount, string RefID)
        {
            if (ValidPWD)
            {
                GenerateQR Req = new GenerateQR();
                return Req.CheckRefundStatus(OrderID, Amount, RefID);
            }
            else
                return null;
        }


        /// <summary>
        /// Names and values pair by position, so the two arrays must stay in the same order, and
        /// APICode is always sent as "Paytm" to uspGetAPIResponseList.
        /// </summary>
        public DataSet blGetAPIResponseList(DateTime FromDate, DateTime ToDate, string TransStatus, string TranType)
        {
            string[] ParamName = { "FromDate", "ToDate", "APICode", "TransStatus", "TranType" };
            object[] ParamValue = { FromDate, ToDate, "Paytm", TransStatus, TranType };
            return SystemClass.GlobalConnection.GetDataSet("uspGetAPIResponseList", ParamName, ParamValue, ConnectionString);
        }

        #region Paytm Report
        /// <summary>
        /// Adds one DateRange parameter after whatever the base report adds, then sets ParamCount
        /// to 2 regardless of the count the base left.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {            
                base.SetParamList(ReportFlag);                
                AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 0, 0, true, null, 0);
                ParamCount = 2;            
        }

        /// <summary>
        /// i++ gives the columns consecutive positions in the order they are declared: Checked is
        /// 0, EntryNo 1, EntryDate 2, up to Status at 7, so inserting a column shifts every later
        /// one.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            int i = 0;
            base.SetColumnList(ReportFlag);

            AddColumn("Checked", "Select", 5, true, false, DBNull.Value, typeof(bool), i++, false, false, DBNull.Value, false);
            AddStringColumn("EntryNo", "Entry No", 10, true, true, i++, "x");
            AddDateColumn("EntryDate", "Txn. Date", 12, true, true, i++, "x");
            AddStringColumn("EntryTime", "Txn. Time", 12, true, true, i++, "x");
            AddStringColumn("UniqueID", "Order ID", 25, true, true, i++, DBNull.Value);
            AddAmountColumn("Amount", "Amount", 10, true, true, i++, true, true, "y");
            AddStringColumn("PayType", "Txn. Type", 12, true, true, i++, DBNull.Value);
            AddStringColumn("Status", "Status", 15, true, true, i++, DBNull.Value);
        }
        #endregion

        /// <summary>
        /// Delegates to PaytmBase.Validata with the optional card type; unlike the gateway methods
        /// it runs whether ValidPWD is true or not.
        /// </summary>
        public string blValidData(string CardType = null)
        {
            PaytmBase b = new PaytmBase();
            return b.Validata(CardType);
           
        }

        //EDC Methods
        #region EDC Methods
        public EDCRes blEDCReq(string OrderID, decimal Amt, string RequestTimestamp)
        {
            // The EDC methods mirror the QR ones but create a new GenerateEDC for each call, and
            // each returns null while ValidPWD is false.
            if (ValidPWD)
            {
                GenerateEDC o = new GenerateEDC();
                return o.SendRequest(OrderID, Amt, RequestTimestamp);
            }
            else
                return null;
        }

        /// <summary>
        /// CardTypeParameter goes straight to GenerateEDC.RequestStatus, as in the QR status check.
        /// </summary>
        public EDCStatusRes blEDCReqStatus(string OrderID, decimal Amount, string RequestTimestamp, string CardTypeParameter)
        {
            if (ValidPWD)
            {
                GenerateEDC Req = new GenerateEDC();
                return Req.RequestStatus(OrderID, Amount, RequestTimestamp, CardTypeParameter);
            }
            else
                return null;
        }

        /// <summary>
        /// Same argument order as blApplyRefund: OrderID, TransID, RefID, Amount.
        /// </summary>
        public EDCRefundRes blEDCRefund(string OrderID, string TransID, string RefID, decimal Amount)
        {
            if (ValidPWD)
            {
                GenerateEDC Req = new GenerateEDC();
                return Req.Refund(OrderID, TransID, RefID, Amount);
            }
            else
                return null;
        }

        public EDCRefundStatusRes blEDCRefundStatus(string OrderID, decimal Amount, string RefID)
        {
            if (ValidPWD)
            {
                GenerateEDC Req = new GenerateEDC();
                return Req.RefundStatus(OrderID, Amount, RefID);
            }
            else
                return null;
        }
        #endregion


        /// <summary>
        /// Upserts six gateway settings into a fresh dsSysDefaults table and hands it to
        /// blSetOnlySysDefault. For each key, a match in the current defaults gets its value
        /// replaced and its whole ItemArray copied, which keeps the stored PKSysDefID, while a miss
        /// gets a new row with PKSysDefID 0. MID, key, password, TID and channel ID are encrypted
        /// with AESEncryption, but the port is not.
        /// </summary>
        public void blSaveParameter(string FirmCode, string MID, string Key, string Port, string Password, string TID, string ChannelID)
        {
            BL.Main.blGeneral objblGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsSysDefaults = new dsSysDefaults();
            // The lookup uses the static SystemClass.General.objSystemDef.UserID rather than this
            // instance's objSystemDef, and new rows are stamped with that same user.
            DataSet dsSysDef = objblGeneral.blGetSystemDefault(SystemClass.General.objSystemDef.UserID);

            DataRow[] dr;
            string str;

            #region MID
            str = FirmCode + "MIDKey";
            // Single quotes are doubled for the Select filter, so FirmCode O'K gives SysDefKey =
            // 'O''KMIDKey'. Only the first match, dr[0], is used.
            dr = dsSysDef.Tables[0].Select("SysDefKey = '" + str.Replace("'", "''") + "'");
            if (dr.Length != 0)
            {
                // Editing dr[0] also changes the loaded dsSysDef row; only its copied values reach
                // dsSysDefaults.
                dr[0]["SysDefValue"] = AESEncryption.Encrypt(MID);
                dsSysDefaults.Tables[0].Rows.Add(dr[0].ItemArray);
            }
            else
            {
                DataRow r = dsSysDefaults.Tables[0].NewRow();
                r["PKSysDefID"] = 0;
                r["SysDefKey"] = str;
                r["SysDefValue"] = AESEncryption.Encrypt(MID);
                r["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                dsSysDefaults.Tables[0].Rows.Add(r);
            }
            #endregion

            #region KEY
            // Firm-specific keys are FirmCode plus a suffix, so FirmCode F1 saves F1MIDKey,
            // F1MKey, F1MPort and F1TIDKey.
            str = FirmCode + "MKey";
            dr = dsSysDef.Tables[0].Select("SysDefKey = '" + str.Replace("'", "''") + "'");
            if (dr.Length != 0)
            {
                dr[0]["SysDefValue"] = AESEncryption.Encrypt(Key);
                dsSysDefaults.Tables[0].Rows.Add(dr[0].ItemArray);
            }
            else
            {
                DataRow r = dsSysDefaults.Tables[0].NewRow();
                r["PKSysDefID"] = 0;
                r["SysDefKey"] = str;
                r["SysDefValue"] = AESEncryption.Encrypt(Key);
                r["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                dsSysDefaults.Tables[0].Rows.Add(r);
            }
            #endregion

            #region PORT
            str = FirmCode + "MPort";
            dr = dsSysDef.Tables[0].Select("SysDefKey = '" + str.Replace("'", "''") + "'");
            if (dr.Length != 0)
            {
                // Port is the one value saved without encryption.
                dr[0]["SysDefValue"] = Port;
                dsSysDefaults.Tables[0].Rows.Add(dr[0].ItemArray);
            }
            else
            {
                DataRow r = dsSysDefaults.Tables[0].NewRow();
                r["PKSysDefID"] = 0;
                r["SysDefKey"] = str;
                r["SysDefValue"] = Port;
                r["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                dsSysDefaults.Tables[0].Rows.Add(r);
            }
            #endregion

            #region PWD
            // PaytmPWD has no firm prefix, so saving for any firm replaces the same key.
            dr = dsSysDef.Tables[0].Select("SysDefKey = 'PaytmPWD'");
            if (dr.Length != 0)
            {
                dr[0]["SysDefValue"] = AESEncryption.Encrypt(Password);
                dsSysDefaults.Tables[0].Rows.Add(dr[0].ItemArray);
            }
            else
            {
                DataRow r = dsSysDefaults.Tables[0].NewRow();
                r["PKSysDefID"] = 0;
                r["SysDefKey"] = "PaytmPWD";
                r["SysDefValue"] = AESEncryption.Encrypt(Password);
                r["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                dsSysDefaults.Tables[0].Rows.Add(r);
            }
            #endregion

            #region TID
            str = FirmCode + "TIDKey";
            dr = dsSysDef.Tables[0].Select("SysDefKey = '" + str.Replace("'", "''") + "'");
            if (dr.Length != 0)
            {
                dr[0]["SysDefValue"] = AESEncryption.Encrypt(TID);
                dsSysDefaults.Tables[0].Rows.Add(dr[0].ItemArray);
            }
            else
            {
                DataRow r = dsSysDefaults.Tables[0].NewRow();
                r["PKSysDefID"] = 0;
                r["SysDefKey"] = str;
                r["SysDefValue"] = AESEncryption.Encrypt(TID);
                r["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                dsSysDefaults.Tables[0].Rows.Add(r);
            }
            #endregion

            #region ChannelID
            // ChannelID has no firm prefix either, so all firms share it, as with PaytmPWD.
            dr = dsSysDef.Tables[0].Select("SysDefKey = 'ChannelID'");
            if (dr.Length != 0)
            {
                dr[0]["SysDefValue"] = AESEncryption.Encrypt(ChannelID);
                dsSysDefaults.Tables[0].Rows.Add(dr[0].ItemArray);
            }
            else
            {
                DataRow r = dsSysDefaults.Tables[0].NewRow();
                r["PKSysDefID"] = 0;
                r["SysDefKey"] = "ChannelID";
                r["SysDefValue"] = AESEncryption.Encrypt(ChannelID);
                r["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                dsSysDefaults.Tables[0].Rows.Add(r);
            }
            #endregion

            // AcceptChanges leaves all six rows in Unchanged state before the table is passed on.
            dsSysDefaults.AcceptChanges();
            objblGeneral.blSetOnlySysDefault(dsSysDefaults, false);
        }
    }
}
