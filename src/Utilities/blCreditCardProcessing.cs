/*
 * Runs a card payment through a handler class loaded by reflection and copies the result into a
 * payment row. GetCreditCard asks GetClassInfo to load the named assembly from the executable
 * directory, create the class, build the arguments and invoke the method. GetParamValue and
 * SetParamValue fill the argument slots from payment-row columns, falling back to
 * GetParamValueForSystem for the tracking ID. The reply is read from the second slot after the
 * call, then split on commas and checked field by field.
 */
using System;
using System.Data;
using System.Reflection;
using SystemClass;
using GeneralClass;

namespace BL.Utilities
{
    class blCreditCardProcessing
    {
        public bool GetCreditCard(DataRow drPayment, string TranType, string Assembly, string Class, string Method, string Parameter, ref string ErrorMessage)
        {
            string ReturnValue = "";
            bool IsClassInfo = true;
            ReturnValue = GetClassInfo(drPayment, TranType, Assembly, Class, Method, Parameter, ref IsClassInfo);
            // The split runs before the checks; on an empty reply it yields one element, so the
            // empty check must come before any use of CardReturn[1].
            string[] CardReturn = ReturnValue.Split(',');
            if (IsClassInfo == false)
                return false;
            if (ReturnValue.Trim().Length==0)
            {
                ErrorMessage = "Credit Card Machine Not Connected.";
                GlobalError.ErrorHandling("Exception", null, true, "Credit Card Machine Not Connected.", "Payment", true);
                return false;
            }
            else if (CardReturn[1].Replace('\\', ' ').Replace("\"", "").Trim().Length == 0)
            {
                ErrorMessage = "DECLINED";
                GlobalError.ErrorHandling("Exception", null, true, "DECLINED", "Payment", true);
                return false;
            }
            else if (CardReturn[2].Replace('\\', ' ').Replace("\"", "").Trim() != "APPROVED")
            {
                ErrorMessage = "DECLINED";
                GlobalError.ErrorHandling("Exception", null, true, "DECLINED", "Payment", true);
                return false;
            }
            else
            {
                // Field 4 holds the expiry as MMYY. For example, "1225" gives month 12 and year
                // 25, which becomes 2025, and the date is set to the month's last day, 31 December
                // 2025.
                string ExpDateMMYY = BrironexConvert.ToString(CardReturn[4].ToString().Replace('\\', ' ').Replace("\"", ""));

                Int16 Month = BrironexConvert.ToInt16(ExpDateMMYY.Substring(0, 2));
                Int16 Year = BrironexConvert.ToInt16(ExpDateMMYY.Substring(2));
                if (Year < 100)
                    Year += 2000;
                int days = DateTime.DaysInMonth(Year, Month);
                DateTime dtExpiryDate = new DateTime(Year, Month, days);
                string strCheqNo = CardReturn[3].Replace('\\', ' ').Replace("\"", "");

                // DocNo and DocDate take priority; if the row has neither pair of columns, field 3
                // and the expiry are not stored.
                if (drPayment.Table.Columns.Contains("DocNo"))
                {
                    drPayment["DocNo"] = strCheqNo;
                    drPayment["DocDate"] = dtExpiryDate;
                }
                else if (drPayment.Table.Columns.Contains("CreditCardNo"))
                {
                    drPayment["CreditCardNo"] = strCheqNo;
                    drPayment["CreditCardDate"] = dtExpiryDate;
                }
                
                // On approval, ErrorMessage still receives text built from the status and field
                // 11, so callers should read it even when the result is true.
                ErrorMessage = GlobalError.GetMessage("Transaction", CardReturn[2].Replace('\\', ' ').Replace("\"", "").Trim()   + "., " + CardReturn[11].Replace('\\', ' ').Replace("\"", ""));
                return true;
            }
        }
        /// <summary>
        /// Maps RCPT, SDRN, PDRN and SINV to 4001, maps PCRN to 4002, and maps any other
        /// transaction type to 0.
        /// </summary>
        private int GetTrackingID(string TranType)
        {
            int TrackingID = 0;
            switch (TranType)
            {
                case "RCPT":
                case "SDRN":
                case "PDRN":
                case "SINV":
                    TrackingID= 4001;
                    break;
                case "PCRN":
                    TrackingID= 4002;
                    break;
            }
            return TrackingID;
        }
        private string GetClassInfo(DataRow drPayment, string TranType, string AssemblyName,string Class,string method,string parameter, ref bool IsClassInfo)
        {
            Assembly assembly = null;
            Type type = null;
            object instance = null;
            object[] ParamValue = null;
            MethodInfo invokeMethod = null;
            
            try
            {
                #region Load Assemlby
                // Each stage has its own catch. A failure stops the chain, is reported with the
                // same tags, sets IsClassInfo to false and returns an empty string.
                try
                {
                    assembly = Assembly.LoadFile((SystemClass.General.gblstrExecutableDir + "\\" + AssemblyName).ToString());
                }
                catch (Exception exc)
                {
                    GlobalError.ErrorHandling("DtlCrMas", exc, true, exc.Message, "blCreditCardProcessing__GetClassInfo");
                    IsClassInfo = false;
                    return "";
                }
                #endregion

                #region Get Type and instance
                try
                {
                    type = assembly.GetType(Class);
                    instance = Activator.CreateInstance(type);
                }
                catch (Exception exc)
                {
                    GlobalError.ErrorHandling("DtlCrMas", exc, true, exc.Message, "blCreditCardProcessing__GetClassInfo");
                    IsClassInfo = false;
                    return "";
                }
                #endregion

                #region Get Methods Parameters  
                try
                {
                    // Each ';'-separated entry in the spec becomes one argument slot, so
                    // "Amount;TranType" yields two slots.
                    string[] NoParam = parameter.Split(';');
                    ParamValue = new object[NoParam.Length];
                    
                    GetParamValue(drPayment, TranType, NoParam, ParamValue);
                }
                catch (Exception exc)
                {
                    GlobalError.ErrorHandling("DtlCrMas", exc, true, exc.Message, "blCreditCardProcessing__GetClassInfo");
                    IsClassInfo = false;
                    return "";
                }
                #endregion

                #region Get Methods                
                try
                {
                    // If the method name is missing, this yields null, and the failure then
                    // surfaces as an exception from Invoke below.
                    invokeMethod = type.GetMethod(method);
                }
                catch (Exception exc)
                {
                    GlobalError.ErrorHandling("DtlCrMas", exc, true, exc.Message, "blCreditCardProcessing__GetClassInfo");
                    IsClassInfo = false;
                    return "";
                }
                #endregion

                #region Invoke Methods
                try
                {
                    // Reflection copies values that were assigned to by-ref parameters back into
                    // ParamValue, which is why the reply is taken from slot 1. A spec with fewer
                    // than two entries makes that read throw, and the catch treats it as a
                    // failure.
                    invokeMethod.Invoke(instance, ParamValue);
                    return ParamValue[1].ToString();
                }
                catch (Exception exc)
                {
                    GlobalError.ErrorHandling("DtlCrMas", exc, true, exc.Message, "blCreditCardProcessing__GetClassInfo");
                    IsClassInfo = false;
                    return "";
                }
                #endregion
            }
            catch (System.Runtime.InteropServices.COMException exc)
            {
                GlobalError.ErrorHandling("DtlCrMas", exc, true, exc.Message, "blCreditCardProcessing__GetClassInfo");
                IsClassInfo = false;
                return "";
            }
           
        }
        private void GetParamValue(DataRow drPayment, string TranType,string[] ParamArray, object[] ParamValue)
        {
            int i=0;
            foreach (string Param in ParamArray)
            {
                if (Param.Contains(","))
                {
                    string[] ArParam = Param.Split(',');
                    foreach (string SubParam in ArParam)
                    {
                        // Each sub-value is preceded by a comma, and the leading comma is trimmed
                        // afterwards. For "A,B" the slot goes ",", ",a", ",a,", ",a,b" and ends as
                        // "a,b".
                        ParamValue[i] = ParamValue[i]?.ToString() + ",";
                        SetParamValue(drPayment, TranType, ParamValue, i, SubParam);
                    }
                    if(ArParam.Length != 0)
                    ParamValue[i] = ParamValue[i].ToString().Substring(1);
                }
                else
                {
                    SetParamValue(drPayment, TranType, ParamValue, i, Param);
                }
                i++;
            }
        }
        /// <summary>
        /// Appends to the slot rather than replacing it, which lets GetParamValue build joined
        /// values. A payment-row column with the parameter's name wins; otherwise an amount falls
        /// back to CreditCardAmt, and anything else goes to GetParamValueForSystem.
        /// </summary>
        private void SetParamValue(DataRow drPayment,string TranType, object[] ParamValue,int i, string Param)
        {
            Decimal dCcAmount = 0;
            // From Document Information
            if (drPayment.Table.Columns.Contains(Param))
            {
                if (Param.ToUpper() == "AMOUNT")
                {
                    // Amounts are sent multiplied by 100, so 12.5 is passed as 1250.
                    dCcAmount = BrironexConvert.ToDecimal(drPayment[Param]) * 100;
                    ParamValue[i] = ParamValue[i]?.ToString() + dCcAmount.ToString();
                }
                else
                {
                    ParamValue[i] = ParamValue[i]?.ToString() + BrironexConvert.ToString(drPayment[Param]);
                }
            }
            else if (Param.ToUpper() == "AMOUNT" && drPayment.Table.Columns.Contains("CreditCardAmt"))
            {
                dCcAmount = BrironexConvert.ToDecimal(drPayment["CreditCardAmt"]) * 100;
                ParamValue[i] = ParamValue[i]?.ToString() + dCcAmount.ToString();
            }
            else
            {
                 GetParamValueForSystem(Param,TranType, ParamValue, i);
            }
        }
        /// <summary>
        /// Only the exact name "TranType" is filled here; any other name leaves the slot unchanged.
        /// </summary>
        private void GetParamValueForSystem(string Param, string TranType, object[] ParamValue, int i)
        {
            // From System
            switch (Param)
            {
                case "TranType":
                    // TranType is sent as a numeric tracking ID, not the type text.
                    ParamValue[i] = ParamValue[i]?.ToString() + GetTrackingID(TranType);
                    break;
                default:
                    break;
            }
        }
    }
}
