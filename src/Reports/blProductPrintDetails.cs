/*
 * Builds a product print details report. blViewData sends a product filter and a creation date to
 * uspProductGetAll through GlobalConnection and returns the resulting DataSet as it comes.
 * SetColumnList lays out fourteen display columns in index order, and SetParamList adds a date
 * picker and a product filter button. The parameterless constructor sets GetDataSP from
 * clsProductPrintDetails, while the connection constructor only passes its arguments to the base.
 */
using System;
using System.Data;

using SystemClass;

namespace BL.Reports
{
    class blProductPrintDetails : blReports
    {
        #region Constructor
        public blProductPrintDetails()
        {
            GetDataSP = clsProductPrintDetails.spGetProPrintDtl;
        }

        /// <summary>
        /// Used to create server object for Getting Data by Web Methods
        /// </summary>
        public blProductPrintDetails(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }
        #endregion

        #region  Called From Presentation Layer
        

        /// <summary>
        /// Makes a single call; names pair with values by index, FilterProduct with ProductFilter
        /// and CreationDate with CreationDate.
        /// </summary>
        public DataSet blViewData(DataTable ProductFilter, DateTime CreationDate)
        {
            DataSet ds = new DataSet();
            string[] ParamNames = { "FilterProduct", "CreationDate" };
            object[] ParamValues = { ProductFilter, CreationDate };
            // The call's result replaces the empty set created above and is returned without
            // further changes.
            ds = SystemClass.GlobalConnection.GetDataSet("uspProductGetAll", ParamNames, ParamValues, ConnectionString);
            return ds;
        }
        #endregion

        #region Overrides
        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            // ColNo runs from 0 (Product) to 13 (CreatedByUser). CurrQty, MRP and SaleRate are
            // added as string columns, and only CreationDate uses a date column.
            int ColNo = 0;
            AddStringColumn("Product", "Product", 25, true, true, ColNo++, 'y', false);
            AddStringColumn("Category", "Category", 15, true, true, ColNo++, 'y', false);
            AddStringColumn("NameToDisplay", "Name To Display", 30, true, true, ColNo++, 'y', false);
            AddStringColumn("Brand", "Brand", 15, true, true, ColNo++, 'y', false);
            AddStringColumn("GroupName", "Group Name", 20, true, true, ColNo++, 'y', false);
            AddStringColumn("Strength", "Strength", 15, true, true, ColNo++, 'y', false);
            AddStringColumn("CurrQty", "Qty", 10, true, true, ColNo++, 'y', false);
            AddStringColumn("SalesTax", "Sales Tax", 12, true, true, ColNo++, 'y', false);
            AddStringColumn("PurchaseTax", "Purchase Tax", 12, true, true, ColNo++, 'y', false);
            AddStringColumn("Alias", "Alias", 15, true, true, ColNo++, 'y', false);
            AddStringColumn("MRP", "MRP", 10, true, true, ColNo++, 'y', false);
            AddStringColumn("SaleRate", "Sale Rate", 10, true, true, ColNo++, 'y', false);
            AddDateColumn("CreationDate", "Creation Date", 15, true, true, ColNo++, DBNull.Value, false);
            AddStringColumn("CreatedByUser", "Created By User", 15, true, true, ColNo++, 'y', false);
        }
        

        /// <summary>
        /// Set parameters used at presentation layers
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            // Both controls are appended after the base list; the date picker is given 70 by 70
            // where the product button gets 100 by 100.
            AddParam("Date", "DateTimePicker", typeof(DateTime), "rtabHome", "rgb1", 1, 0, "Creation Date", 70, 70, true, null, 0);
            AddParam("Product", "btnProductFilter", typeof(string), "rtabHome", "rgb2", 2, 2, "Product", 100, 100, true, null, 0);
            ParamCount = 6;
        }
        #endregion
    }
}
