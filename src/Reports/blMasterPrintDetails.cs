/*
 * Produces master print detail reports for products, customers, vendors and accounts. blViewData
 * picks a stored procedure from the exact report name and runs it with the same creation-date
 * range and sort column. SetColumnList builds the matching column set from the report flag. It
 * reads a one-letter report type after the ':RptType:' marker to choose a leading creation-date or
 * month column. SetParamList exposes only a date range input.
 */
using System;
using System.Data;

namespace BL.Reports
{
     class blMasterPrintDetails : blReports
     {
         public blMasterPrintDetails()
             : base()
         {
             // Only the parameterless constructor clears GetDataSP; the other constructor leaves
             // it as the base sets it.
             GetDataSP = "";
         }
         /// <summary>
         /// Hands the connection string and system objects to the base; blViewData passes
         /// ConnectionString to every GetDataSet call.
         /// </summary>
         public blMasterPrintDetails(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
             : base(ConnectionString, objSystemDef, objReturnTypes)
         {
         }
         /// <summary>
         /// ReportName must equal one of the four names exactly (case-sensitive ==); any other name
         /// skips every branch and returns a new DataSet with no tables. All four procedures get
         /// the same three parameters, with names and values matched by position between the two
         /// arrays.
         /// </summary>
         public DataSet blViewData(string ReportName, DateTime CreationDate, DateTime CreationDateTo, string OrderByCol)
         {
             DataSet dsVw = new DataSet();
             string[] ParameterNames = { "CreationDate","CreationDateTo","OrderByCol" };
             object[] Values = { CreationDate, CreationDateTo, OrderByCol };
             if (ReportName == "Product Print Details")
             {
                 dsVw = SystemClass.GlobalConnection.GetDataSet("uspProductGetAll", ParameterNames, Values, ConnectionString);
                 // Only the product report gets the attribute column set-up; customer, vendor and
                 // account datasets are returned as the procedure gives them.
                 SetBHCRAttrColumn(dsVw);
             }
             else if (ReportName == "Customer Print Details")
             {                 
                 dsVw = SystemClass.GlobalConnection.GetDataSet("uspCustomerGetAll", ParameterNames, Values, ConnectionString);
             }
             else if (ReportName == "Vendor Print Details")
             {
                 dsVw = SystemClass.GlobalConnection.GetDataSet("uspVendorGetAll", ParameterNames, Values, ConnectionString);
             }
             else if (ReportName == "Account Print Details")
             {
                 dsVw = SystemClass.GlobalConnection.GetDataSet("uspLedgerGetAll", ParameterNames, Values, ConnectionString);
             }
             return dsVw;
         }
         public override void SetColumnList(string ReportFlag)
         {
             base.SetColumnList(ReportFlag);
             // ind numbers columns from 0 in call order and keeps counting across the leading date
             // column and whichever section is chosen below, so with D or M the first entity
             // column sits at position 1.
             int ind = 0;
             // Takes the one character right after ':RptType:' (its start plus the marker's nine
             // characters); for a flag ending ':RptType:M' this yields M. If the marker is absent,
             // IndexOf returns -1 and the character at index 8 is read instead, and a flag too
             // short for the computed index makes Substring throw.
             string rpttype = ReportFlag.Substring(ReportFlag.IndexOf(":RptType:") + 9, 1);
             // D puts CreationDate first; M puts CreateMonth first and adds CreationDate later in
             // each section, just before CreatedByUser; any other letter gives no leading date
             // column.
             if (rpttype == "D")
             {
                 AddDateColumn("CreationDate", "Creation Date", 15, true, true, ind++, DBNull.Value, true);
             }
             if (rpttype == "M")
             {
                 AddStringColumn("CreateMonth", "Month", 12, true, true, ind++, DBNull.Value, true);
             }
             // Sections are tested in order with Contains, so a flag holding Product wins over
             // Customer, Vendor and Account, and a flag holding none of the four gets only the
             // leading date column, if any.
             if (ReportFlag.Contains("Product"))
             {
                 AddStringColumn("Product", "Product", 25, true, true, ind++, 'y');
                 AddStringColumn("Category", "Category", 15, true, true, ind++, 'y');
                 AddStringColumn("NameToDisplay", "Name To Display", 30, true, true, ind++, 'y');
                 AddStringColumn("Brand", "Brand", 15, true, true, ind++, 'y');
                 AddStringColumn("GroupName", "Group Name", 20, true, true, ind++, 'y');
                 AddStringColumn("Manufacturer", "Manufacturer", 20, false, false, ind++, 'x');
                 AddStringColumn("Strength", "Strength", 15, true, true, ind++, 'y');
                 AddStringColumn("CurrQty", "Qty", 10, true, true, ind++, 'y');
                 AddStringColumn("SalesTax", "Sales Tax", 12, true, true, ind++, 'y');
                 AddStringColumn("PurchaseTax", "Purchase Tax", 12, true, true, ind++, 'y');
                 AddStringColumn("Alias", "Alias", 15, true, true, ind++, 'y');
                 AddStringColumn("MRP", "MRP", 10, true, true, ind++, 'y');
                 AddStringColumn("SaleRate", "Sale Rate", 10, true, true, ind++, 'y');
                 AddStringColumn("Unit1", "Unit1", 10, false, false, ind++, 'y');
                 AddStringColumn("Unit2", "Unit2", 10, false, false, ind++, 'y');
                 AddStringColumn("Description", "Description", 50, false, false, ind++, 'y');
                 AddStringColumn("Generic1", "Generic1", 50, false, false, ind++, 'y');
                 AddStringColumn("Generic2", "Generic2", 50, false, false, ind++, 'y');
                 AddStringColumn("Schedule", "Schedule", 50, false, false, ind++, 'y');
                 AddStringColumn("CompanyName", "Marketing Company", 50, false, false, ind++, false);
                 AddStringColumn("HSNCODE", "HSN", 20, false, false, ind++, 'y');
                 AddMultiColumn("Attribute", "Attribute", 18, false, false, ind++, false);
                 if (rpttype == "M")
                 {
                     AddDateColumn("CreationDate", "Creation Date", 15, true, true, ind++, DBNull.Value, false);
                 }
                 AddStringColumn("CreatedByUser", "Created By User", 15, true, true, ind++, 'y');
                 AddStringColumn("Remarks", "Remarks", 50, false, false, ind++, 'y');
                 
             }
             else if(ReportFlag.Contains("Customer"))
             {
                 AddStringColumn("Customer", "Customer", 20, true, true, ind++, 'y');
                 AddStringColumn("Alias", "Alias", 15, false, false, ind++, 'y');
                 AddStringColumn("Address", "Address", 30, true, true, ind++, 'y');
                 AddStringColumn("Station", "Station", 15, true, true, ind++, 'y');
                 AddStringColumn("Pincode", "Pincode", 15, true, true, ind++, 'y');
                 AddStringColumn("Phone1", "Phone", 15, true, true, ind++, 'y');
                 AddStringColumn("Phone2", "Mobile", 15, true, true, ind++, 'y');
                 AddStringColumn("Email", "Email", 15, true, true, ind++, 'y');
                 AddStringColumn("Website", "Website", 15, true, true, ind++, 'y');
                 AddDateColumn("DOB", "DOB", 15, true, true, ind++);
                 AddDateColumn("DOW", "DOW", 15, true, true, ind++);
                 AddStringColumn("Bank", "Bank", 15, true, true, ind++, 'y');
                 AddStringColumn("Account", "Account", 15, true, true, ind++, 'y');
                 AddStringColumn("ReferBy", "ReferBy", 15, false, false, ind++, 'y');
                 AddStringColumn("ReferByPD", "Price/Disc.Ref.", 15, false, false, ind++, 'y');
                 if (rpttype == "M")
                 {
                     AddDateColumn("CreationDate", "Creation Date", 15, true, true, ind++, DBNull.Value, false);
                 }
                 AddStringColumn("CreatedByUser", "Created By User", 15, true, true, ind++, 'y');
                 AddStringColumn("Remarks", "Remarks", 50, false, false, ind++, 'y');
             }
             else if (ReportFlag.Contains("Vendor"))
             {
                 AddStringColumn("Vendor", "Vendor", 20, true, true, ind++, 'y');
                 AddStringColumn("Alias", "Alias", 15, false, false, ind++, 'y');
                 AddStringColumn("Address", "Address", 30, true, true, ind++, 'y');
                 AddStringColumn("Station", "Station", 15, true, true, ind++, 'y');
                 AddStringColumn("Pincode", "Pincode", 15, true, true, ind++, 'y');
                 AddStringColumn("Phone1", "Phone", 15, true, true, ind++, 'y');
                 AddStringColumn("Phone2", "Mobile", 15, true, true, ind++, 'y');
                 AddStringColumn("Email", "Email", 15, true, true, ind++, 'y');
                 AddStringColumn("Website", "Website", 15, true, true, ind++, 'y');
                 AddDateColumn("DOB", "DOB", 15, true, true, ind++);
                 AddDateColumn("DOW", "DOW", 15, true, true, ind++);
                 AddStringColumn("Bank", "Bank", 15, true, true, ind++, 'y');
                 AddStringColumn("Account", "Account", 15, true, true, ind++, 'y');
                 AddStringColumn("ReferBy", "ReferBy", 15, false, false, ind++, 'y');
                 AddStringColumn("ReferByPD", "Price/Disc.Ref.", 15, false, false, ind++, 'y');
                 if (rpttype == "M")
                 {
                     AddDateColumn("CreationDate", "Creation Date", 15, true, true, ind++, DBNull.Value, false);
                 }
                 AddStringColumn("CreatedByUser", "Created By User", 15, true, true, ind++, 'y');
                 AddStringColumn("Remarks", "Remarks", 50, false, false, ind++, 'y');
             }
             else if (ReportFlag.Contains("Account"))
             {
                 // The account section carries the current balance amount and its Cr/Dr text in
                 // place of the email, website, date and bank fields used by customers and
                 // vendors.
                 AddStringColumn("Account", "Account", 20, true, true, ind++, 'y');
                 AddStringColumn("Alias", "Alias", 15, false, false, ind++, 'y');
                 AddStringColumn("AccountGroup", "Account Group", 20, true, true, ind++, 'y');
                 AddStringColumn("Address", "Address", 30, true, true, ind++, 'y');
                 AddStringColumn("Station", "Station", 20, true, true, ind++, 'y');
                 AddStringColumn("Pincode", "Pincode", 20, true, true, ind++, 'y');
                 AddStringColumn("Phone1", "Phone", 20, true, true, ind++, 'y');
                 AddStringColumn("Phone2", "Mobile", 20, true, true, ind++, 'y');
                 AddAmountColumn("CurrBal", "CurrBal", 15, true, true, ind++);
                 AddStringColumn("CurrBalCrDr", "CurrBalCrDr", 20, true, true, ind++, 'y');
                 if (rpttype == "M")
                 {
                     AddDateColumn("CreationDate", "Creation Date", 15, true, true, ind++, DBNull.Value, false);
                 }
                 AddStringColumn("CreatedByUser", "Created By User", 15, true, true, ind++, 'y');
                 AddStringColumn("Remarks", "Remarks", 50, false, false, ind++, 'y');
             }
         }
         /// <summary>
         /// Exposes only the Date Range input on the home tab, with no default value passed, and
         /// sets ParamCount to 2.
         /// </summary>
         public override void SetParamList(string ReportFlag)
         {
             base.SetParamList(ReportFlag);
             AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 100, 100, true);
             ParamCount = 2;             
         }
     }
}
