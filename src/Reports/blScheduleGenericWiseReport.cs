/*
 * Builds a Sale or Purchase register from the uspScheduleGenericWiseReport procedure and can
 * export its rows as a JSON file. RptType is chosen at construction and shapes both the query
 * parameters and the column captions. blViewData sends the filters to the base report's data call.
 * SetColumnList and SetParamList describe the grid and the filter controls. blGenerateJSon then
 * walks the first result table, groups consecutive rows by generic name and brand, and writes the
 * NDPSData object graph to disk.
 */
using System;
using System.Data;
using System.Globalization;
using System.Collections.Generic;
using System.IO;
using GeneralClass;
using SystemClass;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace BL.Reports
{
   internal class blScheduleGenericWiseReport : blReports
    {
        /// <summary>
        /// Defaults to "S"; only the one-argument constructor replaces it, so an instance built
        /// with a connection string always reports as Sale.
        /// </summary>
        string RptType = "S";
        public blScheduleGenericWiseReport(string RptType)
        {
            GetDataSP = "uspScheduleGenericWiseReport";
            this.RptType = RptType;
        }
        public blScheduleGenericWiseReport(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspScheduleGenericWiseReport";
        }

        /// <summary>
        /// The field names in Fld and the values in obj are paired by position, so any new filter
        /// must go into both arrays at the same index.
        /// </summary>
        public DataSet blViewData(DateTime FromDate, DateTime ToDate, DataTable ProductFilter, DataTable LocationFilter, DataTable SeriesFilter, bool IsChallan, bool IsReturn, bool IsUnit1, bool Refrence)
        {
            DataSet ds = new DataSet();
            string[] Fld = { "RptType", "FromDate", "ToDate", "ProductFilter", "LocationFilter", "SeriesFilter", "IsChallan", "IsReturn", "IsUnit1", "Refrence" };
            Object[] obj = { RptType, FromDate, ToDate, ProductFilter, LocationFilter, SeriesFilter, IsChallan, IsReturn, IsUnit1, Refrence };
            return blGetReportData(Fld, obj);
        }
        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
           
            int seqNo = 0;
            string caption = "Purchase";
            // Any RptType other than "S" falls through to the Purchase captions, both here and for
            // the Party column below.
            if (RptType == "S")
            {
                caption = "Sale";
            }
            AddStringColumn("SRNO", "S.No.", 10, true, true, seqNo++, 'x');
            if (RptType == "S")
            {
                AddStringColumn("Party", "Name of Firm to whom Sold", 30, true, true, seqNo++, 'x');
            }
            else
            {
                AddStringColumn("Party", "Name of Purchase Firm", 30, true, true, seqNo++, 'x');

            }
                AddStringColumn("State", "State", 30, false, false, seqNo++, 'x');
            AddStringColumn("LicNo", "License No.", 20, false, false, seqNo++, 'x');
            AddDateColumn("LicExpDate", "License Expiry Date", 12, false, false, seqNo++, DBNull.Value);
            AddStringColumn("NameToDisplay", "Name of Drug", 30, true, true, seqNo++, 'x');
            AddStringColumn("Strength", "Strength", 20, false, false, seqNo++, DBNull.Value);
            AddStringColumn("Batch","B.No.", 20, true, true, seqNo++, 'x');
            AddDateColumn("ExpiryDate", "Exp.Date", 12, true, true, seqNo++, DBNull.Value);
            // The invoice number and date captions take the prefix, giving for example "Sale
            // Invoice Number" when RptType is "S".
            AddStringColumn("SeriesNo", caption + " Invoice Number", 18, true, true, seqNo++, 'x');
            AddDateColumn("EntryDate", caption + " Invoice Date", 18, true, true, seqNo++, 'x');
            AddQtyColumn("Qty","Qty.of tab/cap./bottles for Syrups/inj.etc.in numbers", 22, true, true, seqNo++, true, true, 'x');
            AddStringColumn("Unit2", "Type of Dosage Form", 10, false, false, seqNo++, 'x');
            AddColumn("ProdConv1", "Pack Size",10,false,false,DBNull.Value,typeof(decimal),seqNo++, false, false, 'x');
        }
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(DateTime), ReportFlag, "", 1, 0, "", 0, 0);
            AddParam("btnProductFilter", "btnProductFilter", typeof(string), ReportFlag, "rgb1", 2, 2, "Product", 0, 100);
            AddParam("btnSeriesFilter", "btnSeriesFilter", typeof(string), ReportFlag, "rgb1", 3, 4, "Series", 0, 100);
            AddParam("ConsiderChallan", "CheckBox", typeof(bool), ReportFlag, "rgb2", 4, 5, "Include Challan",130, 0);
            AddParam("ConsiderReturn", "CheckBox", typeof(bool), ReportFlag, "rgb2", 5, 6, "Include Return",130, 0);
            AddParam("PrintQty(Unit1)", "CheckBox", typeof(bool), ReportFlag, "rgb3", 6, 7, "Print Qty(Unit1)",130, 0);
            AddParam("PrintRefrence", "CheckBox", typeof(bool), ReportFlag, "rgb3", 7, 8, "Print Refrence",130, 0);
            // Set by hand after the base parameters and the seven added here.
            ParamCount = 9;
        }

        /// <summary>
        /// Needs a table that carries GenericName and TranType besides the grid columns, and that
        /// is sorted by generic name and brand. Grouping only compares each row with the one before
        /// it.
        /// </summary>
        public void blGenerateJSon(DataSet dsReport)
        {            
            // The file sits under an NDPS folder next to the executable, and each export
            // overwrites the previous file because File.WriteAllText replaces existing content.
            string fileLocation = General.gblstrExecutableDir + "\\NDPS\\NDPSJSon.json";
            string strGroup="";
            string strItem="";

            if (!Directory.Exists(General.gblstrExecutableDir + "\\NDPS\\"))
            {
                Directory.CreateDirectory(General.gblstrExecutableDir + "\\NDPS\\");
            }

            NDPSData objJsonData = new NDPSData();
            // Both credentials are written as empty strings.
            objJsonData.UserID = "";
            objJsonData.Password = "";
            objJsonData.GenericList = new List<GenericDtl>();
            GenericDtl objJGenricData=null;
            
            foreach (DataRow dr in dsReport.Tables[0].Rows)
            {
                // A new group starts whenever either key differs from the previous row. Rows
                // (A,X), (A,X), (A,Y), (A,X) give three GenericDtl entries, because the last (A,X)
                // is not next to the first two.
                if (strGroup != dr["GenericName"].ToString() || strItem != dr["NameToDisplay"].ToString())
                {
                    objJGenricData = new GenericDtl();
                    // The chained assignment updates the running keys in the same step that fills
                    // the group, so the next row is compared against this group.
                    objJGenricData.GenericName  = strGroup = dr["GenericName"].ToString();
                    objJGenricData.Brand = strItem = dr["NameToDisplay"].ToString();
                    objJGenricData.UniqueID = "";
                    objJGenricData.PurchaseDtl=new List<SalePurDtl>();
                    objJGenricData.SalesDtl = new List<SalePurDtl>();
                    objJsonData.GenericList.Add(objJGenricData);
                }

                SalePurDtl objJData = new SalePurDtl();

                objJData.State = dr["State"].ToString();
                objJData.Party  = dr["Party"].ToString();
                objJData.LicNo  = dr["LicNo"].ToString();
                // Dates are formatted with the invariant culture as day/month/year, so the output
                // does not depend on the machine's regional settings.
                objJData.LicExpDate  = BrironexConvert.ToDateTime(dr["LicExpDate"]).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                objJData.Batch= dr["Batch"].ToString();
                objJData.ExpiryDate  = BrironexConvert.ToDateTime(dr["ExpiryDate"]).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture); 
                objJData.TypeOfDose = dr["Unit2"].ToString();
                objJData.PackSize  = dr["ProdConv1"].ToString();
                objJData.Qty= dr["Qty"].ToString();
                objJData.InvoiceNo= dr["SeriesNo"].ToString();
                objJData.InvoiceDate  = BrironexConvert.ToDateTime(dr["EntryDate"]).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                objJData.PDFPath = "";
                // A row whose TranType is neither "Purchase" nor "Sales" is built but never added,
                // so it does not appear in the file.
                if(dr["TranType"].ToString()=="Purchase")
                {
                    objJGenricData.PurchaseDtl.Add(objJData);

                }
                else if (dr["TranType"].ToString() == "Sales")
                {
                    objJGenricData.SalesDtl.Add(objJData);

                }
            }
            // Newtonsoft uses the property names as JSON keys, so renaming a property below
            // changes the file format.
            string json = JsonConvert.SerializeObject(objJsonData);


            File.WriteAllText(fileLocation, json);

        }
    }

    /// <summary>
    /// Root of the exported document: the credential fields plus one entry per generic and brand
    /// group.
    /// </summary>
    public class NDPSData
    {
        public string UserID { set; get; }
        public string Password { set; get; }
        public List<GenericDtl> GenericList { set; get; }      
    }

    /// <summary>
    /// One generic and brand pair. Its purchase and sales lines are kept in separate lists, both
    /// created empty, so a group with no lines of one kind serializes an empty array.
    /// </summary>
    public class GenericDtl
    {
        public string GenericName { set; get; }
        public string Brand { set; get; }
        public string UniqueID { set; get; }
        public List<SalePurDtl> PurchaseDtl{ set; get; } 
        public List<SalePurDtl> SalesDtl { set; get; } 
    }
    /// <summary>
    /// One invoice line. Every field is a string, including quantity, pack size and dates, so the
    /// JSON carries the values exactly as blGenerateJSon formatted them.
    /// </summary>
    public class SalePurDtl
    {
        public string State { set; get; }
        public string Party{ set; get; }
        public string LicNo { set; get; }
        public string LicExpDate { set; get; }
        public string Batch { set; get; }
        public string ExpiryDate { set; get; }
        public string TypeOfDose { set; get; }
        public string PackSize { set; get; }
        public string Qty { set; get; }
        public string InvoiceNo { set; get; }
        public string InvoiceDate { set; get; }
        public string PDFPath { set; get; }
    }
}
