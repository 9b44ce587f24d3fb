/*
 * Base class for GST logic, offering shared helpers to derived classes. Each constructor first
 * renames the libxl DLL files in the executable folder so that the file named libxl.dll matches
 * the operating system's bitness. The validation helpers do not throw; they append readable
 * messages to a StringBuilder the caller supplies, so one pass can gather every problem and the
 * caller decides from the collected text. GenerateCSVString turns any DataTable into
 * comma-separated text, with a header line taken from column captions.
 */
using BL.Main;
using BL.Reports;
using GeneralClass;
using BrironexDataControls;
using SystemClass;
using System;
using System.Data;
using System.Text;

namespace BL.GST
{
    internal class blGST : blBase
    {
        public blGST()
        {
            SetLibExcel();
        }
        public blGST(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
        : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetLibExcel();
        }

        /// <summary>
        /// On a 64-bit OS, when libxl64.dll exists, the current libxl.dll is first renamed to
        /// libxl32.dll and then libxl64.dll becomes libxl.dll; a 32-bit OS does the mirror image.
        /// Once swapped, the bitness-specific file is gone, so later constructions change nothing.
        /// Environment.Is64BitOperatingSystem tests the OS, not the running process.
        /// </summary>
        private void SetLibExcel()
        {
            if (Environment.Is64BitOperatingSystem)
            {
                if (System.IO.File.Exists(SystemClass.General.gblstrExecutableDir + "\\libxl64.dll"))
                {
                    if (System.IO.File.Exists(SystemClass.General.gblstrExecutableDir + "\\libxl.dll"))
                    {
                        if (System.IO.File.Exists(SystemClass.General.gblstrExecutableDir + "\\libxl32.dll"))
                        {
                            // File.Move throws when the target name already exists, so any older
                            // libxl32.dll must be deleted before libxl.dll can take that name.
                            System.IO.File.Delete(SystemClass.General.gblstrExecutableDir + "\\libxl32.dll");
                        }
                        System.IO.File.Move(SystemClass.General.gblstrExecutableDir + "\\libxl.dll", SystemClass.General.gblstrExecutableDir + "\\libxl32.dll");
                    }
                    System.IO.File.Move(SystemClass.General.gblstrExecutableDir + "\\libxl64.dll", SystemClass.General.gblstrExecutableDir + "\\libxl.dll");
                }
            }
            else
            {
                if (System.IO.File.Exists(SystemClass.General.gblstrExecutableDir + "\\libxl32.dll"))
                {
                    if (System.IO.File.Exists(SystemClass.General.gblstrExecutableDir + "\\libxl.dll"))
                    {
                        if (System.IO.File.Exists(SystemClass.General.gblstrExecutableDir + "\\libxl64.dll"))
                        {
                            System.IO.File.Delete(SystemClass.General.gblstrExecutableDir + "\\libxl64.dll");
                        }
                        System.IO.File.Move(SystemClass.General.gblstrExecutableDir + "\\libxl.dll", SystemClass.General.gblstrExecutableDir + "\\libxl64.dll");
                    }
                    System.IO.File.Move(SystemClass.General.gblstrExecutableDir + "\\libxl32.dll", SystemClass.General.gblstrExecutableDir + "\\libxl.dll");
                }
            }
        }

        /// <summary>
        /// Appends one line per failed rule, so one row can add several messages. The row must have
        /// columns GSTNo, TranDesc, BillNo, TaxCode, TaxableAmt, HSNCODE and the IGST, CGST and
        /// SGST rate and amount columns. A blank GSTNo skips all three GSTIN checks.
        /// </summary>
        protected void ValidateData(StringBuilder ErrorMessage, DataRow dr)
        {
            // The first two characters must be digits. The check runs only when the GSTIN is
            // longer than two characters; shorter values are caught by the length rule below.
            if (!string.IsNullOrWhiteSpace(dr["GSTNo"].ToString()) && dr["GSTNo"].ToString().Length > 2 && SystemClass.General.IsDigit(dr["GSTNo"].ToString().Substring(0, 2)) == false)
            {
                ErrorMessage.AppendLine("Invalid GSTIN/UIN of Recipient, First two characters must be state code " + dr["GSTNo"].ToString() + "(" + dr["TranDesc"].ToString() + " " + dr["BillNo"].ToString() + ")");
            }
            if (!string.IsNullOrWhiteSpace(dr["GSTNo"].ToString()) && dr["GSTNo"].ToString().Length != 15)
            {
                ErrorMessage.AppendLine("Invalid GSTIN/UIN of Recipient, Length must be 15 characters " + dr["GSTNo"].ToString() + "(" + dr["TranDesc"].ToString() + " " + dr["BillNo"].ToString() + ")");
            }
            if (!string.IsNullOrWhiteSpace(dr["GSTNo"].ToString()) && SystemClass.General.ValidateGSTIN(dr["GSTNo"].ToString(), objSystemDef) == false)
            {
                ErrorMessage.AppendLine("Invalid GSTIN/UIN of Recipient" + dr["GSTNo"].ToString() + "(" + dr["TranDesc"].ToString() + " " + dr["BillNo"].ToString() + ")");
            }
            // When CGST or SGST carries a rate, both halves must be exactly equal: CGST 90.00
            // against SGST 90.01 is reported.
            if (BrironexConvert.ToDecimal(dr["CGSTRate"]) + BrironexConvert.ToDecimal(dr["SGSTRate"]) > 0)
            {
                if (BrironexConvert.ToDecimal(dr["CGSTAmt"]) != BrironexConvert.ToDecimal(dr["SGSTAmt"]))
                {
                    ErrorMessage.AppendLine("Invalid SGST/CGST Amount (" + dr["TranDesc"].ToString() + " " + dr["BillNo"].ToString() + " Tax Code " +
                    dr["TaxCode"]?.ToString() + " Taxable Amount " + dr["TaxableAmt"]?.ToString() + " SGST Amount " + dr["SGSTAmt"]?.ToString() + " CGST Amount " + dr["CGSTAmt"]?.ToString() + ")");
                }
            }
            if (BrironexConvert.ToDecimal(dr["IGSTRate"]) + BrironexConvert.ToDecimal(dr["CGSTRate"]) + BrironexConvert.ToDecimal(dr["SGSTRate"]) > 0)
            {
                decimal TaxAmt = BrironexConvert.ToDecimal(dr["IGSTAmt"]) + BrironexConvert.ToDecimal(dr["CGSTAmt"]) + BrironexConvert.ToDecimal(dr["SGSTAmt"]);
                // Expected tax is taxable amount times the summed rates over 100. With TaxableAmt
                // 1000 and CGST 9 plus SGST 9, CTaxAmt is 180. Stored amounts totalling 180.40
                // pass, while 180.60 fails because the gap of 0.60 is over 0.50.
                decimal CTaxAmt = (BrironexConvert.ToDecimal(dr["TaxableAmt"]) * (BrironexConvert.ToDecimal(dr["IGSTRate"]) + BrironexConvert.ToDecimal(dr["CGSTRate"]) + BrironexConvert.ToDecimal(dr["SGSTRate"]))) / 100;
                if (Math.Abs(TaxAmt - CTaxAmt) > 0.50m)
                {
                    ErrorMessage.AppendLine("Invalid Tax Amount " + dr["TaxCode"]?.ToString() + "(" + dr["TranDesc"].ToString() + " " + dr["BillNo"].ToString() + " Taxable Amount " + dr["TaxableAmt"]?.ToString() + " Tax Amount " + TaxAmt.ToString() + " Calculated Tax Amount " + CTaxAmt.ToString() + ")");
                }
            }
            if (string.IsNullOrWhiteSpace(dr["HSNCODE"].ToString()))
            {
                ErrorMessage.AppendLine("Empty HSN/SAC (" + dr["BillNo"]?.ToString() + ")");
            }
            if (!SystemClass.General.IsDigit(dr["HSNCODE"].ToString().Trim()))
            {
                ErrorMessage.AppendLine("Invalid HSN/SAC " + dr["HSNCODE"]?.ToString() + "(" + dr["TranDesc"].ToString() + " " + dr["BillNo"].ToString() + ")");
            }
            // Flags an odd HSN length that does not exceed HSNWidthInGSTR. With a width of 8,
            // "1234567" (length 7) is reported and "123456" passes, while a 9-character code is
            // outside this rule.
            if (BrironexConvert.ToString(dr["HSNCODE"]).Length > 0 && BrironexConvert.ToString(dr["HSNCODE"]).Length <= objSystemDef.HSNWidthInGSTR && (BrironexConvert.ToString(dr["HSNCODE"]).Length % 2) > 0)
            {
                ErrorMessage.AppendLine("HSN Length Not Valid:HSNCode: " + BrironexConvert.ToString(dr["HSNCODE"]) + " HSN Length : " + BrironexConvert.ToString(dr["HSNCODE"]).Length.ToString() +
                                        " Please Check HSN Code in Master.");
            }
        }

        /// <summary>
        /// Values have commas replaced by spaces, with no quoting, so each field stays one CSV
        /// cell. When ExtraComma is true, every line, the header included, keeps a trailing comma.
        /// Any exception is logged through GlobalError and then rethrown to the caller.
        /// </summary>
        protected StringBuilder GenerateCSVString(DataTable dt, Boolean ExtraComma)
        {
            StringBuilder strData = new StringBuilder();
            try
            {
                string str = "";
                foreach (DataColumn dc in dt.Columns)
                {
                    str = str + dc.Caption + ",";
                }
                if (!ExtraComma)
                {
                    SystemClass.General.RemoveLastComma(ref str);
                }
                strData.AppendLine(str);
                foreach (DataRow dr in dt.Rows)
                {
                    str = "";
                    foreach (DataColumn dc in dt.Columns)
                    {
                        // Values are read by column name and converted with ToString, so a DBNull
                        // value becomes an empty cell.
                        str = str + dr[dc.ColumnName].ToString().Replace(",", " ") + ",";
                    }
                    if (!ExtraComma)
                    {
                        SystemClass.General.RemoveLastComma(ref str);
                    }
                    strData.AppendLine(str);
                }
            }
            catch (Exception exc)
            {
                SystemClass.GlobalError.ErrorHandling("Exception", exc, true, exc.Message, "Problem occurred during Execution.");
                throw exc;
            }
            return strData;
        }

        /// <summary>
        /// Each row of uspValidateHSN becomes one message. Messages containing "Length" are
        /// appended as they are; the others get the item's display name and, when present, its
        /// alias in parentheses.
        /// </summary>
        protected void ValidateHSN(StringBuilder ErrorMessage)
        {
            DataTable dtHSN = new DataTable();
            SystemClass.GlobalConnection.GetDataTable(dtHSN, "uspValidateHSN", ConnectionString);
            foreach (DataRow dr in dtHSN.Rows)
            {
                if (!dr["ErrorMsg"].ToString().Contains("Length"))
                {
                    ErrorMessage.AppendLine(dr["ErrorMsg"].ToString() + " : " + dr["NameToDisplay"].ToString() + " " + (!string.IsNullOrWhiteSpace(dr["Alias"].ToString()) ? "(" + dr["Alias"].ToString() + ")" : ""));
                }
                else
                {
                    ErrorMessage.AppendLine(dr["ErrorMsg"].ToString());
                }
            }
        }

        /// <summary>
        /// Runs the GSTIN validation report and turns each row of its first table into one line
        /// giving type, party, optional alias, station and GSTIN. Nothing is added when the report
        /// has no table or no rows.
        /// </summary>
        protected void ValidateGSTIN(StringBuilder ErrorMessage)
        {
            BL.Reports.blValidateGSTIN blValidateGSTIN = new Reports.blValidateGSTIN(ConnectionString, objSystemDef, objReturnTypes);
            blValidateGSTIN.ConnectionString = ConnectionString;
            DataSet dsAll = blValidateGSTIN.blViewData();
            if (dsAll.Tables.Count > 0 && dsAll.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsAll.Tables[0].Rows)
                {
                    ErrorMessage.AppendLine(dr["Type"].ToString() + " : " + dr["Party"].ToString() + (!string.IsNullOrWhiteSpace(dr["Alias"].ToString()) ? "(" + dr["Alias"].ToString() + ")" : "") + " Station:" + dr["Station"].ToString() + " GSTIN:" + dr["GSTNo"].ToString());
                }
            }
        }

        /// <summary>
        /// Loads the bills that are not cleared in the date range through blPaymentCounter. The
        /// "Bills Not Upload:" heading is written only when at least one such bill exists, followed
        /// by one line per bill.
        /// </summary>
        protected void ValiadteUnClearBill(DateTime DateFrom, DateTime DateUpto, StringBuilder ErrorMessage)
        {
            BL.Sale.blPaymentCounter blPaymentCounter = new Sale.blPaymentCounter(ConnectionString, objSystemDef, objReturnTypes);
            blPaymentCounter.ConnectionString = ConnectionString;
            blPaymentCounter.blGetAllUnClearBills(DateFrom, DateUpto);

            if (blPaymentCounter.dsUnClearBills.Tables.Count > 0 && blPaymentCounter.dsUnClearBills.Tables[0].Rows.Count > 0)
            {
                ErrorMessage.AppendLine("Bills Not Upload:");
                foreach (DataRow dr in blPaymentCounter.dsUnClearBills.Tables[0].Rows)
                {
                    ErrorMessage.AppendLine(dr["TranName"].ToString() + " : " + dr["BillNo"].ToString() + " Customer:" + dr["Customer"].ToString());
                }
            }
        }
    }
}
