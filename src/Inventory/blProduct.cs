/*
 * Product-side queries and a few updates. Each is a thin wrapper that packs parameter names and
 * values into two arrays in matching order and calls a stored procedure through the global
 * connection. Most methods return a fresh DataSet, some wrapping a single DataTable.
 * blProdLocDtlGet instead fills a table inside the caller's dataset. blProdExpiry adds computed
 * columns to the procedure result, splitting a packed purchase-detail string and deriving a unit
 * rate.
 */
using System;
using System.Data;
using GeneralClass;
using BrironexDataControls;
using BL.Main;

using SystemClass;

namespace BL.Inventory
{
    class blProduct: blBase
    {
        public blProduct()
        {
            
        }
        public blProduct(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {

        }

        public void blProdLocDtlGet(DataSet dsStock, Int64 FKProdID, Int64 FKLocationID)
        {
            // Creates ProdLoc_Lnk when the caller's dataset lacks it, so the fill below always has
            // a target table.
            if (dsStock.Tables.Contains("ProdLoc_Lnk") == false)
                dsStock.Tables.Add("ProdLoc_Lnk");
            string[] strParam = { "FKProdID", "FKLocationID" };
            object[] objParamValue = { FKProdID, FKLocationID };
            SystemClass.GlobalConnection.GetDataTable(dsStock.Tables["ProdLoc_Lnk"], "uspProdLocDtlGet", strParam, objParamValue, ConnectionString);


            // Defaults are set after the fill because the columns exist only once the procedure
            // has supplied them. On a freshly added, column-less table, indexing them earlier
            // would return null and throw. Rows the caller adds later start with these at 0.
            dsStock.Tables["ProdLoc_Lnk"].Columns["ModeForm"].DefaultValue = 0;
            dsStock.Tables["ProdLoc_Lnk"].Columns["PrevModeForm"].DefaultValue = 0;
            dsStock.Tables["ProdLoc_Lnk"].Columns["pFKLocationID"].DefaultValue = 0;
            dsStock.Tables["ProdLoc_Lnk"].Columns["pFKProdID"].DefaultValue = 0;
        }

        /// <summary>
        /// Both overloads call the same procedure. This one scopes the result to the current user;
        /// the other drops the user and narrows by prefix, record count and category.
        /// </summary>
        public DataSet blGetAllBrand(string ColName)
        {

            DataSet dtlVTable = new DataSet();
            string[] strParam = { "Column", "FKUserID","NewTable" };
            object[] objParamValue = { ColName, objSystemDef.UserID ,false};
            dtlVTable = SystemClass.GlobalConnection.GetDataSet("uspGetAllBrand", strParam, objParamValue, ConnectionString);
            return dtlVTable;
        }
        public DataSet blGetAllBrand(string ColName, string Prefix, Int32 RecordCount, Int64 FKProdCatgID)
        {

            DataSet dtlVTable = new DataSet();
            string[] strParam = { "Column", "NewTable", "Prefix", "RecordCount", "FKProdCatgID" };
            object[] objParamValue = { ColName, false, Prefix, RecordCount,FKProdCatgID };
            dtlVTable = SystemClass.GlobalConnection.GetDataSet("uspGetAllBrand", strParam, objParamValue, ConnectionString);
            return dtlVTable;
        }
        
        public DataSet blProdBatchNo(Int64 lProdID)
        {
            return SystemClass.GlobalConnection.GetDataSet("uspProdBatchNo", "MainID", lProdID, ConnectionString);

        }

        /// <summary>
        /// Returns one more than the procedure's result; for example, 1045 from the procedure gives
        /// 1046.
        /// </summary>
        public long blGetProdBarcode()
        {
            Int64 BarcodeNo = 0;
            BarcodeNo = BrironexConvert.ToInt64(SystemClass.GlobalConnection.ExecuteSPReturnId("uspProdBarCode_Handler", null, null, BarcodeNo, ConnectionString));

            return BarcodeNo + 1;
        }

        public DataSet blGetUniqueID(Int64 FKSeriesID, Int64 MainID, Int64 FKLotID, Int64 FKLocationID, Int64 InvID, Int64 InvSrNo)
        {
            // The MainID argument is forwarded as the product id, and reaches the procedure as
            // FKProdID.
            return GetUniqueID(FKSeriesID, MainID, FKLotID, FKLocationID
                , InvID
                , InvSrNo
                );
        }

        private DataSet GetUniqueID(Int64 FKSeriesID, Int64 FKProdID, Int64 FKLotID, Int64 FKLocationID, Int64 InvID, Int64 InvSrNo)
        {
            DataSet dtl = new DataSet();
            string[] strParam = { "FKSeriesID", "FKProdID", "FKLotID", "FKLocationID", "InvID", "InvSrNo" };
            object[] objParamValue = { FKSeriesID, FKProdID, FKLotID, FKLocationID, InvID, InvSrNo };
            dtl = SystemClass.GlobalConnection.GetDataSet("uspProdUniqueGetOnLot", strParam, objParamValue, ConnectionString);
            return dtl;

        }

        public DataSet blGetUniqueIDOfTran(Int64 FKSeriesID, Int64 TranID, Int64 RefFKSeriesID, Int64 RefTranID, Boolean InOutFlag)
        {
            // Transaction-level lookup without serial numbers: both TranSrNo and RefTranSrNo are
            // sent as 0.
            return GetUniqueIDOfTran(FKSeriesID, TranID
                , 0
                , RefFKSeriesID, RefTranID
                , 0
                , InOutFlag
                );

        }

        public DataSet GetUniqueIDOfTran(Int64 FKSeriesID, Int64 TranID, Int64 TranSrNo
                                       , Int64 RefFKSeriesID, Int64 RefTranID, Int64 RefTranSrNo
                                       , Boolean InOutFlag
                                       )
        {
            DataSet dtl = new DataSet();
            // The names do not follow the method's argument order: TranID goes first as MainID,
            // then FKSeriesID. The value array below follows this name order, not the argument
            // order.
            string[] strParam = {   "MainID" 
                                       , "FKSeriesID"
                                       , "TrnSrNo"
                                       , "RefTrnID"
                                       , "RefFKSeriesID"
                                       , "RefTrnSrNo"
                                       , "InOutFlag"
                                       
                                };
            object[] objParamValue = {   TranID
                                        , FKSeriesID
                                        , TranSrNo
                                        , RefTranID
                                        , RefFKSeriesID
                                        , RefTranSrNo
                                        , InOutFlag
                                     
                                     };
            dtl.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspProdUniqueGet", strParam, objParamValue, ConnectionString));
            return dtl;
        }

        public DataSet blGetProdbyBarcode(Int64 Barcode)
        {
            DataSet dsProd = new DataSet();

            dsProd.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspGetProdInfoByBarcode", "Barcode", Barcode, ConnectionString));

            return dsProd;
        }

        public BrironexDataSet blGetProductExcel(string strColumns,string FilterProductString)
        {
            string[] strParam = { "mystr", "FilterProductString" };
            // An empty filter string is sent as null rather than as empty text.
            object[] objParamValue = { strColumns,FilterProductString =="" ? null : FilterProductString };            
            BrironexDataSet dtl = new BrironexDataSet();
            BrironexDataTable tb = new BrironexDataTable();
            SystemClass.GlobalConnection.GetDataTable(tb, "uspProductGetAllForExport", strParam, objParamValue, ConnectionString);
            
            dtl.Tables.Add(tb);
            return dtl;
        }

         public Int64 blGetMaxNoOfAttribute()
         {
            string[] strParam ={"NotUseParameter "};
            object[] objParamValue ={ " " };
            Object obj = new Object();
            // Only the scalar result is used, converted to Int64; the single parameter carries a
            // one-space value.
            obj = SystemClass.GlobalConnection.GetScallerValue("uspMaxNoOfAttribute", strParam, objParamValue, ConnectionString);
            return BrironexConvert.ToInt64(obj);
        }

         /// <summary>
         /// The procedure is picked by argument count. Exactly 9 values use the lot-level report;
         /// any other count uses the without-lot report with the 7 names listed. So valueArray[6]
         /// is NilStockLots in the 9-value form but ManufacturerFilter in the 7-value form.
         /// </summary>
         public DataSet blProdExpiry(object[] valueArray)
         {
             string[] strParam = { };
             DataSet ds;
             if (valueArray.Length == 9)
             {
                 strParam = new string[9] { "fromDate", "Upto", "ProductFilter", "LocationFilter", "RateFlag", "NearExpiredDays", "NilStockLots", "VendorFilter", "ManufacturerFilter" };
                 ds = SystemClass.GlobalConnection.GetDataSet("uspProdExpiary", strParam, valueArray, ConnectionString);
                 ds.Tables[0].Columns.Add("Vendor", typeof(string));
                 ds.Tables[0].Columns.Add("EntryDate", typeof(DateTime));
                 ds.Tables[0].Columns.Add("VendorInvDate", typeof(DateTime));
                 ds.Tables[0].Columns.Add("EntryNo", typeof(string));
                 ds.Tables[0].Columns.Add("VendorInvNo", typeof(string));


                 // PurchaseDtl is read as a fixed-width string, and Substring in DataColumn
                 // expressions is 1-based. The slices are Vendor 1–80, EntryDate 81–92,
                 // VendorInvDate 93–104, EntryNo 105–144 and VendorInvNo 146–185. The two date
                 // columns convert their 12-character slices to DateTime when read.
                 ds.Tables[0].Columns["Vendor"].Expression = "Substring(PurchaseDtl,1,80)";
                 ds.Tables[0].Columns["EntryDate"].Expression = "Substring(PurchaseDtl,81,12)";
                 ds.Tables[0].Columns["VendorInvDate"].Expression = "Substring(PurchaseDtl,93,12)";
                 ds.Tables[0].Columns["EntryNo"].Expression = "Substring(PurchaseDtl,105,40)";
                 ds.Tables[0].Columns["VendorInvNo"].Expression = "Substring(PurchaseDtl,146,40)";
             }
             else
             {
                 strParam = new string[7] { "fromDate", "Upto", "ProductFilter", "LocationFilter", "RateFlag", "NearExpiredDays", "ManufacturerFilter" };
                 ds = SystemClass.GlobalConnection.GetDataSet("uspProdExpiaryWithoutLot", strParam, valueArray, ConnectionString);
             }

             // Rate is stock value over unit-1 stock, or 0 when that stock is zero or negative;
             // for example, value 500 over stock 20 gives 25. SetOrdinal puts Rate where Stock
             // Value stood and shifts Stock Value one place right.
             ds.Tables[0].Columns.Add("Rate", typeof(Decimal));
             ds.Tables[0].Columns["Rate"].Expression = "iif([Stock(Unit1)]>0,[Stock Value]/[Stock(Unit1)],0)";
             ds.Tables[0].Columns["Rate"].SetOrdinal(ds.Tables[0].Columns.IndexOf("Stock Value"));

             return ds;
         }

         public DataSet blGetProductMain(Int64 ProdId)
         {
             string[] strParam = { "MainID", "LocationID" };
             // Location is always sent as 0 here.
             object[] objParamValue = { ProdId, 0 };
             return SystemClass.GlobalConnection.GetDataSet("uspProductGet", strParam, objParamValue, ConnectionString);
         }
         
         public DataSet blGetLinkVirtualProduct(Int64 ProdId)
         {
             DataSet ds = new DataSet();
             string[] strParam = { "ProdID" };
             object[] objParamValue = { ProdId };
             ds = SystemClass.GlobalConnection.GetDataSet("uspGetVirtualProdContent", strParam, objParamValue, ConnectionString);
             return ds;
         }


         public DataSet blGetAllProductByLocation(Int64 FKLocationID,string ProductFilter)
         {
             DataSet dtlVTable = new DataSet();
             // Unlike the other calls in this class, these parameter names carry the @ prefix.
             string[] strParam = { "@FKLocationID","@FilterProduct" };
             object[] objParamValue = { FKLocationID,ProductFilter };
             dtlVTable.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspGetAllProductByLocation", strParam, objParamValue, ConnectionString));
             return dtlVTable;
         }


         public DataSet blGetProdCatgDtl(Int64 ProdID)
         {
             string[] strParam = { "ProdID" };
             object[] objParamValue = { ProdID };
             return SystemClass.GlobalConnection.GetDataSet("uspGetProdCatgByProduct", strParam, objParamValue, ConnectionString);
         }

         
        public DataSet blGetLotDtl(Int64 prodId, Int64 PKLotID ,Int64 LocationId )
        {
            DataSet dtl = new DataSet();
            string[] strParam = { "ProdID", "PKLotID","LocationID" };
            object[] objParamValue = { prodId, PKLotID ,LocationId };
            dtl.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspGetLotDtl", strParam, objParamValue, ConnectionString));
            return dtl;
        }

        /// <summary>
        /// blProdStock.IsLotNotExist uses this and looks only at whether the first table has rows.
        /// </summary>
        public DataSet blGetProductByLot(Int64 ProdId, Int64 LotID)
        {
            DataSet dtl = new DataSet();
            string[] strParam = { "FKProdID", "LotId" };
            object[] objParamValue = { ProdId, LotID };
            dtl = SystemClass.GlobalConnection.GetDataSet("uspGetProdDtlByLot", strParam, objParamValue, ConnectionString);
            return dtl;
        }

        public DataSet blGetProductGetByAlias(string Alias)
        {
            DataSet dtl = new DataSet();
            string[] strParam = { "Alias" };
            object[] objParamValue = { Alias };
            dtl = SystemClass.GlobalConnection.GetDataSet("uspProductGetByAlias", strParam, objParamValue, ConnectionString);
            return dtl;
        }

        public DataSet blGetListByProd(string TableName, string ValueMemberName, string DisplayMemberName, string FKMemberName)
        {
            // Table and column names travel as parameters, so one procedure serves several lookup
            // lists; the current user id is added.
            string[] strParam = { "TableName", "ValueMemberName", "DisplayMemberName", "FKUserID", "FKMemberName" };
            object[] objParamValue = { TableName, ValueMemberName, DisplayMemberName, objSystemDef.UserID, FKMemberName };
            return SystemClass.GlobalConnection.GetDataSet("uspGetListByProd", strParam, objParamValue, ConnectionString);

        }

        /// <summary>
        /// Returns true only when the procedure's return value converts to a number above zero; 0
        /// or a negative value gives false.
        /// </summary>
        public bool blUpdateMinMaxStock(DateTime FromDate,DateTime ToDate,int FastCount,int SlowCount)
        {
            string[] strParam = { "FromDate", "ToDate", "FastCount", "SlowCount","FKUserID" };
            object[] objParamValue = { FromDate, ToDate, FastCount, SlowCount,objSystemDef.UserID };

            return BrironexConvert.ToInt64(SystemClass.GlobalConnection.ExecuteSPReturn("uspUpdateMinMaxDays", strParam, objParamValue, ConnectionString))>0;

        }

    }
}
