/*
 * Builds a GSTR-3B summary for one branch and period, then writes it either as a formatted libxl
 * worksheet or as a JSON document, chosen by ExportType. It makes one stored-procedure call and
 * reads its result tables by fixed position into decimal totals and two place-of-supply tables.
 * From those totals it derives the tax payable per head (integrated, central, state/UT, cess). It
 * then sets net credit against that tax: credit of the same head is used first, and what is left
 * goes to the other heads in a fixed order. Validation messages and any procedure messages collect
 * in one StringBuilder. Whatever export runs, a status line followed by those messages is written
 * to a text file under the executable directory.
 */
using System;
using System.Text;
using System.Data;
using libxl;
using System.IO;
using GeneralClass;

namespace BL.GST
{
    /// <summary>
    /// Derives from blGST and declares no fields; blGenerateData reads ConnectionString and
    /// objSystemDef, which are not declared in this class, and otherwise works only from its own
    /// parameters and locals.
    /// </summary>
    class blGSTR3B : blGST
    {
        /// <summary>
        /// Does nothing beyond the base's parameterless construction. blGenerateData needs
        /// ConnectionString for the procedure call and objSystemDef for the branch GSTIN and name,
        /// so an instance built this way can only export if those are supplied some other way.
        /// </summary>
        public blGSTR3B()
        {

        }

        /// <summary>
        /// Passes the connection string, system definition and return types up to blGST. This is
        /// the form that gives blGenerateData both the connection used for uspGetGSTR3B and the
        /// branch details written into the worksheet header and the JSON gstin field.
        /// </summary>
        public blGSTR3B(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {

        }

        /// <summary>
        /// Path is the output file for either format. ExportType is compared exactly and
        /// case-sensitively with "XLS" and "JSON"; any other value writes no export, but the status
        /// file is still written. DateFrom, DateUpto, FKUserID, IsConsolidated and ExportType go to
        /// the procedure, and DateUpto alone sets the month and year shown in the output. Nothing
        /// here catches exceptions, so a failed query, a missing result table or row, or a failed
        /// file write reaches the caller.
        /// </summary>
        public void blGenerateData(string Path, DateTime DateFrom, DateTime DateUpto, long FKLocationID, long FKUserID, string ExportType, bool IsConsolidated)
        {
            #region Sereialize Exception
            // sbRuntime collects the messages from the validation calls and from the optional
            // error table. It is written after strError into the status file at the end; none of
            // these messages stops the export.
            StringBuilder sbRuntime = new StringBuilder();
            // Holds only the success line of the export branch that ran. It stays empty when
            // ExportType matches neither branch, and the status file then contains just the
            // collected messages.
            string strError = "";
            #endregion

            #region Declaration
            // Outward-supply totals for three rows. The unprefixed set fills row 3.1(a) and
            // osup_det, the RT set fills row (c) and osup_nil_exmp, and the ZR set fills row (b)
            // and osup_zero. Each starts at zero and takes exactly one value from its result
            // table.
            Decimal dcmSaleTaxable = 0, dcmSaleIGST = 0, dcmSaleCGST = 0, dcmSaleSGST = 0, dcmSaleCess = 0;
            Decimal dcmSaleRTTaxable = 0, dcmSaleRTIGST = 0, dcmSaleRTCGST = 0, dcmSaleRTSGST = 0, dcmSaleRTCess = 0;
            Decimal dcmSaleZRTaxable = 0, dcmSaleZRIGST = 0, dcmSaleZRCGST = 0, dcmSaleZRSGST = 0, dcmSaleZRCess = 0;
            // Credit amounts by source. The unprefixed Available set fills 4(A)(5) and the OTH
            // entry, Imp fills 4(A)(1) and IMPG, and AvailableRev fills 4(A)(3) and ISRC.
            // AvailableRev tax is also added into the tax payable at the Net step, so it counts on
            // both sides of the set-off.
            Decimal dcmAvailableIGST = 0, dcmAvailableCGST = 0, dcmAvailableSGST = 0, dcmAvailableCess = 0;
            Decimal dcmAvailableImpIGST = 0, dcmAvailableImpCGST = 0, dcmAvailableImpSGST = 0, dcmAvailableImpCess = 0;
            Decimal dcmAvailableRevTaxable = 0, dcmAvailableRevIGST = 0, dcmAvailableRevCGST = 0, dcmAvailableRevSGST = 0, dcmAvailableRevCess = 0;
            // The Ineligible amounts are printed under 4(D)(1) and the itc_inelg RUL entry. They
            // are also added into row 3.1(d) and isup_rev, but they never enter the credit pool
            // used for set-off.
            Decimal dcmIneligibleTaxable = 0, dcmIneligibleIGST = 0, dcmIneligibleCGST = 0, dcmIneligibleSGST = 0, dcmIneligibleCess = 0;
            // Reversal amounts: Rule42 fills 4(B)(1) and itc_rev RUL, and Oth fills 4(B)(2) and
            // itc_rev OTH. Both are subtracted from the credit pool. Each set is assigned only
            // when its result table has a row; otherwise it stays zero.
            Decimal dcmRevRule42IGST = 0, dcmRevRule42CGST = 0, dcmRevRule42SGST = 0, dcmRevRule42Cess = 0;
            Decimal dcmRevOthIGST = 0, dcmRevOthCGST = 0, dcmRevOthSGST = 0, dcmRevOthCess = 0;
            // The Impnet values are the liability still unpaid in each head while set-off runs.
            // They are working values only: neither export writes them.
            Decimal dcmImpnetIGST = 0, dcmImpnetCGST = 0, dcmImpnetSGST = 0;
            // The Net values are the tax payable per head, shown in column 2 of table 6.1.
            // NetIGST, NetCGST and NetSGST can rise further when a credit figure comes back
            // negative.
            Decimal dcmNetIGST = 0, dcmNetCGST = 0, dcmNetSGST = 0, dcmNetCess = 0;
            // During set-off, InelgRule42 IGST, CGST and SGST hold the net credit still unused in
            // each head. InelgOthCess and InelgRule42Cess hold the split of cess payable into a
            // credit part and a cash part.
            Decimal dcmInelgRule42IGST = 0, dcmInelgRule42CGST = 0, dcmInelgRule42SGST = 0, dcmInelgRule42Cess = 0;
            Decimal dcmInelgOthCess = 0;
            // XPaidByY is the part of head X's liability settled from head Y's credit. In table
            // 6.1 the rows are the liability heads, and columns 3, 5 and 7 are the credit heads in
            // the order integrated, central, state/UT. Each stays zero unless its set-off step
            // runs.
            Decimal dcmIGSTPaidByIGST = 0, dcmIGSTPaidByCGST = 0, dcmIGSTPaidBySGST = 0;
            Decimal dcmCGSTPaidByIGST = 0, dcmCGSTPaidByCGST = 0, dcmCGSTPaidBySGST = 0;
            Decimal dcmSGSTPaidByIGST = 0, dcmSGSTPaidByCGST = 0, dcmSGSTPaidBySGST = 0;
            // These take CGTaxable and PGTaxable from result table 6. They go to the inter-State
            // and intra-State columns of section 5 and to the inter and intra fields of inward_sup
            // GST.
            Decimal dcmNonLPotion = 0;
            Decimal dcmDPotion = 0;

            // Column names shared by both place-of-supply tables. The JSON export reads these
            // tables by position 0, 1 and 2, so the columns must stay in the order Pos,
            // TaxableAmt, TaxAmt. The worksheet reads them by name using "POS", which
            // DataColumnCollection resolves to "Pos" through its case-insensitive fallback lookup.
            const string strcol = "Pos", strTaxableAmt = "TaxableAmt", strTaxAmt = "TaxAmt";

            // One row per place of supply for inter-State supplies to unregistered persons, copied
            // from result table 3. It drives the first block of worksheet section 3.2 and the JSON
            // unreg_details array.
            DataTable Dtab_UnregisteredSup = new DataTable();

            Dtab_UnregisteredSup.Columns.Add(strcol, typeof(string));
            Dtab_UnregisteredSup.Columns.Add(strTaxableAmt, typeof(decimal));
            Dtab_UnregisteredSup.Columns.Add(strTaxAmt, typeof(decimal));

            // Same shape as the unregistered table, filled from result table 9. Only the
            // worksheet's section 3.2 prints it; the JSON comp_details array is written empty.
            DataTable Dtab_Composite = new DataTable();

            Dtab_Composite.Columns.Add(strcol, typeof(string));
            Dtab_Composite.Columns.Add(strTaxableAmt, typeof(decimal));
            Dtab_Composite.Columns.Add(strTaxAmt, typeof(decimal));

            #endregion

            #region Get Data

            // Names and values are paired by index, so both arrays must keep the same order and
            // length. The period bounds, the user id, the consolidation flag and the export type
            // are all passed to the procedure.
            string[] ParaList = { "DateFrom", "DateUpto", "FKUserID", "IsConsolidated","ExportType" };
            object[] ValueList = { DateFrom, DateUpto, FKUserID, IsConsolidated, ExportType };

            // Everything after this depends on the result tables arriving in a fixed order. Tables
            // 0, 1, 2, 4, 5 and 6 must each have at least one row. Tables 3 and 9 may have any
            // number of rows, tables 7 and 8 may be empty, and table 10 is optional and carries
            // error messages. A missing table, or a missing first row, throws here before any
            // output is written.
            DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspGetGSTR3B", ParaList, ValueList, ConnectionString);

            // Table 0 holds one summary row for outward taxable supplies. Using += on a value that
            // starts at zero is the same as assigning, and only the first row is read.
            dcmSaleTaxable += BrironexConvert.ToDecimal(ds.Tables[0].Rows[0]["TaxableAmt"]);
            dcmSaleIGST += BrironexConvert.ToDecimal(ds.Tables[0].Rows[0]["IGSTAmt"]);
            dcmSaleCGST += BrironexConvert.ToDecimal(ds.Tables[0].Rows[0]["CGSTAmt"]);
            dcmSaleSGST += BrironexConvert.ToDecimal(ds.Tables[0].Rows[0]["SGSTAmt"]);
            dcmSaleCess += BrironexConvert.ToDecimal(ds.Tables[0].Rows[0]["CessAmt"]);

            // Table 1 supplies the RT totals printed as row 3.1(c), nil rated and exempted. Unlike
            // the other two outward sets, RT tax is not added to the tax payable.
            dcmSaleRTTaxable += BrironexConvert.ToDecimal(ds.Tables[1].Rows[0]["TaxableAmt"]);
            dcmSaleRTIGST += BrironexConvert.ToDecimal(ds.Tables[1].Rows[0]["IGSTAmt"]);
            dcmSaleRTCGST += BrironexConvert.ToDecimal(ds.Tables[1].Rows[0]["CGSTAmt"]);
            dcmSaleRTSGST += BrironexConvert.ToDecimal(ds.Tables[1].Rows[0]["SGSTAmt"]);
            dcmSaleRTCess += BrironexConvert.ToDecimal(ds.Tables[1].Rows[0]["CessAmt"]);

            // Table 2 supplies the ZR totals printed as row 3.1(b), zero rated. ZR tax is added to
            // the tax payable at the Net step.
            dcmSaleZRTaxable += BrironexConvert.ToDecimal(ds.Tables[2].Rows[0]["TaxableAmt"]);
            dcmSaleZRIGST += BrironexConvert.ToDecimal(ds.Tables[2].Rows[0]["IGSTAmt"]);
            dcmSaleZRCGST += BrironexConvert.ToDecimal(ds.Tables[2].Rows[0]["CGSTAmt"]);
            dcmSaleZRSGST += BrironexConvert.ToDecimal(ds.Tables[2].Rows[0]["SGSTAmt"]);
            dcmSaleZRCess += BrironexConvert.ToDecimal(ds.Tables[2].Rows[0]["CessAmt"]);

            // Each row of table 3 becomes one place-of-supply row. Only the IGSTAmt column is
            // kept, stored as TaxAmt, so these rows carry integrated tax alone. Rows keep the
            // procedure's order, which is also the order they are printed and serialised.
            for (int i = 0; i < ds.Tables[3].Rows.Count; i++)
            {
                // NewRow only creates a row with this table's schema; the row joins the table at
                // Rows.Add, after all three columns are set.
                DataRow r = Dtab_UnregisteredSup.NewRow();
                r[strcol] = BrironexConvert.ToString(ds.Tables[3].Rows[i]["POS"]);
                r[strTaxableAmt] = BrironexConvert.ToDouble(ds.Tables[3].Rows[i]["TaxableAmt"]);
                r[strTaxAmt] = BrironexConvert.ToDouble(ds.Tables[3].Rows[i]["IGSTAmt"]);
                Dtab_UnregisteredSup.Rows.Add(r);
            }
            // Table 9 fills the composition table the same way. Tables 4 to 8 are read after this
            // loop, so the table index jumps ahead here and then comes back.
            for (int i = 0; i < ds.Tables[9].Rows.Count; i++)
            {
                DataRow r = Dtab_Composite.NewRow();
                r[strcol] = BrironexConvert.ToString(ds.Tables[9].Rows[i]["POS"]);
                r[strTaxableAmt] = BrironexConvert.ToDouble(ds.Tables[9].Rows[i]["TaxableAmt"]);
                r[strTaxAmt] = BrironexConvert.ToDouble(ds.Tables[9].Rows[i]["IGSTAmt"]);
                Dtab_Composite.Rows.Add(r);
            }

            // Table 4 supplies all other credit, row 4(A)(5). A negative head here both lowers the
            // credit pool and, a few steps below, adds its absolute value to the tax payable.
            dcmAvailableIGST += BrironexConvert.ToDecimal(ds.Tables[4].Rows[0]["IGSTAmt"]);
            dcmAvailableCGST += BrironexConvert.ToDecimal(ds.Tables[4].Rows[0]["CGSTAmt"]);
            dcmAvailableSGST += BrironexConvert.ToDecimal(ds.Tables[4].Rows[0]["SGSTAmt"]);
            dcmAvailableCess += BrironexConvert.ToDecimal(ds.Tables[4].Rows[0]["CessAmt"]);

            // Table 5 packs three groups into one row, told apart by column prefix: the IR columns
            // are the ineligible amounts, the IMP columns the import credit, and the R columns the
            // reverse-charge credit.
            dcmIneligibleTaxable += BrironexConvert.ToDecimal(ds.Tables[5].Rows[0]["IRTaxableAmt"]);
            dcmIneligibleIGST += BrironexConvert.ToDecimal(ds.Tables[5].Rows[0]["IRIGSTAmt"]);
            dcmIneligibleCGST += BrironexConvert.ToDecimal(ds.Tables[5].Rows[0]["IRCGSTAmt"]);
            dcmIneligibleSGST += BrironexConvert.ToDecimal(ds.Tables[5].Rows[0]["IRSGSTAmt"]);
            dcmIneligibleCess += BrironexConvert.ToDecimal(ds.Tables[5].Rows[0]["IRCessAmt"]);

            // Import credit, printed as row 4(A)(1) and written as IMPG. As with table 4, a
            // negative head is also added to the tax payable later.
            dcmAvailableImpIGST += BrironexConvert.ToDecimal(ds.Tables[5].Rows[0]["IMPIGSTAmt"]);
            dcmAvailableImpCGST += BrironexConvert.ToDecimal(ds.Tables[5].Rows[0]["IMPCGSTAmt"]);
            dcmAvailableImpSGST += BrironexConvert.ToDecimal(ds.Tables[5].Rows[0]["IMPSGSTAmt"]);
            dcmAvailableImpCess += BrironexConvert.ToDecimal(ds.Tables[5].Rows[0]["IMPCessAmt"]);

            // Reverse-charge credit, printed as row 4(A)(3) and written as ISRC. The same amounts
            // are added to the tax payable at the Net step, so they appear as both liability and
            // credit.
            dcmAvailableRevTaxable += BrironexConvert.ToDecimal(ds.Tables[5].Rows[0]["RTaxableAmt"]);
            dcmAvailableRevIGST += BrironexConvert.ToDecimal(ds.Tables[5].Rows[0]["RIGSTAmt"]);
            dcmAvailableRevCGST += BrironexConvert.ToDecimal(ds.Tables[5].Rows[0]["RCGSTAmt"]);
            dcmAvailableRevSGST += BrironexConvert.ToDecimal(ds.Tables[5].Rows[0]["RSGSTAmt"]);

            dcmAvailableRevCess += BrironexConvert.ToDecimal(ds.Tables[5].Rows[0]["RCessAmt"]);

            // Table 6 supplies the two taxable values for section 5 and inward_sup; no tax amounts
            // are read from it.
            dcmNonLPotion += BrironexConvert.ToDecimal(ds.Tables[6].Rows[0]["CGTaxable"]);
            dcmDPotion += BrironexConvert.ToDecimal(ds.Tables[6].Rows[0]["PGTaxable"]);
            // Tables 7 and 8 are read only when they have a row. Without one, the reversal stays
            // zero, and row 4(C) and the credit pool equal the total available credit.
            if (ds.Tables[7].Rows.Count > 0)
            {
                dcmRevRule42IGST = BrironexConvert.ToDecimal(ds.Tables[7].Rows[0]["IGSTAmt"]);
                dcmRevRule42CGST = BrironexConvert.ToDecimal(ds.Tables[7].Rows[0]["CGSTAmt"]);
                dcmRevRule42SGST = BrironexConvert.ToDecimal(ds.Tables[7].Rows[0]["SGSTAmt"]);
                dcmRevRule42Cess = BrironexConvert.ToDecimal(ds.Tables[7].Rows[0]["CessAmt"]);
            }
            if (ds.Tables[8].Rows.Count > 0)
            {
                dcmRevOthIGST = BrironexConvert.ToDecimal(ds.Tables[8].Rows[0]["IGSTAmt"]);
                dcmRevOthCGST = BrironexConvert.ToDecimal(ds.Tables[8].Rows[0]["CGSTAmt"]);
                dcmRevOthSGST = BrironexConvert.ToDecimal(ds.Tables[8].Rows[0]["SGSTAmt"]);
                dcmRevOthCess = BrironexConvert.ToDecimal(ds.Tables[8].Rows[0]["CessAmt"]);
            }


            // Tax payable per head = outward tax + zero-rated tax + reverse-charge tax; nil/exempt
            // (RT) tax is left out. Example: sale IGST 200, ZR IGST 50 and reverse-charge IGST 50
            // give NetIGST 300 before the negative-credit adjustments below. CGST and SGST are
            // worked the same way; in the running example each comes to 150.
            dcmNetIGST = dcmSaleIGST + dcmSaleZRIGST + dcmAvailableRevIGST;
            dcmNetCGST = dcmSaleCGST + dcmSaleZRCGST + dcmAvailableRevCGST;
            dcmNetSGST = dcmSaleSGST + dcmSaleZRSGST + dcmAvailableRevSGST;
            dcmNetCess = dcmSaleCess + dcmSaleZRCess + dcmAvailableRevCess;

            // Cess is split apart from the other heads. The credit part is available cess plus
            // reverse-charge cess minus Rule42 cess, capped at cess payable, and the rest of cess
            // payable is the cash part. Example: NetCess 100, AvailableCess 70, RevCess 10 and
            // Rule42 cess 5 give credit 75 and cash 25. With AvailableCess 150 the credit would be
            // 155, is capped to 100, and cash is 0.
            dcmInelgOthCess = dcmAvailableCess + dcmAvailableRevCess - dcmRevRule42Cess;
            if (dcmInelgOthCess > dcmNetCess)
                dcmInelgOthCess = dcmNetCess;
            dcmInelgRule42Cess = dcmNetCess - dcmInelgOthCess;

            // Impnet starts from Net before the negative-credit adjustments below. When a head's
            // same-head step runs, Impnet is recomputed from the adjusted Net. When that step does
            // not run, the liability used for cross set-off leaves those adjustments out.
            dcmImpnetIGST = dcmNetIGST;
            dcmImpnetCGST = dcmNetCGST;
            dcmImpnetSGST = dcmNetSGST;

            // A negative credit figure in a head, whether from table 4 or from the import columns,
            // is treated as extra tax payable: its absolute value is added to Net for that head.
            // Example: AvailableIGST of -20 with NetIGST 300 gives 320. The negative value still
            // lowers the credit pool below, because the pool adds the raw figures.
            if (dcmAvailableIGST < 0)
            {
                dcmNetIGST = dcmNetIGST + Math.Abs(dcmAvailableIGST);
            }

            if (dcmAvailableCGST < 0)
            {
                dcmNetCGST = dcmNetCGST + Math.Abs(dcmAvailableCGST);
            }

            if (dcmAvailableSGST < 0)
            {
                dcmNetSGST = dcmNetSGST + Math.Abs(dcmAvailableSGST);
            }
            if (dcmAvailableImpIGST < 0)
            {
                dcmNetIGST = dcmNetIGST + Math.Abs(dcmAvailableImpIGST);
            }

            if (dcmAvailableImpCGST < 0)
            {
                dcmNetCGST = dcmNetCGST + Math.Abs(dcmAvailableImpCGST);
            }

            if (dcmAvailableImpSGST < 0)
            {
                dcmNetSGST = dcmNetSGST + Math.Abs(dcmAvailableImpSGST);
            }
            // Net credit per head = all other credit + import credit + reverse-charge credit -
            // (Rule42 + Oth reversals); this is the same figure printed in row 4(C) and in
            // itc_net. Example: 350 + 100 + 50 - 0 gives IGST credit 500. From here on, these
            // variables are the running unused credit and shrink with each set-off step.
            dcmInelgRule42IGST = dcmAvailableIGST + dcmAvailableImpIGST + dcmAvailableRevIGST - (dcmRevRule42IGST + dcmRevOthIGST);
            dcmInelgRule42CGST = dcmAvailableCGST + dcmAvailableImpCGST + dcmAvailableRevCGST - (dcmRevRule42CGST + dcmRevOthCGST);
            dcmInelgRule42SGST = dcmAvailableSGST + dcmAvailableImpSGST + dcmAvailableRevSGST - (dcmRevRule42SGST + dcmRevOthSGST);

            // Same-head set-off comes first. It pays the smaller of credit and tax payable,
            // reduces the credit by that amount, and leaves the rest of the liability in Impnet.
            // Example: IGST credit 500 against NetIGST 300 pays 300, leaving credit 200 and Impnet
            // IGST 0. If the credit is zero or negative, nothing is paid and the head keeps its
            // starting Impnet.
            if (dcmInelgRule42IGST > 0)
            {
                dcmIGSTPaidByIGST = (dcmInelgRule42IGST < dcmNetIGST ? dcmInelgRule42IGST : dcmNetIGST);
                dcmInelgRule42IGST = dcmInelgRule42IGST - dcmIGSTPaidByIGST;
                dcmImpnetIGST = dcmNetIGST - dcmIGSTPaidByIGST;
            }
            // Central tax follows the same rule. Continuing the example, CGST credit 100 against
            // NetCGST 150 pays 100, leaving credit 0 and Impnet CGST 50.
            if (dcmInelgRule42CGST > 0)
            {
                dcmCGSTPaidByCGST = (dcmInelgRule42CGST < dcmNetCGST ? dcmInelgRule42CGST : dcmNetCGST);
                dcmInelgRule42CGST = dcmInelgRule42CGST - dcmCGSTPaidByCGST;
                dcmImpnetCGST = dcmNetCGST - dcmCGSTPaidByCGST;
            }
            // State/UT tax follows the same rule. Continuing, SGST credit 100 against NetSGST 150
            // pays 100, leaving credit 0 and Impnet SGST 50.
            if (dcmInelgRule42SGST > 0)
            {
                dcmSGSTPaidBySGST = (dcmInelgRule42SGST < dcmNetSGST ? dcmInelgRule42SGST : dcmNetSGST);
                dcmInelgRule42SGST = dcmInelgRule42SGST - dcmSGSTPaidBySGST;
                dcmImpnetSGST = dcmNetSGST - dcmSGSTPaidBySGST;
            }

            // Leftover integrated credit is used against central tax first and then against
            // state/UT tax. Continuing, IGST credit 200 pays the remaining 50 of CGST (150 left),
            // then the remaining 50 of SGST (100 left). A cross step runs only when both the
            // credit and the remaining liability are above zero.
            if ((dcmInelgRule42IGST > 0) && (dcmImpnetCGST > 0))
            {
                dcmCGSTPaidByIGST = (dcmInelgRule42IGST < dcmImpnetCGST ? dcmInelgRule42IGST : dcmImpnetCGST);
                dcmInelgRule42IGST = dcmInelgRule42IGST - dcmCGSTPaidByIGST;
                dcmImpnetCGST = dcmImpnetCGST - dcmCGSTPaidByIGST;
            }

            // Integrated credit left after central tax goes to state/UT tax. Because this runs
            // second, central tax takes first claim when the integrated credit cannot cover both.
            if ((dcmInelgRule42IGST > 0) && (dcmImpnetSGST > 0))
            {
                dcmSGSTPaidByIGST = (dcmInelgRule42IGST < dcmImpnetSGST ? dcmInelgRule42IGST : dcmImpnetSGST);
                dcmInelgRule42IGST = dcmInelgRule42IGST - dcmSGSTPaidByIGST;
                dcmImpnetSGST = dcmImpnetSGST - dcmSGSTPaidByIGST;
            }

            // Leftover central credit goes to integrated tax first and then to state/UT tax. By
            // now integrated credit has already been applied, so central credit only covers what
            // that left unpaid.
            if ((dcmInelgRule42CGST > 0) && (dcmImpnetIGST > 0))
            {
                dcmIGSTPaidByCGST = (dcmInelgRule42CGST < dcmImpnetIGST ? dcmInelgRule42CGST : dcmImpnetIGST);
                dcmInelgRule42CGST = dcmInelgRule42CGST - dcmIGSTPaidByCGST;
                dcmImpnetIGST = dcmImpnetIGST - dcmIGSTPaidByCGST;
            }

            // Central credit still left after integrated tax is applied to state/UT tax, again
            // capped by the smaller of the two amounts.
            if ((dcmInelgRule42CGST > 0) && (dcmImpnetSGST > 0))
            {
                dcmSGSTPaidByCGST = (dcmInelgRule42CGST < dcmImpnetSGST ? dcmInelgRule42CGST : dcmImpnetSGST);
                dcmInelgRule42CGST = dcmInelgRule42CGST - dcmSGSTPaidByCGST;
                dcmImpnetSGST = dcmImpnetSGST - dcmSGSTPaidByCGST;
            }
            // Leftover state/UT credit goes to integrated tax and then to central tax. These are
            // the last steps. Any integrated, central or state/UT credit still above zero
            // afterwards is not written to either export.
            if ((dcmInelgRule42SGST > 0) && (dcmImpnetIGST > 0))
            {
                dcmIGSTPaidBySGST = (dcmInelgRule42SGST < dcmImpnetIGST ? dcmInelgRule42SGST : dcmImpnetIGST);
                dcmInelgRule42SGST = dcmInelgRule42SGST - dcmIGSTPaidBySGST;
                dcmImpnetIGST = dcmImpnetIGST - dcmIGSTPaidBySGST;
            }
            // The final step: state/UT credit against central tax still unpaid. When the earlier
            // steps have cleared central tax, Impnet CGST is zero and this is skipped.
            if ((dcmInelgRule42SGST > 0) && (dcmImpnetCGST > 0))
            {
                dcmCGSTPaidBySGST = (dcmInelgRule42SGST < dcmImpnetCGST ? dcmInelgRule42SGST : dcmImpnetCGST);
                dcmInelgRule42SGST = dcmInelgRule42SGST - dcmCGSTPaidBySGST;
                dcmImpnetCGST = dcmImpnetCGST - dcmCGSTPaidBySGST;
            }

            // The validation calls run after every figure above is final and receive sbRuntime,
            // the builder written to the status file at the end; ValiadteUnClearBill also gets the
            // period bounds. None of their results feed back into the totals.
            ValidateGSTIN(sbRuntime);
            ValidateHSN(sbRuntime);
            ValiadteUnClearBill(DateFrom, DateUpto, sbRuntime);


            // Table 10 is optional, hence the count check before indexing. Each ErrorMessage value
            // becomes its own line, so procedure messages follow the validation messages in the
            // status file.
            if ((ds.Tables.Count > 10) && (ds.Tables[10].Rows.Count > 0))
            {
                foreach (DataRow dr in ds.Tables[10].Rows)
                {
                    sbRuntime.AppendLine(dr["ErrorMessage"].ToString());
                }
            }

            #endregion

            #region Generate Excel
            // intRow is the zero-based row cursor for the worksheet. Each block writes its cells
            // and then advances the cursor; an extra increment before a section leaves a blank
            // row. Adding or removing a printed row only means keeping these increments in step.
            int intRow;
            if (ExportType == "XLS")
            {
                // LibExcel provides the libxl workbook as oBook, along with the cell formats used
                // below. The sheet reaches disk only at the save at the end of this branch.
                BL.Main.LibExcel ExcelFile = new BL.Main.LibExcel(Path);
                Sheet objSheet = ExcelFile.oBook.addSheet("Form GSTR-3B");

                // The layout uses 17 columns, numbered 0 to 16: column 0 for item markers, column
                // 1 for descriptions, and columns 2 to 16 for values. Each section merges columns
                // 2 to 16 into its own groups, which is why every merge set ends at column 16.
                objSheet.setCol(0, 0, 8);
                objSheet.setCol(1, 1, 50);
                objSheet.setCol(2, 2, 10);
                objSheet.setCol(3, 16, 6);

                #region Header
                intRow = 0;
                // Title rows are merged across all 17 columns so the centred text spans the full
                // sheet width.
                objSheet.writeStr(intRow, 0, "Form GSTR-3B", ExcelFile.oCTextBold);
                objSheet.setMerge(intRow, intRow, 0, 16);
                intRow++;

                objSheet.writeStr(intRow, 0, "[See rule 61(5)]", ExcelFile.oCTextBold);
                objSheet.setMerge(intRow, intRow, 0, 16);
                intRow++;

                // After one blank row, the year and month are written from DateUpto alone. The
                // "MMM" format gives the abbreviated month name in the current culture.
                intRow++;
                objSheet.writeStr(intRow, 11, "Year", ExcelFile.oLTextBold);
                objSheet.writeStr(intRow, 12, DateUpto.Year.ToString());
                intRow++;

                objSheet.writeStr(intRow, 11, "Month", ExcelFile.oLTextBold);
                objSheet.writeStr(intRow, 12, DateUpto.ToString("MMM"));
                intRow++;

                // The GSTIN and legal name come from objSystemDef rather than from the procedure's
                // result. The name is merged across columns 2 to 16 because it can be longer than
                // one narrow value cell.
                objSheet.writeStr(intRow, 0, "1.", ExcelFile.oLTextBold);
                objSheet.writeStr(intRow, 1, "GSTIN", ExcelFile.oLTextBold);
                objSheet.writeStr(intRow, 2, objSystemDef.BranchGSTIN);
                intRow++;

                objSheet.writeStr(intRow, 0, "2.", ExcelFile.oLTextBold);
                objSheet.writeStr(intRow, 1, "Legal name of the registered Person", ExcelFile.oLTextBold);
                objSheet.writeStr(intRow, 2, objSystemDef.BranchName);
                objSheet.setMerge(intRow, intRow, 2, 16);
                intRow++;

                #endregion

                #region 3.1(A)
                // Section 3.1 uses five merged value groups of three columns each (2-4, 5-7, 8-10,
                // 11-13, 14-16), for taxable value and the four tax heads. Every row in the
                // section repeats the same five merges.
                intRow++;
                objSheet.writeStr(intRow, 0, "3.1", ExcelFile.oLTextBold);
                objSheet.writeStr(intRow, 1, "Details of Outward Supplies and Inward Supplies liable to reverse charge", ExcelFile.oLTextBold);
                intRow++;

                // The heading row writes each title into the first cell of its group; the merges
                // that follow stretch the title across the group.
                objSheet.writeStr(intRow, 1, "Nature of Supplies", ExcelFile.oLTextBoldBorder);
                objSheet.writeStr(intRow, 2, "Total Taxable Value", ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeStr(intRow, 5, "Integrated Tax", ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeStr(intRow, 8, "Central Tax", ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeStr(intRow, 11, "State/UT Tax", ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeStr(intRow, 14, "Cess", ExcelFile.oCTextBoldWrapBorder);

                objSheet.setMerge(intRow, intRow, 2, 4);
                objSheet.setMerge(intRow, intRow, 5, 7);
                objSheet.setMerge(intRow, intRow, 8, 10);
                objSheet.setMerge(intRow, intRow, 11, 13);
                objSheet.setMerge(intRow, intRow, 14, 16);
                intRow++;

                // The column-number row below the headings puts the form's column numbers 1 to 6
                // into the first cell of each group, using the heading format.
                objSheet.writeNum(intRow, 1, 1, ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeNum(intRow, 2, 2, ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeNum(intRow, 5, 3, ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeNum(intRow, 8, 4, ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeNum(intRow, 11, 5, ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeNum(intRow, 14, 6, ExcelFile.oCTextBoldWrapBorder);


                objSheet.setMerge(intRow, intRow, 2, 4);
                objSheet.setMerge(intRow, intRow, 5, 7);
                objSheet.setMerge(intRow, intRow, 8, 10);
                objSheet.setMerge(intRow, intRow, 11, 13);
                objSheet.setMerge(intRow, intRow, 14, 16);
                intRow++;


                // Row (a) prints the outward taxable supplies from table 0. Each decimal is
                // converted to double for writeNum and shown with the two-decimal bordered format.
                objSheet.writeStr(intRow, 1, "(a) Outward traxable supplies (other than zero rated, nil rated and exempted)", ExcelFile.oLTextBorderWrap);
                objSheet.writeNum(intRow, 2, BrironexConvert.ToDouble(dcmSaleTaxable), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 5, BrironexConvert.ToDouble(dcmSaleIGST), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 8, BrironexConvert.ToDouble(dcmSaleCGST), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 11, BrironexConvert.ToDouble(dcmSaleSGST), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 14, BrironexConvert.ToDouble(dcmSaleCess), ExcelFile.oNumD2Border);

                objSheet.setMerge(intRow, intRow, 2, 4);
                objSheet.setMerge(intRow, intRow, 5, 7);
                objSheet.setMerge(intRow, intRow, 8, 10);
                objSheet.setMerge(intRow, intRow, 11, 13);
                objSheet.setMerge(intRow, intRow, 14, 16);
                intRow++;

                // Row (b) prints the zero-rated totals from table 2.
                objSheet.writeStr(intRow, 1, "(b) Outward traxable supplies (zero rated)", ExcelFile.oLTextBorderWrap);
                objSheet.writeNum(intRow, 2, BrironexConvert.ToDouble(dcmSaleZRTaxable), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 5, BrironexConvert.ToDouble(dcmSaleZRIGST), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 8, BrironexConvert.ToDouble(dcmSaleZRCGST), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 11, BrironexConvert.ToDouble(dcmSaleZRSGST), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 14, BrironexConvert.ToDouble(dcmSaleZRCess), ExcelFile.oNumD2Border);


                objSheet.setMerge(intRow, intRow, 2, 4);
                objSheet.setMerge(intRow, intRow, 5, 7);
                objSheet.setMerge(intRow, intRow, 8, 10);
                objSheet.setMerge(intRow, intRow, 11, 13);
                objSheet.setMerge(intRow, intRow, 14, 16);


                // These calls give the last cell of each merged group on row (b) a bordered text
                // format, so each group's right edge has a border.
                objSheet.setCellFormat(intRow, 4, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 7, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 10, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 13, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 16, ExcelFile.oLTextBorder);
                intRow++;

                // Row (c) prints the nil-rated and exempted totals from table 1; this RT tax was
                // not added to the tax payable.
                objSheet.writeStr(intRow, 1, "(c) Other outward supplies (nil rated, exempted)", ExcelFile.oLTextBorderWrap);
                objSheet.writeNum(intRow, 2, BrironexConvert.ToDouble(dcmSaleRTTaxable), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 5, BrironexConvert.ToDouble(dcmSaleRTIGST), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 8, BrironexConvert.ToDouble(dcmSaleRTCGST), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 11, BrironexConvert.ToDouble(dcmSaleRTSGST), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 14, BrironexConvert.ToDouble(dcmSaleRTCess), ExcelFile.oNumD2Border);


                objSheet.setMerge(intRow, intRow, 2, 4);
                objSheet.setMerge(intRow, intRow, 5, 7);
                objSheet.setMerge(intRow, intRow, 8, 10);
                objSheet.setMerge(intRow, intRow, 11, 13);
                objSheet.setMerge(intRow, intRow, 14, 16);
                intRow++;

                // Row (d) adds reverse-charge credit and ineligible amounts in every column, and
                // the JSON isup_rev block uses the same sums. Example: reverse-charge IGST 50 plus
                // ineligible IGST 30 prints 80.
                objSheet.writeStr(intRow, 1, "(d) inward supplies (liable to reverse charge)", ExcelFile.oLTextBorderWrap);
                objSheet.writeNum(intRow, 2, BrironexConvert.ToDouble(dcmAvailableRevTaxable + dcmIneligibleTaxable), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 5, BrironexConvert.ToDouble(dcmAvailableRevIGST + dcmIneligibleIGST), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 8, BrironexConvert.ToDouble(dcmAvailableRevCGST + dcmIneligibleCGST), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 11, BrironexConvert.ToDouble(dcmAvailableRevSGST + dcmIneligibleSGST), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 14, BrironexConvert.ToDouble(dcmAvailableRevCess + dcmIneligibleCess), ExcelFile.oNumD2Border);


                objSheet.setMerge(intRow, intRow, 2, 4);
                objSheet.setMerge(intRow, intRow, 5, 7);
                objSheet.setMerge(intRow, intRow, 8, 10);
                objSheet.setMerge(intRow, intRow, 11, 13);
                objSheet.setMerge(intRow, intRow, 14, 16);
                intRow++;

                // Row (e) has no source data. The groups are merged but left blank, and every cell
                // from 2 to 16 gets the bordered text format so the empty row still shows its
                // grid. The same pattern is used for each placeholder row below.
                objSheet.writeStr(intRow, 1, "(e) Non-GST outward supplies", ExcelFile.oLTextBorderWrap);
                objSheet.setMerge(intRow, intRow, 2, 4);
                objSheet.setMerge(intRow, intRow, 5, 7);
                objSheet.setMerge(intRow, intRow, 8, 10);
                objSheet.setMerge(intRow, intRow, 11, 13);
                objSheet.setMerge(intRow, intRow, 14, 16);

                objSheet.setCellFormat(intRow, 2, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 3, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 4, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 5, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 6, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 7, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 8, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 9, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 10, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 11, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 12, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 13, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 14, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 15, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 16, ExcelFile.oLTextBorder);
                intRow++;
                #endregion

                #region 3.2
                // Section 3.2 switches to three merged groups of five columns (2-6, 7-11, 12-16):
                // place of supply, taxable value and integrated tax.
                intRow++;
                objSheet.writeStr(intRow, 0, "3.2", ExcelFile.oLTextBold);
                objSheet.writeStr(intRow, 1, "Of the supplies shown in 3.1(a) above, details of Inter-State made to unregistered persons, composition taxable persons and UIN holders", ExcelFile.oLTextBold);
                intRow++;

                // The description column gets an empty string only so it carries the bold bordered
                // heading format.
                objSheet.writeStr(intRow, 1, "", ExcelFile.oLTextBoldBorder);
                objSheet.writeStr(intRow, 2, "Place of Supply(State/UT", ExcelFile.oLTextBoldBorder);
                objSheet.writeStr(intRow, 7, "Total Taxable Value", ExcelFile.oCTextBoldBorder);
                objSheet.writeStr(intRow, 12, "Amount of Integerated Tax", ExcelFile.oCTextBoldBorder);

                objSheet.setMerge(intRow, intRow, 2, 6);
                objSheet.setMerge(intRow, intRow, 7, 11);
                objSheet.setMerge(intRow, intRow, 12, 16);
                intRow++;

                // The form's column numbers 1 to 4 go into the first cell of each group.
                objSheet.writeNum(intRow, 1, 1, ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeNum(intRow, 2, 2, ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeNum(intRow, 7, 3, ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeNum(intRow, 12, 4, ExcelFile.oCTextBoldWrapBorder);

                objSheet.setMerge(intRow, intRow, 2, 6);
                objSheet.setMerge(intRow, intRow, 7, 11);
                objSheet.setMerge(intRow, intRow, 12, 16);
                intRow++;
                // One printed row per place-of-supply row from table 3, each with the same
                // description in column 1. With no rows, a single bordered placeholder row keeps
                // the line on the form.
                if (Dtab_UnregisteredSup.Rows.Count > 0)
                {
                    foreach (DataRow drC in Dtab_UnregisteredSup.Rows)
                    {

                        objSheet.writeStr(intRow, 1, "Supplies made to Unregistered Persons", ExcelFile.oLTextBorder);
                        objSheet.writeStr(intRow, 2, drC["POS"].ToString(), ExcelFile.oLTextBorder);
                        objSheet.writeNum(intRow, 7, BrironexConvert.ToDouble((drC["TaxableAmt"])), ExcelFile.oNumD2Border);
                        objSheet.writeNum(intRow, 12, BrironexConvert.ToDouble((drC["TaxAmt"])), ExcelFile.oNumD2Border);
                        objSheet.writeNum(intRow, 12, BrironexConvert.ToDouble((drC["TaxAmt"])), ExcelFile.oNumD2Border);

                        objSheet.setMerge(intRow, intRow, 2, 6);
                        objSheet.setMerge(intRow, intRow, 7, 11);
                        objSheet.setMerge(intRow, intRow, 12, 16);
                        intRow++;

                    }

                }
                else
                {
                    // Placeholder used when table 3 returned nothing: the label is printed, and
                    // the value cells are only merged and bordered.
                    objSheet.writeStr(intRow, 1, "Supplies made to Unregistered Persons", ExcelFile.oLTextBorder);

                    objSheet.setMerge(intRow, intRow, 2, 6);
                    objSheet.setMerge(intRow, intRow, 7, 11);
                    objSheet.setMerge(intRow, intRow, 12, 16);

                    objSheet.setCellFormat(intRow, 2, ExcelFile.oLTextBorder);
                    objSheet.setCellFormat(intRow, 3, ExcelFile.oLTextBorder);
                    objSheet.setCellFormat(intRow, 4, ExcelFile.oLTextBorder);
                    objSheet.setCellFormat(intRow, 5, ExcelFile.oLTextBorder);
                    objSheet.setCellFormat(intRow, 6, ExcelFile.oLTextBorder);
                    objSheet.setCellFormat(intRow, 7, ExcelFile.oLTextBorder);
                    objSheet.setCellFormat(intRow, 8, ExcelFile.oLTextBorder);
                    objSheet.setCellFormat(intRow, 9, ExcelFile.oLTextBorder);
                    objSheet.setCellFormat(intRow, 10, ExcelFile.oLTextBorder);
                    objSheet.setCellFormat(intRow, 11, ExcelFile.oLTextBorder);
                    objSheet.setCellFormat(intRow, 12, ExcelFile.oLTextBorder);
                    objSheet.setCellFormat(intRow, 13, ExcelFile.oLTextBorder);
                    objSheet.setCellFormat(intRow, 14, ExcelFile.oLTextBorder);
                    objSheet.setCellFormat(intRow, 15, ExcelFile.oLTextBorder);
                    objSheet.setCellFormat(intRow, 16, ExcelFile.oLTextBorder);
                    intRow++;
                }
                int intRow1 = intRow;

                // The composition rows follow the same pattern from table 9, one row per place of
                // supply or a single bordered placeholder.
                if (Dtab_Composite.Rows.Count > 0)
                {
                    foreach (DataRow drC in Dtab_Composite.Rows)
                    {

                        objSheet.writeStr(intRow, 1, "Supplies made to Composition Taxable Persons", ExcelFile.oLTextBorder);
                        objSheet.writeStr(intRow, 2, drC["POS"].ToString(), ExcelFile.oLTextBorder);
                        objSheet.writeNum(intRow, 7, BrironexConvert.ToDouble((drC["TaxableAmt"])), ExcelFile.oNumD2Border);
                        objSheet.writeNum(intRow, 12, BrironexConvert.ToDouble((drC["TaxAmt"])), ExcelFile.oNumD2Border);
                        objSheet.writeNum(intRow, 12, BrironexConvert.ToDouble((drC["TaxAmt"])), ExcelFile.oNumD2Border);

                        objSheet.setMerge(intRow, intRow, 2, 6);
                        objSheet.setMerge(intRow, intRow, 7, 11);
                        objSheet.setMerge(intRow, intRow, 12, 16);
                        intRow++;

                    }

                }
                else
                {
                    objSheet.writeStr(intRow, 1, "Supplies made to Composition Taxable Persons", ExcelFile.oLTextBorder);

                    objSheet.setMerge(intRow, intRow, 2, 6);
                    objSheet.setMerge(intRow, intRow, 7, 11);
                    objSheet.setMerge(intRow, intRow, 12, 16);

                    objSheet.setCellFormat(intRow, 2, ExcelFile.oLTextBorder);
                    objSheet.setCellFormat(intRow, 3, ExcelFile.oLTextBorder);
                    objSheet.setCellFormat(intRow, 4, ExcelFile.oLTextBorder);
                    objSheet.setCellFormat(intRow, 5, ExcelFile.oLTextBorder);
                    objSheet.setCellFormat(intRow, 6, ExcelFile.oLTextBorder);
                    objSheet.setCellFormat(intRow, 7, ExcelFile.oLTextBorder);
                    objSheet.setCellFormat(intRow, 8, ExcelFile.oLTextBorder);
                    objSheet.setCellFormat(intRow, 9, ExcelFile.oLTextBorder);
                    objSheet.setCellFormat(intRow, 10, ExcelFile.oLTextBorder);
                    objSheet.setCellFormat(intRow, 11, ExcelFile.oLTextBorder);
                    objSheet.setCellFormat(intRow, 12, ExcelFile.oLTextBorder);
                    objSheet.setCellFormat(intRow, 13, ExcelFile.oLTextBorder);
                    objSheet.setCellFormat(intRow, 14, ExcelFile.oLTextBorder);
                    objSheet.setCellFormat(intRow, 15, ExcelFile.oLTextBorder);
                    objSheet.setCellFormat(intRow, 16, ExcelFile.oLTextBorder);
                    intRow++;
                }


                // UIN holders have no source table, so this row is printed as a bordered
                // placeholder on every run.
                objSheet.writeStr(intRow, 1, "Supplies made to UIN holders", ExcelFile.oLTextBorder);

                objSheet.setMerge(intRow, intRow, 2, 6);
                objSheet.setMerge(intRow, intRow, 7, 11);
                objSheet.setMerge(intRow, intRow, 12, 16);

                objSheet.setCellFormat(intRow, 2, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 3, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 4, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 5, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 6, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 7, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 8, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 9, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 10, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 11, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 12, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 13, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 14, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 15, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 16, ExcelFile.oLTextBorder);
                intRow++;
                #endregion

                #region 4
                // Section 4 uses merged groups of four columns for integrated, central and
                // state/UT tax (2-5, 6-9, 10-13) and three columns for cess (14-16). Every row in
                // the section repeats these four merges.
                intRow++;
                objSheet.writeStr(intRow, 0, "4", ExcelFile.oLTextBold);
                objSheet.writeStr(intRow, 1, "Eligible ITC", ExcelFile.oLTextBold);
                intRow++;

                // Headings go into the first cell of each four-column group.
                objSheet.writeStr(intRow, 1, "Details", ExcelFile.oLTextBoldBorder);
                objSheet.writeStr(intRow, 2, "Integrated Tax", ExcelFile.oCTextBoldBorder);
                objSheet.writeStr(intRow, 6, "Central Tax", ExcelFile.oCTextBoldBorder);
                objSheet.writeStr(intRow, 10, "State/UT Tax", ExcelFile.oCTextBoldBorder);
                objSheet.writeStr(intRow, 14, "Cess", ExcelFile.oCTextBoldBorder);

                objSheet.setMerge(intRow, intRow, 2, 5);
                objSheet.setMerge(intRow, intRow, 6, 9);
                objSheet.setMerge(intRow, intRow, 10, 13);
                objSheet.setMerge(intRow, intRow, 14, 16);

                intRow++;

                // The form's column numbers 1 to 5 fill the first cell of each group.
                objSheet.writeNum(intRow, 1, 1, ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeNum(intRow, 2, 2, ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeNum(intRow, 6, 3, ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeNum(intRow, 10, 4, ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeNum(intRow, 14, 5, ExcelFile.oCTextBoldWrapBorder);

                objSheet.setMerge(intRow, intRow, 2, 5);
                objSheet.setMerge(intRow, intRow, 6, 9);
                objSheet.setMerge(intRow, intRow, 10, 13);
                objSheet.setMerge(intRow, intRow, 14, 16);

                intRow++;

                // (A) is a heading row with no values. Its marker in column 0 is written without a
                // format, and the value cells are only bordered.
                objSheet.writeStr(intRow, 0, "(A)");
                objSheet.writeStr(intRow, 1, "ITC Available(whether in full or part)", ExcelFile.oLTextBorder);

                objSheet.setMerge(intRow, intRow, 2, 5);
                objSheet.setMerge(intRow, intRow, 6, 9);
                objSheet.setMerge(intRow, intRow, 10, 13);
                objSheet.setMerge(intRow, intRow, 14, 16);

                objSheet.setCellFormat(intRow, 2, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 3, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 4, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 5, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 6, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 7, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 8, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 9, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 10, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 11, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 12, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 13, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 14, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 15, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 16, ExcelFile.oLTextBorder);
                intRow++;

                // Import credit from table 5. A negative head prints here as it is, even though
                // its absolute value was added to the tax payable earlier.
                objSheet.writeStr(intRow, 1, "(1) Import of goods", ExcelFile.oLTextBorder);
                objSheet.writeNum(intRow, 2, BrironexConvert.ToDouble((dcmAvailableImpIGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 6, BrironexConvert.ToDouble((dcmAvailableImpCGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 10, BrironexConvert.ToDouble((dcmAvailableImpSGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 14, BrironexConvert.ToDouble((dcmAvailableImpCess)), ExcelFile.oNumD2Border);


                objSheet.setMerge(intRow, intRow, 2, 5);
                objSheet.setMerge(intRow, intRow, 6, 9);
                objSheet.setMerge(intRow, intRow, 10, 13);
                objSheet.setMerge(intRow, intRow, 14, 16);
                intRow++;

                // Import of services has no source data and is printed as a bordered placeholder
                // row.
                objSheet.writeStr(intRow, 1, "(2) Import of services", ExcelFile.oLTextBorder);


                objSheet.setMerge(intRow, intRow, 2, 5);
                objSheet.setMerge(intRow, intRow, 6, 9);
                objSheet.setMerge(intRow, intRow, 10, 13);
                objSheet.setMerge(intRow, intRow, 14, 16);

                objSheet.setCellFormat(intRow, 2, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 3, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 4, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 5, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 6, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 7, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 8, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 9, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 10, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 11, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 12, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 13, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 14, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 15, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 16, ExcelFile.oLTextBorder);
                intRow++;


                // Reverse-charge credit from table 5. These are the same amounts that were added
                // to the tax payable at the Net step.
                objSheet.writeStr(intRow, 1, "(3) Inward supplies liable to reverse charge(other than 1 & 2 above)", ExcelFile.oLTextBorder);
                objSheet.writeNum(intRow, 2, BrironexConvert.ToDouble((dcmAvailableRevIGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 6, BrironexConvert.ToDouble((dcmAvailableRevCGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 10, BrironexConvert.ToDouble((dcmAvailableRevSGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 14, BrironexConvert.ToDouble((dcmAvailableRevCess)), ExcelFile.oNumD2Border);


                objSheet.setMerge(intRow, intRow, 2, 5);
                objSheet.setMerge(intRow, intRow, 6, 9);
                objSheet.setMerge(intRow, intRow, 10, 13);
                objSheet.setMerge(intRow, intRow, 14, 16);
                intRow++;

                // The ISD row has no source data. Only the last cell of each group gets the
                // bordered format.
                objSheet.writeStr(intRow, 1, "(4) Inward supplies from ISD", ExcelFile.oLTextBorder);


                objSheet.setMerge(intRow, intRow, 2, 5);
                objSheet.setMerge(intRow, intRow, 6, 9);
                objSheet.setMerge(intRow, intRow, 10, 13);
                objSheet.setMerge(intRow, intRow, 14, 16);

                objSheet.setCellFormat(intRow, 5, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 9, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 13, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 16, ExcelFile.oLTextBorder);
                intRow++;


                // All other credit from table 4.
                objSheet.writeStr(intRow, 1, "(5) All other ITC", ExcelFile.oLTextBorder);
                objSheet.writeNum(intRow, 2, BrironexConvert.ToDouble((dcmAvailableIGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 6, BrironexConvert.ToDouble((dcmAvailableCGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 10, BrironexConvert.ToDouble((dcmAvailableSGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 14, BrironexConvert.ToDouble((dcmAvailableCess)), ExcelFile.oNumD2Border);

                objSheet.setMerge(intRow, intRow, 2, 5);
                objSheet.setMerge(intRow, intRow, 6, 9);
                objSheet.setMerge(intRow, intRow, 10, 13);
                objSheet.setMerge(intRow, intRow, 14, 16);
                intRow++;

                // (B) is a heading row for the two reversal rows; its value cells are only
                // bordered.
                objSheet.writeStr(intRow, 0, "(B)");
                objSheet.writeStr(intRow, 1, "ITC Reversed", ExcelFile.oLTextBorder);

                objSheet.setMerge(intRow, intRow, 2, 5);
                objSheet.setMerge(intRow, intRow, 6, 9);
                objSheet.setMerge(intRow, intRow, 10, 13);
                objSheet.setMerge(intRow, intRow, 14, 16);

                objSheet.setCellFormat(intRow, 2, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 3, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 4, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 5, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 6, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 7, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 8, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 9, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 10, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 11, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 12, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 13, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 14, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 15, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 16, ExcelFile.oLTextBorder);
                intRow++;


                // Rule 42 and 43 reversals from table 7, printed as zero when that table has no
                // row.
                objSheet.writeStr(intRow, 1, "(1) As per rules 42 & 43 of CGST Rules", ExcelFile.oLTextBorder);
                objSheet.writeNum(intRow, 2, BrironexConvert.ToDouble((dcmRevRule42IGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 6, BrironexConvert.ToDouble((dcmRevRule42CGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 10, BrironexConvert.ToDouble((dcmRevRule42SGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 14, BrironexConvert.ToDouble((dcmRevRule42Cess)), ExcelFile.oNumD2Border);


                objSheet.setMerge(intRow, intRow, 2, 5);
                objSheet.setMerge(intRow, intRow, 6, 9);
                objSheet.setMerge(intRow, intRow, 10, 13);
                objSheet.setMerge(intRow, intRow, 14, 16);
                intRow++;

                // Other reversals from table 8, printed as zero when that table has no row.
                objSheet.writeStr(intRow, 1, "(2) Others", ExcelFile.oLTextBorder);
                objSheet.writeNum(intRow, 2, BrironexConvert.ToDouble((dcmRevOthIGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 6, BrironexConvert.ToDouble((dcmRevOthCGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 10, BrironexConvert.ToDouble((dcmRevOthSGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 14, BrironexConvert.ToDouble((dcmRevOthCess)), ExcelFile.oNumD2Border);


                objSheet.setMerge(intRow, intRow, 2, 5);
                objSheet.setMerge(intRow, intRow, 6, 9);
                objSheet.setMerge(intRow, intRow, 10, 13);
                objSheet.setMerge(intRow, intRow, 14, 16);
                intRow++;
                // Row (C) recomputes (A) minus (B) inline instead of reading the credit variables,
                // because set-off has already reduced those. Example: 350 + 100 + 50 - 0 prints
                // IGST 500, even though set-off left only 100 of it unused. The cess column also
                // includes import cess and Oth cess reversals.
                objSheet.writeStr(intRow, 0, "(C)");
                objSheet.writeStr(intRow, 1, "Net ITC Available(A)-(B)", ExcelFile.oLTextBorder);
                objSheet.writeNum(intRow, 2, BrironexConvert.ToDouble((dcmAvailableIGST + dcmAvailableImpIGST +
                    dcmAvailableRevIGST - (dcmRevRule42IGST + dcmRevOthIGST))), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 6, BrironexConvert.ToDouble((dcmAvailableCGST + dcmAvailableImpCGST +
                                   dcmAvailableRevCGST - (dcmRevRule42CGST + dcmRevOthCGST))), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 10, BrironexConvert.ToDouble((dcmAvailableSGST + dcmAvailableImpSGST +
                                   dcmAvailableRevSGST - (dcmRevRule42SGST + dcmRevOthSGST))), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 14, BrironexConvert.ToDouble((dcmAvailableCess + dcmAvailableImpCess +
                                   dcmAvailableRevCess - (dcmRevRule42Cess + dcmRevOthCess))), ExcelFile.oNumD2Border);


                objSheet.setMerge(intRow, intRow, 2, 5);
                objSheet.setMerge(intRow, intRow, 6, 9);
                objSheet.setMerge(intRow, intRow, 10, 13);
                objSheet.setMerge(intRow, intRow, 14, 16);
                intRow++;
                // (D) is a heading row; only the last cell of each group is bordered.
                objSheet.writeStr(intRow, 0, "(D)");
                objSheet.writeStr(intRow, 1, "Ineligible ITC", ExcelFile.oLTextBorder);


                objSheet.setMerge(intRow, intRow, 2, 5);
                objSheet.setMerge(intRow, intRow, 6, 9);
                objSheet.setMerge(intRow, intRow, 10, 13);
                objSheet.setMerge(intRow, intRow, 14, 16);

                objSheet.setCellFormat(intRow, 5, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 9, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 13, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 16, ExcelFile.oLTextBorder);
                intRow++;


                // (D)(1) prints the ineligible amounts from table 5. These were added into row
                // 3.1(d) but were never part of the credit pool.
                objSheet.writeStr(intRow, 1, "(1) As per section 17(5)", ExcelFile.oLTextBorder);
                objSheet.writeNum(intRow, 2, BrironexConvert.ToDouble((dcmIneligibleIGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 6, BrironexConvert.ToDouble((dcmIneligibleCGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 10, BrironexConvert.ToDouble((dcmIneligibleSGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 14, BrironexConvert.ToDouble((dcmIneligibleCess)), ExcelFile.oNumD2Border);


                objSheet.setMerge(intRow, intRow, 2, 5);
                objSheet.setMerge(intRow, intRow, 6, 9);
                objSheet.setMerge(intRow, intRow, 10, 13);
                objSheet.setMerge(intRow, intRow, 14, 16);
                intRow++;

                // The second ineligible row has no source data and is printed as a bordered
                // placeholder.
                objSheet.writeStr(intRow, 1, "(2) Others", ExcelFile.oLTextBorder);


                objSheet.setMerge(intRow, intRow, 2, 5);
                objSheet.setMerge(intRow, intRow, 6, 9);
                objSheet.setMerge(intRow, intRow, 10, 13);
                objSheet.setMerge(intRow, intRow, 14, 16);

                objSheet.setCellFormat(intRow, 2, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 3, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 4, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 5, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 6, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 7, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 8, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 9, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 10, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 11, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 12, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 13, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 14, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 15, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 16, ExcelFile.oLTextBorder);
                intRow++;
                #endregion

                #region 5
                // The section 5 title is merged across columns 1 to 16. The section uses two value
                // groups: inter-State in columns 2-10 and intra-State in columns 11-16.
                intRow++;
                objSheet.writeStr(intRow, 0, "5", ExcelFile.oLTextBold);
                objSheet.writeStr(intRow, 1, "Values of exempt, nil-rated and non-GST inward supplies", ExcelFile.oLTextBold);

                objSheet.setMerge(intRow, intRow, 1, 16);
                intRow++;

                // The headings for the two groups go into their first cells, columns 2 and 11.
                objSheet.writeStr(intRow, 1, "Nature of supplies", ExcelFile.oLTextBorder);
                objSheet.writeStr(intRow, 2, "Inter-State supplies", ExcelFile.oCTextBorder);
                objSheet.writeStr(intRow, 11, "Intra-State supplies", ExcelFile.oCTextBorder);

                objSheet.setMerge(intRow, intRow, 2, 10);
                objSheet.setMerge(intRow, intRow, 11, 16);
                intRow++;


                // The form's column numbers 1 to 3 go into the description column and the first
                // cell of each group.
                objSheet.writeNum(intRow, 1, 1, ExcelFile.oCTextBoldBorder);
                objSheet.writeNum(intRow, 2, 2, ExcelFile.oCTextBoldBorder);
                objSheet.writeNum(intRow, 11, 3, ExcelFile.oCTextBoldBorder);

                objSheet.setMerge(intRow, intRow, 2, 10);
                objSheet.setMerge(intRow, intRow, 11, 16);
                intRow++;

                // The single data row: table 6's CGTaxable under inter-State and PGTaxable under
                // intra-State.
                objSheet.writeStr(intRow, 1, "From a supplier under composition scheme, Exempt and Nil rated supply", ExcelFile.oLTextBorder);
                objSheet.writeNum(intRow, 2, BrironexConvert.ToDouble((dcmNonLPotion)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 11, BrironexConvert.ToDouble((dcmDPotion)), ExcelFile.oNumD2Border);

                objSheet.setMerge(intRow, intRow, 2, 10);
                objSheet.setMerge(intRow, intRow, 11, 16);
                intRow++;

                // Non-GST supply has no source data and is printed as a bordered placeholder.
                objSheet.writeStr(intRow, 1, "Non-GST supply", ExcelFile.oLTextBorder);

                objSheet.setMerge(intRow, intRow, 2, 10);
                objSheet.setMerge(intRow, intRow, 11, 16);

                objSheet.setCellFormat(intRow, 2, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 3, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 4, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 5, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 6, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 7, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 8, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 9, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 10, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 11, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 12, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 13, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 14, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 15, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 16, ExcelFile.oLTextBorder);
                intRow++;
                #endregion

                #region 6.1
                // Section 6.1 has a two-row header. The calls using setMerge(intRow, intRow + 1,
                // ...) join description, tax payable, TDS/TCS, cash, interest and late fee
                // vertically. "Paid through ITC" spans columns 3-9 on the first row and is split
                // by head on the second. setRow sets the heights to 15 and 30 so the wrapped
                // headings fit.
                intRow++;
                objSheet.writeStr(intRow, 0, "6.1", ExcelFile.oLTextBold);
                objSheet.writeStr(intRow, 1, "Payment of tax", ExcelFile.oLTextBold);
                objSheet.setMerge(intRow, intRow, 2, 10);
                objSheet.setMerge(intRow, intRow, 11, 16);
                intRow++;

                objSheet.writeStr(intRow, 1, "Description", ExcelFile.oLTextBoldBorder);
                objSheet.writeStr(intRow, 2, "Tax payable", ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeStr(intRow, 3, "Paid through ITC", ExcelFile.oCTextBoldBorder);
                objSheet.writeStr(intRow, 10, "Tax paid TDS/TCS", ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeStr(intRow, 11, "Tax/Cess paid in cash", ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeStr(intRow, 13, "Interest", ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeStr(intRow, 15, "Late Fee", ExcelFile.oCTextBoldWrapBorder);

                objSheet.setMerge(intRow, intRow + 1, 1, 1);
                objSheet.setMerge(intRow, intRow + 1, 2, 2);
                objSheet.setMerge(intRow, intRow, 3, 9);
                objSheet.setMerge(intRow, intRow + 1, 10, 10);
                objSheet.setMerge(intRow, intRow + 1, 11, 12);
                objSheet.setMerge(intRow, intRow + 1, 13, 14);
                objSheet.setMerge(intRow, intRow + 1, 15, 16);
                objSheet.setRow(intRow, 15);

                intRow++;

                // The sub-headings under "Paid through ITC": integrated in 3-4, central in 5-6,
                // state/UT in 7-8, and cess alone in column 9, which is not merged.
                objSheet.writeStr(intRow, 3, "Integrated Tax", ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeStr(intRow, 5, "Central Tax", ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeStr(intRow, 7, "State/UT Tax", ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeStr(intRow, 9, "Cess", ExcelFile.oCTextBoldWrapBorder);

                objSheet.setMerge(intRow, intRow, 3, 4);
                objSheet.setMerge(intRow, intRow, 5, 6);
                objSheet.setMerge(intRow, intRow, 7, 8);

                objSheet.setRow(intRow, 30);
                intRow++;

                // The form's column numbers 1 to 10, one per header cell or group.
                objSheet.writeNum(intRow, 1, 1, ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeNum(intRow, 2, 2, ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeNum(intRow, 3, 3, ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeNum(intRow, 5, 4, ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeNum(intRow, 7, 5, ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeNum(intRow, 9, 6, ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeNum(intRow, 10, 7, ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeNum(intRow, 11, 8, ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeNum(intRow, 13, 9, ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeNum(intRow, 15, 10, ExcelFile.oCTextBoldWrapBorder);

                objSheet.setMerge(intRow, intRow, 3, 4);
                objSheet.setMerge(intRow, intRow, 5, 6);
                objSheet.setMerge(intRow, intRow, 7, 8);
                objSheet.setMerge(intRow, intRow, 11, 12);
                objSheet.setMerge(intRow, intRow, 13, 14);
                objSheet.setMerge(intRow, intRow, 15, 16);
                intRow++;

                // Integrated tax row. Column 2 is tax payable, and columns 3, 5 and 7 are the
                // amounts settled from integrated, central and state/UT credit. Column 11 is the
                // cash remainder: payable minus the sum of those three. Running example: 300 -
                // (300 + 0 + 0) = 0.
                objSheet.writeStr(intRow, 1, "Integrated Tax", ExcelFile.oLTextBorder);
                objSheet.writeNum(intRow, 2, BrironexConvert.ToDouble((dcmNetIGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 3, BrironexConvert.ToDouble((dcmIGSTPaidByIGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 5, BrironexConvert.ToDouble((dcmIGSTPaidByCGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 7, BrironexConvert.ToDouble((dcmIGSTPaidBySGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 11, BrironexConvert.ToDouble((dcmNetIGST - (dcmIGSTPaidByIGST + dcmIGSTPaidByCGST + dcmIGSTPaidBySGST))), ExcelFile.oNumD2Border);

                objSheet.setMerge(intRow, intRow, 3, 4);
                objSheet.setMerge(intRow, intRow, 5, 6);
                objSheet.setMerge(intRow, intRow, 7, 8);
                objSheet.setMerge(intRow, intRow, 11, 12);
                objSheet.setMerge(intRow, intRow, 13, 14);
                objSheet.setMerge(intRow, intRow, 15, 16);

                // Columns 10 and 12 to 16 hold no values on the tax rows. They only get the
                // bordered format so the grid stays complete under the merged groups.
                objSheet.setCellFormat(intRow, 10, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 12, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 13, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 14, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 15, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 16, ExcelFile.oLTextBorder);
                intRow++;

                // Central tax row, worked the same way. Running example: 150 - (50 from integrated
                // + 100 from central + 0) = 0 cash.
                objSheet.writeStr(intRow, 1, "Central Tax", ExcelFile.oLTextBorder);
                objSheet.writeNum(intRow, 2, BrironexConvert.ToDouble((dcmNetCGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 3, BrironexConvert.ToDouble((dcmCGSTPaidByIGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 5, BrironexConvert.ToDouble((dcmCGSTPaidByCGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 7, BrironexConvert.ToDouble((dcmCGSTPaidBySGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 11, BrironexConvert.ToDouble((dcmNetCGST - (dcmCGSTPaidByIGST + dcmCGSTPaidByCGST + dcmCGSTPaidBySGST))), ExcelFile.oNumD2Border);

                objSheet.setMerge(intRow, intRow, 3, 4);
                objSheet.setMerge(intRow, intRow, 5, 6);
                objSheet.setMerge(intRow, intRow, 7, 8);
                objSheet.setMerge(intRow, intRow, 11, 12);
                objSheet.setMerge(intRow, intRow, 13, 14);
                objSheet.setMerge(intRow, intRow, 15, 16);

                objSheet.setCellFormat(intRow, 10, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 12, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 13, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 14, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 15, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 16, ExcelFile.oLTextBorder);
                intRow++;

                // State/UT tax row. Running example: 150 - (50 from integrated + 0 from central +
                // 100 from state/UT) = 0 cash.
                objSheet.writeStr(intRow, 1, "State/UT Tax", ExcelFile.oLTextBorder);
                objSheet.writeNum(intRow, 2, BrironexConvert.ToDouble((dcmNetSGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 3, BrironexConvert.ToDouble((dcmSGSTPaidByIGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 5, BrironexConvert.ToDouble((dcmSGSTPaidByCGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 7, BrironexConvert.ToDouble((dcmSGSTPaidBySGST)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 11, BrironexConvert.ToDouble((dcmNetSGST - (dcmSGSTPaidByIGST + dcmSGSTPaidByCGST + dcmSGSTPaidBySGST))), ExcelFile.oNumD2Border);

                objSheet.setMerge(intRow, intRow, 3, 4);
                objSheet.setMerge(intRow, intRow, 5, 6);
                objSheet.setMerge(intRow, intRow, 7, 8);
                objSheet.setMerge(intRow, intRow, 11, 12);
                objSheet.setMerge(intRow, intRow, 13, 14);
                objSheet.setMerge(intRow, intRow, 15, 16);

                objSheet.setCellFormat(intRow, 10, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 12, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 13, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 14, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 15, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 16, ExcelFile.oLTextBorder);
                intRow++;

                // Cess payable is sale, zero-rated and reverse-charge cess, as summed at the Net
                // step.
                objSheet.writeStr(intRow, 1, "Cess", ExcelFile.oLTextBorder);
                objSheet.writeNum(intRow, 2, BrironexConvert.ToDouble((dcmNetCess)), ExcelFile.oNumD2Border);
                // For cess, the credit-paid amount goes in column 9 and the cash remainder in
                // column 11, using the cess split computed earlier.
                objSheet.writeNum(intRow, 9, BrironexConvert.ToDouble((dcmInelgOthCess)), ExcelFile.oNumD2Border);
                objSheet.writeNum(intRow, 11, BrironexConvert.ToDouble((dcmInelgRule42Cess)), ExcelFile.oNumD2Border);

                objSheet.setMerge(intRow, intRow, 3, 4);
                objSheet.setMerge(intRow, intRow, 5, 6);
                objSheet.setMerge(intRow, intRow, 7, 8);
                objSheet.setMerge(intRow, intRow, 11, 12);
                objSheet.setMerge(intRow, intRow, 13, 14);
                objSheet.setMerge(intRow, intRow, 15, 16);

                // Cess has no set-off by tax head, so columns 3 to 8 stay blank, and they and the
                // other columns without values only get borders.
                objSheet.setCellFormat(intRow, 3, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 4, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 5, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 6, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 7, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 8, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 10, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 12, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 13, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 14, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 15, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 16, ExcelFile.oLTextBorder);
                intRow++;
                #endregion

                #region 6.2
                // Section 6.2 uses three five-column groups (2-6, 7-11, 12-16). Both of its data
                // rows, TDS and TCS, are bordered placeholders with no source data.
                intRow++;
                objSheet.writeStr(intRow, 0, "6.2", ExcelFile.oLTextBold);
                objSheet.writeStr(intRow, 1, "TDS/TCS Credit", ExcelFile.oLTextBold);
                intRow++;

                // Headings for the three tax heads go into the first cell of each group.
                objSheet.writeStr(intRow, 1, "Details", ExcelFile.oLTextBoldBorder);
                objSheet.writeStr(intRow, 2, "Integrated Tax", ExcelFile.oCTextBoldBorder);
                objSheet.writeStr(intRow, 7, "Central Tax", ExcelFile.oCTextBoldBorder);
                objSheet.writeStr(intRow, 12, "State/UT Tax", ExcelFile.oCTextBoldBorder);

                objSheet.setMerge(intRow, intRow, 2, 6);
                objSheet.setMerge(intRow, intRow, 7, 11);
                objSheet.setMerge(intRow, intRow, 12, 16);
                intRow++;

                // The form's column numbers 1 to 4, placed like the headings.
                objSheet.writeNum(intRow, 1, 1, ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeNum(intRow, 2, 2, ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeNum(intRow, 7, 3, ExcelFile.oCTextBoldWrapBorder);
                objSheet.writeNum(intRow, 12, 4, ExcelFile.oCTextBoldWrapBorder);

                objSheet.setMerge(intRow, intRow, 2, 6);
                objSheet.setMerge(intRow, intRow, 7, 11);
                objSheet.setMerge(intRow, intRow, 12, 16);
                intRow++;

                // The TDS row: label only, with every value cell bordered.
                objSheet.writeStr(intRow, 1, "TDS", ExcelFile.oLTextBorder);

                objSheet.setMerge(intRow, intRow, 2, 6);
                objSheet.setMerge(intRow, intRow, 7, 11);
                objSheet.setMerge(intRow, intRow, 12, 16);

                objSheet.setCellFormat(intRow, 2, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 3, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 4, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 5, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 6, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 7, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 8, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 9, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 10, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 11, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 12, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 13, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 14, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 15, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 16, ExcelFile.oLTextBorder);
                intRow++;

                // The TCS row: label only, with every value cell bordered.
                objSheet.writeStr(intRow, 1, "TCS", ExcelFile.oLTextBorder);

                objSheet.setMerge(intRow, intRow, 2, 6);
                objSheet.setMerge(intRow, intRow, 7, 11);
                objSheet.setMerge(intRow, intRow, 12, 16);

                objSheet.setCellFormat(intRow, 2, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 3, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 4, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 5, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 6, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 7, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 8, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 9, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 10, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 11, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 12, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 13, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 14, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 15, ExcelFile.oLTextBorder);
                objSheet.setCellFormat(intRow, 16, ExcelFile.oLTextBorder);
                intRow++;
                #endregion

                #region Footer
                // The footer is fixed text. Each line is merged across all 17 columns so long
                // sentences are not cut at column 1.
                intRow++;
                objSheet.writeStr(intRow, 0, "Verification(by Authorized signatory) ", ExcelFile.oLTextBold);
                objSheet.setMerge(intRow, intRow, 0, 16);
                intRow++;
                objSheet.writeStr(intRow, 0, "I hereby solemnly affirm and declare that the information given herein above is true and correct to the best of my knowledge and belief and nothing has been concealed there from");
                objSheet.setMerge(intRow, intRow, 0, 16);

                intRow++;
                intRow++;
                // The instruction lines are split over several rows because each merged row shows
                // a single line of text.
                objSheet.writeStr(intRow, 0, "Instructions.", ExcelFile.oLTextBold);
                objSheet.setMerge(intRow, intRow, 0, 16);

                intRow++;
                objSheet.writeStr(intRow, 0, "1)Value of Taxable Supplies = Value of invoices + value of Debit note - value of credit notes + value of advance received for which ");
                objSheet.setMerge(intRow, intRow, 0, 16);

                intRow++;
                objSheet.writeStr(intRow, 0, "invoices have not been issued in the same month - value of advances adjusted against invoices");
                objSheet.setMerge(intRow, intRow, 0, 16);

                intRow++;
                objSheet.writeStr(intRow, 0, "2)Details of advances as wellas adjustment of same against invoices to be adjusted and not shown separately");
                objSheet.setMerge(intRow, intRow, 0, 16);

                intRow++;
                objSheet.writeStr(intRow, 0, "3)Amendment in any details to be adjusted and not shown separately.");
                objSheet.setMerge(intRow, intRow, 0, 16);
                #endregion

                // Saving is the single disk write for the worksheet branch. strError then records
                // the success line that begins the status file.
                ExcelFile.oBook.save(Path);
                strError = "Excel File " + Path + " Generated";
            }
            else if (ExportType == "JSON")
            {
                // The JSON is built by string concatenation, so every brace, bracket, comma and
                // quote below must balance by hand. The top-level keys, in order, are gstin,
                // ret_period, sup_details, itc_elg, inward_sup, intr_ltfee and inter_sup.
                StringBuilder str = new StringBuilder();

                str.Append("{");
                str.Append("\"gstin\":\"" + objSystemDef.BranchGSTIN + "\",");
                // ret_period is DateUpto's month padded to two digits, followed by its year. For
                // example, month 3 becomes "03" and the year is appended directly after it.
                str.Append("\"ret_period\":\"" + DateUpto.Month.ToString().PadLeft(2, '0') + DateUpto.Year.ToString() + "\",");

                // sup_details holds five blocks that mirror the worksheet's 3.1 rows: osup_det
                // (a), osup_zero (b), osup_nil_exmp (c), isup_rev (d) and osup_nongst (e).
                str.Append("\"sup_details\": {");

                str.Append("\"osup_det\": {");
                // Amounts are written unquoted from decimal.ToString(); Trim only removes
                // surrounding whitespace.
                str.Append("\"txval\":" + dcmSaleTaxable.ToString().Trim() + ",");
                str.Append("\"iamt\":" + dcmSaleIGST.ToString().Trim() + ",");
                str.Append("\"camt\":" + dcmSaleCGST.ToString().Trim() + ",");
                str.Append("\"samt\":" + dcmSaleSGST.ToString().Trim() + ",");
                str.Append("\"csamt\":" + dcmSaleCess.ToString().Trim());
                str.Append("},");

                // osup_zero carries the ZR totals from table 2.
                str.Append("\"osup_zero\": {");
                str.Append("\"txval\":" + dcmSaleZRTaxable.ToString().Trim() + ",");
                str.Append("\"iamt\":" + dcmSaleZRIGST.ToString().Trim() + ",");
                str.Append("\"camt\":" + dcmSaleZRCGST.ToString().Trim() + ",");
                str.Append("\"samt\":" + dcmSaleZRSGST.ToString().Trim() + ",");
                str.Append("\"csamt\":" + dcmSaleZRCess.ToString().Trim());
                str.Append("  },");

                // osup_nil_exmp carries the RT totals from table 1.
                str.Append("\"osup_nil_exmp\": { ");
                str.Append("\"txval\":" + dcmSaleRTTaxable.ToString().Trim() + ",");
                str.Append("\"iamt\":" + dcmSaleRTIGST.ToString().Trim() + ",");
                str.Append("\"camt\":" + dcmSaleRTCGST.ToString().Trim() + ",");
                str.Append("\"samt\":" + dcmSaleRTSGST.ToString().Trim() + ",");
                str.Append("\"csamt\":" + dcmSaleRTCess.ToString().Trim());
                str.Append("},");

                // isup_rev uses the same reverse-charge-plus-ineligible sums as worksheet row
                // 3.1(d).
                str.Append("\"isup_rev\":{");
                str.Append("\"txval\":" + (dcmAvailableRevTaxable + dcmIneligibleTaxable).ToString().Trim() + ",");
                str.Append("\"iamt\":" + (dcmAvailableRevIGST + dcmIneligibleIGST).ToString().Trim() + ",");
                str.Append("\"camt\":" + (dcmAvailableRevCGST + dcmIneligibleCGST).ToString().Trim() + ",");
                str.Append("\"samt\":" + (dcmAvailableRevSGST + dcmIneligibleSGST).ToString().Trim() + ",");
                str.Append("\"csamt\":" + (dcmAvailableRevCess + dcmIneligibleCess).ToString().Trim());
                str.Append(" },");

                // osup_nongst has no source data and is written as zeros. The second closing brace
                // after it ends sup_details.
                str.Append("\"osup_nongst\": {");
                str.Append("\"txval\":0,");
                str.Append("\"iamt\":0,");
                str.Append("\"camt\":0,");
                str.Append("\"samt\":0,");
                str.Append("\"csamt\":0");
                str.Append(" }");
                str.Append(" },");

                // itc_elg opens with itc_avl, five entries in a fixed order matching rows 4(A)(1)
                // to (5): IMPG, IMPS, ISRC, ISD, OTH. The IMPS and ISD entries are written as
                // zeros.
                str.Append("\"itc_elg\": {");

                str.Append("\"itc_avl\": [");
                str.Append("{");
                str.Append("\"ty\":\"IMPG\",");
                str.Append("\"iamt\":" + dcmAvailableImpIGST.ToString().Trim() + ",");
                str.Append("\"camt\":" + dcmAvailableImpCGST.ToString().Trim() + ",");
                str.Append("\"samt\":" + dcmAvailableImpSGST.ToString().Trim() + ",");
                str.Append("\"csamt\":" + dcmAvailableImpCess.ToString().Trim());
                str.Append("},");

                str.Append("{");
                str.Append("\"ty\":\"IMPS\",");
                str.Append("\"iamt\": 0,");
                str.Append("\"camt\": 0,");
                str.Append("\"samt\":0,");
                str.Append("\"csamt\": 0");
                str.Append("},");

                str.Append("{");
                str.Append("\"ty\":\"ISRC\",");
                str.Append("\"iamt\":" + dcmAvailableRevIGST.ToString().Trim() + ",");
                str.Append("\"camt\":" + dcmAvailableRevCGST.ToString().Trim() + ",");
                str.Append("\"samt\":" + dcmAvailableRevSGST.ToString().Trim() + ",");
                str.Append("\"csamt\":" + dcmAvailableRevCess.ToString().Trim());
                str.Append("},");

                str.Append("{");
                str.Append("\"ty\":\"ISD\",");
                str.Append("\"iamt\": 0,");
                str.Append("\"camt\": 0,");
                str.Append("\"samt\":0,");
                str.Append("\"csamt\": 0");
                str.Append("},");

                str.Append("{");
                str.Append("\"ty\":\"OTH\",");
                str.Append("\"iamt\":" + dcmAvailableIGST.ToString().Trim() + ",");
                str.Append("\"camt\":" + dcmAvailableCGST.ToString().Trim() + ",");
                str.Append("\"samt\":" + dcmAvailableSGST.ToString().Trim() + ",");
                str.Append("\"csamt\":" + dcmAvailableCess.ToString().Trim());
                str.Append("}");

                // This closes itc_avl. The last element before it has no trailing comma, which
                // JSON does not allow.
                str.Append(" ],");

                // itc_rev carries RUL from the Rule42 values and OTH from the Oth values; both are
                // zero when their tables had no rows.
                str.Append("\"itc_rev\": [");

                str.Append(" {");
                str.Append("\"ty\":\"RUL\",");
                str.Append("\"iamt\":" + dcmRevRule42IGST.ToString().Trim() + ",");
                str.Append("\"camt\":" + dcmRevRule42CGST.ToString().Trim() + ",");
                str.Append("\"samt\":" + dcmRevRule42SGST.ToString().Trim() + ",");
                str.Append("\"csamt\":" + dcmRevRule42Cess.ToString().Trim());
                str.Append("},");

                str.Append(" {");
                str.Append("\"ty\":\"OTH\",");
                str.Append("\"iamt\":" + dcmRevOthIGST.ToString().Trim() + ",");
                str.Append("\"camt\":" + dcmRevOthCGST.ToString().Trim() + ",");
                str.Append("\"samt\":" + dcmRevOthSGST.ToString().Trim() + ",");
                str.Append("\"csamt\":" + dcmRevOthCess.ToString().Trim());
                str.Append("}");
                str.Append(" ],");

                // itc_net is recomputed inline like worksheet row (C), because set-off has already
                // reduced the running credit variables.
                str.Append("\"itc_net\":{");
                str.Append("\"iamt\":" + (dcmAvailableIGST +
                    dcmAvailableImpIGST +
                    dcmAvailableRevIGST - (dcmRevRule42IGST + dcmRevOthIGST)).ToString().Trim() + ",");

                str.Append("\"camt\":" + (dcmAvailableCGST +
                                   dcmAvailableImpCGST +
                                   dcmAvailableRevCGST - (dcmRevRule42CGST + dcmRevOthCGST)).ToString().Trim() + ",");

                str.Append("\"samt\":" + (dcmAvailableSGST +
                                   dcmAvailableImpSGST +
                                   dcmAvailableRevSGST - (dcmRevRule42SGST + dcmRevOthSGST)).ToString().Trim() + ",");

                str.Append("\"csamt\":" + (dcmAvailableCess +
                                   dcmAvailableImpCess +
                                   dcmAvailableRevCess - (dcmRevRule42Cess + dcmRevOthCess)).ToString().Trim());

                str.Append("},");

                // itc_inelg carries the ineligible amounts from table 5 in its RUL entry and
                // writes zeros in its OTH entry.
                str.Append("\"itc_inelg\":[");

                str.Append(" {");
                str.Append("\"ty\":\"RUL\",");
                str.Append("\"iamt\":" + dcmIneligibleIGST.ToString().Trim() + ",");
                str.Append("\"camt\":" + dcmIneligibleCGST.ToString().Trim() + ",");
                str.Append("\"samt\":" + dcmIneligibleSGST.ToString().Trim() + ",");
                str.Append("\"csamt\":" + dcmIneligibleCess.ToString().Trim());
                str.Append("},");

                str.Append(" {");
                str.Append("\"ty\":\"OTH\",");
                str.Append("\"iamt\":0,");
                str.Append("\"camt\":0,");
                str.Append("\"samt\":0,");
                str.Append("\"csamt\":0");
                str.Append("}");
                str.Append(" ]");
                str.Append(" },");

                // inward_sup has a GST entry with the same two taxable values as section 5, and a
                // NONGST entry of zeros.
                str.Append("\"inward_sup\":{");
                str.Append("\"isup_details\":[");

                str.Append(" {");
                str.Append("\"ty\":\"GST\",");
                str.Append("\"inter\":" + dcmNonLPotion.ToString().Trim() + ",");
                str.Append("\"intra\":" + dcmDPotion.ToString().Trim());
                str.Append(" },");

                str.Append(" {");
                str.Append("\"ty\":\"NONGST\",");
                str.Append("\"inter\":0,");
                str.Append("\"intra\":0");
                str.Append(" }");

                str.Append("  ]");
                str.Append(" },");

                // intr_ltfee writes zero interest and an empty ltfee_details object.
                str.Append("\"intr_ltfee\": {");

                str.Append("\"intr_details\":{");
                str.Append("\"iamt\":0,");
                str.Append("\"camt\":0,");
                str.Append("\"samt\":0,");
                str.Append("\"csamt\":0");

                str.Append(" },");

                str.Append("\"ltfee_details\": {}");

                str.Append(" },");

                // Inside inter_sup, unreg_details is the only array filled from data, one object
                // per row of the unregistered table. comp_details and uin_details are written as
                // empty arrays.
                str.Append("\"inter_sup\": {");
                str.Append("\"unreg_details\":[");

                // The row count is taken once so the comma check below can tell the last element
                // apart.
                int iCnt1 = Dtab_UnregisteredSup.Rows.Count;

                for (int i = 0; i < iCnt1; i++)
                {
                    str.Append(" {");
                    // pos keeps at most the first two characters of column 0. A value shorter than
                    // two characters is used as it is; a longer one is cut to two and trimmed. For
                    // example, "AB-xyz" becomes "AB", and an empty value gives "".
                    str.Append("\"pos\":\"" + (Dtab_UnregisteredSup.Rows[i][0].ToString().Length < 2 ? Dtab_UnregisteredSup.Rows[i][0].ToString() : Dtab_UnregisteredSup.Rows[i][0].ToString().Substring(0, 2).Trim()) + "\",");


                    // txval and iamt are read by position from columns 1 and 2 and written
                    // unquoted, so the column order set up at the start must not change.
                    str.Append("\"txval\":" + Dtab_UnregisteredSup.Rows[i][1].ToString().Trim() + ",");
                    str.Append("\"iamt\":" + Dtab_UnregisteredSup.Rows[i][2].ToString().Trim());

                    str.Append(" }");

                    // A comma goes between objects but not after the last one. With no rows the
                    // loop writes nothing and the array is written as "[ ]".
                    if (i < iCnt1 - 1)
                    {
                        str.Append(",");
                    }

                }

                str.Append(" ],");


                str.Append("\"comp_details\":[");
                str.Append(" ],");

                str.Append("\"uin_details\":[");
                str.Append(" ]");

                // The first brace closes inter_sup and the second closes the root object.
                str.Append("}");
                str.Append("}");
                // File.WriteAllText creates or overwrites Path with the whole document at once.
                File.WriteAllText(Path, str.ToString());
                strError = "Json File " + Path + " Generated";

            }

            #endregion

            // This runs for every ExportType, including unrecognised ones, and overwrites the
            // status file on each call. Its content is the success line, or nothing, followed
            // directly by the collected messages with no separator. The temp folder under
            // gblstrExecutableDir must already exist, because File.WriteAllText does not create
            // directories.
            File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\GSTR3BError.txt", (strError + sbRuntime).ToString());

        }

    }
}
