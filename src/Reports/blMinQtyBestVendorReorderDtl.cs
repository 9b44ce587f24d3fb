/*
 * Builds the minimum-quantity best-vendor reorder report. blViewData either reads an earlier
 * stored run by sequence number or generates a fresh one as of a date, and the two overrides
 * describe the report's columns and input controls to the blReports base. Reuse depends on the
 * regenerate flag, the print number, and how SeqNo compares with the largest sequence number
 * fetched from uspGetMaxSeqNo. That maximum is kept in the public MaxSeqNo field only by
 * blViewData.
 */
using System;
using System.Data;
using SystemClass;

namespace BL.Reports
{
    class blMinQtyBestVendorReorderDtl : blReports
    {
        /// <summary>
        /// Set only when blViewData runs with regenerate off and PrintSeqNo equal to 1. On every
        /// other path it keeps its previous value, which is zero on a new instance.
        /// </summary>
        public long MaxSeqNo;

        public blMinQtyBestVendorReorderDtl()
        {

        }
        public blMinQtyBestVendorReorderDtl(string ConnectionString, SystemDef objSystemDef,
        ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }
        /// <summary>
        /// Chooses among two procedures. With lRegenerate true it always generates afresh from
        /// AsOnDate. Otherwise, a PrintSeqNo other than 1 reads stored run SeqNo, and a PrintSeqNo
        /// of 1 compares SeqNo with the current maximum. For a maximum of 5, SeqNo 5 reads stored
        /// run 5, while SeqNo 3 generates afresh.
        /// </summary>
        public DataSet blViewData(long SeqNo, bool PrintOth, DataTable ProductFilter, DataTable LocationFilter,
            DataTable PartyFilter, DataTable ManufacturerFilter, DateTime AsOnDate, long PrintSeqNo,bool lRegenerate)
        {
            DataSet ds = new DataSet();
            if (GeneralClass.BrironexConvert.ToBoolean(lRegenerate) == false)
            {
                if (PrintSeqNo == 1)
                {
                    // Expects at least one row carrying a MaxSeqNo column. An empty result throws
                    // at Rows[0] before any report is fetched.
                    DataSet ds1 = GlobalConnection.GetDataSet("uspGetMaxSeqNo", ConnectionString);
                    MaxSeqNo = GeneralClass.BrironexConvert.ToInt64(ds1.Tables[0].Rows[0]["MaxSeqNo"]);
                    if (MaxSeqNo == SeqNo)
                    {
                        // The stored-run call identifies the run by SeqNo alone and sends no
                        // AsOnDate, PrintSeqNo or regenerate flag.
                        string[] ParamArray = new string[] { "SeqNo", "PrintOthers", "ProductFilter", "PartyFilter", "ManufacturerFilter" };
                        object[] ParamValue = new object[]
                      {SeqNo, PrintOth, ProductFilter, PartyFilter,ManufacturerFilter};
                        ds = GlobalConnection.GetDataSet("uspMinQtyBestVendorReOrdRptOld", ParamArray, ParamValue, ConnectionString);
                        return ds;


                    }
                    else
                    {
                        // Fresh generation sends AsOnDate, PrintSeqNo and lRegenerate, which is
                        // false on this path.
                        string[] ParamArray = new string[] { "AsOnDate", "PrintOthers", "ProductFilter", "PartyFilter", "PrintSeqNo",
                    "lRegenerate","ManufacturerFilter"};
                        object[] ParamValue = new object[]
                        {AsOnDate, PrintOth, ProductFilter, PartyFilter,PrintSeqNo,lRegenerate,ManufacturerFilter};
                        ds = GlobalConnection.GetDataSet("uspMinQtyBestVendorReOrdRpt", ParamArray, ParamValue, ConnectionString);
                        return ds;
                    }     
                   
                }
                else
                {
                    // A print number other than 1 always reads the stored run, whatever the
                    // current maximum is.
                    string[] ParamArray = new string[] { "SeqNo", "PrintOthers", "ProductFilter", "PartyFilter", "ManufacturerFilter" };
                    object[] ParamValue = new object[]
                    {SeqNo, PrintOth, ProductFilter, PartyFilter,ManufacturerFilter};
                    ds = GlobalConnection.GetDataSet("uspMinQtyBestVendorReOrdRptOld", ParamArray, ParamValue, ConnectionString);
                    return ds;

                }

            }
            else
            {
                // Same fresh-generation call as the branch above, except lRegenerate is sent as
                // true.
                string[] ParamArray = new string[] { "AsOnDate", "PrintOthers", "ProductFilter", "PartyFilter", "PrintSeqNo",
                    "lRegenerate","ManufacturerFilter" };
                object[] ParamValue = new object[]
                {AsOnDate, PrintOth, ProductFilter, PartyFilter,PrintSeqNo,lRegenerate,ManufacturerFilter};
                ds = GlobalConnection.GetDataSet("uspMinQtyBestVendorReOrdRpt", ParamArray, ParamValue, ConnectionString);
                return ds;
            }
        }

        /// <summary>
        /// Returns the raw uspGetMaxSeqNo result without copying it into MaxSeqNo.
        /// </summary>
        public DataSet blGetMaxSeqNo()
        {
            DataSet ds = new DataSet();
            ds = GlobalConnection.GetDataSet("uspGetMaxSeqNo", ConnectionString);
            return ds;

        }

        //..............................ColumnList
        public override void SetColumnList(string ReportFlag)
        {
            // The base columns are added first. The trailing integers on the calls below then run
            // from 0 to 30 in call order, with no gaps.
            base.SetColumnList(ReportFlag);
            AddStringColumn("Vendor", "Vendor", 30, true, true, 0);
            AddStringColumn("Alias", "Alias", 10, false, false, 1);
            AddStringColumn("Address", "Address", 10, false, false, 2);
            AddStringColumn("Phone", "Phone", 10, false, false, 3);
            AddStringColumn("Mobile", "Mobile", 10, false, false, 4);
            AddStringColumn("Fax", "Fax", 10, false, false, 5);
            AddStringColumn("Email", "Email", 10, false, false, 6);
            AddStringColumn("Website", "Website", 10, false, false, 7);
            AddDateColumn("DOB", "DOB", 10, false, false, 8);
            AddDateColumn("DOW", "DOW", 10, false, false, 9);
			AddStringColumn("Region", "Region", 10, false, false, 10);
            AddStringColumn("Area", "Area", 10, false, false, 11);
            AddStringColumn("Station", "Station", 10, false, false, 12);
            AddStringColumn("Locality", "Locality", 10, false, false, 13);
            // NameToDisplay is captioned Product, while the Product field further down is
            // captioned 'Product' with quotes, so the two captions differ.
            AddStringColumn("NameToDisplay", "Product", 20, true, true, 14);
            AddStringColumn("NameToPrint", "NameToPrint", 20, false, false, 15);
            AddStringColumn("Brand", "Brand", 15, false, false, 16);
            AddStringColumn("Strength", "Strength", 15, false, false, 17);
            AddStringColumn("Product", "'Product'", 20, false, false, 18);
            AddStringColumn("Marketing Co.", "Marketing Co.", 15, false, false, 19);
            AddStringColumn("Manufacturing Co.", "Manufacturing Co.", 15, false, false, 20);
            AddStringColumn("Prod. Catg", "Prod. Catg", 15, false, false, 21);
            AddQtyColumn("Order Qty(Unit1)", "Order Qty(Unit1)", 15, true, true, 22,true,true,'y');
            AddQtyColumn("Order Qty(Unit2)", "Order Qty(Unit2)", 15, true, true, 23, true, true, 'y');
            // MinStock is the only column added through the generic AddColumn, typed int with
            // DBNull.Value passed as its value argument.
            AddColumn("MinStock", "MinStock", 12, true, true, DBNull.Value, typeof(int), 24);
            AddQtyColumn("Stock", "Stock", 12, true, true, 25, true, true, 'y');
            AddQtyColumn("Stock(Unit1)", "Stock(Unit1)", 13, true, true, 26, true, true, 'y');
            AddQtyColumn("Stock(Unit2)", "Stock(Unit2)", 13, true, true, 27, true, true, 'y');
            AddStringColumn("Unit1", "Unit1", 12, true, true, 28);
            AddStringColumn("Unit2", "Unit2", 12, true, true, 29);
            AddIDColumn("PKProdID", "PKProdID", 10, false, false, 30);
        }
        //.......................Paramter List
        public override void SetParamList(string ReportFlag)
        {
            // Base parameters are added first. The controls that follow all sit on rtabHome: rgb1
            // holds the date and print number, rgb2 the product, vendor and manufacturer filters,
            // and rgb3 the two check boxes.
            base.SetParamList(ReportFlag);
            // The reorder date defaults to the current moment, and Print below defaults to 1.
            AddParam("ReOrderAsOn", "DateTimePicker", typeof(DateTime), "rtabHome", "rgb1", 1, 6, "Reorder As On", 130, 100, true, DateTime.Now);
                AddParam("Print", "cboPrintNo", typeof(Int64), "rtabHome",
                "rgb1", 2, 0, "Print", 130, 100, true, 1);

                AddParam("Product", "btnProductFilter", typeof(string), "rtabHome",
                    "rgb2", 3, 2, "Product", 100, 100, true);
            AddParam("Vendor", "btnVendorFilter", typeof(string), "rtabHome",
               "rgb2", 4, 4, "Vendor", 100, 100, true);
                        // Manufacturer reuses the btnVendorFilter control type under its own name
                        // and caption.
                        AddParam("Manufacturer", "btnVendorFilter", typeof(string), "rtabHome",
                "rgb2", 5, 5, "Manufacturer", 100, 100, true);
            AddParam("PrintOth", "CheckBox", typeof(bool), "rtabHome",
                    "rgb3", 6, 1, "Print Others", 100, 100, true);
                AddParam("RegenerateRep", "CheckBox", typeof(bool), "rtabHome",
                    "rgb3", 7, 8, "Regenerate Report", 100, 100, true);

                ParamCount = 9;
            


        }
    }
}
