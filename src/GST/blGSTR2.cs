/*
 * Turns the branch's purchase-side GST data into return files, and brings a returned JSON file
 * back in for matching. blGenerateData runs uspGetGSTDetails twice, once for a list of invoice and
 * credit-note transaction types and once for debit notes. It sorts the fetched lines into section
 * tables and running totals, then writes those tables plus a Summary sheet to an Excel workbook.
 * blImportJson flattens a JSON return to one row per item, links its invoices to local purchase
 * lines, adds rows for purchases with no partner and passes the result to uspImportGSTR2.
 * blExportJson rebuilds the JSON shape from uspGenerateR2JsonData rows; the three methods share
 * only ConnectionString and the branch GSTIN and need no call order among themselves.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using GeneralClass;
using BL.Main;
using SystemClass;
using System.IO;
using Newtonsoft.Json;

namespace BL.GST
{
    /// <summary>
    /// Each public method builds its own DataTables and totals on every call and keeps nothing
    /// between calls. The only instance state read is ConnectionString and objSystemDef, both
    /// handed to the base constructor.
    /// </summary>
    class blGSTR2 : blGST
    {
        /// <summary>
        /// Passes nothing to the base, so ConnectionString and objSystemDef hold whatever the base
        /// type's own parameterless constructor gives them; the three methods below read both.
        /// </summary>
        public blGSTR2()
        {

        }
        /// <summary>
        /// Forwards the connection string and system definition. The methods use them for every
        /// stored procedure call and for the branch GSTIN comparisons; objReturnTypes is only
        /// passed on.
        /// </summary>
        public blGSTR2(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {

        }
        /// <summary>
        /// Writes the purchase return workbook for DateFrom to DateUpto in two passes. The first
        /// adds invoice-side lines into b2b, b2bur, exemp and HsnSum. The second applies debit
        /// notes: it adds them to cdnr or cdnur but subtracts them from exemp and HsnSum. The
        /// workbook is built and saved to Path only when ExportType is not "CSV", but the error
        /// text file is written in both cases. FKUserID and IsConsolidated go straight to the
        /// procedure, and IsSupplierName decides whether three tables carry a Supplier Name column.
        /// </summary>
        public void blGenerateData(string Path, DateTime DateFrom, DateTime DateUpto, long FKLocationID, long FKUserID, string ExportType, bool IsConsolidated, bool IsSupplierName)
        {
            // Collects whatever ValidateData appends for each fetched line that enters a section.
            // Its text follows the status message in the error file written at the end, so an
            // empty builder leaves just that message.
            StringBuilder sbErrors = new StringBuilder();
            // Stays empty unless the workbook is saved; it then holds the success message that
            // opens the error file.
            string strExport = "";
            // Reset to false for every fetched line and set to true only when the line lands in a
            // section. It then gates the HsnSum update, so lines skipped by every branch, or
            // belonging to the branch's own GSTIN, never reach the HSN totals.
            bool IsAdd = false;
            // strDt holds the formatted date of the current line. strDt2 is used only in the
            // debit-note pass and holds the referenced invoice's date.
            string strDt = "", strDt2 = "";
            // B2B running totals. TotalVal adds the taxable value plus every tax of each line
            // rather than the bill amount, so a line of taxable 1000 with IGST 180 and no cess
            // adds 1180. The HSN-suffixed totals mirror the HsnSum sheet and include every line
            // that sets IsAdd, exempt ones too. The ITC totals skip ineligible lines.
            decimal TotalVal = 0;
            decimal TotalTaxable = 0, TotalTaxableHSN = 0;
            decimal TotalIGST = 0, TotalIGSTHSN = 0;
            decimal TotalCGST = 0, TotalCGSTHSN = 0;
            decimal TotalSGST = 0, TotalSGSTHSN = 0;
            decimal TotalCess = 0, TotalCessHSN = 0;
            decimal TotalIGSTITC = 0, TotalCGSTITC = 0, TotalSGSTITC = 0, TotalCessITC = 0;

            // Totals with suffix 2 belong to the unregistered reverse-charge section (b2bur) and
            // follow the same rules as the B2B totals above.
            decimal TotalVal2 = 0;
            decimal TotalTaxable2 = 0;
            decimal TotalIGST2 = 0;
            decimal TotalCGST2 = 0;
            decimal TotalSGST2 = 0;
            decimal TotalCess2 = 0;
            decimal TotalIGSTITC2 = 0, TotalCGSTITC2 = 0, TotalSGSTITC2 = 0, TotalCessITC2 = 0;
            // TotalRegTaxable, despite its name, sums taxable value plus all taxes of every HsnSum
            // line and fills the HSNSUM cell of the invoice value row. The other three hold the
            // exemp amounts split the way the exemp branches split them: nil-rated, exempted and
            // composition shares respectively for TotalUnRegTaxable, TotalExemptTaxable and
            // TotalCompTaxable.
            decimal TotalRegTaxable = 0;
            decimal TotalUnRegTaxable = 0;
            decimal TotalExemptTaxable = 0, TotalCompTaxable = 0;

            // Suffix N totals come only from debit notes with a supplier GSTIN (cdnr), and N2 from
            // debit notes without one (cdnur). Both are added positively, unlike the HSN and exemp
            // figures, which debit notes reduce.
            decimal TotalValN = 0;
            decimal TotalTaxableN = 0;
            decimal TotalIGSTN = 0;
            decimal TotalCGSTN = 0;
            decimal TotalSGSTN = 0;
            decimal TotalCessN = 0;
            decimal TotalIGSTITCN = 0, TotalCGSTITCN = 0, TotalSGSTITCN = 0, TotalCessITCN = 0;
            decimal TotalValN2 = 0;
            decimal TotalTaxableN2 = 0;
            decimal TotalIGSTN2 = 0;
            decimal TotalCGSTN2 = 0;
            decimal TotalSGSTN2 = 0;
            decimal TotalCessN2 = 0;
            decimal TotalIGSTITCN2 = 0, TotalCGSTITCN2 = 0, TotalSGSTITCN2 = 0, TotalCessITCN2 = 0;
            // Holds one int array per output table, indexed in the order the tables are later
            // added to the export DataSet, so index 3 belongs to TableHelp5 and index 4 to
            // TableHelp4. Each array lists one value per column in column order, counting the
            // optional Supplier Name column; adding or moving a column means editing the matching
            // array too.
            int[][] CondColHide = new int[12][];
            // Twelve tables, one per sheet, each with the sheet's short name as its TableName,
            // while column Captions hold the header text. Help, impg, imps, at, atadj and itcr
            // receive columns here but no rows anywhere in this method, so their sheets carry
            // headers only.
            System.Data.DataTable TableHelp1 = new System.Data.DataTable("HelpInstruction");
            System.Data.DataTable TableHelp2 = new System.Data.DataTable("b2b");
            System.Data.DataTable TableHelp3 = new System.Data.DataTable("b2bur");
            System.Data.DataTable TableHelp4 = new System.Data.DataTable("impg");
            System.Data.DataTable TableHelp5 = new System.Data.DataTable("imps");
            System.Data.DataTable TableHelp6 = new System.Data.DataTable("cdnr");
            System.Data.DataTable TableHelp7 = new System.Data.DataTable("cdnur");
            System.Data.DataTable TableHelp8 = new System.Data.DataTable("at");
            System.Data.DataTable TableHelp9 = new System.Data.DataTable("atadj");
            System.Data.DataTable TableHelp10 = new System.Data.DataTable("exemp");
            System.Data.DataTable TableHelp11 = new System.Data.DataTable("itcr");
            System.Data.DataTable TableHelp12 = new System.Data.DataTable("HsnSum");

            // The instruction sheet has a single column and no rows.
            TableHelp1.Columns.Add("Description"); TableHelp1.Columns["Description"].Caption = "Description";
            CondColHide[0] = new int[] { 20 };

            // b2b table. Amount columns are typed decimal so the Select filters compare TaxRate
            // numerically and merged sums stay decimal. GSTNo, InvoiceNo and TaxRate together form
            // the merge key used below.
            TableHelp2.Columns.Add("GSTNo"); TableHelp2.Columns["GSTNo"].Caption = "GSTIN of Supplier";
            TableHelp2.Columns.Add("InvoiceNo"); TableHelp2.Columns["InvoiceNo"].Caption = "Invoice Number";
            TableHelp2.Columns.Add("InvoiceDate"); TableHelp2.Columns["InvoiceDate"].Caption = "Invoice date";
            TableHelp2.Columns.Add("InvoiceValue", typeof(decimal)); TableHelp2.Columns["InvoiceValue"].Caption = "Invoice Value";
            TableHelp2.Columns.Add("Pos"); TableHelp2.Columns["Pos"].Caption = "Place Of Supply";
            TableHelp2.Columns.Add("ReverseCharge"); TableHelp2.Columns["ReverseCharge"].Caption = "Reverse Charge";
            TableHelp2.Columns.Add("InvoiceType"); TableHelp2.Columns["InvoiceType"].Caption = "Invoice Type";
            TableHelp2.Columns.Add("TaxRate", typeof(decimal)); TableHelp2.Columns["TaxRate"].Caption = "Rate";
            TableHelp2.Columns.Add("TaxableAmt", typeof(decimal)); TableHelp2.Columns["TaxableAmt"].Caption = "Taxable Value";
            TableHelp2.Columns.Add("IGSTAmt", typeof(decimal)); TableHelp2.Columns["IGSTAmt"].Caption = "Integrated Tax Paid";
            TableHelp2.Columns.Add("CGSTAmt", typeof(decimal)); TableHelp2.Columns["CGSTAmt"].Caption = "Central Tax Paid";
            TableHelp2.Columns.Add("SGSTAmt", typeof(decimal)); TableHelp2.Columns["SGSTAmt"].Caption = "State/UT Tax Paid";
            TableHelp2.Columns.Add("CessAmount", typeof(decimal)); TableHelp2.Columns["CessAmount"].Caption = "Cess Paid";
            TableHelp2.Columns.Add("InputType"); TableHelp2.Columns["InputType"].Caption = "Eligibility For ITC";
            TableHelp2.Columns.Add("IGSTITCAmt", typeof(decimal)); TableHelp2.Columns["IGSTITCAmt"].Caption = "Availed ITC Integrated Tax";
            TableHelp2.Columns.Add("CGSTITCAmt", typeof(decimal)); TableHelp2.Columns["CGSTITCAmt"].Caption = "Availed ITC Central Tax";
            TableHelp2.Columns.Add("SGSTITCAmt", typeof(decimal)); TableHelp2.Columns["SGSTITCAmt"].Caption = "Availed ITC State/UT Tax";
            TableHelp2.Columns.Add("CessITCAmount", typeof(decimal)); TableHelp2.Columns["CessITCAmount"].Caption = "Availed ITC Cess";
            // The Supplier Name column exists only with IsSupplierName, and every later write to
            // it sits behind the same flag. Setting a DataRow value by a column name the table
            // lacks throws ArgumentException.
            if (IsSupplierName)
            {
                TableHelp2.Columns.Add("SupplierName", typeof(string)); TableHelp2.Columns["SupplierName"].Caption = "Supplier Name";
            }
            // Nineteen values: the eighteen fixed b2b columns plus Supplier Name.
            CondColHide[1] = new int[] { 20, 15, 15, 15, 15, 15, 15, 10, 15, 20, 15, 20, 15, 20, 25, 25, 25, 25, 30 };

            // b2bur table for unregistered suppliers under reverse charge. Supplier Name is a
            // fixed column here and is filled for every row, whatever IsSupplierName says.
            TableHelp3.Columns.Add("SupplierName"); TableHelp3.Columns["SupplierName"].Caption = "Supplier Name";
            TableHelp3.Columns.Add("InvoiceNo"); TableHelp3.Columns["InvoiceNo"].Caption = "Invoice Number";
            TableHelp3.Columns.Add("InvoiceDate"); TableHelp3.Columns["InvoiceDate"].Caption = "Invoice date";
            TableHelp3.Columns.Add("InvoiceValue", typeof(decimal)); TableHelp3.Columns["InvoiceValue"].Caption = "Invoice Value";
            TableHelp3.Columns.Add("Pos"); TableHelp3.Columns["Pos"].Caption = "Place Of Supply";
            TableHelp3.Columns.Add("SupplyType"); TableHelp3.Columns["SupplyType"].Caption = "Supply Type";
            TableHelp3.Columns.Add("TaxRate", typeof(decimal)); TableHelp3.Columns["TaxRate"].Caption = "Rate";
            TableHelp3.Columns.Add("TaxableAmt", typeof(decimal)); TableHelp3.Columns["TaxableAmt"].Caption = "Taxable Value";
            TableHelp3.Columns.Add("IGSTAmt", typeof(decimal)); TableHelp3.Columns["IGSTAmt"].Caption = "Integrated Tax Paid";
            TableHelp3.Columns.Add("CGSTAmt", typeof(decimal)); TableHelp3.Columns["CGSTAmt"].Caption = "Central Tax Paid";
            TableHelp3.Columns.Add("SGSTAmt", typeof(decimal)); TableHelp3.Columns["SGSTAmt"].Caption = "State/UT Tax Paid";
            TableHelp3.Columns.Add("CessAmount", typeof(decimal)); TableHelp3.Columns["CessAmount"].Caption = "Cess Paid";
            TableHelp3.Columns.Add("InputType"); TableHelp3.Columns["InputType"].Caption = "Eligibility For ITC";
            TableHelp3.Columns.Add("IGSTITCAmt", typeof(decimal)); TableHelp3.Columns["IGSTITCAmt"].Caption = "Availed ITC Integrated Tax";
            TableHelp3.Columns.Add("CGSTITCAmt", typeof(decimal)); TableHelp3.Columns["CGSTITCAmt"].Caption = "Availed ITC Central Tax";
            TableHelp3.Columns.Add("SGSTITCAmt", typeof(decimal)); TableHelp3.Columns["SGSTITCAmt"].Caption = "Availed ITC State/UT Tax";
            TableHelp3.Columns.Add("CessITCAmount", typeof(decimal)); TableHelp3.Columns["CessITCAmount"].Caption = "Availed ITC Cess";
            // Seventeen values, one per b2bur column.
            CondColHide[2] = new int[] { 30, 15, 15, 15, 15, 15, 10, 15, 20, 20, 20, 20, 15, 25, 25, 25, 25 };

            // imps columns. This table is added third to the export DataSet, ahead of impg, which
            // is why its array sits at CondColHide[3] and the Summary header puts IMPS before
            // IMPG.
            TableHelp5.Columns.Add("InvoiceNo"); TableHelp5.Columns["InvoiceNo"].Caption = "Invoice Number of Reg Reciptent";
            TableHelp5.Columns.Add("InvoiceDate"); TableHelp5.Columns["InvoiceDate"].Caption = "Invoice date";
            TableHelp5.Columns.Add("InvoiceValue", typeof(decimal)); TableHelp5.Columns["InvoiceValue"].Caption = "Invoice Value";
            TableHelp5.Columns.Add("Pos"); TableHelp5.Columns["Pos"].Caption = "Place Of Supply";
            TableHelp5.Columns.Add("TaxRate", typeof(decimal)); TableHelp5.Columns["TaxRate"].Caption = "Rate";
            TableHelp5.Columns.Add("TaxableAmt", typeof(decimal)); TableHelp5.Columns["TaxableAmt"].Caption = "Taxable Value";
            TableHelp5.Columns.Add("IGSTAmt", typeof(decimal)); TableHelp5.Columns["IGSTAmt"].Caption = "Integrated Tax Paid";
            TableHelp5.Columns.Add("CessAmount", typeof(decimal)); TableHelp5.Columns["CessAmount"].Caption = "Cess Paid";
            TableHelp5.Columns.Add("InputType"); TableHelp5.Columns["InputType"].Caption = "Eligibility For ITC";
            TableHelp5.Columns.Add("IGSTITCAmt", typeof(decimal)); TableHelp5.Columns["IGSTITCAmt"].Caption = "Availed ITC Integrated Tax";
            TableHelp5.Columns.Add("CessITCAmount", typeof(decimal)); TableHelp5.Columns["CessITCAmount"].Caption = "Availed ITC Cess";
            CondColHide[3] = new int[] { 30, 15, 15, 15, 15, 15, 20, 15, 15, 25, 15 };

            // impg columns, fourth in the export order and matched by CondColHide[4]. EntryValue
            // is left untyped, unlike the amount columns.
            TableHelp4.Columns.Add("Portcode"); TableHelp4.Columns["Portcode"].Caption = "Port Code";
            TableHelp4.Columns.Add("EntryNo"); TableHelp4.Columns["EntryNo"].Caption = "Bill Of Entry Number";
            TableHelp4.Columns.Add("EntryDate"); TableHelp4.Columns["EntryDate"].Caption = "Bill Of Entry Date";
            TableHelp4.Columns.Add("EntryValue"); TableHelp4.Columns["EntryValue"].Caption = "Bill Of Entry Value";
            TableHelp4.Columns.Add("DocType"); TableHelp4.Columns["DocType"].Caption = "Document type";
            TableHelp4.Columns.Add("GSTNo"); TableHelp4.Columns["GSTNo"].Caption = "GSTIN Of SEZ Supplier";
            TableHelp4.Columns.Add("TaxRate", typeof(decimal)); TableHelp4.Columns["TaxRate"].Caption = "Rate";
            TableHelp4.Columns.Add("TaxableAmt", typeof(decimal)); TableHelp4.Columns["TaxableAmt"].Caption = "Taxable Value";
            TableHelp4.Columns.Add("IGSTAmt", typeof(decimal)); TableHelp4.Columns["IGSTAmt"].Caption = "Integrated Tax Paid";
            TableHelp4.Columns.Add("CessAmount", typeof(decimal)); TableHelp4.Columns["CessAmount"].Caption = "Cess Paid";
            TableHelp4.Columns.Add("InputType"); TableHelp4.Columns["InputType"].Caption = "Eligibility For ITC";
            TableHelp4.Columns.Add("IGSTITCAmt", typeof(decimal)); TableHelp4.Columns["IGSTITCAmt"].Caption = "Availed ITC Integrated Tax";
            TableHelp4.Columns.Add("CessITCAmount", typeof(decimal)); TableHelp4.Columns["CessITCAmount"].Caption = "Availed ITC Cess";
            CondColHide[4] = new int[] { 10, 30, 15, 20, 15, 20, 15, 15, 20, 15, 15, 25, 15 };

            // cdnr table for debit notes from suppliers with a GSTIN. Rows merge on NoteNo,
            // InvoiceNo and TaxRate, so a note referencing one invoice yields one row per combined
            // tax rate.
            TableHelp6.Columns.Add("GSTNo"); TableHelp6.Columns["GSTNo"].Caption = "GSTIN of Supplier";
            TableHelp6.Columns.Add("NoteNo"); TableHelp6.Columns["NoteNo"].Caption = "Note/Refund Voucher Number";
            TableHelp6.Columns.Add("NoteDate"); TableHelp6.Columns["NoteDate"].Caption = "Note/Refund Voucher date";
            TableHelp6.Columns.Add("InvoiceNo"); TableHelp6.Columns["InvoiceNo"].Caption = "Invoice/Advance Payment Voucher Number";
            TableHelp6.Columns.Add("InvoiceDate"); TableHelp6.Columns["InvoiceDate"].Caption = "Invoice/Advance Payment Voucher date";
            TableHelp6.Columns.Add("PreGST"); TableHelp6.Columns["PreGST"].Caption = "Pre GST";
            TableHelp6.Columns.Add("DocType"); TableHelp6.Columns["DocType"].Caption = "Document Type";
            TableHelp6.Columns.Add("Reason"); TableHelp6.Columns["Reason"].Caption = "Reason For Issuing document";
            TableHelp6.Columns.Add("SupplyType"); TableHelp6.Columns["SupplyType"].Caption = "Supply Type";
            // NoteValue is untyped and receives the note's BillAmt unchanged; it is not summed
            // when lines merge.
            TableHelp6.Columns.Add("NoteValue"); TableHelp6.Columns["NoteValue"].Caption = "Note/Refund Voucher Value";
            TableHelp6.Columns.Add("TaxRate", typeof(decimal)); TableHelp6.Columns["TaxRate"].Caption = "Rate";
            TableHelp6.Columns.Add("TaxableAmt", typeof(decimal)); TableHelp6.Columns["TaxableAmt"].Caption = "Taxable Value";
            TableHelp6.Columns.Add("IGSTAmt", typeof(decimal)); TableHelp6.Columns["IGSTAmt"].Caption = "Integrated Tax Paid";
            TableHelp6.Columns.Add("CGSTAmt", typeof(decimal)); TableHelp6.Columns["CGSTAmt"].Caption = "Central Tax Paid";
            TableHelp6.Columns.Add("SGSTAmt", typeof(decimal)); TableHelp6.Columns["SGSTAmt"].Caption = "State/UT Tax Paid";
            TableHelp6.Columns.Add("CessAmount", typeof(decimal)); TableHelp6.Columns["CessAmount"].Caption = "Cess Paid";
            TableHelp6.Columns.Add("InputType"); TableHelp6.Columns["InputType"].Caption = "Eligibility For ITC";
            TableHelp6.Columns.Add("IGSTITCAmt", typeof(decimal)); TableHelp6.Columns["IGSTITCAmt"].Caption = "Availed ITC Integrated Tax";
            TableHelp6.Columns.Add("CGSTITCAmt", typeof(decimal)); TableHelp6.Columns["CGSTITCAmt"].Caption = "Availed ITC Central Tax";
            TableHelp6.Columns.Add("SGSTITCAmt", typeof(decimal)); TableHelp6.Columns["SGSTITCAmt"].Caption = "Availed ITC State/UT Tax";
            TableHelp6.Columns.Add("CessITCAmount", typeof(decimal)); TableHelp6.Columns["CessITCAmount"].Caption = "Availed ITC Cess";
            if (IsSupplierName)
            {
                TableHelp6.Columns.Add("SupplierName", typeof(string)); TableHelp6.Columns["SupplierName"].Caption = "Supplier Name";
            }
            // Twenty-two values: twenty-one fixed cdnr columns plus Supplier Name.
            CondColHide[5] = new int[] { 20, 25, 25, 36, 35, 15, 15, 30, 15, 25, 15, 15, 17, 20, 20, 20, 25, 25, 25, 25, 20, 30 };

            // cdnur table for debit notes with a blank GSTNo, so it has no GSTIN column; otherwise
            // it matches cdnr column for column.
            TableHelp7.Columns.Add("NoteNo"); TableHelp7.Columns["NoteNo"].Caption = "Note/Voucher Number";
            TableHelp7.Columns.Add("NoteDate"); TableHelp7.Columns["NoteDate"].Caption = "Note/Voucher date";
            TableHelp7.Columns.Add("InvoiceNo"); TableHelp7.Columns["InvoiceNo"].Caption = "Invoice/Advance Payment Voucher number";
            TableHelp7.Columns.Add("InvoiceDate"); TableHelp7.Columns["InvoiceDate"].Caption = "Invoice/Advance Payment Voucher date";
            TableHelp7.Columns.Add("PreGST"); TableHelp7.Columns["PreGST"].Caption = "Pre GST";
            TableHelp7.Columns.Add("DocType"); TableHelp7.Columns["DocType"].Caption = "Document Type";
            TableHelp7.Columns.Add("Reason"); TableHelp7.Columns["Reason"].Caption = "Reason For Issuing document";
            TableHelp7.Columns.Add("SupplyType"); TableHelp7.Columns["SupplyType"].Caption = "Supply Type";
            TableHelp7.Columns.Add("NoteValue"); TableHelp7.Columns["NoteValue"].Caption = "Note/Voucher Value";
            TableHelp7.Columns.Add("TaxRate", typeof(decimal)); TableHelp7.Columns["TaxRate"].Caption = "Rate";
            TableHelp7.Columns.Add("TaxableAmt", typeof(decimal)); TableHelp7.Columns["TaxableAmt"].Caption = "Taxable Value";
            TableHelp7.Columns.Add("IGSTAmt", typeof(decimal)); TableHelp7.Columns["IGSTAmt"].Caption = "Integrated Tax Paid";
            TableHelp7.Columns.Add("CGSTAmt", typeof(decimal)); TableHelp7.Columns["CGSTAmt"].Caption = "Central Tax Paid";
            TableHelp7.Columns.Add("SGSTAmt", typeof(decimal)); TableHelp7.Columns["SGSTAmt"].Caption = "State/UT Tax Paid";
            TableHelp7.Columns.Add("CessAmount", typeof(decimal)); TableHelp7.Columns["CessAmount"].Caption = "Cess Paid";
            TableHelp7.Columns.Add("InputType"); TableHelp7.Columns["InputType"].Caption = "Eligibility For ITC";
            TableHelp7.Columns.Add("IGSTITCAmt", typeof(decimal)); TableHelp7.Columns["IGSTITCAmt"].Caption = "Availed ITC Integrated Tax";
            TableHelp7.Columns.Add("CGSTITCAmt", typeof(decimal)); TableHelp7.Columns["CGSTITCAmt"].Caption = "Availed ITC Central Tax";
            TableHelp7.Columns.Add("SGSTITCAmt", typeof(decimal)); TableHelp7.Columns["SGSTITCAmt"].Caption = "Availed ITC State/UT Tax";
            TableHelp7.Columns.Add("CessITCAmount", typeof(decimal)); TableHelp7.Columns["CessITCAmount"].Caption = "Availed ITC Cess";

            if (IsSupplierName)
            {
                TableHelp7.Columns.Add("SupplierName", typeof(string)); TableHelp7.Columns["SupplierName"].Caption = "Supplier Name";
            }
            // Twenty-one values: twenty cdnur columns plus Supplier Name.
            CondColHide[6] = new int[] { 20, 20, 37, 35, 15, 15, 26, 12, 20, 10, 15, 17, 15, 17, 15, 15, 25, 20, 25, 15, 30 };

            // The advance tables at and atadj share one layout and are exported with headers only.
            TableHelp8.Columns.Add("Pos"); TableHelp8.Columns["Pos"].Caption = "Place Of Supply";
            TableHelp8.Columns.Add("TaxRate", typeof(decimal)); TableHelp8.Columns["TaxRate"].Caption = "Rate";
            TableHelp8.Columns.Add("GrossAdvPaid", typeof(decimal)); TableHelp8.Columns["GrossAdvPaid"].Caption = "Gross Advance Paid";
            TableHelp8.Columns.Add("CessAmt", typeof(decimal)); TableHelp8.Columns["CessAmt"].Caption = "Cess Amount";
            CondColHide[7] = new int[] { 15, 15, 20, 15 };

            TableHelp9.Columns.Add("Pos"); TableHelp9.Columns["Pos"].Caption = "Place Of Supply";
            TableHelp9.Columns.Add("TaxRate", typeof(decimal)); TableHelp9.Columns["TaxRate"].Caption = "Rate";
            TableHelp9.Columns.Add("GrossAdvPaid", typeof(decimal)); TableHelp9.Columns["GrossAdvPaid"].Caption = "Gross Advance Paid to be Adjusted";
            TableHelp9.Columns.Add("CessAmt", typeof(decimal)); TableHelp9.Columns["CessAmt"].Caption = "Cess Adjusted";
            CondColHide[8] = new int[] { 15, 15, 35, 15 };

            // exemp table. Its columns are untyped, so they hold text. Each update reads the
            // current cell through ToDecimal, adds or subtracts, and stores the result back.
            TableHelp10.Columns.Add("Description"); TableHelp10.Columns["Description"].Caption = "Description";
            TableHelp10.Columns.Add("CompAmt"); TableHelp10.Columns["CompAmt"].Caption = "Composition taxable person";
            TableHelp10.Columns.Add("NilRatedAmt"); TableHelp10.Columns["NilRatedAmt"].Caption = "Nil Rated Supplies";
            TableHelp10.Columns.Add("ExemptedAmt"); TableHelp10.Columns["ExemptedAmt"].Caption = "Exempted (other than nil rated/non GST supply )";
            TableHelp10.Columns.Add("NonGSTSupply"); TableHelp10.Columns["NonGSTSupply"].Caption = "Non-GST supplies";
            CondColHide[9] = new int[] { 20, 25, 25, 40, 25 };

            // itcr layout; no rows are added to it.
            TableHelp11.Columns.Add("NonGSTAmt"); TableHelp11.Columns["NonGSTAmt"].Caption = "Description for reversal of ITC";
            TableHelp11.Columns.Add("liability"); TableHelp11.Columns["liability"].Caption = "To be added or reduced from output liability";
            TableHelp11.Columns.Add("IGSTAmt", typeof(decimal)); TableHelp11.Columns["IGSTAmt"].Caption = "ITC Integrated Tax Amount";
            TableHelp11.Columns.Add("CGSTAmt", typeof(decimal)); TableHelp11.Columns["CGSTAmt"].Caption = "ITC Central Tax Amount";
            TableHelp11.Columns.Add("SGSTAmt", typeof(decimal)); TableHelp11.Columns["SGSTAmt"].Caption = "ITC State/UT Tax Amount";
            TableHelp11.Columns.Add("CessAmount", typeof(decimal)); TableHelp11.Columns["CessAmount"].Caption = "ITC Cess Amount";
            CondColHide[10] = new int[] { 25, 37, 25, 20, 25, 15 };

            // HsnSum table, merged on HSNCODE alone. Lines with one HSN but different rates or
            // units fold into a single row, whose Description and UQC come from the first line
            // seen.
            TableHelp12.Columns.Add("HSNCODE"); TableHelp12.Columns["HSNCODE"].Caption = "HSN";
            TableHelp12.Columns.Add("Description"); TableHelp12.Columns["Description"].Caption = "Description";
            TableHelp12.Columns.Add("UQC"); TableHelp12.Columns["UQC"].Caption = "UQC";
            TableHelp12.Columns.Add("TotalQty", typeof(decimal)); TableHelp12.Columns["TotalQty"].Caption = "Total Quantity";
            TableHelp12.Columns.Add("TotalValue", typeof(decimal)); TableHelp12.Columns["TotalValue"].Caption = "Total Value";
            TableHelp12.Columns.Add("TaxableAmt", typeof(decimal)); TableHelp12.Columns["TaxableAmt"].Caption = "Taxable Value";
            TableHelp12.Columns.Add("IGSTAmt", typeof(decimal)); TableHelp12.Columns["IGSTAmt"].Caption = "Integrated Tax Amount";
            TableHelp12.Columns.Add("CGSTAmt", typeof(decimal)); TableHelp12.Columns["CGSTAmt"].Caption = "Central Tax Amount";
            TableHelp12.Columns.Add("SGSTAmt", typeof(decimal)); TableHelp12.Columns["SGSTAmt"].Caption = "State/UT Tax Amount";
            TableHelp12.Columns.Add("CessAmount", typeof(decimal)); TableHelp12.Columns["CessAmount"].Caption = "Cess Amount";
            CondColHide[11] = new int[] { 10, 30, 20, 15, 15, 15, 20, 20, 20, 20 };

            // Seeds exemp with two zeroed rows before any data is read. Later code reaches them by
            // position, Rows[0] for inter-state and Rows[1] for intra-state, so the order of these
            // two Add calls must not change. The zeros give the first addition or subtraction a
            // starting value.
            DataRow exemptRow = TableHelp10.NewRow();
            exemptRow["NonGSTSupply"] = 0;
            exemptRow["CompAmt"] = 0;
            exemptRow["NilRatedAmt"] = 0;
            exemptRow["ExemptedAmt"] = 0;
            exemptRow["Description"] = "Inter-State supplies";
            TableHelp10.Rows.Add(exemptRow);

            exemptRow = TableHelp10.NewRow();
            exemptRow["NonGSTSupply"] = 0;
            exemptRow["CompAmt"] = 0;
            exemptRow["NilRatedAmt"] = 0;
            exemptRow["ExemptedAmt"] = 0;
            exemptRow["Description"] = "Intra-State supplies";
            TableHelp10.Rows.Add(exemptRow);



            //B2B
            try
            {
                // The TrnType value is one string holding a quoted, comma-separated list, passed
                // as a single parameter alongside the date range, user and consolidation flag.
                string[] pParameters = { "TrnType", "DateFrom", "DateUpto", "FKUserID", "IsConsolidated" };
                object[] pValues = { "'PurchaseInvoice','PurchaseCrNote','SalesTaxInvoice'", DateFrom, DateUpto, FKUserID, IsConsolidated };
                DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspGetGSTDetails", pParameters, pValues, ConnectionString);

                // Each fetched line is tested against four branches in order and enters at most
                // one. Registered with a nonzero combined rate goes to b2b, and unregistered under
                // reverse charge with a nonzero rate goes to b2bur. Inter-state with a zero IGST
                // rate goes to exemp row 0, and intra-state with zero CGST plus SGST goes to exemp
                // row 1. A line matching none, such as an unregistered party without reverse
                // charge at 12%, is left out of every table and total.
                foreach (DataRow row1 in ds.Tables[0].Rows)
                {
                    // Rewrites the eligibility code on the fetched row itself before branching, so
                    // the "Ineligible" tests and the copied InputType text below see the label.
                    // IP, CG and IS get their own labels, while "No" and any other value, empty
                    // included, become Ineligible.
                    if (BrironexConvert.ToString(row1["InputType"]) == "IP")
                    {
                        row1["InputType"] = "Inputs";
                    }
                    else if (BrironexConvert.ToString(row1["InputType"]) == "CG")
                    {
                        row1["InputType"] = "Capital Goods";
                    }
                    else if (BrironexConvert.ToString(row1["InputType"]) == "IS")
                    {
                        row1["InputType"] = "Input Services";
                    }
                    else if (BrironexConvert.ToString(row1["InputType"]) == "No")
                    {
                        row1["InputType"] = "Ineligible";
                    }
                    else
                    {
                        row1["InputType"] = "Ineligible";
                    }

                    IsAdd = false;
                    // The combined rate is the IGST plus CGST plus SGST rate. An intra-state line
                    // at 9 plus 9 gives 18 and an inter-state line at IGST 18 also gives 18, so
                    // both qualify, while a registered line at 0 falls through to the exemp
                    // branches.
                    if (BrironexConvert.ToString(row1["PartyGSTType"]) == "R" && BrironexConvert.ToDecimal(row1["IGSTRate"]) + BrironexConvert.ToDecimal(row1["CGSTRate"]) + BrironexConvert.ToDecimal(row1["SGSTRate"]) > 0)
                    {
                        // A line whose GSTNo equals the branch's own GSTIN, ignoring case and
                        // surrounding spaces, is dropped here and IsAdd stays false, so it is kept
                        // out of HsnSum as well.
                        if (row1["GSTNo"].ToString().Trim().ToUpper() != objSystemDef.BranchGSTIN.Trim().ToUpper())
                        {
                            ValidateData(sbErrors, row1);
                            IsAdd = true;
                            // The invoice date text comes from RefDate in day, three-letter month,
                            // four-digit year form, the form every date column in this method
                            // uses.
                            strDt = BrironexConvert.ToDateTime(row1["RefDate"]).ToString("dd-MMM-yyyy");
                            // Looks for an existing row with the same supplier GSTIN, invoice
                            // number and combined rate; single quotes in RefNo are doubled so the
                            // filter literal stays valid. Two 18% lines of taxable 100 and 200 on
                            // one invoice end in one row with TaxableAmt 300. A 5% line on the
                            // same invoice gets a row of its own.
                            DataRow[] rows = TableHelp2.Select("GSTNo='" + row1["GSTNo"] + "' And InvoiceNo='" + BrironexConvert.ToString(row1["RefNo"]).Replace("'", "''") + "' And TaxRate=" + (BrironexConvert.ToDecimal(row1["IGSTRate"]) + BrironexConvert.ToDecimal(row1["CGSTRate"]) + BrironexConvert.ToDecimal(row1["SGSTRate"])).ToString() + "");
                            // Merging adds only the amount columns. InvoiceValue, date, place of
                            // supply and eligibility keep the values of the first line that
                            // created the row.
                            if (rows.Length != 0)
                            {
                                rows[0]["TaxableAmt"] = BrironexConvert.ToDecimal(rows[0]["TaxableAmt"]) + BrironexConvert.ToDecimal(row1["TaxableAmt"]);
                                rows[0]["IGSTAmt"] = BrironexConvert.ToDecimal(rows[0]["IGSTAmt"]) + BrironexConvert.ToDecimal(row1["IGSTAmt"]);
                                rows[0]["CGSTAmt"] = BrironexConvert.ToDecimal(rows[0]["CGSTAmt"]) + BrironexConvert.ToDecimal(row1["CGSTAmt"]);
                                rows[0]["SGSTAmt"] = BrironexConvert.ToDecimal(rows[0]["SGSTAmt"]) + BrironexConvert.ToDecimal(row1["SGSTAmt"]);
                                rows[0]["CessAmount"] = BrironexConvert.ToDecimal(rows[0]["CessAmount"]) + BrironexConvert.ToDecimal(row1["CessAmt"]);
                                // An ineligible line (InputType rewritten to its label above) adds
                                // no availed ITC.
                                rows[0]["IGSTITCAmt"] = BrironexConvert.ToDecimal(rows[0]["IGSTITCAmt"]) + (BrironexConvert.ToString(row1["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row1["IGSTAmt"]));
                                rows[0]["CGSTITCAmt"] = BrironexConvert.ToDecimal(rows[0]["CGSTITCAmt"]) + (BrironexConvert.ToString(row1["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row1["CGSTAmt"]));
                                rows[0]["SGSTITCAmt"] = BrironexConvert.ToDecimal(rows[0]["SGSTITCAmt"]) + (BrironexConvert.ToString(row1["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row1["SGSTAmt"]));
                                rows[0]["CessITCAmount"] = BrironexConvert.ToDecimal(rows[0]["CessITCAmount"]) + (BrironexConvert.ToString(row1["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row1["CessAmt"]));
                            }
                            else
                            {
                                // New b2b row. InvoiceValue takes the whole BillAmt once, Invoice
                                // Type is always Regular and Reverse Charge is always N in this
                                // branch.
                                DataRow row2 = TableHelp2.NewRow();
                                row2["GSTNo"] = row1["GSTNo"];
                                row2["InvoiceNo"] = row1["RefNo"];
                                row2["InvoiceDate"] = strDt;
                                row2["InvoiceValue"] = row1["BillAmt"];
                                row2["InvoiceType"] = "Regular";
                                row2["TaxRate"] = BrironexConvert.ToDecimal(row1["IGSTRate"]) + BrironexConvert.ToDecimal(row1["CGSTRate"]) + BrironexConvert.ToDecimal(row1["SGSTRate"]);
                                row2["TaxableAmt"] = row1["TaxableAmt"];
                                row2["IGSTAmt"] = row1["IGSTAmt"];
                                row2["CGSTAmt"] = row1["CGSTAmt"];
                                row2["SGSTAmt"] = row1["SGSTAmt"];
                                row2["CessAmount"] = row1["CessAmt"];
                                // Place of supply is the branch's state code and name joined with
                                // a hyphen, not the supplier's state.
                                row2["Pos"] = row1["BranchStateCode"].ToString() + "-" + row1["BranchState"].ToString();
                                // New rows start their availed ITC at the paid tax, or at zero, by
                                // the same eligibility rule the merge path uses.
                                row2["IGSTITCAmt"] = BrironexConvert.ToString(row1["InputType"]) == "Ineligible" ? 0 : row1["IGSTAmt"];
                                row2["CGSTITCAmt"] = BrironexConvert.ToString(row1["InputType"]) == "Ineligible" ? 0 : row1["CGSTAmt"];
                                row2["SGSTITCAmt"] = BrironexConvert.ToString(row1["InputType"]) == "Ineligible" ? 0 : row1["SGSTAmt"];
                                row2["CessITCAmount"] = BrironexConvert.ToString(row1["InputType"]) == "Ineligible" ? 0 : row1["CessAmt"];

                                row2["ReverseCharge"] = "N";
                                row2["InputType"] = row1["InputType"];

                                if (IsSupplierName == true)
                                {
                                    row2["SupplierName"] = row1["PartyWithoutAlias"];
                                }
                                TableHelp2.Rows.Add(row2);
                            }
                            // Totals accumulate per source line, so they include every merged line
                            // even though the table shows one row per key. TotalVal uses the
                            // computed value rather than BillAmt, so it can differ from the sum of
                            // the Invoice Value column.
                            TotalVal += BrironexConvert.ToDecimal(row1["TaxableAmt"]) + BrironexConvert.ToDecimal(row1["IGSTAmt"]) + BrironexConvert.ToDecimal(row1["CGSTAmt"]) + BrironexConvert.ToDecimal(row1["SGSTAmt"]) + BrironexConvert.ToDecimal(row1["CessAmt"]);
                            TotalTaxable += BrironexConvert.ToDecimal(row1["TaxableAmt"]);
                            TotalIGST += BrironexConvert.ToDecimal(row1["IGSTAmt"]);
                            TotalCGST += BrironexConvert.ToDecimal(row1["CGSTAmt"]);
                            TotalSGST += BrironexConvert.ToDecimal(row1["SGSTAmt"]);
                            TotalCess += BrironexConvert.ToDecimal(row1["CessAmt"]);
                            TotalIGSTITC += BrironexConvert.ToString(row1["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row1["IGSTAmt"]);
                            TotalCGSTITC += BrironexConvert.ToString(row1["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row1["CGSTAmt"]);
                            TotalSGSTITC += BrironexConvert.ToString(row1["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row1["SGSTAmt"]);
                            TotalCessITC += BrironexConvert.ToString(row1["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row1["CessAmt"]);
                        }
                    }
                    else if (BrironexConvert.ToString(row1["PartyGSTType"]) == "U" && BrironexConvert.ToBoolean(row1["ReverseCharge"]) && BrironexConvert.ToDecimal(row1["IGSTRate"]) + BrironexConvert.ToDecimal(row1["CGSTRate"]) + BrironexConvert.ToDecimal(row1["SGSTRate"]) > 0)
                    {
                        // Unregistered reverse-charge lines are not checked against the branch
                        // GSTIN and go straight to b2bur. Unlike b2b, the date comes from
                        // EntryDate rather than RefDate.
                        ValidateData(sbErrors, row1);
                        IsAdd = true;
                        strDt = BrironexConvert.ToDateTime(row1["EntryDate"]).ToString("dd-MMM-yyyy");

                        DataRow[] rows = TableHelp3.Select("InvoiceNo='" + row1["BillNo"] + "' And TaxRate=" + (BrironexConvert.ToDecimal(row1["IGSTRate"]) + BrironexConvert.ToDecimal(row1["CGSTRate"]) + BrironexConvert.ToDecimal(row1["SGSTRate"])).ToString() + "");
                        if (rows.Length != 0)
                        {
                            // The merge adds amounts and ITC the same way as b2b; the existing
                            // row's supplier, supply type and value stay as first written.
                            rows[0]["TaxableAmt"] = BrironexConvert.ToDecimal(rows[0]["TaxableAmt"]) + BrironexConvert.ToDecimal(row1["TaxableAmt"]);
                            rows[0]["IGSTAmt"] = BrironexConvert.ToDecimal(rows[0]["IGSTAmt"]) + BrironexConvert.ToDecimal(row1["IGSTAmt"]);
                            rows[0]["CGSTAmt"] = BrironexConvert.ToDecimal(rows[0]["CGSTAmt"]) + BrironexConvert.ToDecimal(row1["CGSTAmt"]);
                            rows[0]["SGSTAmt"] = BrironexConvert.ToDecimal(rows[0]["SGSTAmt"]) + BrironexConvert.ToDecimal(row1["SGSTAmt"]);
                            rows[0]["CessAmount"] = BrironexConvert.ToDecimal(rows[0]["CessAmount"]) + BrironexConvert.ToDecimal(row1["CessAmt"]);
                            rows[0]["IGSTITCAmt"] = BrironexConvert.ToDecimal(rows[0]["IGSTITCAmt"]) + (BrironexConvert.ToString(row1["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row1["IGSTAmt"]));
                            rows[0]["CGSTITCAmt"] = BrironexConvert.ToDecimal(rows[0]["CGSTITCAmt"]) + (BrironexConvert.ToString(row1["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row1["CGSTAmt"]));
                            rows[0]["SGSTITCAmt"] = BrironexConvert.ToDecimal(rows[0]["SGSTITCAmt"]) + (BrironexConvert.ToString(row1["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row1["SGSTAmt"]));
                            rows[0]["CessITCAmount"] = BrironexConvert.ToDecimal(rows[0]["CessITCAmount"]) + (BrironexConvert.ToString(row1["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row1["CessAmt"]));

                        }
                        else
                        {
                            DataRow row2 = TableHelp3.NewRow();
                            // Supplier name, the supply type taken from the InterState flag, and a
                            // place of supply built from the party's own StateCode and State
                            // describe the b2bur row.
                            row2["SupplierName"] = row1["PartyWithoutAlias"];
                            row2["SupplyType"] = BrironexConvert.ToBoolean(row1["InterState"]) ? "Inter State" : "Intra State";
                            row2["InvoiceNo"] = row1["RefNo"];
                            row2["InvoiceDate"] = strDt;
                            row2["InvoiceValue"] = row1["BillAmt"];
                            row2["TaxRate"] = BrironexConvert.ToDecimal(row1["IGSTRate"]) + BrironexConvert.ToDecimal(row1["CGSTRate"]) + BrironexConvert.ToDecimal(row1["SGSTRate"]);
                            row2["TaxableAmt"] = row1["TaxableAmt"];
                            row2["IGSTAmt"] = row1["IGSTAmt"];
                            row2["CGSTAmt"] = row1["CGSTAmt"];
                            row2["SGSTAmt"] = row1["SGSTAmt"];
                            row2["CessAmount"] = row1["CessAmt"];
                            row2["Pos"] = row1["StateCode"].ToString() + "-" + row1["State"].ToString();
                            // Availed ITC here follows the same eligibility rule as in b2b.
                            row2["IGSTITCAmt"] = BrironexConvert.ToString(row1["InputType"]) == "Ineligible" ? 0 : row1["IGSTAmt"];
                            row2["CGSTITCAmt"] = BrironexConvert.ToString(row1["InputType"]) == "Ineligible" ? 0 : row1["CGSTAmt"];
                            row2["SGSTITCAmt"] = BrironexConvert.ToString(row1["InputType"]) == "Ineligible" ? 0 : row1["SGSTAmt"];
                            row2["CessITCAmount"] = BrironexConvert.ToString(row1["InputType"]) == "Ineligible" ? 0 : row1["CessAmt"];
                            row2["InputType"] = row1["InputType"];

                            TableHelp3.Rows.Add(row2);
                        }
                        // b2bur totals, accumulated per line like the b2b ones.
                        TotalVal2 += BrironexConvert.ToDecimal(row1["TaxableAmt"]) + BrironexConvert.ToDecimal(row1["IGSTAmt"]) + BrironexConvert.ToDecimal(row1["CGSTAmt"]) + BrironexConvert.ToDecimal(row1["SGSTAmt"]) + BrironexConvert.ToDecimal(row1["CessAmt"]);
                        TotalTaxable2 += BrironexConvert.ToDecimal(row1["TaxableAmt"]);
                        TotalIGST2 += BrironexConvert.ToDecimal(row1["IGSTAmt"]);
                        TotalCGST2 += BrironexConvert.ToDecimal(row1["CGSTAmt"]);
                        TotalSGST2 += BrironexConvert.ToDecimal(row1["SGSTAmt"]);
                        TotalCess2 += BrironexConvert.ToDecimal(row1["CessAmt"]);

                        TotalIGSTITC2 += BrironexConvert.ToString(row1["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row1["IGSTAmt"]);
                        TotalCGSTITC2 += BrironexConvert.ToString(row1["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row1["CGSTAmt"]);
                        TotalSGSTITC2 += BrironexConvert.ToString(row1["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row1["SGSTAmt"]);
                        TotalCessITC2 += BrironexConvert.ToString(row1["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row1["CessAmt"]);
                    }
                    else if (BrironexConvert.ToBoolean(row1["InterState"]) && BrironexConvert.ToDecimal(row1["IGSTRate"]) == 0)
                    {
                        // Inter-state line with a zero IGST rate. Once the earlier branches have
                        // passed on it, any inter-state line at a zero IGST rate arrives here
                        // whatever its party type. The branch's own GSTIN is excluded as above.
                        if (row1["GSTNo"].ToString().Trim().ToUpper() != objSystemDef.BranchGSTIN.Trim().ToUpper())
                        {
                            ValidateData(sbErrors, row1);
                            IsAdd = true;
                            // The amount is filed under exactly one exemp column of row 0: the
                            // Exempted flag first, then PartyGSTType C as composition, and
                            // everything else as nil rated. A composition supplier whose line is
                            // also flagged Exempted therefore counts as exempted. Only the taxable
                            // value is added.
                            if (BrironexConvert.ToBoolean(row1["Exempted"]))
                            {
                                TableHelp10.Rows[0]["ExemptedAmt"] = BrironexConvert.ToDecimal(TableHelp10.Rows[0]["ExemptedAmt"]) + BrironexConvert.ToDecimal(row1["TaxableAmt"]);
                                // Exempted taxable value goes into both the exemp cell and the
                                // Summary total, so the total equals the two rows' ExemptedAmt
                                // combined.
                                TotalExemptTaxable += BrironexConvert.ToDecimal(row1["TaxableAmt"]);
                            }
                            else if (BrironexConvert.ToString(row1["PartyGSTType"]) == "C")
                            {
                                TableHelp10.Rows[0]["CompAmt"] = BrironexConvert.ToDecimal(TableHelp10.Rows[0]["CompAmt"]) + BrironexConvert.ToDecimal(row1["TaxableAmt"]);
                                TotalCompTaxable += BrironexConvert.ToDecimal(row1["TaxableAmt"]);
                            }
                            else
                            {
                                TableHelp10.Rows[0]["NilRatedAmt"] = BrironexConvert.ToDecimal(TableHelp10.Rows[0]["NilRatedAmt"]) + BrironexConvert.ToDecimal(row1["TaxableAmt"]);
                                // The nil-rated share is tracked in TotalUnRegTaxable, which feeds
                                // the nil-rated Summary row.
                                TotalUnRegTaxable += BrironexConvert.ToDecimal(row1["TaxableAmt"]);
                            }
                        }
                    }
                    else if (!BrironexConvert.ToBoolean(row1["InterState"]) && BrironexConvert.ToDecimal(row1["CGSTRate"]) + BrironexConvert.ToDecimal(row1["SGSTRate"]) == 0)
                    {
                        // Intra-state counterpart of the branch above. The CGST plus SGST rate
                        // must be zero and the IGST rate is not tested; amounts go into exemp row
                        // 1 with the same three-way split.
                        if (row1["GSTNo"].ToString().Trim().ToUpper() != objSystemDef.BranchGSTIN.Trim().ToUpper())
                        {
                            ValidateData(sbErrors, row1);
                            IsAdd = true;
                            if (BrironexConvert.ToBoolean(row1["Exempted"]))
                            {
                                TableHelp10.Rows[1]["ExemptedAmt"] = BrironexConvert.ToDecimal(TableHelp10.Rows[1]["ExemptedAmt"]) + BrironexConvert.ToDecimal(row1["TaxableAmt"]);
                                TotalExemptTaxable += BrironexConvert.ToDecimal(row1["TaxableAmt"]);
                            }
                            else if (BrironexConvert.ToString(row1["PartyGSTType"]) == "C")
                            {
                                TableHelp10.Rows[1]["CompAmt"] = BrironexConvert.ToDecimal(TableHelp10.Rows[1]["CompAmt"]) + BrironexConvert.ToDecimal(row1["TaxableAmt"]);
                                TotalCompTaxable += BrironexConvert.ToDecimal(row1["TaxableAmt"]);
                            }
                            else
                            {
                                TableHelp10.Rows[1]["NilRatedAmt"] = BrironexConvert.ToDecimal(TableHelp10.Rows[1]["NilRatedAmt"]) + BrironexConvert.ToDecimal(row1["TaxableAmt"]);
                                TotalUnRegTaxable += BrironexConvert.ToDecimal(row1["TaxableAmt"]);
                            }
                        }
                    }
                    // Every line that entered any section, exempt ones included, is added to the
                    // HSN summary.
                    if (IsAdd)
                    {
                        // Matches on HSNCODE only, whatever the line's rate or unit.
                        DataRow[] rows1 = TableHelp12.Select("HSNCODE='" + row1["HSNCODE"] + "'");
                        if (rows1.Length != 0)
                        {
                            // Quantity counts free quantity too, so Qty 10 with FreeQty 2 adds 12.
                            // TotalValue adds the taxable value plus all four tax amounts.
                            rows1[0]["TotalQty"] = BrironexConvert.ToDecimal(rows1[0]["TotalQty"]) + BrironexConvert.ToDecimal(row1["Qty"]) + BrironexConvert.ToDecimal(row1["FreeQty"]);
                            rows1[0]["TotalValue"] = BrironexConvert.ToDecimal(rows1[0]["TotalValue"]) + BrironexConvert.ToDecimal(row1["TaxableAmt"]) + BrironexConvert.ToDecimal(row1["SGSTAmt"]) + BrironexConvert.ToDecimal(row1["CGSTAmt"]) + BrironexConvert.ToDecimal(row1["IGSTAmt"]) + BrironexConvert.ToDecimal(row1["CessAmt"]);
                            rows1[0]["TaxableAmt"] = BrironexConvert.ToDecimal(rows1[0]["TaxableAmt"]) + BrironexConvert.ToDecimal(row1["TaxableAmt"]);
                            rows1[0]["CGSTAmt"] = BrironexConvert.ToDecimal(rows1[0]["CGSTAmt"]) + BrironexConvert.ToDecimal(row1["CGSTAmt"]);
                            rows1[0]["SGSTAmt"] = BrironexConvert.ToDecimal(rows1[0]["SGSTAmt"]) + BrironexConvert.ToDecimal(row1["SGSTAmt"]);
                            rows1[0]["IGSTAmt"] = BrironexConvert.ToDecimal(rows1[0]["IGSTAmt"]) + BrironexConvert.ToDecimal(row1["IGSTAmt"]);
                            rows1[0]["CessAmount"] = BrironexConvert.ToDecimal(rows1[0]["CessAmount"]) + BrironexConvert.ToDecimal(row1["CessAmt"]);
                        }
                        else
                        {
                            // The first line of an HSN sets Description from ShortDesc and UQC
                            // from HSNUnit; later lines of that HSN never change them.
                            DataRow row3 = TableHelp12.NewRow();
                            row3["HSNCODE"] = row1["HSNCODE"];
                            row3["Description"] = row1["ShortDesc"];
                            row3["UQC"] = BrironexConvert.ToString(row1["HSNUnit"]);
                            row3["TotalQty"] = BrironexConvert.ToDecimal(row1["Qty"]) + BrironexConvert.ToDecimal(row1["FreeQty"]);
                            row3["TotalValue"] = BrironexConvert.ToDecimal(row1["TaxableAmt"]) + BrironexConvert.ToDecimal(row1["SGSTAmt"]) + BrironexConvert.ToDecimal(row1["CGSTAmt"]) + BrironexConvert.ToDecimal(row1["IGSTAmt"]) + BrironexConvert.ToDecimal(row1["CessAmt"]);
                            row3["TaxableAmt"] = row1["TaxableAmt"];
                            row3["IGSTAmt"] = row1["IGSTAmt"];
                            row3["CGSTAmt"] = row1["CGSTAmt"];
                            row3["SGSTAmt"] = row1["SGSTAmt"];
                            row3["CessAmount"] = row1["CessAmt"];
                            TableHelp12.Rows.Add(row3);
                        }
                        // Running totals for the HSNSUM column of the Summary sheet, kept
                        // alongside the row updates so they agree with the table.
                        TotalRegTaxable = TotalRegTaxable + BrironexConvert.ToDecimal(row1["TaxableAmt"]) + BrironexConvert.ToDecimal(row1["SGSTAmt"]) + BrironexConvert.ToDecimal(row1["CGSTAmt"]) + BrironexConvert.ToDecimal(row1["IGSTAmt"]) + BrironexConvert.ToDecimal(row1["CessAmt"]);
                        TotalTaxableHSN += BrironexConvert.ToDecimal(row1["TaxableAmt"]);
                        TotalIGSTHSN += BrironexConvert.ToDecimal(row1["IGSTAmt"]);
                        TotalCGSTHSN += BrironexConvert.ToDecimal(row1["CGSTAmt"]);
                        TotalSGSTHSN += BrironexConvert.ToDecimal(row1["SGSTAmt"]);
                        TotalCessHSN += BrironexConvert.ToDecimal(row1["CessAmt"]);
                    }
                }

                // Second pass: debit notes over the same range, fetched with the same procedure
                // and parameters but a single TrnType.
                DataSet ds1 = new DataSet();
                string[] pParameters1 = { "TrnType", "DateFrom", "DateUpto", "FKUserID", "IsConsolidated" };
                object[] pValues1 = { "'PurchaseDrNote'", DateFrom, DateUpto, FKUserID, IsConsolidated };
                ds1 = SystemClass.GlobalConnection.GetDataSet("uspGetGSTDetails", pParameters1, pValues1, ConnectionString);
                // Holds the supply type label of the current note, used when a cdnr or cdnur row
                // is created.
                string strExportType = string.Empty;
                foreach (DataRow row in ds1.Tables[0].Rows)
                {
                    // The same eligibility relabelling as the first pass, done before any test
                    // reads InputType.
                    if (BrironexConvert.ToString(row["InputType"]) == "IP")
                    {
                        row["InputType"] = "Inputs";
                    }
                    else if (BrironexConvert.ToString(row["InputType"]) == "CG")
                    {
                        row["InputType"] = "Capital Goods";
                    }
                    else if (BrironexConvert.ToString(row["InputType"]) == "IS")
                    {
                        row["InputType"] = "Input Services";
                    }
                    else if (BrironexConvert.ToString(row["InputType"]) == "No")
                    {
                        row["InputType"] = "Ineligible";
                    }
                    else
                    {
                        row["InputType"] = "Ineligible";
                    }

                    if (BrironexConvert.ToBoolean(row["Interstate"]))
                    {
                        strExportType = "Inter State";
                    }
                    else
                    {
                        strExportType = "Intra State";
                    }
                    // A note without a reference invoice date borrows its own EntryDate. The
                    // fallback is written into the fetched row, so both the invoice date text and
                    // the Pre GST test below read it. DBNull prints as an empty string, so a null
                    // date also triggers this.
                    if (row["RefInvDate"].ToString() == "")
                    {
                        row["RefInvDate"] = row["EntryDate"];
                    }
                    // strDt2 is the referenced invoice date and strDt the note date. Both are
                    // refreshed for every note, whether or not it enters a section.
                    strDt2 = BrironexConvert.ToDateTime(row["RefInvDate"]).ToString("dd-MMM-yyyy");
                    strDt = BrironexConvert.ToDateTime(row["EntryDate"]).ToString("dd-MMM-yyyy");
                    IsAdd = false;

                    // Notes from a party with a GSTNo and a nonzero combined rate go to cdnr.
                    // Unlike the invoice pass, PartyGSTType is not consulted: the presence of a
                    // GSTIN alone decides between cdnr and cdnur.
                    if (!string.IsNullOrWhiteSpace(row["GSTNo"].ToString()) && BrironexConvert.ToDecimal(row["IGSTRate"]) + BrironexConvert.ToDecimal(row["CGSTRate"]) + BrironexConvert.ToDecimal(row["SGSTRate"]) > 0)
                    {
                        if (row["GSTNo"].ToString().Trim().ToUpper() != objSystemDef.BranchGSTIN.Trim().ToUpper())
                        {
                            ValidateData(sbErrors, row);
                            IsAdd = true;
                            // Note rows merge on note number, referenced invoice number and
                            // combined rate. The note number joins TranAlias and BillNo with a
                            // hyphen. The invoice number is RefInvNo prefixed with PINV-, or empty
                            // when none is given. An alias DN with bill 45 referring to invoice
                            // 301 gives NoteNo DN-45 and InvoiceNo PINV-301.
                            DataRow[] rows = TableHelp6.Select("NoteNo='" + row["TranAlias"] + "-" + row["BillNo"] + "' And InvoiceNo='" + (string.IsNullOrWhiteSpace(row["RefInvNo"].ToString()) ? "" : "PINV-" + row["RefInvNo"]) + "' And TaxRate=" + (BrironexConvert.ToDecimal(row["IGSTRate"]) + BrironexConvert.ToDecimal(row["CGSTRate"]) + BrironexConvert.ToDecimal(row["SGSTRate"])).ToString() + "");
                            if (rows.Length != 0)
                            {
                                // Merged note lines add amounts and availed ITC; note value, dates
                                // and reason stay from the first line.
                                rows[0]["TaxableAmt"] = BrironexConvert.ToDecimal(rows[0]["TaxableAmt"]) + BrironexConvert.ToDecimal(row["TaxableAmt"]);
                                rows[0]["IGSTAmt"] = BrironexConvert.ToDecimal(rows[0]["IGSTAmt"]) + BrironexConvert.ToDecimal(row["IGSTAmt"]);
                                rows[0]["CGSTAmt"] = BrironexConvert.ToDecimal(rows[0]["CGSTAmt"]) + BrironexConvert.ToDecimal(row["CGSTAmt"]);
                                rows[0]["SGSTAmt"] = BrironexConvert.ToDecimal(rows[0]["SGSTAmt"]) + BrironexConvert.ToDecimal(row["SGSTAmt"]);
                                rows[0]["CessAmount"] = BrironexConvert.ToDecimal(rows[0]["CessAmount"]) + BrironexConvert.ToDecimal(row["CessAmt"]);
                                rows[0]["IGSTITCAmt"] = BrironexConvert.ToDecimal(rows[0]["IGSTITCAmt"]) + (BrironexConvert.ToString(row["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row["IGSTAmt"]));
                                rows[0]["CGSTITCAmt"] = BrironexConvert.ToDecimal(rows[0]["CGSTITCAmt"]) + (BrironexConvert.ToString(row["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row["CGSTAmt"]));
                                rows[0]["SGSTITCAmt"] = BrironexConvert.ToDecimal(rows[0]["SGSTITCAmt"]) + (BrironexConvert.ToString(row["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row["SGSTAmt"]));
                                rows[0]["CessITCAmount"] = BrironexConvert.ToDecimal(rows[0]["CessITCAmount"]) + (BrironexConvert.ToString(row["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row["CessAmt"]));
                            }
                            else
                            {
                                // New cdnr row. The document type is always D and the reason text
                                // is the same fixed value for every note.
                                DataRow row2 = TableHelp6.NewRow();
                                row2["GSTNo"] = row["GSTNo"];
                                row2["SupplyType"] = strExportType;
                                row2["InvoiceNo"] = string.IsNullOrWhiteSpace(row["RefInvNo"].ToString()) ? "" : "PINV-" + row["RefInvNo"];
                                row2["InvoiceDate"] = strDt2;
                                row2["DocType"] = "D";
                                // NoteNo is stored in the same TranAlias-BillNo form used in the
                                // lookup, so later lines of the note find this row.
                                row2["NoteNo"] = row["TranAlias"] + "-" + row["BillNo"];
                                row2["NoteDate"] = strDt;
                                row2["NoteValue"] = row["BillAmt"];
                                row2["Reason"] = "01-Sales Return";
                                // Pre GST is Y when the referenced invoice date falls before the
                                // fixed cutoff in the comparison, otherwise N. Because of the
                                // fallback above, a note without a reference date is judged by its
                                // own entry date.
                                row2["PreGST"] = BrironexConvert.ToDateTime(row["RefInvDate"]).Date < BrironexConvert.ToDateTime("2017/07/01").Date ? "Y" : "N";
                                row2["TaxRate"] = BrironexConvert.ToDecimal(row["IGSTRate"]) + BrironexConvert.ToDecimal(row["CGSTRate"]) + BrironexConvert.ToDecimal(row["SGSTRate"]);
                                row2["TaxableAmt"] = row["TaxableAmt"];
                                row2["IGSTAmt"] = row["IGSTAmt"];
                                row2["CGSTAmt"] = row["CGSTAmt"];
                                row2["SGSTAmt"] = row["SGSTAmt"];
                                row2["CessAmount"] = row["CessAmt"];
                                row2["InputType"] = row["InputType"];
                                row2["IGSTITCAmt"] = BrironexConvert.ToString(row["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row["IGSTAmt"]);
                                row2["CGSTITCAmt"] = BrironexConvert.ToString(row["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row["CGSTAmt"]);
                                row2["SGSTITCAmt"] = BrironexConvert.ToString(row["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row["SGSTAmt"]);
                                row2["CessITCAmount"] = BrironexConvert.ToString(row["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row["CessAmt"]);

                                if (IsSupplierName == true)
                                {
                                    row2["SupplierName"] = row["PartyWithoutAlias"];
                                }
                                TableHelp6.Rows.Add(row2);
                            }
                            // cdnr totals are accumulated positively, per source line.
                            TotalValN += BrironexConvert.ToDecimal(row["TaxableAmt"]) + BrironexConvert.ToDecimal(row["IGSTAmt"]) + BrironexConvert.ToDecimal(row["CGSTAmt"]) + BrironexConvert.ToDecimal(row["SGSTAmt"]) + BrironexConvert.ToDecimal(row["CessAmt"]);
                            TotalTaxableN += BrironexConvert.ToDecimal(row["TaxableAmt"]);
                            TotalIGSTN += BrironexConvert.ToDecimal(row["IGSTAmt"]);
                            TotalCGSTN += BrironexConvert.ToDecimal(row["CGSTAmt"]);
                            TotalSGSTN += BrironexConvert.ToDecimal(row["SGSTAmt"]);
                            TotalCessN += BrironexConvert.ToDecimal(row["CessAmt"]);
                            TotalIGSTITCN += BrironexConvert.ToString(row["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row["IGSTAmt"]);
                            TotalCGSTITCN += BrironexConvert.ToString(row["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row["CGSTAmt"]);
                            TotalSGSTITCN += BrironexConvert.ToString(row["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row["SGSTAmt"]);
                            TotalCessITCN += BrironexConvert.ToString(row["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row["CessAmt"]);
                        }
                    }
                    else if (string.IsNullOrWhiteSpace(row["GSTNo"].ToString()) && BrironexConvert.ToDecimal(row["IGSTRate"]) + BrironexConvert.ToDecimal(row["CGSTRate"]) + BrironexConvert.ToDecimal(row["SGSTRate"]) > 0)
                    {
                        // A blank GSTNo with a nonzero rate means cdnur; there is no branch GSTIN
                        // check on this path.
                        ValidateData(sbErrors, row);
                        IsAdd = true;
                        // Same key as cdnr: note number, referenced invoice number and combined
                        // rate.
                        DataRow[] rows = TableHelp7.Select("NoteNo='" + row["TranAlias"] + "-" + row["BillNo"] + "' And InvoiceNo='" + (string.IsNullOrWhiteSpace(row["RefInvNo"].ToString()) ? "" : "PINV-" + row["RefInvNo"]) + "' And TaxRate=" + (BrironexConvert.ToDecimal(row["IGSTRate"]) + BrironexConvert.ToDecimal(row["CGSTRate"]) + BrironexConvert.ToDecimal(row["SGSTRate"])).ToString() + "");
                        if (rows.Length != 0)
                        {
                            rows[0]["TaxableAmt"] = BrironexConvert.ToDecimal(rows[0]["TaxableAmt"]) + BrironexConvert.ToDecimal(row["TaxableAmt"]);
                            rows[0]["IGSTAmt"] = BrironexConvert.ToDecimal(rows[0]["IGSTAmt"]) + BrironexConvert.ToDecimal(row["IGSTAmt"]);
                            rows[0]["CGSTAmt"] = BrironexConvert.ToDecimal(rows[0]["CGSTAmt"]) + BrironexConvert.ToDecimal(row["CGSTAmt"]);
                            rows[0]["SGSTAmt"] = BrironexConvert.ToDecimal(rows[0]["SGSTAmt"]) + BrironexConvert.ToDecimal(row["SGSTAmt"]);
                            rows[0]["CessAmount"] = BrironexConvert.ToDecimal(rows[0]["CessAmount"]) + BrironexConvert.ToDecimal(row["CessAmt"]);
                            rows[0]["IGSTITCAmt"] = BrironexConvert.ToDecimal(rows[0]["IGSTITCAmt"]) + (BrironexConvert.ToString(row["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row["IGSTAmt"]));
                            rows[0]["CGSTITCAmt"] = BrironexConvert.ToDecimal(rows[0]["CGSTITCAmt"]) + (BrironexConvert.ToString(row["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row["CGSTAmt"]));
                            rows[0]["SGSTITCAmt"] = BrironexConvert.ToDecimal(rows[0]["SGSTITCAmt"]) + (BrironexConvert.ToString(row["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row["SGSTAmt"]));
                            rows[0]["CessITCAmount"] = BrironexConvert.ToDecimal(rows[0]["CessITCAmount"]) + (BrironexConvert.ToString(row["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row["CessAmt"]));
                        }
                        else
                        {
                            // New cdnur row, built like a cdnr row minus the GSTIN.
                            DataRow row2 = TableHelp7.NewRow();
                            // The invoice number uses the same PINV- prefix rule as the lookup
                            // key, so the stored value and the filter agree.
                            row2["InvoiceNo"] = string.IsNullOrWhiteSpace(row["RefInvNo"].ToString()) ? "" : "PINV-" + row["RefInvNo"];
                            row2["InvoiceDate"] = strDt2;
                            row2["SupplyType"] = strExportType;
                            row2["DocType"] = "D";
                            row2["NoteNo"] = row["TranAlias"] + "-" + row["BillNo"];
                            row2["NoteDate"] = strDt;
                            row2["NoteValue"] = row["BillAmt"];
                            row2["Reason"] = "01-Sales Return";
                            row2["PreGST"] = BrironexConvert.ToDateTime(row["RefInvDate"]).Date < BrironexConvert.ToDateTime("2017/07/01").Date ? "Y" : "N";
                            row2["TaxRate"] = BrironexConvert.ToDecimal(row["IGSTRate"]) + BrironexConvert.ToDecimal(row["CGSTRate"]) + BrironexConvert.ToDecimal(row["SGSTRate"]);
                            row2["TaxableAmt"] = row["TaxableAmt"];
                            row2["IGSTAmt"] = row["IGSTAmt"];
                            row2["CGSTAmt"] = row["CGSTAmt"];
                            row2["SGSTAmt"] = row["SGSTAmt"];
                            row2["CessAmount"] = row["CessAmt"];
                            row2["InputType"] = row["InputType"];
                            row2["IGSTITCAmt"] = BrironexConvert.ToString(row["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row["IGSTAmt"]);
                            row2["CGSTITCAmt"] = BrironexConvert.ToString(row["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row["CGSTAmt"]);
                            row2["SGSTITCAmt"] = BrironexConvert.ToString(row["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row["SGSTAmt"]);
                            row2["CessITCAmount"] = BrironexConvert.ToString(row["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row["CessAmt"]);
                            if (IsSupplierName == true)
                            {
                                row2["SupplierName"] = row["PartyWithoutAlias"];
                            }
                            TableHelp7.Rows.Add(row2);
                        }
                        // cdnur totals, also added positively.
                        TotalValN2 += BrironexConvert.ToDecimal(row["TaxableAmt"]) + BrironexConvert.ToDecimal(row["IGSTAmt"]) + BrironexConvert.ToDecimal(row["CGSTAmt"]) + BrironexConvert.ToDecimal(row["SGSTAmt"]) + BrironexConvert.ToDecimal(row["CessAmt"]);
                        TotalTaxableN2 += BrironexConvert.ToDecimal(row["TaxableAmt"]);
                        TotalIGSTN2 += BrironexConvert.ToDecimal(row["IGSTAmt"]);
                        TotalCGSTN2 += BrironexConvert.ToDecimal(row["CGSTAmt"]);
                        TotalSGSTN2 += BrironexConvert.ToDecimal(row["SGSTAmt"]);
                        TotalCessN2 += BrironexConvert.ToDecimal(row["CessAmt"]);
                        TotalIGSTITCN2 += BrironexConvert.ToString(row["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row["IGSTAmt"]);
                        TotalCGSTITCN2 += BrironexConvert.ToString(row["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row["CGSTAmt"]);
                        TotalSGSTITCN2 += BrironexConvert.ToString(row["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row["SGSTAmt"]);
                        TotalCessITCN2 += BrironexConvert.ToString(row["InputType"]) == "Ineligible" ? 0 : BrironexConvert.ToDecimal(row["CessAmt"]);
                    }
                    else if (BrironexConvert.ToBoolean(row["InterState"]) && BrironexConvert.ToDecimal(row["IGSTRate"]) == 0)
                    {
                        // Zero-rated inter-state note. ValidateData runs before the branch GSTIN
                        // test here, so a note from the branch's own GSTIN is still validated
                        // though it changes no figure. The note's taxable value is subtracted from
                        // the exemp column an invoice of that kind adds to: an exempted purchase
                        // of 500 followed by a note of 200 leaves 300.
                        ValidateData(sbErrors, row);
                        if (row["GSTNo"].ToString().Trim().ToUpper() != objSystemDef.BranchGSTIN.Trim().ToUpper())
                        {
                            IsAdd = true;
                            if (BrironexConvert.ToBoolean(row["Exempted"]))
                            {
                                TableHelp10.Rows[0]["ExemptedAmt"] = BrironexConvert.ToDecimal(TableHelp10.Rows[0]["ExemptedAmt"]) - BrironexConvert.ToDecimal(row["TaxableAmt"]);
                                TotalExemptTaxable -= BrironexConvert.ToDecimal(row["TaxableAmt"]);
                            }
                            else if (BrironexConvert.ToString(row["PartyGSTType"]) == "C")
                            {
                                // The composition share of row 0 shrinks by the note's taxable
                                // value, and TotalCompTaxable with it.
                                TableHelp10.Rows[0]["CompAmt"] = BrironexConvert.ToDecimal(TableHelp10.Rows[0]["CompAmt"]) - BrironexConvert.ToDecimal(row["TaxableAmt"]);
                                TotalCompTaxable -= BrironexConvert.ToDecimal(row["TaxableAmt"]);
                            }
                            else
                            {
                                // A note that is neither exempted nor composition lowers the
                                // nil-rated figure.
                                TableHelp10.Rows[0]["NilRatedAmt"] = BrironexConvert.ToDecimal(TableHelp10.Rows[0]["NilRatedAmt"]) - BrironexConvert.ToDecimal(row["TaxableAmt"]);
                                TotalUnRegTaxable -= BrironexConvert.ToDecimal(row["TaxableAmt"]);
                            }
                        }
                    }
                    else if (!BrironexConvert.ToBoolean(row["InterState"]) && BrironexConvert.ToDecimal(row["CGSTRate"]) + BrironexConvert.ToDecimal(row["SGSTRate"]) == 0)
                    {

                        // Intra-state zero-rated notes reduce exemp row 1 in the same way; the
                        // three-way split and the validate-then-check order match the branch
                        // above.
                        ValidateData(sbErrors, row);
                        if (row["GSTNo"].ToString().Trim().ToUpper() != objSystemDef.BranchGSTIN.Trim().ToUpper())
                        {
                            IsAdd = true;
                            if (BrironexConvert.ToBoolean(row["Exempted"]))
                            {
                                TableHelp10.Rows[1]["ExemptedAmt"] = BrironexConvert.ToDecimal(TableHelp10.Rows[1]["ExemptedAmt"]) - BrironexConvert.ToDecimal(row["TaxableAmt"]);
                                TotalExemptTaxable -= BrironexConvert.ToDecimal(row["TaxableAmt"]);
                            }
                            else if (BrironexConvert.ToString(row["PartyGSTType"]) == "C")
                            {
                                TableHelp10.Rows[1]["CompAmt"] = BrironexConvert.ToDecimal(TableHelp10.Rows[1]["CompAmt"]) - BrironexConvert.ToDecimal(row["TaxableAmt"]);
                                TotalCompTaxable -= BrironexConvert.ToDecimal(row["TaxableAmt"]); ;
                            }
                            else
                            {
                                TableHelp10.Rows[1]["NilRatedAmt"] = BrironexConvert.ToDecimal(TableHelp10.Rows[1]["NilRatedAmt"]) - BrironexConvert.ToDecimal(row["TaxableAmt"]);
                                TotalUnRegTaxable -= BrironexConvert.ToDecimal(row["TaxableAmt"]);
                            }
                        }
                    }
                    // Notes reduce the HSN summary: every figure of the matching row is lowered by
                    // the note line's quantity and values.
                    if (IsAdd)
                    {
                        DataRow[] rows1 = TableHelp12.Select("HSNCODE='" + row["HSNCODE"] + "'");
                        if (rows1.Length != 0)
                        {
                            // Quantity again includes free quantity, so a note line with Qty 3 and
                            // FreeQty 1 lowers TotalQty by 4.
                            rows1[0]["TotalQty"] = BrironexConvert.ToDecimal(rows1[0]["TotalQty"]) - (BrironexConvert.ToDecimal(row["Qty"]) + BrironexConvert.ToDecimal(row["FreeQty"]));
                            rows1[0]["TotalValue"] = BrironexConvert.ToDecimal(rows1[0]["TotalValue"]) - (BrironexConvert.ToDecimal(row["TaxableAmt"]) + BrironexConvert.ToDecimal(row["SGSTAmt"]) + BrironexConvert.ToDecimal(row["CGSTAmt"]) + BrironexConvert.ToDecimal(row["IGSTAmt"]) + BrironexConvert.ToDecimal(row["CessAmt"]));
                            rows1[0]["TaxableAmt"] = BrironexConvert.ToDecimal(rows1[0]["TaxableAmt"]) - BrironexConvert.ToDecimal(row["TaxableAmt"]);
                            rows1[0]["CGSTAmt"] = BrironexConvert.ToDecimal(rows1[0]["CGSTAmt"]) - BrironexConvert.ToDecimal(row["CGSTAmt"]);
                            rows1[0]["SGSTAmt"] = BrironexConvert.ToDecimal(rows1[0]["SGSTAmt"]) - BrironexConvert.ToDecimal(row["SGSTAmt"]);
                            rows1[0]["IGSTAmt"] = BrironexConvert.ToDecimal(rows1[0]["IGSTAmt"]) - BrironexConvert.ToDecimal(row["IGSTAmt"]);
                            rows1[0]["CessAmount"] = BrironexConvert.ToDecimal(rows1[0]["CessAmount"]) - BrironexConvert.ToDecimal(row["CessAmt"]);
                        }
                        else
                        {
                            // An HSN seen first in a note starts with negative figures: a lone
                            // note line of Qty 3 and taxable 300 leaves TotalQty -3 and TaxableAmt
                            // -300.
                            DataRow row3 = TableHelp12.NewRow();
                            row3["HSNCODE"] = row["HSNCODE"];
                            row3["Description"] = row["ShortDesc"];
                            row3["UQC"] = BrironexConvert.ToString(row["HSNUnit"]);
                            row3["TotalQty"] = -(BrironexConvert.ToDecimal(row["Qty"]) + BrironexConvert.ToDecimal(row["FreeQty"]));
                            row3["TotalValue"] = -(BrironexConvert.ToDecimal(row["TaxableAmt"]) + BrironexConvert.ToDecimal(row["SGSTAmt"]) + BrironexConvert.ToDecimal(row["CGSTAmt"]) + BrironexConvert.ToDecimal(row["IGSTAmt"]) + BrironexConvert.ToDecimal(row["CessAmt"]));
                            row3["TaxableAmt"] = -BrironexConvert.ToDecimal(row["TaxableAmt"]);
                            row3["IGSTAmt"] = -BrironexConvert.ToDecimal(row["IGSTAmt"]);
                            row3["CGSTAmt"] = -BrironexConvert.ToDecimal(row["CGSTAmt"]);
                            row3["SGSTAmt"] = -BrironexConvert.ToDecimal(row["SGSTAmt"]);
                            row3["CessAmount"] = -BrironexConvert.ToDecimal(row["CessAmt"]);
                            TableHelp12.Rows.Add(row3);
                        }
                        // The Summary totals for the HSNSUM column drop by the same amounts,
                        // keeping them in step with the table.
                        TotalRegTaxable = TotalRegTaxable - BrironexConvert.ToDecimal(row["TaxableAmt"]) - BrironexConvert.ToDecimal(row["SGSTAmt"]) - BrironexConvert.ToDecimal(row["CGSTAmt"]) - BrironexConvert.ToDecimal(row["IGSTAmt"]) - BrironexConvert.ToDecimal(row["CessAmt"]);
                        TotalTaxableHSN -= BrironexConvert.ToDecimal(row["TaxableAmt"]);
                        TotalIGSTHSN -= BrironexConvert.ToDecimal(row["IGSTAmt"]);
                        TotalCGSTHSN -= BrironexConvert.ToDecimal(row["CGSTAmt"]);
                        TotalSGSTHSN -= BrironexConvert.ToDecimal(row["SGSTAmt"]);
                        TotalCessHSN -= BrironexConvert.ToDecimal(row["CessAmt"]);
                    }

                }

                if (ExportType == "CSV")
                {

                }
                else
                {
                    // For every ExportType except CSV, the tables go into one DataSet in this
                    // order, which fixes both the sheet order and each table's CondColHide index.
                    // A DataTable can belong to only one DataSet, which these freshly built tables
                    // satisfy.
                    DataSet pdstExport = new DataSet();
                    pdstExport.Tables.Add(TableHelp1);
                    pdstExport.Tables.Add(TableHelp2); pdstExport.Tables.Add(TableHelp3);
                    pdstExport.Tables.Add(TableHelp5);
                    pdstExport.Tables.Add(TableHelp4);
                    pdstExport.Tables.Add(TableHelp6); pdstExport.Tables.Add(TableHelp7);
                    pdstExport.Tables.Add(TableHelp8); pdstExport.Tables.Add(TableHelp9);
                    pdstExport.Tables.Add(TableHelp10); pdstExport.Tables.Add(TableHelp11);
                    pdstExport.Tables.Add(TableHelp12);
                    // LibExcel wraps the workbook for Path. SetDataToBook receives the whole
                    // DataSet together with the per-table arrays, and the Summary sheet is then
                    // appended to the same oBook.
                    LibExcel excel = new LibExcel(Path);
                    excel.SetDataToBook(Path, pdstExport, 3, CondColHide, false);
                    // Summary layout, in zero-based rows and columns: row 1 holds the section
                    // headers in the same order as the data sheets. Rows 3 to 12 hold the value
                    // totals, rows 15 to 18 the tax totals and rows 21 to 24 the ITC totals, with
                    // column 0 widened for the labels. Cells without a figure still get an empty
                    // bordered string so the grid stays outlined.
                    libxl.Sheet sheet = excel.oBook.addSheet("Summary");
                    sheet.setCol(0, 0, 50);
                    sheet.writeStr(1, 0, "SUMMARY FOR", excel.oLTextBoldBorder);
                    sheet.writeStr(1, 1, "B2B", excel.oLTextBoldBorder);
                    sheet.writeStr(1, 2, "B2BUR", excel.oLTextBoldBorder);
                    sheet.writeStr(1, 3, "IMPS", excel.oLTextBoldBorder);
                    sheet.writeStr(1, 4, "IMPG", excel.oLTextBoldBorder);
                    sheet.writeStr(1, 5, "CDNR", excel.oLTextBoldBorder);
                    sheet.writeStr(1, 6, "CDNUR", excel.oLTextBoldBorder);
                    sheet.writeStr(1, 7, "AT", excel.oLTextBoldBorder);
                    sheet.writeStr(1, 8, "ATADJ", excel.oLTextBoldBorder);
                    sheet.writeStr(1, 9, "EXEMP", excel.oLTextBoldBorder);
                    sheet.writeStr(1, 10, "ITCR", excel.oLTextBoldBorder);
                    sheet.writeStr(1, 11, "HSNSUM", excel.oLTextBoldBorder);
                    // Row 2 is merged across all twelve columns to carry the VALUES heading. The
                    // remaining cells of the merge get the border format so the merged block shows
                    // a border all round.
                    sheet.setMerge(2, 2, 0, 11);
                    sheet.writeStr(2, 0, "VALUES", excel.oLTextBoldBorder);
                    sheet.setCellFormat(2, 1, excel.oLTextBorder);
                    sheet.setCellFormat(2, 2, excel.oLTextBorder);
                    sheet.setCellFormat(2, 3, excel.oLTextBorder);
                    sheet.setCellFormat(2, 4, excel.oLTextBorder);
                    sheet.setCellFormat(2, 5, excel.oLTextBorder);
                    sheet.setCellFormat(2, 6, excel.oLTextBorder);
                    sheet.setCellFormat(2, 7, excel.oLTextBorder);
                    sheet.setCellFormat(2, 8, excel.oLTextBorder);
                    sheet.setCellFormat(2, 9, excel.oLTextBorder);
                    sheet.setCellFormat(2, 10, excel.oLTextBorder);
                    sheet.setCellFormat(2, 11, excel.oLTextBorder);
                    // Invoice value row: the b2b and b2bur value totals, and the HSNSUM figure
                    // from TotalRegTaxable. Decimals are converted to double because writeNum
                    // takes a double.
                    sheet.writeStr(3, 0, "TOTAL INVOICE VALUE/TOTAL VALUE", excel.oLTextBorderWrap);
                    sheet.writeNum(3, 1, BrironexConvert.ToDouble(TotalVal), excel.oNumD2Border);
                    sheet.writeNum(3, 2, BrironexConvert.ToDouble(TotalVal2), excel.oNumD2Border);
                    sheet.writeStr(3, 3, "", excel.oLTextBoldBorder);
                    sheet.writeStr(3, 4, "", excel.oLTextBoldBorder);
                    sheet.writeStr(3, 5, "", excel.oLTextBoldBorder);
                    sheet.writeStr(3, 6, "", excel.oLTextBoldBorder);
                    sheet.writeStr(3, 7, "", excel.oLTextBoldBorder);
                    sheet.writeStr(3, 8, "", excel.oLTextBoldBorder);
                    sheet.writeStr(3, 9, "", excel.oLTextBoldBorder);
                    sheet.writeStr(3, 10, "", excel.oLTextBoldBorder);
                    // This is the net HSN value after debit notes, taxes included.
                    sheet.writeNum(3, 11, BrironexConvert.ToDouble(TotalRegTaxable), excel.oNumD2Border);
                    // Bill of entry values have no source in this method, so the row has borders
                    // only.
                    sheet.writeStr(4, 0, "TOTAL BILL OF ENTRY VALUE", excel.oLTextBorderWrap);
                    sheet.writeStr(4, 1, "", excel.oLTextBoldBorder);
                    sheet.writeStr(4, 2, "", excel.oLTextBoldBorder);
                    sheet.writeStr(4, 3, "", excel.oLTextBoldBorder);
                    sheet.writeStr(4, 4, "", excel.oLTextBoldBorder);
                    sheet.writeStr(4, 5, "", excel.oLTextBoldBorder);
                    sheet.writeStr(4, 6, "", excel.oLTextBoldBorder);
                    sheet.writeStr(4, 7, "", excel.oLTextBoldBorder);
                    sheet.writeStr(4, 8, "", excel.oLTextBoldBorder);
                    sheet.writeStr(4, 9, "", excel.oLTextBoldBorder);
                    sheet.writeStr(4, 10, "", excel.oLTextBoldBorder);
                    sheet.writeStr(4, 11, "", excel.oLTextBoldBorder);
                    // Note value row: the cdnr total under CDNR and the cdnur total under CDNUR.
                    sheet.writeStr(5, 0, "TOTAL NOTE VALUE", excel.oLTextBorderWrap);
                    sheet.writeStr(5, 1, "", excel.oLTextBoldBorder);
                    sheet.writeStr(5, 2, "", excel.oLTextBoldBorder);
                    sheet.writeStr(5, 3, "", excel.oLTextBoldBorder);
                    sheet.writeStr(5, 4, "", excel.oLTextBoldBorder);
                    sheet.writeNum(5, 5, BrironexConvert.ToDouble(TotalValN), excel.oNumD2Border);
                    sheet.writeNum(5, 6, BrironexConvert.ToDouble(TotalValN2), excel.oNumD2Border);
                    sheet.writeStr(5, 7, "", excel.oLTextBoldBorder);
                    sheet.writeStr(5, 8, "", excel.oLTextBoldBorder);
                    sheet.writeStr(5, 9, "", excel.oLTextBoldBorder);
                    sheet.writeStr(5, 10, "", excel.oLTextBoldBorder);
                    sheet.writeStr(5, 11, "", excel.oLTextBoldBorder);
                    // Taxable values for b2b, b2bur, both note sections and the HSN summary; the
                    // exemp taxable figures appear in their own rows below.
                    sheet.writeStr(6, 0, "TOTAL TAXABLE VALUE", excel.oLTextBorderWrap);
                    sheet.writeNum(6, 1, BrironexConvert.ToDouble(TotalTaxable), excel.oNumD2Border);
                    sheet.writeNum(6, 2, BrironexConvert.ToDouble(TotalTaxable2), excel.oNumD2Border);
                    sheet.writeStr(6, 3, "", excel.oLTextBoldBorder);
                    sheet.writeStr(6, 4, "", excel.oLTextBoldBorder);
                    sheet.writeNum(6, 5, BrironexConvert.ToDouble(TotalTaxableN), excel.oNumD2Border);
                    sheet.writeNum(6, 6, BrironexConvert.ToDouble(TotalTaxableN2), excel.oNumD2Border);
                    sheet.writeStr(6, 7, "", excel.oLTextBoldBorder);
                    sheet.writeStr(6, 8, "", excel.oLTextBoldBorder);
                    sheet.writeStr(6, 9, "", excel.oLTextBoldBorder);
                    sheet.writeStr(6, 10, "", excel.oLTextBoldBorder);
                    // The HSN taxable total nets invoices and debit notes.
                    sheet.writeNum(6, 11, BrironexConvert.ToDouble(TotalTaxableHSN), excel.oNumD2Border);
                    // The advance rows stay empty because the at and atadj tables are never
                    // filled.
                    sheet.writeStr(7, 0, "TOTAL GROSS ADVANCE PAID", excel.oLTextBorderWrap);
                    sheet.writeStr(7, 1, "", excel.oLTextBoldBorder);
                    sheet.writeStr(7, 2, "", excel.oLTextBoldBorder);
                    sheet.writeStr(7, 3, "", excel.oLTextBoldBorder);
                    sheet.writeStr(7, 4, "", excel.oLTextBoldBorder);
                    sheet.writeStr(7, 5, "", excel.oLTextBoldBorder);
                    sheet.writeStr(7, 6, "", excel.oLTextBoldBorder);
                    sheet.writeStr(7, 7, "", excel.oLTextBoldBorder);
                    sheet.writeStr(7, 8, "", excel.oLTextBoldBorder);
                    sheet.writeStr(7, 9, "", excel.oLTextBoldBorder);
                    sheet.writeStr(7, 10, "", excel.oLTextBoldBorder);
                    sheet.writeStr(7, 11, "", excel.oLTextBoldBorder);
                    sheet.writeStr(8, 0, "TOTAL GROSS ADVANCE ADJUSTED", excel.oLTextBorderWrap);
                    sheet.writeStr(8, 1, "", excel.oLTextBoldBorder);
                    sheet.writeStr(8, 2, "", excel.oLTextBoldBorder);
                    sheet.writeStr(8, 3, "", excel.oLTextBoldBorder);
                    sheet.writeStr(8, 4, "", excel.oLTextBoldBorder);
                    sheet.writeStr(8, 5, "", excel.oLTextBoldBorder);
                    sheet.writeStr(8, 6, "", excel.oLTextBoldBorder);
                    sheet.writeStr(8, 7, "", excel.oLTextBoldBorder);
                    sheet.writeStr(8, 8, "", excel.oLTextBoldBorder);
                    sheet.writeStr(8, 9, "", excel.oLTextBoldBorder);
                    sheet.writeStr(8, 10, "", excel.oLTextBoldBorder);
                    sheet.writeStr(8, 11, "", excel.oLTextBoldBorder);
                    // Nil-rated total under EXEMP, net of any debit notes subtracted in the second
                    // pass.
                    sheet.writeStr(9, 0, "TOTAL NIL RATED SUPPLIES", excel.oLTextBorderWrap);
                    sheet.writeStr(9, 1, "", excel.oLTextBoldBorder);
                    sheet.writeStr(9, 2, "", excel.oLTextBoldBorder);
                    sheet.writeStr(9, 3, "", excel.oLTextBoldBorder);
                    sheet.writeStr(9, 4, "", excel.oLTextBoldBorder);
                    sheet.writeStr(9, 5, "", excel.oLTextBoldBorder);
                    sheet.writeStr(9, 6, "", excel.oLTextBoldBorder);
                    sheet.writeStr(9, 7, "", excel.oLTextBoldBorder);
                    sheet.writeStr(9, 8, "", excel.oLTextBoldBorder);
                    sheet.writeNum(9, 9, BrironexConvert.ToDouble(TotalUnRegTaxable), excel.oNumD2Border);
                    sheet.writeStr(9, 10, "", excel.oLTextBoldBorder);
                    sheet.writeStr(9, 11, "", excel.oLTextBoldBorder);
                    // Exempted total, also net of debit notes.
                    sheet.writeStr(10, 0, "TOTAL EXEMPTED", excel.oLTextBorderWrap);
                    sheet.writeStr(10, 1, "", excel.oLTextBoldBorder);
                    sheet.writeStr(10, 2, "", excel.oLTextBoldBorder);
                    sheet.writeStr(10, 3, "", excel.oLTextBoldBorder);
                    sheet.writeStr(10, 4, "", excel.oLTextBoldBorder);
                    sheet.writeStr(10, 5, "", excel.oLTextBoldBorder);
                    sheet.writeStr(10, 6, "", excel.oLTextBoldBorder);
                    sheet.writeStr(10, 7, "", excel.oLTextBoldBorder);
                    sheet.writeStr(10, 8, "", excel.oLTextBoldBorder);
                    sheet.writeNum(10, 9, BrironexConvert.ToDouble(TotalExemptTaxable), excel.oNumD2Border);
                    sheet.writeStr(10, 10, "", excel.oLTextBoldBorder);
                    sheet.writeStr(10, 11, "", excel.oLTextBoldBorder);
                    // The NonGSTSupply column of exemp never changes from zero, so this row has no
                    // figure.
                    sheet.writeStr(11, 0, "TOTAL NON-GST SUPPLIES", excel.oLTextBorderWrap);
                    sheet.writeStr(11, 1, "", excel.oLTextBoldBorder);
                    sheet.writeStr(11, 2, "", excel.oLTextBoldBorder);
                    sheet.writeStr(11, 3, "", excel.oLTextBoldBorder);
                    sheet.writeStr(11, 4, "", excel.oLTextBoldBorder);
                    sheet.writeStr(11, 5, "", excel.oLTextBoldBorder);
                    sheet.writeStr(11, 6, "", excel.oLTextBoldBorder);
                    sheet.writeStr(11, 7, "", excel.oLTextBoldBorder);
                    sheet.writeStr(11, 8, "", excel.oLTextBoldBorder);
                    sheet.writeStr(11, 9, "", excel.oLTextBoldBorder);
                    sheet.writeStr(11, 10, "", excel.oLTextBoldBorder);
                    sheet.writeStr(11, 11, "", excel.oLTextBoldBorder);
                    // Composition purchases, taken from the PartyGSTType C lines of the exemp
                    // branches.
                    sheet.writeStr(12, 0, "TOTAL COMPOUNDING DEALER SUPPLIES", excel.oLTextBorderWrap);
                    sheet.writeStr(12, 1, "", excel.oLTextBoldBorder);
                    sheet.writeStr(12, 2, "", excel.oLTextBoldBorder);
                    sheet.writeStr(12, 3, "", excel.oLTextBoldBorder);
                    sheet.writeStr(12, 4, "", excel.oLTextBoldBorder);
                    sheet.writeStr(12, 5, "", excel.oLTextBoldBorder);
                    sheet.writeStr(12, 6, "", excel.oLTextBoldBorder);
                    sheet.writeStr(12, 7, "", excel.oLTextBoldBorder);
                    sheet.writeStr(12, 8, "", excel.oLTextBoldBorder);
                    sheet.writeNum(12, 9, BrironexConvert.ToDouble(TotalCompTaxable), excel.oNumD2Border);
                    sheet.writeStr(12, 10, "", excel.oLTextBoldBorder);
                    sheet.writeStr(12, 11, "", excel.oLTextBoldBorder);
                    // Second block heading; columns 1 to 11 only receive the border format.
                    sheet.writeStr(14, 0, "TAX", excel.oLTextBoldBorder);
                    sheet.setCellFormat(14, 1, excel.oLTextBorder);
                    sheet.setCellFormat(14, 2, excel.oLTextBorder);
                    sheet.setCellFormat(14, 3, excel.oLTextBorder);
                    sheet.setCellFormat(14, 4, excel.oLTextBorder);
                    sheet.setCellFormat(14, 5, excel.oLTextBorder);
                    sheet.setCellFormat(14, 6, excel.oLTextBorder);
                    sheet.setCellFormat(14, 7, excel.oLTextBorder);
                    sheet.setCellFormat(14, 8, excel.oLTextBorder);
                    sheet.setCellFormat(14, 9, excel.oLTextBorder);
                    sheet.setCellFormat(14, 10, excel.oLTextBorder);
                    sheet.setCellFormat(14, 11, excel.oLTextBorder);
                    // Each tax row takes the same five sources: b2b, b2bur, cdnr, cdnur and the
                    // HSN summary.
                    sheet.writeStr(15, 0, "TOTAL INTEGRATED TAX", excel.oLTextBorderWrap);
                    sheet.writeNum(15, 1, BrironexConvert.ToDouble(TotalIGST), excel.oNumD2Border);
                    sheet.writeNum(15, 2, BrironexConvert.ToDouble(TotalIGST2), excel.oNumD2Border);
                    sheet.writeStr(15, 3, "", excel.oLTextBoldBorder);
                    sheet.writeStr(15, 4, "", excel.oLTextBoldBorder);
                    sheet.writeNum(15, 5, BrironexConvert.ToDouble(TotalIGSTN), excel.oNumD2Border);
                    sheet.writeNum(15, 6, BrironexConvert.ToDouble(TotalIGSTN2), excel.oNumD2Border);
                    sheet.writeStr(15, 7, "", excel.oLTextBoldBorder);
                    sheet.writeStr(15, 8, "", excel.oLTextBoldBorder);
                    sheet.writeStr(15, 9, "", excel.oLTextBoldBorder);
                    sheet.writeStr(15, 10, "", excel.oLTextBoldBorder);
                    sheet.writeNum(15, 11, BrironexConvert.ToDouble(TotalIGSTHSN), excel.oNumD2Border);
                    sheet.writeStr(16, 0, "TOTAL CENTRAL TAX", excel.oLTextBorderWrap);
                    sheet.writeNum(16, 1, BrironexConvert.ToDouble(TotalCGST), excel.oNumD2Border);
                    sheet.writeNum(16, 2, BrironexConvert.ToDouble(TotalCGST2), excel.oNumD2Border);
                    sheet.writeStr(16, 3, "", excel.oLTextBoldBorder);
                    sheet.writeStr(16, 4, "", excel.oLTextBoldBorder);
                    sheet.writeNum(16, 5, BrironexConvert.ToDouble(TotalCGSTN), excel.oNumD2Border);
                    sheet.writeNum(16, 6, BrironexConvert.ToDouble(TotalCGSTN2), excel.oNumD2Border);
                    sheet.writeStr(16, 7, "", excel.oLTextBoldBorder);
                    sheet.writeStr(16, 8, "", excel.oLTextBoldBorder);
                    sheet.writeStr(16, 9, "", excel.oLTextBoldBorder);
                    sheet.writeStr(16, 10, "", excel.oLTextBoldBorder);
                    sheet.writeNum(16, 11, BrironexConvert.ToDouble(TotalCGSTHSN), excel.oNumD2Border);
                    sheet.writeStr(17, 0, "TOTAL STATE OR UT TAX", excel.oLTextBorderWrap);
                    sheet.writeNum(17, 1, BrironexConvert.ToDouble(TotalSGST), excel.oNumD2Border);
                    sheet.writeNum(17, 2, BrironexConvert.ToDouble(TotalSGST2), excel.oNumD2Border);
                    sheet.writeStr(17, 3, "", excel.oLTextBoldBorder);
                    sheet.writeStr(17, 4, "", excel.oLTextBoldBorder);
                    sheet.writeNum(17, 5, BrironexConvert.ToDouble(TotalSGSTN), excel.oNumD2Border);
                    sheet.writeNum(17, 6, BrironexConvert.ToDouble(TotalSGSTN2), excel.oNumD2Border);
                    sheet.writeStr(17, 7, "", excel.oLTextBoldBorder);
                    sheet.writeStr(17, 8, "", excel.oLTextBoldBorder);
                    sheet.writeStr(17, 9, "", excel.oLTextBoldBorder);
                    sheet.writeStr(17, 10, "", excel.oLTextBoldBorder);
                    sheet.writeNum(17, 11, BrironexConvert.ToDouble(TotalSGSTHSN), excel.oNumD2Border);
                    sheet.writeStr(18, 0, "TOTAL CESS", excel.oLTextBorderWrap);
                    sheet.writeNum(18, 1, BrironexConvert.ToDouble(TotalCess), excel.oNumD2Border);
                    sheet.writeNum(18, 2, BrironexConvert.ToDouble(TotalCess2), excel.oNumD2Border);
                    sheet.writeStr(18, 3, "", excel.oLTextBoldBorder);
                    sheet.writeStr(18, 4, "", excel.oLTextBoldBorder);
                    sheet.writeNum(18, 5, BrironexConvert.ToDouble(TotalCessN), excel.oNumD2Border);
                    sheet.writeNum(18, 6, BrironexConvert.ToDouble(TotalCessN2), excel.oNumD2Border);
                    sheet.writeStr(18, 7, "", excel.oLTextBoldBorder);
                    sheet.writeStr(18, 8, "", excel.oLTextBoldBorder);
                    sheet.writeStr(18, 9, "", excel.oLTextBoldBorder);
                    sheet.writeStr(18, 10, "", excel.oLTextBoldBorder);
                    sheet.writeNum(18, 11, BrironexConvert.ToDouble(TotalCessHSN), excel.oNumD2Border);

                    // ITC block. The HSNSUM column is left blank, and the four sources hold
                    // availed ITC, which leaves out ineligible lines.
                    sheet.writeStr(20, 0, "ITC", excel.oLTextBoldBorder);
                    sheet.setCellFormat(20, 1, excel.oLTextBorder);
                    sheet.setCellFormat(20, 2, excel.oLTextBorder);
                    sheet.setCellFormat(20, 3, excel.oLTextBorder);
                    sheet.setCellFormat(20, 4, excel.oLTextBorder);
                    sheet.setCellFormat(20, 5, excel.oLTextBorder);
                    sheet.setCellFormat(20, 6, excel.oLTextBorder);
                    sheet.setCellFormat(20, 7, excel.oLTextBorder);
                    sheet.setCellFormat(20, 8, excel.oLTextBorder);
                    sheet.setCellFormat(20, 9, excel.oLTextBorder);
                    sheet.setCellFormat(20, 10, excel.oLTextBorder);
                    sheet.setCellFormat(20, 11, excel.oLTextBorder);
                    sheet.writeStr(21, 0, "TOTAL INTEGRATED ITC AMOUNT", excel.oLTextBorderWrap);
                    // Integrated ITC per section; the note columns count eligible note lines only.
                    sheet.writeNum(21, 1, BrironexConvert.ToDouble(TotalIGSTITC), excel.oNumD2Border);
                    sheet.writeNum(21, 2, BrironexConvert.ToDouble(TotalIGSTITC2), excel.oNumD2Border);
                    sheet.writeStr(21, 3, "", excel.oLTextBoldBorder);
                    sheet.writeStr(21, 4, "", excel.oLTextBoldBorder);
                    sheet.writeNum(21, 5, BrironexConvert.ToDouble(TotalIGSTITCN), excel.oNumD2Border);
                    sheet.writeNum(21, 6, BrironexConvert.ToDouble(TotalIGSTITCN2), excel.oNumD2Border);
                    sheet.writeStr(21, 7, "", excel.oLTextBoldBorder);
                    sheet.writeStr(21, 8, "", excel.oLTextBoldBorder);
                    sheet.writeStr(21, 9, "", excel.oLTextBoldBorder);
                    sheet.writeStr(21, 10, "", excel.oLTextBoldBorder);
                    sheet.writeStr(21, 11, "", excel.oLTextBoldBorder);
                    sheet.writeStr(22, 0, "TOTAL CENTRAL ITC AMOUNT", excel.oLTextBorderWrap);
                    sheet.writeNum(22, 1, BrironexConvert.ToDouble(TotalCGSTITC), excel.oNumD2Border);
                    sheet.writeNum(22, 2, BrironexConvert.ToDouble(TotalCGSTITC2), excel.oNumD2Border);
                    sheet.writeStr(22, 3, "", excel.oLTextBoldBorder);
                    sheet.writeStr(22, 4, "", excel.oLTextBoldBorder);
                    sheet.writeNum(22, 5, BrironexConvert.ToDouble(TotalCGSTITCN), excel.oNumD2Border);
                    sheet.writeNum(22, 6, BrironexConvert.ToDouble(TotalCGSTITCN2), excel.oNumD2Border);
                    sheet.writeStr(22, 7, "", excel.oLTextBoldBorder);
                    sheet.writeStr(22, 8, "", excel.oLTextBoldBorder);
                    sheet.writeStr(22, 9, "", excel.oLTextBoldBorder);
                    sheet.writeStr(22, 10, "", excel.oLTextBoldBorder);
                    sheet.writeStr(22, 11, "", excel.oLTextBoldBorder);
                    sheet.writeStr(23, 0, "TOTAL STATE OR UT ITC AMOUNT", excel.oLTextBorderWrap);
                    sheet.writeNum(23, 1, BrironexConvert.ToDouble(TotalSGSTITC), excel.oNumD2Border);
                    sheet.writeNum(23, 2, BrironexConvert.ToDouble(TotalSGSTITC2), excel.oNumD2Border);
                    sheet.writeStr(23, 3, "", excel.oLTextBoldBorder);
                    sheet.writeStr(23, 4, "", excel.oLTextBoldBorder);
                    sheet.writeNum(23, 5, BrironexConvert.ToDouble(TotalSGSTITCN), excel.oNumD2Border);
                    sheet.writeNum(23, 6, BrironexConvert.ToDouble(TotalSGSTITCN2), excel.oNumD2Border);
                    sheet.writeStr(23, 7, "", excel.oLTextBoldBorder);
                    sheet.writeStr(23, 8, "", excel.oLTextBoldBorder);
                    sheet.writeStr(23, 9, "", excel.oLTextBoldBorder);
                    sheet.writeStr(23, 10, "", excel.oLTextBoldBorder);
                    sheet.writeStr(23, 11, "", excel.oLTextBoldBorder);
                    sheet.writeStr(24, 0, "TOTAL CESS ITC AMOUNT", excel.oLTextBorderWrap);
                    sheet.writeNum(24, 1, BrironexConvert.ToDouble(TotalCessITC), excel.oNumD2Border);
                    sheet.writeNum(24, 2, BrironexConvert.ToDouble(TotalCessITC2), excel.oNumD2Border);
                    sheet.writeStr(24, 3, "", excel.oLTextBoldBorder);
                    sheet.writeStr(24, 4, "", excel.oLTextBoldBorder);
                    sheet.writeNum(24, 5, BrironexConvert.ToDouble(TotalCessITCN), excel.oNumD2Border);
                    sheet.writeNum(24, 6, BrironexConvert.ToDouble(TotalCessITCN2), excel.oNumD2Border);
                    sheet.writeStr(24, 7, "", excel.oLTextBoldBorder);
                    sheet.writeStr(24, 8, "", excel.oLTextBoldBorder);
                    sheet.writeStr(24, 9, "", excel.oLTextBoldBorder);
                    sheet.writeStr(24, 10, "", excel.oLTextBoldBorder);
                    sheet.writeStr(24, 11, "", excel.oLTextBoldBorder);
                    // Saves the workbook to Path and sets the message that opens the error file.
                    excel.oBook.save(Path);
                    strExport = "Excel File " + Path + " Generated";
                }
                // Written after either export branch: the status message followed by all
                // validation messages, in a temp folder under the executable directory.
                // WriteAllText replaces any file left by an earlier run.
                File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\GSTR2Error.txt", strExport + sbErrors.ToString());
            }
            catch (Exception Ex)
            {
                // Failures anywhere in the fetch, build or save are logged through
                // GlobalError.ErrorHandling with the message and then thrown on to the caller, so
                // no error file is written for a run that fails before that point.
                SystemClass.GlobalError.ErrorHandling(100, Ex, true, Ex.Message, "GenerateR1");
                throw Ex;
            }

        }
        /// <summary>
        /// Reads a JSON return from Path and stores it with links to local purchases, but only when
        /// the file's gstin equals the branch GSTIN. File items become Status P rows. Matching
        /// registered purchases, found by invoice number or by partial number and value within 10,
        /// have their IDs written onto those rows. Purchases with no match become Status M rows
        /// carrying their own amounts. Returns the file's return period when imported and an empty
        /// string otherwise.
        /// </summary>
        public string blImportJson(string Path, DataTable LocationFilter)
        {
            string Error = "";
            // The whole file is read and deserialized onto RootObject_GSTR2, with JSON properties
            // matched to that class's members by name.
            string json = File.ReadAllText(Path);
            RootObject_GSTR2 objRoot = JsonConvert.DeserializeObject<RootObject_GSTR2>(json);
            // An exact, case-sensitive comparison without trimming, unlike the trimmed,
            // upper-cased GSTIN tests in blGenerateData.
            if (objRoot.gstin == objSystemDef.BranchGSTIN)
            {
                // Error carries the return period, which becomes the method's return value after
                // an import.
                Error = objRoot.fp;
                // cnt numbers invoices. It rises once per file invoice, so all items of one
                // invoice share a PKID, and it continues through the unmatched purchases added
                // later so their PKIDs follow on.
                int cnt = 0;
                DataSet ds = new DataSet();
                // dtHSSN holds the file rows; dtHSSN2 becomes its schema copy for local-only rows.
                System.Data.DataTable dtHSSN = new System.Data.DataTable();
                System.Data.DataTable dtHSSN2 = new System.Data.DataTable();

                DataRow row;
                // The first columns mirror the JSON invoice and item fields, and the P-prefixed
                // columns carry the local purchase amounts. FKPurchaseID and FKSeriesID link a row
                // to a local purchase, and Status separates file rows from local-only rows.
                dtHSSN.Columns.Add("PKID", typeof(Int64));
                dtHSSN.Columns.Add("GSTIN", typeof(string));
                dtHSSN.Columns.Add("RetPeriod", typeof(string));
                dtHSSN.Columns.Add("ctin", typeof(string));
                dtHSSN.Columns.Add("cfs", typeof(string));
                dtHSSN.Columns.Add("val", typeof(decimal));
                dtHSSN.Columns.Add("inv_typ", typeof(string));
                dtHSSN.Columns.Add("flag", typeof(string));
                dtHSSN.Columns.Add("pos", typeof(string));
                dtHSSN.Columns.Add("updby", typeof(string));
                dtHSSN.Columns.Add("InvDate", typeof(DateTime));
                dtHSSN.Columns.Add("InvNo", typeof(string));
                dtHSSN.Columns.Add("cflag", typeof(string));
                dtHSSN.Columns.Add("Checksum", typeof(string));
                dtHSSN.Columns.Add("ItemNo", typeof(Int32));
                dtHSSN.Columns.Add("Taxable", typeof(decimal));
                dtHSSN.Columns.Add("TaxRate", typeof(decimal));
                dtHSSN.Columns.Add("TaxAmt", typeof(decimal));
                dtHSSN.Columns.Add("IGSTAmt", typeof(decimal));
                dtHSSN.Columns.Add("CGSTAmt", typeof(decimal));
                dtHSSN.Columns.Add("SGSTAmt", typeof(decimal));
                dtHSSN.Columns.Add("Cess", typeof(decimal));
                dtHSSN.Columns.Add("ITCIGST", typeof(decimal));
                dtHSSN.Columns.Add("ITCCGST", typeof(decimal));
                dtHSSN.Columns.Add("ITCSGST", typeof(decimal));
                dtHSSN.Columns.Add("ITCCess", typeof(decimal));
                dtHSSN.Columns.Add("Eligiblity", typeof(string));
                dtHSSN.Columns.Add("ReverseCharge", typeof(string));
                dtHSSN.Columns.Add("FKPurchaseID", typeof(Int64));
                dtHSSN.Columns.Add("FKSeriesID", typeof(Int64));
                dtHSSN.Columns.Add("PTaxable", typeof(decimal));
                dtHSSN.Columns.Add("PTaxAmt", typeof(decimal));
                dtHSSN.Columns.Add("PIGSTAmt", typeof(decimal));
                dtHSSN.Columns.Add("PCGSTAmt", typeof(decimal));
                dtHSSN.Columns.Add("PSGSTAmt", typeof(decimal));
                dtHSSN.Columns.Add("PCess", typeof(decimal));
                dtHSSN.Columns.Add("Status", typeof(string));
                dtHSSN.Columns.Add("FKUserID", typeof(long));
                // Only dtHSSN belongs to the DataSet; the local-only rows collect in a separate
                // copy and are merged into it at the end.
                ds.Tables.Add(dtHSSN);


                // Clone copies the columns without rows, so dtHSSN2 has the same schema and starts
                // empty.
                dtHSSN2 = dtHSSN.Clone();
                // Without a b2b section no file rows are created, and every qualifying local
                // purchase of the period then ends up as a Status M row.
                if (objRoot.b2b != null)
                {
                    foreach (B2b_GSTR2 b2b in objRoot.b2b)
                    {
                        foreach (Inv_GSTR2 objInv in b2b.inv)
                        {
                            cnt++;
                            foreach (Itm_GSTR2 objItm in objInv.itms)
                            {
                                // One row per item, with the invoice-level fields repeated on each
                                // item row of the invoice.
                                row = dtHSSN.NewRow();
                                row["PKID"] = cnt;
                                row["GSTIN"] = objRoot.gstin;
                                row["RetPeriod"] = objRoot.fp;
                                row["ctin"] = b2b.ctin;
                                row["cfs"] = b2b.cfs;
                                // val is the invoice value, later compared against BillAmt in the
                                // fallback match.
                                row["val"] = objInv.val;
                                row["inv_typ"] = objInv.inv_typ;
                                row["flag"] = objInv.flag;
                                row["pos"] = objInv.pos;
                                row["updby"] = objInv.updby;
                                // The invoice date string is split by position: characters 0-1
                                // give the day, 3-4 the month and 6-9 the year. It must therefore
                                // have a two-digit day, two-digit month and four-digit year
                                // separated by single characters.
                                row["InvDate"] = new DateTime(BrironexConvert.ToInt16(objInv.idt.Substring(6, 4)), BrironexConvert.ToInt16(objInv.idt.Substring(3, 2)), BrironexConvert.ToInt16(objInv.idt.Substring(0, 2)));
                                row["InvNo"] = objInv.inum;
                                row["cflag"] = objInv.cflag;
                                row["Checksum"] = objInv.chksum;
                                // ItemNo keeps the item number given in the file.
                                row["ItemNo"] = objItm.num;
                                row["Taxable"] = objItm.itm_det.txval;
                                row["TaxRate"] = objItm.itm_det.rt;
                                // TaxAmt adds all four tax amounts, cess included: IGST 18, no
                                // CGST or SGST and cess 1 give 19.
                                row["TaxAmt"] = BrironexConvert.ToDecimal(objItm.itm_det.iamt) + BrironexConvert.ToDecimal(objItm.itm_det.camt) + BrironexConvert.ToDecimal(objItm.itm_det.samt) + BrironexConvert.ToDecimal(objItm.itm_det.csamt);
                                row["IGSTAmt"] = BrironexConvert.ToDecimal(objItm.itm_det.iamt);
                                row["CGSTAmt"] = BrironexConvert.ToDecimal(objItm.itm_det.camt);
                                row["SGSTAmt"] = BrironexConvert.ToDecimal(objItm.itm_det.samt);
                                row["Cess"] = BrironexConvert.ToDecimal(objItm.itm_det.csamt);

                                // Items without an itc block get zero ITC and an empty
                                // eligibility.
                                if (objItm.itc != null)
                                {
                                    row["ITCIGST"] = BrironexConvert.ToDecimal(objItm.itc.tx_i);
                                    row["ITCCGST"] = BrironexConvert.ToDecimal(objItm.itc.tx_c);
                                    row["ITCSGST"] = BrironexConvert.ToDecimal(objItm.itc.tx_s);
                                    row["ITCCess"] = BrironexConvert.ToDecimal(objItm.itc.tx_cs);
                                    row["Eligiblity"] = objItm.itc.elg;
                                }
                                else
                                {
                                    row["ITCIGST"] = BrironexConvert.ToDecimal(0);
                                    row["ITCCGST"] = BrironexConvert.ToDecimal(0);
                                    row["ITCSGST"] = BrironexConvert.ToDecimal(0);
                                    row["ITCCess"] = BrironexConvert.ToDecimal(0);
                                    row["Eligiblity"] = "";
                                }
                                row["ReverseCharge"] = objInv.rchrg;
                                // File rows get Status P; the local-only rows added later get M.
                                row["Status"] = "P";
                                // The user ID comes from the static
                                // SystemClass.General.objSystemDef, not from the instance's
                                // objSystemDef.
                                row["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                                dtHSSN.Rows.Add(row);
                            }
                        }
                    }
                }
                // The return period is read as two month digits followed by four year digits. The
                // purchases fetched run from the first through the last day of that month.
                string strMonth = objRoot.fp.Substring(0, 2);
                string strYear = objRoot.fp.Substring(2, 4);
                DateTime TempMonth = new DateTime(BrironexConvert.ToInt16(strYear), BrironexConvert.ToInt16(strMonth), 1);
                DateTime FinalToDate = SystemClass.General.LastDayofMonth(TempMonth);
                string[] pParameters1 = { "TrnType", "DateFrom", "DateUpto", "FKUserID", "IsConsolidated" };
                // Same TrnType list as the first pass of blGenerateData, always consolidated and
                // for the globally stored user.
                object[] pValues1 = { "'PurchaseInvoice','PurchaseCrNote','SalesTaxInvoice'", TempMonth, FinalToDate, SystemClass.General.objSystemDef.UserID, true };
                DataSet ds1 = SystemClass.GlobalConnection.GetDataSet("uspGetGSTDetails", pParameters1, pValues1, ConnectionString);
                foreach (DataRow row1 in ds1.Tables[0].Rows)
                {
                    // Only registered lines with a nonzero combined rate, the ones blGenerateData
                    // puts into b2b, are matched; the branch GSTIN is not excluded here.
                    if (BrironexConvert.ToString(row1["PartyGSTType"]) == "R" && BrironexConvert.ToDecimal(row1["IGSTRate"]) + BrironexConvert.ToDecimal(row1["CGSTRate"]) + BrironexConvert.ToDecimal(row1["SGSTRate"]) > 0)
                    {
                        // First try: file rows with the same supplier GSTIN and the exact invoice
                        // number. The Checksum test limits the search to rows whose checksum is
                        // non-empty.
                        DataRow[] ExistRow = dtHSSN.Select("ctin='" + row1["GSTNo"] + "' And InvNo='" + row1["RefNo"] + "' And Checksum<>'' ");
                        if (ExistRow.Length == 0)
                        {
                            // Fallback: the file invoice number only has to contain the local
                            // RefNo, and the invoice values may differ by up to 10. RefNo 45 with
                            // BillAmt 1175 matches a file invoice INV/45 of value 1180, since the
                            // gap of 5 is within 10.
                            ExistRow = dtHSSN.Select("ctin='" + row1["GSTNo"] + "' And InvNo Like '%" + row1["RefNo"] + "%' And Abs(val-" + row1["BillAmt"] + ")<=10 And Checksum<>''");
                        }
                        if (ExistRow.Length != 0)
                        {
                            // All matched file rows, one per item, get the same purchase and
                            // series IDs. A purchase with several lines repeats this for each
                            // line, writing the same values again.
                            foreach (DataRow matchRow in ExistRow)
                            {
                                matchRow["FKPurchaseID"] = row1["ID"];
                                matchRow["FKSeriesID"] = row1["FKSeriesID"];
                            }
                        }
                        else
                        {
                            // An unmatched purchase first gets one header row per FKSeriesID and
                            // FKPurchaseID pair, carrying ItemNo 1 and the rate of its first line
                            // but no amounts yet.
                            DataRow[] ExistRow2 = dtHSSN2.Select("FKSeriesID=" + row1["FKSeriesID"] + " And FKPurchaseID=" + row1["ID"] + "");
                            if (ExistRow2.Length == 0)
                            {
                                // cnt rises once per unmatched purchase, continuing after the file
                                // invoices, so these PKIDs do not repeat theirs.
                                cnt++;
                                row = dtHSSN2.NewRow();
                                row["PKID"] = cnt;
                                row["GSTIN"] = objRoot.gstin;
                                row["RetPeriod"] = objRoot.fp;
                                row["ctin"] = row1["GSTNo"];
                                // Local-only rows carry an empty invoice number and checksum,
                                // invoice type R and reverse charge N.
                                row["InvNo"] = "";
                                row["inv_typ"] = "R";
                                row["Checksum"] = "";
                                row["pos"] = row1["StateCode"];
                                row["ReverseCharge"] = "N";
                                row["FKPurchaseID"] = row1["ID"];
                                row["FKSeriesID"] = row1["FKSeriesID"];
                                row["Status"] = "M";
                                row["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                                // Eligibility here is the raw InputType code from the procedure,
                                // not relabelled as in blGenerateData.
                                row["Eligiblity"] = row1["InputType"];
                                row["ItemNo"] = 1;
                                row["TaxRate"] = BrironexConvert.ToDecimal(row1["IGSTRate"]) + BrironexConvert.ToDecimal(row1["CGSTRate"]) + BrironexConvert.ToDecimal(row1["SGSTRate"]);
                                dtHSSN2.Rows.Add(row);
                            }
                            // The line's amounts then go to the row of that purchase with the same
                            // combined rate; right after a header is created, this lookup finds
                            // it, so the first line fills it. Lines of 100 and 50 at 18% and 200
                            // at 5% give the header row (ItemNo 1, 18%) PTaxable 150. They also
                            // give a second row (ItemNo 2, 5%) with PTaxable 200.
                            DataRow[] ExistRow1 = dtHSSN2.Select("FKPurchaseID=" + row1["ID"] + " And FKSeriesID=" + row1["FKSeriesID"] +
                                " And TaxRate=" + (BrironexConvert.ToDecimal(row1["IGSTRate"]) + BrironexConvert.ToDecimal(row1["CGSTRate"]) + BrironexConvert.ToDecimal(row1["SGSTRate"])) + "");
                            if (ExistRow1.Length != 0)
                            {
                                // Same purchase and rate, so the amounts accumulate into the P
                                // columns.
                                ExistRow1[0]["PTaxable"] = BrironexConvert.ToDecimal(ExistRow1[0]["PTaxable"]) + BrironexConvert.ToDecimal(row1["TaxableAmt"]);
                                ExistRow1[0]["PTaxAmt"] = BrironexConvert.ToDecimal(ExistRow1[0]["PTaxAmt"]) + BrironexConvert.ToDecimal(row1["IGSTAmt"]) + BrironexConvert.ToDecimal(row1["CGSTAmt"]) + BrironexConvert.ToDecimal(row1["SGSTAmt"]) + BrironexConvert.ToDecimal(row1["CessAmt"]);
                                ExistRow1[0]["PIGSTAmt"] = BrironexConvert.ToDecimal(ExistRow1[0]["PIGSTAmt"]) + BrironexConvert.ToDecimal(row1["IGSTAmt"]);
                                ExistRow1[0]["PCGSTAmt"] = BrironexConvert.ToDecimal(ExistRow1[0]["PCGSTAmt"]) + BrironexConvert.ToDecimal(row1["CGSTAmt"]);
                                ExistRow1[0]["PSGSTAmt"] = BrironexConvert.ToDecimal(ExistRow1[0]["PSGSTAmt"]) + BrironexConvert.ToDecimal(row1["SGSTAmt"]);
                                ExistRow1[0]["PCess"] = BrironexConvert.ToDecimal(ExistRow1[0]["PCess"]) + BrironexConvert.ToDecimal(row1["CessAmt"]);
                            }
                            else
                            {
                                // The next item number for the purchase is its highest ItemNo plus
                                // one. The header row guarantees a 1 exists, so the first extra
                                // rate gets 2.
                                int intItem = BrironexConvert.ToInt16(dtHSSN2.Compute("Max(ItemNo)", "FKPurchaseID=" + row1["ID"] + " And FKSeriesID=" + row1["FKSeriesID"])) + 1;
                                row = dtHSSN2.NewRow();
                                // Extra rate rows reuse the current cnt, so they share a PKID with
                                // their purchase's header row.
                                row["PKID"] = cnt;
                                row["GSTIN"] = objRoot.gstin;
                                row["RetPeriod"] = objRoot.fp;
                                row["ctin"] = row1["GSTNo"];
                                row["inv_typ"] = "R";
                                row["InvNo"] = "";
                                row["Checksum"] = "";
                                row["pos"] = row1["StateCode"];
                                row["ReverseCharge"] = "N";
                                row["FKPurchaseID"] = row1["ID"];
                                row["FKSeriesID"] = row1["FKSeriesID"];
                                row["Eligiblity"] = row1["InputType"];
                                row["ItemNo"] = intItem;
                                row["TaxRate"] = BrironexConvert.ToDecimal(row1["IGSTRate"]) + BrironexConvert.ToDecimal(row1["CGSTRate"]) + BrironexConvert.ToDecimal(row1["SGSTRate"]);
                                row["PTaxable"] = BrironexConvert.ToDecimal(row1["TaxableAmt"]);
                                // PTaxAmt totals the four tax amounts of the line.
                                row["PTaxAmt"] = BrironexConvert.ToDecimal(row1["IGSTAmt"]) + BrironexConvert.ToDecimal(row1["cGSTAmt"]) + BrironexConvert.ToDecimal(row1["SGSTAmt"]) + BrironexConvert.ToDecimal(row1["CessAmt"]);
                                row["PIGSTAmt"] = BrironexConvert.ToDecimal(row1["IGSTAmt"]);
                                row["PCGSTAmt"] = BrironexConvert.ToDecimal(row1["CGSTAmt"]);
                                row["PSGSTAmt"] = BrironexConvert.ToDecimal(row1["SGSTAmt"]);
                                row["PCess"] = BrironexConvert.ToDecimal(row1["CessAmt"]);
                                row["Status"] = "M";
                                row["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                                dtHSSN2.Rows.Add(row);
                            }
                        }
                    }
                }
                // AcceptChanges marks the local-only rows unchanged before the merge. dtHSSN has
                // no primary key, so Merge appends them rather than matching existing rows, and
                // the DataSet is then accepted as a whole.
                dtHSSN2.AcceptChanges();
                dtHSSN.Merge(dtHSSN2);
                ds.AcceptChanges();
                // The whole DataSet, file rows and local-only rows together, goes to
                // uspImportGSTR2 through SetAddDataXML.
                SystemClass.GlobalConnection.SetAddDataXML("uspImportGSTR2", ds, ConnectionString);
            }
            return Error;
        }
        /// <summary>
        /// Rebuilds a JSON return from the rows uspGenerateR2JsonData returns and writes it to
        /// Path. Rows are grouped by supplier GSTIN into b2b entries and by consecutive invoice
        /// number into invoices. Each row becomes one item, whose amounts come from either the
        /// local purchase columns or the file columns depending on Status.
        /// </summary>
        public void blExportJson(string Path)
        {
            DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspGenerateR2JsonData", ConnectionString);
            // The return period comes from the first row, so the first result table must contain
            // at least one row; Rows[0] on an empty table throws.
            string FP = BrironexConvert.ToString(ds.Tables[0].Rows[0]["RetPeriod"]);
            RootObject_GSTR2 objRoot = new RootObject_GSTR2();
            objRoot.gstin = objSystemDef.BranchGSTIN;
            objRoot.fp = FP;
            // Version and hash are fixed strings, not computed from the content.
            objRoot.version = "GST2.0";
            objRoot.hash = "Hash";
            // objB2b and objInv point at the current supplier and invoice; items are appended to
            // whichever invoice is current.
            B2b_GSTR2 objB2b = null;
            Inv_GSTR2 objInv = null;
            objRoot.b2b = new List<B2b_GSTR2>();

            // All rows, sorted by GSTIN. Grouping relies on this order: a new b2b entry starts
            // whenever the GSTIN differs from the previous row's, and a new invoice whenever the
            // invoice number differs. Rows of one invoice must therefore be adjacent after the
            // sort.
            DataRow[] drr = ds.Tables[0].Select("", "GSTIN Asc");
            string LastGSTIN = "";
            string CurrentGSTIN = "";
            string LastInvNo = string.Empty;
            string CurrentInvNo = string.Empty;
            int ItemNo = 0;
            foreach (DataRow dr in drr)
            {
                CurrentGSTIN = BrironexConvert.ToString(dr["GSTIN"]);
                if (LastGSTIN != CurrentGSTIN)
                {
                    objB2b = new B2b_GSTR2();
                    objRoot.b2b.Add(objB2b);
                    objB2b.ctin = CurrentGSTIN;
                    // cfs comes from the first row of each supplier.
                    objB2b.cfs = BrironexConvert.ToString(dr["CFS"]);
                    objB2b.inv = new List<Inv_GSTR2>();
                    LastGSTIN = CurrentGSTIN;
                    // Clearing LastInvNo makes the first row of a new supplier start a new
                    // invoice, even when its number equals the previous supplier's last one.
                    LastInvNo = "";
                }
                CurrentInvNo = BrironexConvert.ToString(dr["InvNo"]);
                if (LastInvNo != CurrentInvNo)
                {
                    objInv = new Inv_GSTR2();
                    objB2b.inv.Add(objInv);
                    // Invoice-level values come from the first row of each invoice; later rows of
                    // the same invoice only add items.
                    objInv.val = BrironexConvert.ToDouble(dr["InvValue"]);
                    objInv.inv_typ = BrironexConvert.ToString(dr["InvType"]);
                    // For rows other than Status M, the flag is M when Status is O and the Status
                    // text itself otherwise, and updby, cflag and the checksum are copied. Status
                    // M rows carry only the date and number besides the shared fields.
                    if (BrironexConvert.ToString(dr["Status"]) != "M")
                    {
                        if (BrironexConvert.ToString(dr["Status"]) == "O")
                        {
                            objInv.flag = "M";
                        }
                        else
                        {
                            objInv.flag = BrironexConvert.ToString(dr["Status"]);
                        }

                        objInv.updby = BrironexConvert.ToString(dr["updby"]);
                        objInv.cflag = BrironexConvert.ToString(dr["cFlag"]);
                        objInv.idt = BrironexConvert.ToString(dr["InvDate"]);
                        objInv.inum = BrironexConvert.ToString(dr["InvNo"]).Trim();
                        // Invoice number and checksum are trimmed before export.
                        objInv.chksum = BrironexConvert.ToString(dr["CheckSum"]).Trim();
                    }
                    else
                    {
                        objInv.idt = BrironexConvert.ToString(dr["InvDate"]);
                        objInv.inum = BrironexConvert.ToString(dr["InvNo"]).Trim();
                    }
                    // Place of supply, reverse charge and an empty item list are set for every new
                    // invoice.
                    objInv.pos = BrironexConvert.ToString(dr["Pos"]);
                    objInv.rchrg = BrironexConvert.ToString(dr["rchrg"]);
                    objInv.itms = new List<Itm_GSTR2>();
                    LastInvNo = CurrentInvNo;
                }
                // ItemNo is reset to 1 for every row and is used only when the row's own ItemNo is
                // zero, so such items are numbered 1.
                ItemNo = 1;
                // Each row becomes exactly one item under the current invoice.
                Itm_GSTR2 objItm = new Itm_GSTR2();
                objInv.itms.Add(objItm);
                if (BrironexConvert.ToInt16(dr["ItemNo"]) == 0)
                {
                    objItm.num = ItemNo;
                }
                else
                {
                    objItm.num = BrironexConvert.ToInt16(dr["ItemNo"]);
                }
                // Every item gets an itc block, even when all its ITC amounts are zero.
                objItm.itc = new Itc_GSTR2();
                objItm.itm_det = new ItmDet_GSTR2();
                objItm.itm_det.rt = BrironexConvert.ToInt16(dr["TaxRate"]);
                // Status O or M rows take their amounts from the P columns, and their ITC is set
                // equal to those same amounts. Other rows use the file amounts and the file ITC
                // columns.
                if (BrironexConvert.ToString(dr["Status"]) == "O" || BrironexConvert.ToString(dr["Status"]) == "M")
                {
                    objItm.itm_det.txval = BrironexConvert.ToDouble(dr["PTaxable"]);
                    objItm.itm_det.iamt = BrironexConvert.ToDouble(dr["PIGST"]);
                    objItm.itm_det.samt = BrironexConvert.ToDouble(dr["PSGST"]);
                    objItm.itm_det.camt = BrironexConvert.ToDouble(dr["PCGST"]);
                    objItm.itm_det.csamt = BrironexConvert.ToDouble(dr["PCess"]);
                    objItm.itc.elg = BrironexConvert.ToString(dr["Eligible"]);
                    objItm.itc.tx_i = BrironexConvert.ToDouble(dr["PIGST"]);
                    objItm.itc.tx_s = BrironexConvert.ToDouble(dr["PSGST"]);
                    objItm.itc.tx_c = BrironexConvert.ToDouble(dr["PCGST"]);
                    objItm.itc.tx_cs = BrironexConvert.ToDouble(dr["PCess"]);
                }
                else
                {
                    // File-side amounts and ITC are exported as stored, with eligibility from the
                    // Eligible column as in the other branch.
                    objItm.itm_det.txval = BrironexConvert.ToDouble(dr["Taxable"]);
                    objItm.itm_det.iamt = BrironexConvert.ToDouble(dr["IGST"]);
                    objItm.itm_det.samt = BrironexConvert.ToDouble(dr["SGST"]);
                    objItm.itm_det.camt = BrironexConvert.ToDouble(dr["CGST"]);
                    objItm.itm_det.csamt = BrironexConvert.ToDouble(dr["Cess"]);
                    objItm.itc.elg = BrironexConvert.ToString(dr["Eligible"]);
                    objItm.itc.tx_i = BrironexConvert.ToDouble(dr["ITCIGST"]);
                    objItm.itc.tx_s = BrironexConvert.ToDouble(dr["ITCSGST"]);
                    objItm.itc.tx_c = BrironexConvert.ToDouble(dr["ITCCGST"]);
                    objItm.itc.tx_cs = BrironexConvert.ToDouble(dr["ITCCess"]);
                }
            }
            // The whole object graph is serialized with default Json.NET settings and written over
            // any existing file at Path.
            string strJSON = JsonConvert.SerializeObject(objRoot);
            File.WriteAllText(Path, strJSON);
        }
    }
}
