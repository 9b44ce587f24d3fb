/*
 * Fills the DataRow VarRow with turnover figures for a period, in four passes: sales ("SI"), sales
 * returns ("SR"), purchases ("PI") and purchase returns ("PR"). Each pass fetches a table through
 * GetTaxTypeWiseTurnover. If that table has rows, the pass stores whole-table sums of VoucherAmt,
 * TAXAMT and TAXABLEAMT. It then calls GetTurnOver once per category constant and stores the
 * return value and two ref outputs in _GROSS, _TAX and _TAXABLE columns whose names begin with
 * TinFlag. The fetched tables go back to the caller through out parameters. Amt, TaxAmount and
 * arrTax are shared by every block, so each block must finish its three writes before the next
 * call.
 */
using System;
using System.Data;
using GeneralClass;
using SystemClass;

namespace BL.VatForms
{
    partial class blVatForms : blBase
    {
        #region PUT

        #region GETSTN1

        #region ORIGINAL

        /// <summary>
        /// DateFrom, DateUpto and pComp reach only the four fetches. TinFlag goes to the fetches
        /// and also prefixes every column name. bInclTax and bInclFrTax are forwarded unchanged to
        /// every GetTurnOver call and reach neither the fetches nor GetVATTaxArray. VarRow is
        /// written in place and never read, so the caller sees the results through its own
        /// reference to the row. A column name is TinFlag, then an optional SR or PR prefix, then a
        /// category stem and a suffix: with TinFlag "K" the sales-return C1 tax goes to
        /// "KSRSALES_C1_TAX". Nothing is rolled back on an exception.
        /// </summary>
        private void AddTaxVariables(DateTime DateFrom, DateTime DateUpto, string TinFlag, bool bInclTax, bool bInclFrTax, string pComp, DataRow VarRow,
            out DataTable dtSales, out DataTable dtSalesRtn, out DataTable dtPurchase, out DataTable dtPurchaseRtn)
        {
            // Amt and TaxAmount are passed to GetTurnOver by ref, and C# requires a ref argument
            // to be definitely assigned before the call, which is why both start at zero. They are
            // zeroed only here. The first block sees zeros, and every later block, including the
            // first block of each later pass, starts from whatever the previous call left in them.
            decimal Amt = 0;
            // TaxAmount feeds every _TAX column. A ref parameter, unlike out, does not oblige
            // GetTurnOver to assign it. If a call leaves it untouched, the previous block's figure
            // is written again: a V1 call leaving 120, followed by a V125 call that does not write
            // TaxAmount, puts 120 into SALES_V125_TAX as well.
            decimal TaxAmount = 0;
            // arrTax holds GetTurnOver's return value and feeds every _GROSS column. Every call
            // overwrites it, so each _GROSS assignment has to stay between its own call and the
            // next one; moved below a later call, it would store that later category's figure.
            decimal arrTax = 0;


            dtSales = new DataTable("GrossSales");
            DataTable dt = new DataTable();
            // Fetches the sales table for the period. Tables[0] takes the first table of the
            // returned DataSet, so a DataSet with no tables throws IndexOutOfRangeException, and a
            // null DataSet throws NullReferenceException, before any column is written. The table
            // stays attached to that DataSet, which matters to a caller of the out parameter:
            // adding it to another DataSet throws ArgumentException until it is removed or copied.
            dtSales = this.GetTaxTypeWiseTurnover("SI", "", DateFrom, DateUpto, pComp, TinFlag, false).Tables[0];
            // With no rows the GROSS_SALES trio is skipped, so VarRow keeps whatever those three
            // columns held before the call rather than zero. The GetVATTaxArray calls and category
            // blocks below sit outside this guard and run for an empty table as well.
            if (dtSales.Rows.Count > 0)
            {
                // An empty filter makes Compute sum across every row. For example, two rows with
                // VoucherAmt 100 and 250 give GROSS_SALES_GROSS 350. The table must have
                // VoucherAmt, TAXAMT and TAXABLEAMT columns or Compute throws. The three sums go
                // to _GROSS, _TAX and _TAXABLE, in the same order the category blocks use. Compute
                // returns an object, and BrironexConvert.ToDecimal decides the decimal that lands in
                // the row.
                VarRow[TinFlag + "GROSS_SALES_GROSS"] = BrironexConvert.ToDecimal(dtSales.Compute("Sum(VoucherAmt)", ""));
                VarRow[TinFlag + "GROSS_SALES_TAX"] = BrironexConvert.ToDecimal(dtSales.Compute("Sum(TAXAMT)", ""));
                VarRow[TinFlag + "GROSS_SALES_TAXABLE"] = BrironexConvert.ToDecimal(dtSales.Compute("Sum(TAXABLEAMT)", ""));
            }

            DataTable dtVatSales = new DataTable("VatSales");
            // GetVATTaxArray gets the same sales table plus one category constant; all eight such
            // calls in the method pass three false flags and an empty string. VarRow is not among
            // their arguments, so their results reach the form columns only through whatever later
            // code reads these tables.
            dtVatSales = this.GetVATTaxArray(dtSales, SystemClass.General._SALES_VAT, false, false, false, "");

            DataTable dtMrpSales = new DataTable("MrpSales");
            dtMrpSales = this.GetVATTaxArray(dtSales, SystemClass.General._SALES_MRP, false, false, false, "");

            DataTable dtRemSales = new DataTable("RemSales");
            dtRemSales = this.GetVATTaxArray(dtSales, SystemClass.General._SALES_REM, false, false, false, "");

            DataTable dtISSales = new DataTable();
            dtISSales = this.GetVATTaxArray(dtSales, SystemClass.General._SALES_IS, false, false, false, "");

            // Start of the per-category sales blocks. Each block passes dtSales, one constant from
            // SystemClass.General and both inclusion flags to GetTurnOver, then copies the return
            // value and the two ref outputs into three columns. For example, a call returning 1120
            // that leaves Amt at 1000 and TaxAmount at 120 writes 1120 to EXSALES_COM_GROSS, 120
            // to EXSALES_COM_TAX and 1000 to EXSALES_COM_TAXABLE.
            arrTax = this.GetTurnOver(dtSales, SystemClass.General._EXSALES_COM, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            // Setting VarRow by column name throws ArgumentException when its table has no column
            // with that exact name. A renamed column, or a TinFlag for which no prefixed columns
            // exist, therefore stops the method at the first missing name, with every earlier
            // column already changed.
            VarRow[TinFlag + "EXSALES_COM_GROSS"] = arrTax;
            // _TAX takes TaxAmount and _TAXABLE takes Amt, the reverse of the ref argument order
            // in the call, where Amt comes first. Swapping either the two ref arguments or the two
            // targets would exchange the tax and taxable figures for that category.
            VarRow[TinFlag + "EXSALES_COM_TAX"] = TaxAmount;
            // Storing a decimal in a DataRow column converts it to the column's DataType; a column
            // whose type cannot hold the value rejects it with ArgumentException. On a row that
            // belongs to a table, each assignment also raises the table's ColumnChanging and
            // ColumnChanged events and turns an Unchanged row's RowState into Modified.
            VarRow[TinFlag + "EXSALES_COM_TAXABLE"] = Amt;

            // V1 opens the sales constants whose stem starts with V, running V1, V125, V4, VAT.
            // The VOTH block with the same stem comes far below, after TR, so in this pass a
            // stem's blocks are not all adjacent.
            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_V1_TAXABLE"] = Amt;

            // Each block writes its own three column names, so reordering blocks inside a pass
            // does not change which columns are set. It can change the values, though, when
            // GetTurnOver leaves a ref argument unassigned, because a moved block then inherits
            // Amt and TaxAmount from a different predecessor.
            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_V4_TAXABLE"] = Amt;

            // SALES_VAT is also the constant behind dtVatSales above. The two calls share only
            // their input table and constant; nothing computed by GetVATTaxArray is passed into
            // this GetTurnOver call.
            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_VAT, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_VAT_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_VAT_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_VAT_TAXABLE"] = Amt;

            // The five EXSALES constants are split in this pass: COM comes before the V run, and
            // MRP, REM, TR and VAT follow it. The sales-return pass runs all five first in one
            // stretch, so the matching SR columns are computed in a different order from these.
            arrTax = this.GetTurnOver(dtSales, SystemClass.General._EXSALES_MRP, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "EXSALES_MRP_GROSS"] = arrTax;
            VarRow[TinFlag + "EXSALES_MRP_TAX"] = TaxAmount;
            VarRow[TinFlag + "EXSALES_MRP_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._EXSALES_REM, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "EXSALES_REM_GROSS"] = arrTax;
            VarRow[TinFlag + "EXSALES_REM_TAX"] = TaxAmount;
            VarRow[TinFlag + "EXSALES_REM_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._EXSALES_TR, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "EXSALES_TR_GROSS"] = arrTax;
            VarRow[TinFlag + "EXSALES_TR_TAX"] = TaxAmount;
            VarRow[TinFlag + "EXSALES_TR_TAXABLE"] = Amt;

            // EXSALES_VAT closes the EX run. Its columns are EXSALES_VAT_*, a separate triple from
            // SALES_VAT_* written five blocks earlier, although the two constants share the VAT
            // stem.
            arrTax = this.GetTurnOver(dtSales, SystemClass.General._EXSALES_VAT, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "EXSALES_VAT_GROSS"] = arrTax;
            VarRow[TinFlag + "EXSALES_VAT_TAX"] = TaxAmount;
            VarRow[TinFlag + "EXSALES_VAT_TAXABLE"] = Amt;

            // C1, C125, C4, COM and COTH form the C run. Within the C, R, T and V runs of this
            // pass the numbered suffixes come in the order 1, 125, 4; the M run further down goes
            // 1, 4, 125 instead.
            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_C1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_C1_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_C1_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_C1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_C125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_C125_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_C125_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_C125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_C4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_C4_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_C4_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_C4_TAXABLE"] = Amt;

            // SALES_COM and EXSALES_COM write separate column triples from separate constants.
            // Nothing here adds one into the other or into the GROSS_SALES sums, so any total that
            // spans them has to be formed by code that reads VarRow.
            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_COM, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_COM_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_COM_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_COM_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_COTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_COTH_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_COTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_COTH_TAXABLE"] = Amt;

            // SALES_FEX stands alone between the C run and the IS run. Like every category block,
            // it runs even when dtSales has no rows and stores whatever GetTurnOver returns for an
            // empty table.
            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_FEX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_FEX_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_FEX_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_FEX_TAXABLE"] = Amt;



            // The IS run covers SALES_IS, then _EX, _V1, _V125, _V4, _VAT and _VOTH. SALES_IS is
            // also the constant given to GetVATTaxArray for dtISSales; this block does not read
            // that earlier result.
            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_IS_EX_TAXABLE"] = Amt;


            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_IS_V4_TAXABLE"] = Amt;


            // SALES_IS_VAT has no counterpart in the lettered SI groups below, which carry IS, EX,
            // V1, V125, V4 and VOTH but not VAT. Adding one there needs a new constant in
            // SystemClass.General and matching columns in the table that holds VarRow, for each
            // pass that uses it.
            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_IS_VAT, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_IS_VAT_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_IS_VAT_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_IS_VAT_TAXABLE"] = Amt;


            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_IS_VOTH_TAXABLE"] = Amt;

            // The M run goes M1, M4, M125, MOTH, unlike the 1, 125, 4 order of the other numbered
            // runs. The sales-return pass and the purchase pass keep this M order; the
            // purchase-return pass does not.
            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_M1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_M1_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_M1_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_M1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_M4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_M4_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_M4_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_M4_TAXABLE"] = Amt;


            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_M125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_M125_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_M125_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_M125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_MOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_MOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_MOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_MOTH_TAXABLE"] = Amt;

            // SALES_MRP, like SALES_VAT, SALES_REM and SALES_IS, is handed both to GetVATTaxArray
            // and to GetTurnOver. Only this GetTurnOver result reaches VarRow; the GetVATTaxArray
            // result went to dtMrpSales instead.
            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_MRP, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_MRP_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_MRP_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_MRP_TAXABLE"] = Amt;


            // R1, R125, R4, REM and ROTH make up the R run. With TinFlag "K", the second block of
            // this run writes KSALES_R125_GROSS, KSALES_R125_TAX and KSALES_R125_TAXABLE.
            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_R1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_R1_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_R1_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_R1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_R125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_R125_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_R125_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_R125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_R4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_R4_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_R4_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_R4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_REM, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_REM_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_REM_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_REM_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_ROTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_ROTH_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_ROTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_ROTH_TAXABLE"] = Amt;


            // T1, T125, T4, TOTH and TR follow. TR is the only member of this run without a
            // numeric or OTH suffix. It also has an EX-prefixed twin, EXSALES_TR, written much
            // earlier in the pass.
            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_T1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_T1_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_T1_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_T1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_T125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_T125_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_T125_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_T125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_T4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_T4_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_T4_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_T4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_TOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_TOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_TOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_TOTH_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_TR, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_TR_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_TR_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_TR_TAXABLE"] = Amt;

            // SALES_VOTH closes the single-stem sales blocks. It shares the V stem with V1 through
            // VAT but runs right after SALES_TR, so under ref carry-over it inherits from the TR
            // call, not from the VAT call.
            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SALES_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SALES_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "SALES_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "SALES_VOTH_TAXABLE"] = Amt;


            // SI0_IS to SI4_IS are five numbered constants whose columns drop the SALES_ stem;
            // with TinFlag "K" one of them is KSI2_IS_TAXABLE. Each writes one triple, and unlike
            // the lettered groups that follow, they carry no EX, V1, V125, V4 or VOTH variants.
            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SI0_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SI0_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "SI0_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "SI0_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SI1_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SI1_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "SI1_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "SI1_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SI2_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SI2_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "SI2_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "SI2_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SI3_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SI3_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "SI3_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "SI3_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SI4_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SI4_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "SI4_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "SI4_IS_TAXABLE"] = Amt;

            // The lettered groups begin here. A, B, C, E, F, T and W each run the same six
            // suffixes in the same order: IS, IS_EX, IS_V1, IS_V125, IS_V4, IS_VOTH. That is
            // eighteen columns per letter, 126 for the seven letters, and all of them must exist
            // under the current TinFlag.
            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIA_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIA_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "SIA_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIA_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIA_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIA_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "SIA_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIA_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIA_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIA_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "SIA_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIA_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIA_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIA_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "SIA_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIA_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIA_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIA_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "SIA_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIA_IS_V4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIA_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIA_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "SIA_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIA_IS_VOTH_TAXABLE"] = Amt;

            // SIB repeats SIA's six-block layout with only the letter changed, for example
            // SIB_IS_EX_TAX. A letter group can be added by copying one group, but the constants
            // and column names must then change together. Changing only one of the two sends a
            // figure to another letter's column or reads another letter's constant.
            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIB_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIB_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "SIB_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIB_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIB_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIB_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "SIB_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIB_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIB_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIB_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "SIB_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIB_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIB_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIB_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "SIB_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIB_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIB_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIB_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "SIB_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIB_IS_V4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIB_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIB_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "SIB_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIB_IS_VOTH_TAXABLE"] = Amt;

            // SIC is followed directly by SIE; no D group is written. The sales-return pass skips
            // it in the same way, so the two passes still write matching sets of lettered columns.
            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIC_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIC_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "SIC_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIC_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIC_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIC_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "SIC_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIC_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIC_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIC_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "SIC_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIC_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIC_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIC_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "SIC_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIC_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIC_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIC_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "SIC_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIC_IS_V4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIC_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIC_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "SIC_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIC_IS_VOTH_TAXABLE"] = Amt;

            // SIE_IS is computed straight after SIC_IS_VOTH, so if GetTurnOver leaves Amt or
            // TaxAmount unassigned, this group's first block stores the values left by the last
            // SIC block.
            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIE_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIE_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "SIE_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIE_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIE_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIE_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "SIE_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIE_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIE_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIE_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "SIE_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIE_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIE_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIE_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "SIE_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIE_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIE_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIE_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "SIE_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIE_IS_V4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIE_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIE_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "SIE_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIE_IS_VOTH_TAXABLE"] = Amt;

            // With TinFlag "K", the SIF group writes eighteen columns, from KSIF_IS_GROSS through
            // KSIF_IS_VOTH_TAXABLE, in the same suffix order as every other lettered group.
            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIF_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIF_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "SIF_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIF_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIF_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIF_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "SIF_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIF_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIF_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIF_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "SIF_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIF_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIF_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIF_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "SIF_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIF_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIF_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIF_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "SIF_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIF_IS_V4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIF_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIF_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "SIF_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIF_IS_VOTH_TAXABLE"] = Amt;

            // The letter order A, B, C, E, F, T, W is ascending and identical in both sales
            // passes, which keeps each letter's place in the ref carry-over chain the same in both
            // passes.
            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIT_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIT_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "SIT_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIT_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIT_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIT_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "SIT_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIT_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIT_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIT_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "SIT_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIT_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIT_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIT_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "SIT_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIT_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIT_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIT_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "SIT_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIT_IS_V4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIT_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIT_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "SIT_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIT_IS_VOTH_TAXABLE"] = Amt;

            // SIW is the last lettered group of the sales pass, and its VOTH block is the final
            // GetTurnOver call on dtSales.
            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIW_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIW_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "SIW_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIW_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIW_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIW_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "SIW_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIW_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIW_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIW_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "SIW_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIW_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIW_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIW_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "SIW_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIW_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIW_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIW_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "SIW_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIW_IS_V4_TAXABLE"] = Amt;

            // After this block dtSales is not read again; it is only handed back through the out
            // parameter. The Amt and TaxAmount left by this call are what the first sales-return
            // block starts from, since nothing resets them between passes.
            arrTax = this.GetTurnOver(dtSales, SystemClass.General._SIW_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SIW_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "SIW_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "SIW_IS_VOTH_TAXABLE"] = Amt;

            // Sales return
            dtSalesRtn = new DataTable("SalesRtn");
            // Fetches the sales-return table with the same arguments as the sales fetch apart from
            // the "SR" code, so both tables cover the same DateFrom to DateUpto range, pComp and
            // TinFlag. The result becomes the dtSalesRtn out parameter, and no GetVATTaxArray
            // calls are made on it.
            dtSalesRtn = this.GetTaxTypeWiseTurnover("SR", "", DateFrom, DateUpto, pComp, TinFlag, false).Tables[0];
            // Same guard as for sales: with no return rows the three SRGROSS_SALES columns are
            // left as they were by this step. The _GROSS_SALES block further down still writes
            // those columns, whatever the row count.
            if (dtSalesRtn.Rows.Count > 0)
            {
                // These Compute sums are what SRGROSS_SALES holds only until the _GROSS_SALES
                // GetTurnOver block below runs; that later write to the same columns is the one
                // VarRow keeps. The sums would survive only if that block were moved above this
                // guard or taken out.
                VarRow[TinFlag + "SRGROSS_SALES_GROSS"] = BrironexConvert.ToDecimal(dtSalesRtn.Compute("Sum(VoucherAmt)", ""));
                VarRow[TinFlag + "SRGROSS_SALES_TAX"] = BrironexConvert.ToDecimal(dtSalesRtn.Compute("Sum(TAXAMT)", ""));
                VarRow[TinFlag + "SRGROSS_SALES_TAXABLE"] = BrironexConvert.ToDecimal(dtSalesRtn.Compute("Sum(TAXABLEAMT)", ""));
            }

            // The SR pass writes every constant of the sales pass under an SR prefix, plus
            // _GROSS_SALES. The order differs: all five EXSALES constants come first, and the V
            // run moves to just before VOTH. With TinFlag "K", this block writes
            // KSREXSALES_COM_GROSS, _TAX and _TAXABLE.
            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._EXSALES_COM, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SREXSALES_COM_GROSS"] = arrTax;
            VarRow[TinFlag + "SREXSALES_COM_TAX"] = TaxAmount;
            VarRow[TinFlag + "SREXSALES_COM_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._EXSALES_MRP, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SREXSALES_MRP_GROSS"] = arrTax;
            VarRow[TinFlag + "SREXSALES_MRP_TAX"] = TaxAmount;
            VarRow[TinFlag + "SREXSALES_MRP_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._EXSALES_REM, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SREXSALES_REM_GROSS"] = arrTax;
            VarRow[TinFlag + "SREXSALES_REM_TAX"] = TaxAmount;
            VarRow[TinFlag + "SREXSALES_REM_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._EXSALES_TR, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SREXSALES_TR_GROSS"] = arrTax;
            VarRow[TinFlag + "SREXSALES_TR_TAX"] = TaxAmount;
            VarRow[TinFlag + "SREXSALES_TR_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._EXSALES_VAT, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SREXSALES_VAT_GROSS"] = arrTax;
            VarRow[TinFlag + "SREXSALES_VAT_TAX"] = TaxAmount;
            VarRow[TinFlag + "SREXSALES_VAT_TAXABLE"] = Amt;



            //GROSS_SALES
            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._GROSS_SALES, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            // The sales pass never runs _GROSS_SALES through GetTurnOver; only this pass does, and
            // it aims the result at the columns the Compute sums filled above. With two return
            // rows whose VoucherAmt are 40 and 60, SRGROSS_SALES_GROSS first holds 100, then this
            // block replaces it with GetTurnOver's figure.
            VarRow[TinFlag + "SRGROSS_SALES_GROSS"] = arrTax;
            VarRow[TinFlag + "SRGROSS_SALES_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRGROSS_SALES_TAXABLE"] = Amt;

            // Here the C run comes straight after the gross block, whereas in the sales pass it
            // follows the EX constants and the V run. Under ref carry-over, SRSALES_C1 therefore
            // inherits from the _GROSS_SALES call.
            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_C1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_C1_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_C1_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_C1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_C125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_C125_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_C125_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_C125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_C4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_C4_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_C4_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_C4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_COM, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_COM_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_COM_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_COM_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_COTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_COTH_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_COTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_COTH_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_FEX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_FEX_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_FEX_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_FEX_TAXABLE"] = Amt;



            // The SR IS run includes SALES_IS_VAT just as the sales pass does, writing
            // SRSALES_IS_VAT_* between the V4 and VOTH blocks of this run.
            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_IS_EX_TAXABLE"] = Amt;


            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_IS_V4_TAXABLE"] = Amt;


            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_IS_VAT, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_IS_VAT_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_IS_VAT_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_IS_VAT_TAXABLE"] = Amt;


            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_IS_VOTH_TAXABLE"] = Amt;

            // SRSALES_M4 is written before SRSALES_M125, matching the sales pass; the
            // purchase-return pass orders its M run the other way.
            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_M1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_M1_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_M1_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_M1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_M4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_M4_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_M4_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_M4_TAXABLE"] = Amt;


            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_M125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_M125_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_M125_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_M125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_MOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_MOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_MOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_MOTH_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_MRP, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_MRP_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_MRP_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_MRP_TAXABLE"] = Amt;


            // R1, R125, R4, REM and ROTH come in the same order as in the sales pass. SALES_REM
            // feeds only GetTurnOver here, because the return pass makes no GetVATTaxArray call.
            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_R1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_R1_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_R1_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_R1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_R125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_R125_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_R125_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_R125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_R4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_R4_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_R4_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_R4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_REM, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_REM_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_REM_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_REM_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_ROTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_ROTH_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_ROTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_ROTH_TAXABLE"] = Amt;


            // T run: T1, T125, T4, TOTH, TR. SRSALES_TR and SREXSALES_TR, the latter written near
            // the top of this pass, are separate triples.
            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_T1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_T1_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_T1_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_T1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_T125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_T125_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_T125_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_T125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_T4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_T4_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_T4_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_T4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_TOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_TOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_TOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_TOTH_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_TR, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_TR_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_TR_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_TR_TAXABLE"] = Amt;

            // The V run starts here, after TR, while in the sales pass it follows EXSALES_COM near
            // the top. Both passes still write SALES_V1 through SALES_VAT once each, so only the
            // ref carry-over chain differs.
            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_V4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_VAT, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_VAT_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_VAT_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_VAT_TAXABLE"] = Amt;

            // SRSALES_VOTH directly follows SRSALES_VAT, so in this pass all five V-stem blocks
            // are adjacent, unlike in the sales pass.
            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SALES_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSALES_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSALES_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSALES_VOTH_TAXABLE"] = Amt;


            // These are the numbered SI groups of the return pass. Column names put the SR prefix
            // before SI, for example KSRSI0_IS_TAX with TinFlag "K".
            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SI0_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSI0_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSI0_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSI0_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SI1_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSI1_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSI1_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSI1_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SI2_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSI2_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSI2_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSI2_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SI3_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSI3_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSI3_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSI3_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SI4_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSI4_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSI4_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSI4_IS_TAXABLE"] = Amt;

            // The lettered return groups follow the same A, B, C, E, F, T, W order and six-suffix
            // layout as in the sales pass, with each block reading dtSalesRtn. A copied block that
            // still passed dtSales would run without error but fill an SR column with a sales
            // figure.
            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIA_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIA_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIA_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIA_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIA_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIA_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIA_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIA_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIA_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIA_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIA_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIA_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIA_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIA_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIA_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIA_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIA_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIA_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIA_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIA_IS_V4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIA_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIA_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIA_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIA_IS_VOTH_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIB_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIB_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIB_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIB_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIB_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIB_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIB_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIB_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIB_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIB_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIB_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIB_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIB_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIB_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIB_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIB_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIB_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIB_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIB_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIB_IS_V4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIB_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIB_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIB_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIB_IS_VOTH_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIC_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIC_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIC_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIC_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIC_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIC_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIC_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIC_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIC_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIC_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIC_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIC_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIC_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIC_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIC_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIC_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIC_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIC_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIC_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIC_IS_V4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIC_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIC_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIC_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIC_IS_VOTH_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIE_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIE_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIE_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIE_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIE_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIE_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIE_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIE_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIE_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIE_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIE_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIE_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIE_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIE_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIE_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIE_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIE_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIE_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIE_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIE_IS_V4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIE_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIE_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIE_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIE_IS_VOTH_TAXABLE"] = Amt;

            // Like every lettered group, SRSIF writes eighteen columns, from SRSIF_IS_GROSS to
            // SRSIF_IS_VOTH_TAXABLE under the TinFlag prefix.
            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIF_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIF_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIF_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIF_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIF_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIF_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIF_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIF_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIF_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIF_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIF_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIF_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIF_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIF_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIF_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIF_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIF_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIF_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIF_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIF_IS_V4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIF_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIF_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIF_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIF_IS_VOTH_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIT_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIT_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIT_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIT_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIT_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIT_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIT_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIT_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIT_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIT_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIT_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIT_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIT_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIT_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIT_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIT_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIT_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIT_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIT_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIT_IS_V4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIT_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIT_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIT_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIT_IS_VOTH_TAXABLE"] = Amt;

            // SRSIW is the final lettered return group, mirroring SIW as the last group of the
            // sales pass.
            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIW_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIW_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIW_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIW_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIW_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIW_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIW_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIW_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIW_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIW_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIW_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIW_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIW_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIW_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIW_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIW_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIW_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIW_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIW_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIW_IS_V4_TAXABLE"] = Amt;

            // This is the last read of dtSalesRtn. The Amt and TaxAmount left by this call carry
            // into the first purchase block.
            arrTax = this.GetTurnOver(dtSalesRtn, SystemClass.General._SIW_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "SRSIW_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "SRSIW_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "SRSIW_IS_VOTH_TAXABLE"] = Amt;


            // Purchase
            dtPurchase = new DataTable("Purchase");
            // Fetches the purchase table with the "PI" code and otherwise the same arguments as
            // the other fetches. The guard below computes over VoucherAmt, TAXAMT and TAXABLEAMT,
            // so the purchase table needs the same three columns as the sales table.
            dtPurchase = this.GetTaxTypeWiseTurnover("PI", "", DateFrom, DateUpto, pComp, TinFlag, false).Tables[0];
            // Purchase gross sums go to GROSS_PURCH columns, not GROSS_SALES. The purchase pass
            // has no GetTurnOver call for _GROSS_PURCH, so when the purchase table is empty these
            // three columns keep their prior values.
            if (dtPurchase.Rows.Count > 0)
            {
                VarRow[TinFlag + "GROSS_PURCH_GROSS"] = BrironexConvert.ToDecimal(dtPurchase.Compute("Sum(VoucherAmt)", ""));
                VarRow[TinFlag + "GROSS_PURCH_TAX"] = BrironexConvert.ToDecimal(dtPurchase.Compute("Sum(TAXAMT)", ""));
                VarRow[TinFlag + "GROSS_PURCH_TAXABLE"] = BrironexConvert.ToDecimal(dtPurchase.Compute("Sum(TAXABLEAMT)", ""));
            }


            DataTable dtVatPurchase = new DataTable("VatPurchase");
            // Four GetVATTaxArray calls mirror the sales ones, using the PURCH_VAT, PURCH_MRP,
            // PURCH_REM and PURCH_IS constants against dtPurchase. Like the sales calls, they run
            // outside the row-count guard.
            dtVatPurchase = this.GetVATTaxArray(dtPurchase, SystemClass.General._PURCH_VAT, false, false, false, "");

            DataTable dtMrpPurchase = new DataTable("MrpPurchase");
            dtMrpPurchase = this.GetVATTaxArray(dtPurchase, SystemClass.General._PURCH_MRP, false, false, false, "");

            DataTable dtRemPurchase = new DataTable("RemPurchase");
            dtRemPurchase = this.GetVATTaxArray(dtPurchase, SystemClass.General._PURCH_REM, false, false, false, "");

            DataTable dtISPurchase = new DataTable();
            dtISPurchase = this.GetVATTaxArray(dtPurchase, SystemClass.General._PURCH_IS, false, false, false, "");

            // The five EXPURCH constants run in one stretch here, unlike the split EXSALES run in
            // the sales pass. For example, a call returning 530 that leaves Amt at 500 and
            // TaxAmount at 30 writes 530, 30 and 500 to EXPURCH_COM_GROSS, _TAX and _TAXABLE.
            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._EXPURCH_COM, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "EXPURCH_COM_GROSS"] = arrTax;
            VarRow[TinFlag + "EXPURCH_COM_TAX"] = TaxAmount;
            VarRow[TinFlag + "EXPURCH_COM_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._EXPURCH_MRP, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "EXPURCH_MRP_GROSS"] = arrTax;
            VarRow[TinFlag + "EXPURCH_MRP_TAX"] = TaxAmount;
            VarRow[TinFlag + "EXPURCH_MRP_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._EXPURCH_REM, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "EXPURCH_REM_GROSS"] = arrTax;
            VarRow[TinFlag + "EXPURCH_REM_TAX"] = TaxAmount;
            VarRow[TinFlag + "EXPURCH_REM_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._EXPURCH_TR, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "EXPURCH_TR_GROSS"] = arrTax;
            VarRow[TinFlag + "EXPURCH_TR_TAX"] = TaxAmount;
            VarRow[TinFlag + "EXPURCH_TR_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._EXPURCH_VAT, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "EXPURCH_VAT_GROSS"] = arrTax;
            VarRow[TinFlag + "EXPURCH_VAT_TAX"] = TaxAmount;
            VarRow[TinFlag + "EXPURCH_VAT_TAXABLE"] = Amt;


            // The numbered PI groups come before the PURCH_ single-stem runs here, the reverse of
            // the sales pass, where the SI groups come last. Column names drop the PURCH_ stem,
            // for example KPI3_IS_GROSS.
            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PI0_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PI0_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "PI0_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "PI0_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PI1_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PI1_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "PI1_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "PI1_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PI2_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PI2_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "PI2_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "PI2_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PI3_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PI3_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "PI3_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "PI3_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PI4_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PI4_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "PI4_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "PI4_IS_TAXABLE"] = Amt;

            // PIA opens the lettered purchase groups. They use the same letters and six-suffix
            // layout as the sales groups (IS, IS_EX, IS_V1, IS_V125, IS_V4, IS_VOTH), giving
            // eighteen columns per letter.
            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIA_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIA_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "PIA_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIA_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIA_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIA_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "PIA_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIA_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIA_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIA_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "PIA_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIA_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIA_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIA_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "PIA_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIA_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIA_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIA_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "PIA_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIA_IS_V4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIA_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIA_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "PIA_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIA_IS_VOTH_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIB_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIB_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "PIB_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIB_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIB_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIB_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "PIB_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIB_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIB_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIB_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "PIB_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIB_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIB_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIB_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "PIB_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIB_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIB_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIB_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "PIB_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIB_IS_V4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIB_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIB_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "PIB_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIB_IS_VOTH_TAXABLE"] = Amt;

            // No PID group is written; PIC is followed by PIE, as in both sales passes.
            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIC_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIC_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "PIC_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIC_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIC_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIC_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "PIC_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIC_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIC_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIC_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "PIC_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIC_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIC_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIC_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "PIC_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIC_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIC_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIC_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "PIC_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIC_IS_V4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIC_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIC_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "PIC_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIC_IS_VOTH_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIE_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIE_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "PIE_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIE_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIE_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIE_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "PIE_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIE_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIE_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIE_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "PIE_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIE_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIE_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIE_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "PIE_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIE_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIE_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIE_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "PIE_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIE_IS_V4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIE_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIE_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "PIE_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIE_IS_VOTH_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIF_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIF_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "PIF_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIF_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIF_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIF_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "PIF_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIF_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIF_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIF_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "PIF_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIF_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIF_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIF_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "PIF_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIF_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIF_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIF_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "PIF_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIF_IS_V4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIF_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIF_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "PIF_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIF_IS_VOTH_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIT_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIT_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "PIT_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIT_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIT_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIT_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "PIT_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIT_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIT_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIT_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "PIT_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIT_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIT_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIT_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "PIT_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIT_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIT_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIT_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "PIT_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIT_IS_V4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIT_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIT_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "PIT_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIT_IS_VOTH_TAXABLE"] = Amt;

            // PIW is the last lettered purchase group. Its VOTH block hands its Amt and TaxAmount
            // on to PURCH_C1, the first single-stem purchase block.
            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIW_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIW_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "PIW_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIW_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIW_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIW_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "PIW_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIW_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIW_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIW_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "PIW_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIW_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIW_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIW_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "PIW_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIW_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIW_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIW_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "PIW_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIW_IS_V4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PIW_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PIW_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "PIW_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "PIW_IS_VOTH_TAXABLE"] = Amt;


            // The single-stem purchase runs begin with C1, C125, C4, COM and COTH, then FEX. They
            // follow the same order of runs from C through TR as the sales pass.
            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_C1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_C1_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_C1_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_C1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_C125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_C125_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_C125_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_C125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_C4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_C4_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_C4_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_C4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_COM, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_COM_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_COM_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_COM_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_COTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_COTH_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_COTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_COTH_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_FEX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_FEX_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_FEX_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_FEX_TAXABLE"] = Amt;


            // This PURCH_IS run includes PURCH_IS_VAT, as in the sales passes. PURCH_IS is also
            // the constant given to GetVATTaxArray for dtISPurchase; this block does not read that
            // result.
            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_IS_V4_TAXABLE"] = Amt;


            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_IS_VAT, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_IS_VAT_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_IS_VAT_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_IS_VAT_TAXABLE"] = Amt;


            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_IS_VOTH_TAXABLE"] = Amt;

            // The purchase M run goes M1, M4, M125, matching both sales passes; the
            // purchase-return pass puts M125 before M4.
            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_M1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_M1_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_M1_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_M1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_M4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_M4_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_M4_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_M4_TAXABLE"] = Amt;


            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_M125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_M125_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_M125_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_M125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_MOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_MOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_MOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_MOTH_TAXABLE"] = Amt;

            // PURCH_MRP, like PURCH_VAT, PURCH_REM and PURCH_IS, also reached GetVATTaxArray
            // above, but only this GetTurnOver result is written to VarRow.
            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_MRP, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_MRP_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_MRP_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_MRP_TAXABLE"] = Amt;


            // The R run keeps the 1, 125, 4 order. With TinFlag "K", PURCH_R4's figures land in
            // KPURCH_R4_GROSS, KPURCH_R4_TAX and KPURCH_R4_TAXABLE.
            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_R1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_R1_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_R1_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_R1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_R125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_R125_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_R125_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_R125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_R4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_R4_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_R4_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_R4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_REM, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_REM_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_REM_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_REM_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_ROTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_ROTH_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_ROTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_ROTH_TAXABLE"] = Amt;


            // T1, T125, T4, TOTH and TR follow. PURCH_TR and EXPURCH_TR are separate triples
            // written at opposite ends of this pass.
            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_T1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_T1_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_T1_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_T1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_T125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_T125_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_T125_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_T125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_T4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_T4_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_T4_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_T4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_TOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_TOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_TOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_TOTH_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_TR, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_TR_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_TR_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_TR_TAXABLE"] = Amt;

            // The V run comes last in the purchase pass, as it does in the sales-return pass, so
            // all five V-stem purchase blocks are adjacent.
            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_V4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_VAT, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_VAT_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_VAT_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_VAT_TAXABLE"] = Amt;

            // This is the final purchase block; dtPurchase is not read after it. The Amt and
            // TaxAmount left here carry into the first purchase-return block.
            arrTax = this.GetTurnOver(dtPurchase, SystemClass.General._PURCH_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PURCH_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "PURCH_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "PURCH_VOTH_TAXABLE"] = Amt;

            //        PurchaseRtn
            dtPurchaseRtn = new DataTable("PurchaseRtn");
            // Fetches the purchase-return table with the "PR" code. Like the sales-return table it
            // gets no GetVATTaxArray calls, and its columns carry a PR prefix after TinFlag.
            dtPurchaseRtn = this.GetTaxTypeWiseTurnover("PR", "", DateFrom, DateUpto, pComp, TinFlag, false).Tables[0];
            // This is the same row-count guard as in the other passes. An empty return table
            // leaves the PRGROSS_PURCH columns untouched at this step, but the _GROSS_PURCH block
            // below still writes them.
            if (dtPurchaseRtn.Rows.Count > 0)
            {
                // With two return rows whose VoucherAmt are 75 and 25, PRGROSS_PURCH_GROSS first
                // receives 100 here. The _GROSS_PURCH GetTurnOver block further down then writes
                // the same three columns, and that later value is the one VarRow keeps.
                VarRow[TinFlag + "PRGROSS_PURCH_GROSS"] = BrironexConvert.ToDecimal(dtPurchaseRtn.Compute("Sum(VoucherAmt)", ""));
                VarRow[TinFlag + "PRGROSS_PURCH_TAX"] = BrironexConvert.ToDecimal(dtPurchaseRtn.Compute("Sum(TAXAMT)", ""));
                VarRow[TinFlag + "PRGROSS_PURCH_TAXABLE"] = BrironexConvert.ToDecimal(dtPurchaseRtn.Compute("Sum(TAXABLEAMT)", ""));
            }
            // The PR pass uses every constant of the purchase pass plus _GROSS_PURCH. It starts
            // with the five EXPURCH constants in the same order as the purchase pass.
            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._EXPURCH_COM, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PREXPURCH_COM_GROSS"] = arrTax;
            VarRow[TinFlag + "PREXPURCH_COM_TAX"] = TaxAmount;
            VarRow[TinFlag + "PREXPURCH_COM_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._EXPURCH_MRP, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PREXPURCH_MRP_GROSS"] = arrTax;
            VarRow[TinFlag + "PREXPURCH_MRP_TAX"] = TaxAmount;
            VarRow[TinFlag + "PREXPURCH_MRP_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._EXPURCH_REM, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PREXPURCH_REM_GROSS"] = arrTax;
            VarRow[TinFlag + "PREXPURCH_REM_TAX"] = TaxAmount;
            VarRow[TinFlag + "PREXPURCH_REM_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._EXPURCH_TR, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PREXPURCH_TR_GROSS"] = arrTax;
            VarRow[TinFlag + "PREXPURCH_TR_TAX"] = TaxAmount;
            VarRow[TinFlag + "PREXPURCH_TR_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._EXPURCH_VAT, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PREXPURCH_VAT_GROSS"] = arrTax;
            VarRow[TinFlag + "PREXPURCH_VAT_TAX"] = TaxAmount;
            VarRow[TinFlag + "PREXPURCH_VAT_TAXABLE"] = Amt;


            //GROSS_PURCH
            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._GROSS_PURCH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            // _GROSS_PURCH is passed to GetTurnOver only with dtPurchaseRtn. On the purchase side,
            // the plain GROSS_PURCH columns come solely from the Compute sums.
            VarRow[TinFlag + "PRGROSS_PURCH_GROSS"] = arrTax;
            VarRow[TinFlag + "PRGROSS_PURCH_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRGROSS_PURCH_TAXABLE"] = Amt;


            // The numbered PI return groups follow straight after the gross block, keeping the
            // purchase pass's order of PI groups before PURCH_ runs. Names combine PR with the PI
            // stem, for example KPRPI0_IS_TAX.
            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PI0_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPI0_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPI0_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPI0_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PI1_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPI1_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPI1_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPI1_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PI2_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPI2_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPI2_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPI2_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PI3_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPI3_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPI3_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPI3_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PI4_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPI4_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPI4_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPI4_IS_TAXABLE"] = Amt;

            // The lettered PR groups repeat the A, B, C, E, F, T, W sequence with the same six
            // suffixes, with each block passing dtPurchaseRtn.
            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIA_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIA_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIA_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIA_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIA_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIA_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIA_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIA_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIA_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIA_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIA_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIA_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIA_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIA_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIA_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIA_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIA_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIA_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIA_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIA_IS_V4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIA_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIA_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIA_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIA_IS_VOTH_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIB_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIB_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIB_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIB_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIB_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIB_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIB_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIB_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIB_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIB_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIB_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIB_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIB_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIB_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIB_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIB_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIB_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIB_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIB_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIB_IS_V4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIB_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIB_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIB_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIB_IS_VOTH_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIC_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIC_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIC_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIC_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIC_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIC_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIC_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIC_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIC_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIC_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIC_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIC_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIC_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIC_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIC_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIC_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIC_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIC_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIC_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIC_IS_V4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIC_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIC_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIC_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIC_IS_VOTH_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIE_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIE_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIE_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIE_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIE_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIE_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIE_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIE_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIE_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIE_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIE_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIE_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIE_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIE_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIE_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIE_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIE_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIE_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIE_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIE_IS_V4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIE_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIE_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIE_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIE_IS_VOTH_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIF_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIF_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIF_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIF_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIF_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIF_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIF_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIF_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIF_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIF_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIF_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIF_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIF_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIF_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIF_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIF_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIF_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIF_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIF_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIF_IS_V4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIF_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIF_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIF_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIF_IS_VOTH_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIT_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIT_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIT_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIT_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIT_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIT_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIT_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIT_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIT_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIT_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIT_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIT_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIT_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIT_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIT_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIT_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIT_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIT_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIT_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIT_IS_V4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIT_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIT_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIT_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIT_IS_VOTH_TAXABLE"] = Amt;

            // PRPIW is the last lettered return group; its VOTH block leads straight into
            // PRPURCH_C1.
            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIW_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIW_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIW_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIW_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIW_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIW_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIW_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIW_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIW_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIW_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIW_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIW_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIW_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIW_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIW_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIW_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIW_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIW_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIW_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIW_IS_V4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PIW_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPIW_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPIW_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPIW_IS_VOTH_TAXABLE"] = Amt;


            // The single-stem PR runs begin here with C1, C125, C4, COM, COTH and FEX, as in the
            // purchase pass.
            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_C1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_C1_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_C1_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_C1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_C125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_C125_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_C125_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_C125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_C4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_C4_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_C4_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_C4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_COM, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_COM_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_COM_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_COM_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_COTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_COTH_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_COTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_COTH_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_FEX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_FEX_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_FEX_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_FEX_TAXABLE"] = Amt;


            // The PR IS run includes PURCH_IS_VAT between the V4 and VOTH blocks, matching the
            // other three passes.
            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_IS, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_IS_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_IS_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_IS_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_IS_EX, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_IS_EX_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_IS_EX_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_IS_EX_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_IS_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_IS_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_IS_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_IS_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_IS_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_IS_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_IS_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_IS_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_IS_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_IS_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_IS_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_IS_V4_TAXABLE"] = Amt;


            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_IS_VAT, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_IS_VAT_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_IS_VAT_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_IS_VAT_TAXABLE"] = Amt;


            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_IS_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_IS_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_IS_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_IS_VOTH_TAXABLE"] = Amt;

            // Here the M run goes M1, M125, M4, the only pass where M125 comes before M4. Each
            // block still writes its own columns, so the order changes stored values only if
            // GetTurnOver leaves a ref argument unassigned.
            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_M1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_M1_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_M1_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_M1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_M125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_M125_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_M125_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_M125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_M4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_M4_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_M4_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_M4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_MOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_MOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_MOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_MOTH_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_MRP, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_MRP_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_MRP_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_MRP_TAXABLE"] = Amt;

            // PRPURCH_REM uses the same PURCH_REM constant that went to GetVATTaxArray in the
            // purchase pass, but here it is applied only to the return table.
            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_R1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_R1_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_R1_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_R1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_R125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_R125_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_R125_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_R125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_R4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_R4_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_R4_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_R4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_REM, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_REM_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_REM_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_REM_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_ROTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_ROTH_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_ROTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_ROTH_TAXABLE"] = Amt;

            // T1, T125, T4, TOTH and TR follow, as in the purchase pass, and are written as
            // PRPURCH_T1_* through PRPURCH_TR_*.
            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_T1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_T1_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_T1_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_T1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_T125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_T125_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_T125_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_T125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_T4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_T4_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_T4_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_T4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_TOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_TOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_TOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_TOTH_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_TR, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_TR_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_TR_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_TR_TAXABLE"] = Amt;

            // The V run closes the PR pass, as it does the purchase pass, so PRPURCH_V1 through
            // PRPURCH_VOTH are adjacent.
            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_V1, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_V1_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_V1_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_V1_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_V125, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_V125_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_V125_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_V125_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_V4, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_V4_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_V4_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_V4_TAXABLE"] = Amt;

            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_VAT, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_VAT_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_VAT_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_VAT_TAXABLE"] = Amt;

            // This is the final block of the method. By now all four out tables have been assigned
            // from their fetches. Every column written in the four passes carries the TinFlag
            // prefix. The results leave only through VarRow and the out parameters.
            arrTax = this.GetTurnOver(dtPurchaseRtn, SystemClass.General._PURCH_VOTH, bInclTax, bInclFrTax, ref Amt, ref TaxAmount);
            VarRow[TinFlag + "PRPURCH_VOTH_GROSS"] = arrTax;
            VarRow[TinFlag + "PRPURCH_VOTH_TAX"] = TaxAmount;
            VarRow[TinFlag + "PRPURCH_VOTH_TAXABLE"] = Amt;
        }

        #endregion

        #endregion

        #endregion
    }
}
