/*
 * Builds a single-row table of VAT return figures for a period, along with helpers that split a
 * period into monthly or quarterly date rows and find the quarter of the current financial year a
 * date falls in. blGetVatDetails drives the flow. It points the global connection string at the
 * executable directory, adds tax columns and variables, sums three VAT heads, and derives
 * NetPayableTax and CstPayable from turnover amounts. It then merges in company columns and sets
 * InTaxCF from deposits and ItcAmt. GetMonthlyDateRange feeds GetVATSumAmt, which passes its rows
 * as XML to blGetVATSumAmt.
 */
using System;
using System.Linq;
using System.Data;
using System.Security.Cryptography;
using MySql.Data;
using MySql.Data.MySqlClient;
using SystemClass;
using GeneralClass;
using System.Data.SQLite;

namespace BL.VatForms
{
    internal partial class blVatForms : blBase
    {
        /// <summary>
        /// To generate dataset for each row of which calculation will be performed
        /// </summary>
        private DataSet GetMonthlyDateRange(DateTime DateFrom, DateTime DateUpto)
        {
            DateTime dFrom = BrironexConvert.ToDateTime("");
            DateTime dTo = BrironexConvert.ToDateTime("");
            int dComparisionResult;
            DataSet dsDateRange = new DataSet();

            // The iDate and lDate columns are created without a type, so they are string columns
            // and each DateTime is stored as its text form.
            dsDateRange.Tables.Add("DateRange");
            dsDateRange.Tables["DateRange"].Columns.Add("iDate");
            dsDateRange.Tables["DateRange"].Columns.Add("lDate");

            dFrom = DateFrom;
            // The candidate end is dFrom plus General.NoOfDays for dFrom's month and year, less
            // one day. For example, if NoOfDays gives 31 for a start of 1 Jan, the candidate end
            // is 31 Jan, and a DateUpto of 20 Jan clamps the end to 20 Jan.
            dComparisionResult = DateUpto.CompareTo(dFrom.AddDays(General.NoOfDays(BrironexConvert.ToDateTime(dFrom).Month, BrironexConvert.ToDateTime(dFrom).Year) - 1));
            if (dComparisionResult <= 0)
            {
                dTo = DateUpto;
            }
            else if (dComparisionResult > 0)
            {
                dTo = dFrom.AddDays(General.NoOfDays(BrironexConvert.ToDateTime(dFrom).Month, BrironexConvert.ToDateTime(dFrom).Year) - 1);
            }
            // The first row is always added, so a DateUpto earlier than DateFrom yields one row
            // whose end precedes its start, and the loop below does not run.
            dsDateRange.Tables["DateRange"].Rows.Add(dFrom, dTo);

            while (dTo < DateUpto)
            {
                // Each further range starts the day after the previous end, so the rows are
                // contiguous with no gaps or overlaps, and the last row always ends exactly on
                // DateUpto.
                dFrom = dTo.AddDays(1);
                dComparisionResult = DateUpto.CompareTo(dFrom.AddDays(General.NoOfDays(BrironexConvert.ToDateTime(dFrom).Month, BrironexConvert.ToDateTime(dFrom).Year) - 1));
                if (dComparisionResult <= 0)
                {
                    dTo = DateUpto;
                }
                else if (dComparisionResult > 0)
                {
                    dTo = dFrom.AddDays(General.NoOfDays(BrironexConvert.ToDateTime(dFrom).Month, BrironexConvert.ToDateTime(dFrom).Year) - 1);
                }
                dsDateRange.Tables["DateRange"].Rows.Add(dFrom, dTo);
            }

            return dsDateRange;
        }

        /// <summary>
        /// To generate dataset for each row of which calculation will be performed
        /// </summary>
        private DataSet GetQuarterlyDateRange(DateTime DateFrom, DateTime DateUpto)
        {
            DateTime dFrom = BrironexConvert.ToDateTime("");
            DateTime dTo = BrironexConvert.ToDateTime("");
            int dComparisionResult;
            DataSet dsDateRange = new DataSet();

            dsDateRange.Tables.Add("DateRange");
            dsDateRange.Tables["DateRange"].Columns.Add("iDate");
            dsDateRange.Tables["DateRange"].Columns.Add("lDate");

            dFrom = DateFrom;
            // The span is the sum of NoOfDays for dFrom's month number and the next two month
            // numbers, all with dFrom's year, less one day. Otherwise the logic matches
            // GetMonthlyDateRange.
            dComparisionResult = DateUpto.CompareTo(dFrom.AddDays(General.NoOfDays(BrironexConvert.ToDateTime(dFrom).Month, BrironexConvert.ToDateTime(dFrom).Year) +  General.NoOfDays(BrironexConvert.ToDateTime(dFrom).Month + 1, BrironexConvert.ToDateTime(dFrom).Year) +  General.NoOfDays(BrironexConvert.ToDateTime(dFrom).Month + 2, BrironexConvert.ToDateTime(dFrom).Year) - 1));
            if (dComparisionResult <= 0)
            {
                dTo = DateUpto;
            }
            else if (dComparisionResult > 0)
            {
                dTo = dFrom.AddDays(General.NoOfDays(BrironexConvert.ToDateTime(dFrom).Month, BrironexConvert.ToDateTime(dFrom).Year) + General.NoOfDays(BrironexConvert.ToDateTime(dFrom).Month + 1, BrironexConvert.ToDateTime(dFrom).Year) + General.NoOfDays(BrironexConvert.ToDateTime(dFrom).Month + 2, BrironexConvert.ToDateTime(dFrom).Year) - 1);
            }
            dsDateRange.Tables["DateRange"].Rows.Add(dFrom, dTo);

            while (dTo < DateUpto)
            {
                // As in the monthly version, each block starts the day after the previous end, and
                // the final block is clamped to DateUpto.
                dFrom = dTo.AddDays(1);
                dComparisionResult = DateUpto.CompareTo(dFrom.AddDays( General.NoOfDays(BrironexConvert.ToDateTime(dFrom).Month, BrironexConvert.ToDateTime(dFrom).Year) +  General.NoOfDays(BrironexConvert.ToDateTime(dFrom).Month + 1, BrironexConvert.ToDateTime(dFrom).Year) +  General.NoOfDays(BrironexConvert.ToDateTime(dFrom).Month + 2, BrironexConvert.ToDateTime(dFrom).Year) - 1 ));
                if (dComparisionResult <= 0)
                {
                    dTo = DateUpto;
                }
                else if (dComparisionResult > 0)
                {
                    dTo = dFrom.AddDays(General.NoOfDays(BrironexConvert.ToDateTime(dFrom).Month, BrironexConvert.ToDateTime(dFrom).Year) + General.NoOfDays(BrironexConvert.ToDateTime(dFrom).Month + 1, BrironexConvert.ToDateTime(dFrom).Year) + General.NoOfDays(BrironexConvert.ToDateTime(dFrom).Month +2, BrironexConvert.ToDateTime(dFrom).Year) - 1);
                }
                dsDateRange.Tables["DateRange"].Rows.Add(dFrom, dTo);
            }

            return dsDateRange;
        }

        /// <summary>
        /// To fetch VAT Total of particular VAT Head for the given period 
        /// </summary>
        private bool GetVATSumAmt(DateTime DateFrom, DateTime DateUpto, ref decimal iVATBF, ref decimal iVATOS, ref decimal iVATCG, DataTable LocationFilter)
        {
            DataSet dsDateRange;

            // The monthly rows are serialized with GetXml and passed to blGetVATSumAmt once per
            // head. The IC result goes to iVATBF, OS to iVATOS and CG to iVATCG, and the method
            // returns true in every case.
            dsDateRange = GetMonthlyDateRange(DateFrom, DateUpto);
            iVATBF = blGetVATSumAmt("IC", dsDateRange.GetXml(), 0, LocationFilter);
            iVATOS = blGetVATSumAmt("OS", dsDateRange.GetXml(), 0, LocationFilter);
            iVATCG = blGetVATSumAmt("CG", dsDateRange.GetXml(), 0, LocationFilter);

            return true;
        }

        /// <summary>
        /// To get quarter
        /// </summary>
        public int GetQuarters(DateTime FromDate)
        {
            // Quarter 1 is the default whenever CurrFRDate is unset (MinValue) or no range below
            // matches.
            int returnvalue = 1;

            if (objSystemDef.CurrFRDate != DateTime.MinValue)
            {
                // Both branches compare only month numbers, so the year test does not change the
                // result. With CurrFRDate on 1 Apr and CurrTODate on 31 Mar, months 4–6 give 1,
                // 7–9 give 2, 10–12 give 3, and 1–3 give 4.
                if (FromDate.Year == objSystemDef.CurrFRDate.Year)
                {
                    // The upper bound takes one day off before adding months. For example, 1 Apr
                    // becomes 31 Mar and then 30 Jun, so the quarter ends in month 6 rather than
                    // 7.
                    if ((BrironexConvert.ToDateTime(objSystemDef.CurrFRDate).Month <= FromDate.Month) && ((BrironexConvert.ToDateTime(objSystemDef.CurrFRDate.AddDays(-1).AddMonths(3))).Month >= FromDate.Month))
                    {
                        returnvalue = 1;
                    }
                    else if ((BrironexConvert.ToDateTime(objSystemDef.CurrFRDate.AddMonths(3)).Month <= FromDate.Month) && ((BrironexConvert.ToDateTime(objSystemDef.CurrFRDate.AddDays(-1).AddMonths(6))).Month >= FromDate.Month))
                    {
                        returnvalue = 2;
                    }
                    else if ((BrironexConvert.ToDateTime(objSystemDef.CurrFRDate.AddMonths(6)).Month <= FromDate.Month) && ((BrironexConvert.ToDateTime(objSystemDef.CurrFRDate.AddDays(-1).AddMonths(9))).Month >= FromDate.Month))
                    {
                        returnvalue = 3;
                    }
                    else if ((BrironexConvert.ToDateTime(objSystemDef.CurrFRDate.AddMonths(9)).Month <= FromDate.Month) && ((objSystemDef.CurrTODate).Month >= FromDate.Month))
                    {
                        returnvalue = 4;
                    }
                }
                else
                {
                    if ((BrironexConvert.ToDateTime(objSystemDef.CurrFRDate).Month <= FromDate.Month) && ((BrironexConvert.ToDateTime(objSystemDef.CurrFRDate.AddDays(-1).AddMonths(3))).Month >= FromDate.Month))
                    {
                        returnvalue = 1;
                    }
                    else if ((BrironexConvert.ToDateTime(objSystemDef.CurrFRDate.AddMonths(3)).Month <= FromDate.Month) && ((BrironexConvert.ToDateTime(objSystemDef.CurrFRDate.AddDays(-1).AddMonths(6))).Month >= FromDate.Month))
                    {
                        returnvalue = 2;
                    }
                    else if ((BrironexConvert.ToDateTime(objSystemDef.CurrFRDate.AddMonths(6)).Month <= FromDate.Month) && ((BrironexConvert.ToDateTime(objSystemDef.CurrFRDate.AddDays(-1).AddMonths(9))).Month >= FromDate.Month))
                    {
                        returnvalue = 3;
                    }
                    else if ((BrironexConvert.ToDateTime(objSystemDef.CurrFRDate.AddMonths(9)).Month <= FromDate.Month) && ((FromDate.Month <= objSystemDef.CurrTODate.Month)))
                    {
                        returnvalue = 4;
                    }
                }
            }

            return returnvalue;
        }

        /// <summary>
        /// To fetch VAT related details
        /// </summary>
        public DataSet blGetVatDetails(DateTime DateFrom, DateTime DateUpto, string TinFlag, bool bInclTax, bool bInclFrTax, string pComp, long FKLocationID, DataTable LocationFilter)
        {
            // This replaces a global connection string that stays set after the method returns, so
            // later calls that rely on it will use this provider and directory.
            GlobalConnection.GlobalConnectionString = "Provider=vfpoledb.1;Data Source='" + General.gblstrExecutableDir + "';Collating Sequence=general;CodePage=437";

            DataSet dsVatDetails = new DataSet();

            DataTable dtVariable = new DataTable("VariableList");
            dsVatDetails.Tables.Add(dtVariable);

            dtVariable.Columns.Add("FromDate", typeof(DateTime));
            dtVariable.Columns.Add("ToDate", typeof(DateTime));
            dtVariable.Columns.Add("Quarter", typeof(int));
            // These two column names contain the literal text "objSystemDef.CurrFRDate" and
            // "objSystemDef.CurrTODate".
            dtVariable.Columns.Add("objSystemDef.CurrFRDate", typeof(DateTime));
            dtVariable.Columns.Add("objSystemDef.CurrTODate", typeof(DateTime));
            dtVariable.Columns.Add("IVATBF", typeof(decimal));
            dtVariable.Columns.Add("IVATOS", typeof(decimal));
            dtVariable.Columns.Add("IVATCG", typeof(decimal));
            dtVariable.Columns.Add("ItcAmt", typeof(decimal));
            dtVariable.Columns.Add("VatPayAmt", typeof(decimal));
            dtVariable.Columns.Add("NetPayableTax", typeof(decimal));
            dtVariable.Columns.Add("InTaxCF", typeof(decimal));
            dtVariable.Columns.Add("CstPayable", typeof(decimal));

            AddTaxColumns("", dtVariable);
            AddTaxColumns("R", dtVariable);
            AddTaxColumns("U", dtVariable);

            DataRow dRow = dtVariable.NewRow();
            // All later writes and reads go to this one row, and company columns are filled
            // through Rows[0], which is this same row.
            dtVariable.Rows.Add(dRow);

            // The cells are addressed as TinFlag plus the base name. With an empty TinFlag, these
            // are the columns added above; any other prefix needs matching columns to exist, or
            // the indexer throws.
            dRow[TinFlag + "FromDate"] = DateFrom;
            dRow[TinFlag + "ToDate"] = DateUpto;
            dRow[TinFlag + "Quarter"] = GetQuarters(DateFrom);
            dRow[TinFlag + "objSystemDef.CurrFRDate"] = objSystemDef.CurrFRDate;
            dRow[TinFlag + "objSystemDef.CurrTODate"] = objSystemDef.CurrTODate;

            DataTable IvProps, OsProps, IbProps, CgProps;
            // Each call reassigns all four out tables, so the GetTurnOver calls below use the
            // tables from the "U" call.
            AddTaxVariables(DateFrom, DateUpto, "", bInclTax, bInclFrTax, pComp, dRow, out IvProps, out OsProps, out IbProps, out CgProps);
            AddTaxVariables(DateFrom, DateUpto, "R", bInclTax, bInclFrTax, pComp, dRow, out IvProps, out OsProps, out IbProps, out CgProps);
            AddTaxVariables(DateFrom, DateUpto, "U", bInclTax, bInclFrTax, pComp, dRow, out IvProps, out OsProps, out IbProps, out CgProps);

            decimal IVATBF, IVATOS, IVATCG;
            // Values passed by ref must be definitely assigned in C#, so the sums start at zero.
            IVATBF = IVATOS = IVATCG = 0;
            GetVatSumAmt(DateFrom, DateUpto, ref IVATBF, ref IVATOS, ref IVATCG, false);
            dRow["IVATBF"] = IVATBF;
            dRow["IVATCG"] = IVATCG;
            dRow["IVATOS"] = IVATOS;

            decimal blInv, npInv, ItcAmt, VatPayAmt, TotVat, TotPayVat;
            decimal SalVat, SalTax, SalVatU, SalTaxU, MrpVat, MrpTax, MrpVatU, MrpTaxU, SicVat, SiwVat, SicVatU, SiwVatU;
            // These are zeroed because they are passed by ref into GetTurnOver.
            npInv = ItcAmt = SiwVat = SiwVatU = SalVatU = SalTaxU = MrpTax = MrpTaxU = SalVat = MrpVat = MrpVatU = SicVat = SicVatU = 0;
            // npInv is passed by ref to every GetTurnOver call. Each call also writes its own ref
            // amount, such as ItcAmt or SalVat, which the sums below combine.
            blInv = GetTurnOver(CgProps, SystemClass.General._PURCH_VAT, bInclTax, bInclFrTax, ref npInv, ref ItcAmt);
            VatPayAmt = GetTurnOver(IbProps, SystemClass.General._PURCH_VAT, bInclTax, bInclFrTax, ref npInv, ref SalVatU);
            VatPayAmt = GetTurnOver(IvProps, SystemClass.General._SALES_VAT, bInclTax, bInclFrTax, ref npInv, ref SalVat);
            VatPayAmt = GetTurnOver(IvProps, SystemClass.General._SALES_MRP, bInclTax, bInclFrTax, ref npInv, ref MrpVat);
            VatPayAmt = GetTurnOver(OsProps, SystemClass.General._SALES_MRP + SystemClass.General._SALES_VAT, bInclTax, bInclFrTax, ref npInv, ref MrpVatU);
            VatPayAmt = GetTurnOver(IvProps, SystemClass.General._SIC_IS + SystemClass.General._SIW_IS, bInclTax, bInclFrTax, ref npInv, ref SicVat);
            VatPayAmt = GetTurnOver(OsProps, SystemClass.General._SIC_IS + SystemClass.General._SIW_IS, bInclTax, bInclFrTax, ref npInv, ref SicVatU);
            TotVat = blInv + SiwVat + SiwVatU;
            // For example, with IVATBF 200, SalVatU 30, IVATOS 20, blInv 80 and the other terms at
            // zero, TotVat is 80 and TotPayVat is 170.
            TotPayVat = IVATBF + SalVatU + SalTaxU + MrpTax + IVATOS + MrpTaxU - TotVat;

            SalTax = SalVat + MrpVat - MrpVatU;
            // Continuing the example, SalVat 500, MrpVat 100 and MrpVatU 50 give SalTax 550, so
            // NetPayableTax is 550 − 170 = 380. This and CstPayable are written without the
            // TinFlag prefix.
            dRow["NetPayableTax"] = SalTax - TotPayVat;
            dRow["CstPayable"] = SicVat - SicVatU;

            string pPath;
            pPath = General.gblstrExecutableDir;
            // LastIndexOf splits the directory into its parent and last segment, which are passed
            // to GetCompany. For example, "…\\Data\\Co01" gives "…\\Data" and "Co01". A trailing
            // backslash leaves the second argument empty, and a path with no backslash makes
            // findLast −1, so Substring throws.
            int findLast = General.gblstrExecutableDir.LastIndexOf("\\", General.gblstrExecutableDir.Length - 1);
            DataSet dsComp = GetCompany(pPath.Substring(0, findLast), pPath.Substring(findLast + 1));
            foreach (DataColumn dClmn in dsComp.Tables[0].Columns)
            {
                // Only company columns whose names are not already in the table are added, so
                // existing tax and date cells are never overwritten. Adding one reads Rows[0],
                // which requires the company table to have at least one row.
                if (!dtVariable.Columns.Contains(dClmn.ColumnName))
                {
                    dtVariable.Columns.Add(dClmn.ColumnName, dClmn.DataType);
                    dtVariable.Rows[0][dClmn.ColumnName] = dsComp.Tables[0].Rows[0][dClmn.ColumnName];
                }
            }

            DataSet dsData = blGet_VatPaymentFox(DateFrom, DateUpto, TinFlag, FKLocationID, LocationFilter, pComp);
            // When no payment rows are returned, the VatPayAmt cell keeps its DBNull default.
            if (dsData.Tables[0].Rows.Count > 0)
            {
                dRow[TinFlag + "VatPayAmt"] = BrironexConvert.ToDecimal(dsData.Tables[0].Compute("Sum(DepositAmt)", ""));
            }

            DataSet dsItc;
            dsItc = blGet_ItcDetailFox(DateFrom, DateUpto, TinFlag,FKLocationID, LocationFilter, pComp);
            // Likewise, ItcAmt is set to the sum of TaxToPay only when ITC rows exist; otherwise
            // the cell stays DBNull.
            if (dsItc.Tables[0].Rows.Count > 0)
            {
                dRow[TinFlag + "ItcAmt"] = BrironexConvert.ToDecimal(dsItc.Tables[0].Compute("Sum(TaxToPay )", ""));
            }

            // The balance is (NetPayableTax + CstPayable) − (VatPayAmt + ItcAmt). For example, 380
            // + 20 − (300 + 150) = −50, so InTaxCF becomes 50. A zero or positive balance sets
            // InTaxCF to 0.
            if (((BrironexConvert.ToDecimal(dRow[TinFlag + "NetPayableTax"]) + BrironexConvert.ToDecimal(dRow[TinFlag + "CstPayable"])) - (BrironexConvert.ToDecimal(dRow[TinFlag + "VatPayAmt"]) + BrironexConvert.ToDecimal(dRow[TinFlag + "ItcAmt"]))) < 0)
            {
                dRow[TinFlag + "InTaxCF"] = Math.Abs((BrironexConvert.ToDecimal(dRow[TinFlag + "NetPayableTax"]) + BrironexConvert.ToDecimal(dRow[TinFlag + "CstPayable"])) - (BrironexConvert.ToDecimal(dRow[TinFlag + "VatPayAmt"]) + BrironexConvert.ToDecimal(dRow[TinFlag + "ItcAmt"])));
            }
            else
            {
                dRow[TinFlag + "InTaxCF"] = 0;
            }

            // The returned DataSet holds only the VariableList table, with the single row filled
            // above.
            return dsVatDetails;
        }
    }
}
