/*
 * Builds report datasets for a purchase invoice. The billing-head method walks the invoice's
 * billing-head detail rows and merges them into a new table with one row per billing head and tax
 * ID. It uses FindTaxRow's interstate flag to split each row's tax into IGST, or SGST and CGST,
 * with cess kept apart. The outstanding-bills method passes the invoice's first transaction row,
 * as location and party, to a stored procedure. The private helper adds a fixed set of
 * category-wise tax columns to a table the caller supplies.
 */
using System;
using System.Linq;
using System.Data;
using BrironexDataControls.DataSets;
using SystemClass;
using DataSet = System.Data.DataSet;
using GeneralClass;
using BrironexDataControls;

namespace BL.Main
{
    internal partial class blTran : blBase
    {
        #region Function

        #region Billing Head Wise Tax Details

        /// <summary>
        /// Used To Get DataSet For Bill Head Wise Tax Details Report
        /// </summary>
        public DataSet blSetBillingHeadTaxDetails(dsPurchase dsInvoice)
        {
            // Result table: one row per billing head and tax ID pair, holding summed amounts, and
            // rates and descriptions copied from the first matching detail row.
            DataTable dtOrgRecords = new DataTable();

            dtOrgRecords.Columns.Add(new DataColumn("BillingHead", typeof(string)));
            dtOrgRecords.Columns.Add(new DataColumn("InvoiceAmt", typeof(decimal)));
            dtOrgRecords.Columns.Add(new DataColumn("TaxableAmt", typeof(decimal)));
            dtOrgRecords.Columns.Add(new DataColumn("FKTaxID", typeof(long)));
            dtOrgRecords.Columns.Add(new DataColumn("Code", typeof(string)));
            dtOrgRecords.Columns.Add(new DataColumn("IGSTAmt", typeof(decimal)));
            dtOrgRecords.Columns.Add(new DataColumn("CGSTAmt", typeof(decimal)));
            dtOrgRecords.Columns.Add(new DataColumn("SGSTAmt", typeof(decimal)));
            dtOrgRecords.Columns.Add(new DataColumn("Cess", typeof(decimal)));
            dtOrgRecords.Columns.Add(new DataColumn("IGSTRate", typeof(decimal)));
            dtOrgRecords.Columns.Add(new DataColumn("CGSTRate", typeof(decimal)));
            dtOrgRecords.Columns.Add(new DataColumn("SGSTRate", typeof(decimal)));
            dtOrgRecords.Columns.Add(new DataColumn("CessRate", typeof(decimal)));
            dtOrgRecords.Columns.Add(new DataColumn("TaxCalcMethod", typeof(string)));
            dtOrgRecords.Columns.Add(new DataColumn("TaxCalcMethodDesc", typeof(string)));

            DataSet dsRet = new DataSet();
            dsRet.Tables.Add(dtOrgRecords);

            foreach (drBillingHead dr in dsInvoice.BillingHeadDtl)
            {
                // Skips rows whose ModeForm is 2, and rows with no tax ID (zero or less), so they
                // add nothing to any total.
                if ((int)dr["ModeForm"] != 2 && GeneralClass.BrironexConvert.ToInt64(dr["FKTaxID"]) > 0)
                {
                    drTaxMaster taxrows = FindTaxRow(GeneralClass.BrironexConvert.ToInt64(dr["FKTaxID"]));
                    // Finds an existing row for this head and tax ID. Single quotes in the head
                    // are doubled so the filter stays valid: a head named Freight's becomes
                    // 'Freight''s'.
                    DataRow[] drfoundRow = dtOrgRecords.Select("BillingHead = '" + dr["BillingHead"]?.ToString().Replace("'", "''") + "' and FKTaxID = " + dr["FKTaxID"]?.ToString());
                    // The first detail row for a pair creates the row and sets its rates. Later
                    // rows for the same pair only add amounts, so their rates are never read.
                    if (drfoundRow.Length.Equals(0))
                    {
                        DataRow drNew = dtOrgRecords.NewRow();
                        drNew["BillingHead"] = dr["BillingHead"];
                        // Amounts are rounded to four places with midpoint away from zero:
                        // 10.12345 becomes 10.1235.
                        drNew["InvoiceAmt"] = Math.Round((decimal)dr["TotalAftDisc"], 4, MidpointRounding.AwayFromZero);
                        drNew["TaxableAmt"] = Math.Round((decimal)dr["TaxableAmt"], 4, MidpointRounding.AwayFromZero);
                        drNew["FKTaxID"] = dr["FKTaxID"];
                        drNew["Code"] = dr["TaxCode"];
                        // A tax master flag of "I" sends the whole non-cess tax to IGST. Any other
                        // value splits it between SGST and CGST.
                        if (GeneralClass.BrironexConvert.ToString(taxrows.WithinInterState) == "I") // INTERSTATE
                        {
                            drNew["IGSTRate"] = dr["TaxRate"];
                            // IGST is the tax amount less cess: TaxAmt 118 with AdSCAmt 10 gives
                            // 108.
                            drNew["IGSTAmt"] = GeneralClass.BrironexConvert.ToDecimal(dr["TaxAmt"]) - GeneralClass.BrironexConvert.ToDecimal(dr["AdSCAmt"]);
                        }
                        else // WITHIN STATE
                        {
                            drNew["SGSTRate"] = dr["TaxRate"];
                            drNew["CGSTRate"] = dr["SCRate"];
                            // SGST is what remains after taking out CGST (SCAmt) and cess: TaxAmt
                            // 28, SCAmt 9 and AdSCAmt 1 give 18. The CGST rate is taken from
                            // SCRate.
                            drNew["SGSTAmt"] = GeneralClass.BrironexConvert.ToDecimal(dr["TaxAmt"]) - (GeneralClass.BrironexConvert.ToDecimal(dr["SCAmt"]) + GeneralClass.BrironexConvert.ToDecimal(dr["AdSCAmt"]));
                            drNew["CGSTAmt"] = dr["SCAmt"];
                        }
                        drNew["CessRate"] = dr["AdSCRate"];
                        drNew["Cess"] = (decimal)dr["AdSCAmt"];
                        drNew["TaxCalcMethod"] = dr["TaxCalcMethod"];
                        // 'T' maps to "Claim Tax & Adjust" and 'N' maps to "Do Not Refund Tax".
                        // Any other code falls back to "Claim Tax & Not Adjust".
                        drNew["TaxCalcMethodDesc"] = (char)dr["TaxCalcMethod"] == 'T' ? "Claim Tax & Adjust" : (char)dr["TaxCalcMethod"] == 'N' ? "Do Not Refund Tax" : "Claim Tax & Not Adjust";
                        dtOrgRecords.Rows.Add(drNew);
                    }
                    else
                    {
                        // Merges a later detail row into the existing row by adding its rounded
                        // invoice and taxable amounts to the running totals.
                        drfoundRow[0]["InvoiceAmt"] = GeneralClass.BrironexConvert.ToDecimal(drfoundRow[0]["InvoiceAmt"]) + Math.Round((decimal)dr["TotalAftDisc"], 4, MidpointRounding.AwayFromZero);
                        drfoundRow[0]["TaxableAmt"] = GeneralClass.BrironexConvert.ToDecimal(drfoundRow[0]["TaxableAmt"]) + Math.Round((decimal)dr["TaxableAmt"], 4, MidpointRounding.AwayFromZero);
                        if (GeneralClass.BrironexConvert.ToString(taxrows.WithinInterState) == "I") // INTERSTATE
                        {
                            // Uses the same IGST formula as the first-row path. This value is
                            // added without rounding.
                            drfoundRow[0]["IGSTAmt"] = GeneralClass.BrironexConvert.ToDecimal(drfoundRow[0]["IGSTAmt"]) + (GeneralClass.BrironexConvert.ToDecimal(dr["TaxAmt"]) - GeneralClass.BrironexConvert.ToDecimal(dr["AdSCAmt"]));
                        }
                        else // WITHIN STATE
                        {
                            // Uses the same SGST and CGST split as the first-row path, but each
                            // share is rounded to four places before it is added.
                            drfoundRow[0]["SGSTAmt"] = GeneralClass.BrironexConvert.ToDecimal(drfoundRow[0]["SGSTAmt"]) + Math.Round(GeneralClass.BrironexConvert.ToDecimal(dr["TaxAmt"]) - (GeneralClass.BrironexConvert.ToDecimal(dr["SCAmt"]) + GeneralClass.BrironexConvert.ToDecimal(dr["AdSCAmt"])), 4, MidpointRounding.AwayFromZero);
                            drfoundRow[0]["CGSTAmt"] = GeneralClass.BrironexConvert.ToDecimal(drfoundRow[0]["CGSTAmt"]) + Math.Round(GeneralClass.BrironexConvert.ToDecimal(dr["SCAmt"]), 4, MidpointRounding.AwayFromZero);
                        }
                        drfoundRow[0]["Cess"] = GeneralClass.BrironexConvert.ToDecimal(drfoundRow[0]["Cess"]) + Math.Round((decimal)dr["AdSCAmt"], 4, MidpointRounding.AwayFromZero);
                    }
                }
            }
            // The returned dataset holds only the merged table. It is empty when no detail row
            // passes the filter.
            return dsRet;
        }

        #endregion

        #region Outstanding Bills

        /// <summary>
        /// Gets the outstanding bills for the invoice's party at the invoice's location, as of the
        /// current time. It reads Transaction[0], so the dataset needs at least one transaction
        /// row.
        /// </summary>
        public DataSet blSetOutstandingInv(dsPurchase dsInvoice)
        {
            // Names and values are paired by position. Both arrays must keep the same length and
            // order, or values will reach the wrong parameters.
            string[] prtmn1 = { "ToDate", "AccFilter", "FlagSalePurchase", "RptType", "ColumnString", "OrderString", "IncCrNote", "IsAsOn", "LocationID", "ShowCrNote", "Basisof", "OverDueByNDays", "ReferByFilter", "AutoAdjust", "strFilterParty", "strFilterSeries", "FKAccID", "FKPartyID", "FKUserID" };
            object[] prvlu1 = { DateTime.Now, null, 'S', 'L', ",EntryNo,EntryDate,DueAmt,DueDate,NetAmt,NoOfDays,OverDueDays,TranAlias,TranName,", "Account,EntryDate,FKSeriesID,PKID", true, true, dsInvoice.Transaction[0].FKLocationID, false, 'A', 0, null, true, null, null, 0, dsInvoice.Transaction[0].FKPartyID, objSystemDef.UserID };
            // Runs uspOutstandingReport on the class's connection string and returns its result
            // sets.
            return SystemClass.GlobalConnection.GetDataSet("uspOutstandingReport", prtmn1, prvlu1, ConnectionString);
        }

        #endregion

        #endregion

        #region ---- Private Function ----

        /// <summary>
        /// Adds the category-wise tax columns to the caller's table. A table that already has any
        /// of these column names makes DataTable throw a DuplicateNameException, so each table
        /// should be set up only once.
        /// </summary>
        private void CreateTaxColumns(DataTable dtCategoryTax)
        {
            dtCategoryTax.Columns.Add(new DataColumn("FKProdCatgID", typeof(long)));
            dtCategoryTax.Columns.Add(new DataColumn("CatgName", typeof(string)));
            dtCategoryTax.Columns.Add(new DataColumn("InvoiceAmt", typeof(decimal)));
            dtCategoryTax.Columns.Add(new DataColumn("TaxableAmt", typeof(decimal)));
            dtCategoryTax.Columns.Add(new DataColumn("FKTaxID", typeof(long)));
            dtCategoryTax.Columns.Add(new DataColumn("Code", typeof(string)));
            dtCategoryTax.Columns.Add(new DataColumn("TaxPer", typeof(decimal)));
            dtCategoryTax.Columns.Add(new DataColumn("TaxLT", typeof(string)));
            dtCategoryTax.Columns.Add(new DataColumn("TaxAmt", typeof(decimal)));
            dtCategoryTax.Columns.Add(new DataColumn("ICAmt", typeof(decimal)));
            dtCategoryTax.Columns.Add(new DataColumn("SCAmt", typeof(decimal)));
            dtCategoryTax.Columns.Add(new DataColumn("AdSCAmt", typeof(decimal)));
            dtCategoryTax.Columns.Add(new DataColumn("TaxCalcMethod", typeof(string)));
            dtCategoryTax.Columns.Add(new DataColumn("TaxCalcMethodDesc", typeof(string)));
        }

        #endregion
    }
}
