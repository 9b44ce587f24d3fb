/*
 * Runs stored procedures that read product, lot and alias data for inventory work. Each method
 * builds matching arrays of parameter names and values and passes them, with a procedure name and
 * the inherited ConnectionString, to SystemClass.GlobalConnection. Most methods return a new
 * DataSet or DataTable. The blGetProdList overloads fill a typed dsListProduct instead, and the
 * alias lookup turns a scalar into a long. The class has no fields of its own, so its methods do
 * not depend on the order they are called in.
 */
using System;
using System.Data;
using GeneralClass;

namespace BL.Inventory
{
    class blProductList : blBase
    {
        /// <summary>
        /// Hands all three arguments to blBase; the methods below read ConnectionString and
        /// objSystemDef from there.
        /// </summary>
        public blProductList(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {            
        }

        public DataSet blGetAllProduct(DataTable strFilterProduct)
        {
            DataSet dsRows = new DataSet();           

            // Names and values are paired by position, so both arrays must keep the same length
            // and order; FilterProduct is sent as a whole DataTable.
            string[] arrsprocparams = { "FilterProduct", "FKUserID" };
            object[] arrobSprocParamVals = { strFilterProduct, objSystemDef.UserID };
            dsRows = SystemClass.GlobalConnection.GetDataSet("uspProductGetAll", arrsprocparams, arrobSprocParamVals, ConnectionString);

            return dsRows;
        }

        /// <summary>
        /// Calls the same procedure as blGetAllProduct but sends RecordCount and PKID in place of
        /// the filter and user ID.
        /// </summary>
        public DataSet blGetAllProductforiOrder(long ProductCount,long PKID)
        {
            DataSet dsRows = new DataSet();

            string[] arrsprocparams = { "RecordCount", "PKID" };
            object[] arrobSprocParamVals = { ProductCount,PKID };
            dsRows = SystemClass.GlobalConnection.GetDataSet("uspProductGetAll", arrsprocparams, arrobSprocParamVals, ConnectionString);

            return dsRows;
        }

        public DataSet blGetAutoCompleteProduct(string prefixText, int count, string contextKey)
        {
            string[] arrSPParams = { "FKUserID", "DataTextField", "PrefixText" };
            // count is not sent on. contextKey goes to DataTextField, and the values follow the
            // order of the names, not the method's parameters.
            object[] arrSPParamVals = { objSystemDef.UserID, contextKey, prefixText };
            return SystemClass.GlobalConnection.GetDataSet("uspProductGetForAutoComplete", arrSPParams, arrSPParamVals, ConnectionString);
        }

        public DataSet blGetAllProductForWeb()
        {
            DataSet dsRows = new DataSet();
                       dsRows = SystemClass.GlobalConnection.GetDataSet("uspProductGetAllForWeb", ConnectionString);
            return dsRows;
        }

        /// <summary>
        /// Fills the new typed dsListProduct through the GetDataSet overload that takes a target
        /// set, then returns that same object.
        /// </summary>
        public BrironexDataControls.DataSets.dsListProduct blGetProdList(string Prefix, long FKProdCatgID, long FKLocationID, object TrnDate
            , bool ExcludeVirtualProd, long FKVendorID, int ProductCount, string Brand, bool OnlyUniqueIDProducts
            , string ProdCatgFilter, bool gblboolIsAliasInProdList, string Product, string TranAlias
            ,bool LastLotRates = false,string ProductFilter=null,string LocationFilter = null)
        {
            BrironexDataControls.DataSets.dsListProduct dsRows = new BrironexDataControls.DataSets.dsListProduct();
            string[] arrSPParams = { "Prefix", "FKProdCatgID", "FKLocationID", "TrnDate", "ExcludeVirtual", "FKVendorID"
                    ,"ProductCount","IncludeAlias","Brand","OnlyUniqueIDProducts", "ProdCatgFilter", "FKUserID","Product"
                    ,"ShowDiscItem","LastLotRates","ProdFilter","LocationFilter" };
            // A TrnDate of DBNull.Value stays DBNull; any other value is converted and cut to its
            // date, so 14:30 on a day is sent as that day's midnight. ShowDiscItem is true only
            // when objSystemDef.DiscItemTillStock is set and TranAlias is SINV, SPSL, SGRN or
            // SORD; with TranAlias "PINV" it is false whatever the setting.
            object[] arrSPParamVals ={Prefix, FKProdCatgID, FKLocationID, TrnDate == DBNull.Value ? (object)DBNull.Value : GeneralClass.BrironexConvert.ToDateTime(TrnDate).Date, ExcludeVirtualProd, FKVendorID
                    ,ProductCount,gblboolIsAliasInProdList,Brand,OnlyUniqueIDProducts,ProdCatgFilter,objSystemDef.UserID,Product
            , objSystemDef.DiscItemTillStock && ((TranAlias == "SINV" || TranAlias == "SPSL" || TranAlias == "SGRN" || TranAlias == "SORD") ? true : false),LastLotRates
            ,ProductFilter,LocationFilter};
            SystemClass.GlobalConnection.GetDataSet(dsRows, "uspGetProductList", arrSPParams, arrSPParamVals, ConnectionString);
            return dsRows;
        }

        /// <summary>
        /// Sends only PKID to the same procedure, filling a fresh dsListProduct.
        /// </summary>
        public BrironexDataControls.DataSets.dsListProduct blGetProdList(long PKID)
        {
            BrironexDataControls.DataSets.dsListProduct dsRows = new BrironexDataControls.DataSets.dsListProduct();
            string[] arrSPParams = { "PKID" };
            object[] arrSPParamVals = { PKID };
            SystemClass.GlobalConnection.GetDataSet(dsRows, "uspGetProductList", arrSPParams, arrSPParamVals, ConnectionString);

            return dsRows;
        }


        public DataSet blGetProductForExport(string columnList, string colList, string tableName)
        {
            DataSet dsRows = new DataSet();
            string[] arrsprocparamcolname = new string[1];
            object[] arrobSprocParamVals = new object[1];
            arrsprocparamcolname[0] = "mystr";
            arrobSprocParamVals[0] = columnList;
            // Callers get tables by position: the product export table comes first, then the lot,
            // location or attribute table, and a third table only when tableName is "Attribute".
            dsRows.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspProductGetAllForExport",  arrsprocparamcolname, arrobSprocParamVals, ConnectionString));
                        
            object[] arrColval = { colList, tableName };

            dsRows.Tables.Add(SystemClass.GlobalConnection.GetDataTable("UspLotLocAttForExport", new string[] { "myStr", "table" }, arrColval, ConnectionString));
            if (tableName == "Attribute")
            {
                // Copy is needed because a DataTable can belong to only one DataSet, and Tables[0]
                // already belongs to the set that uspGetList returned. The list comes from
                // tblProdAttr_Mas, with PKProdAttrID as the value and Attribute as the display
                // text.
                dsRows.Tables.Add(SystemClass.GlobalConnection.GetDataSet("uspGetList", new string[] { "TableName", "ValueMemberName", "DisplayMemberName" }, new object[] { "tblProdAttr_Mas", "PKProdAttrID", "Attribute" }, ConnectionString).Tables[0].Copy());
            }
                       
            return dsRows;

        }

        public DataTable blGetAllProdLotDtl(string GrpByField, DataTable strFilterProduct, DataTable strFilterLocation,bool NilStockLots)
        {
            string[] arrSPParams = { "GrpByField", "LocationFilter", "ProductFilter", "FKUserID" ,"NilStockLots"};
            // The names list LocationFilter before ProductFilter while the method takes the
            // product filter first, so the values are placed in the order of the names.
            object[] arrSPParamVals = { GrpByField,strFilterLocation,strFilterProduct,objSystemDef.UserID,NilStockLots };
            return SystemClass.GlobalConnection.GetDataTable("uspGetAllProdLotDtl", arrSPParams, arrSPParamVals, ConnectionString);
        }

        public DataSet blGetAllProdBatchDtlForWeb()
        {
            DataSet dsRows = new DataSet();
            dsRows = SystemClass.GlobalConnection.GetDataSet("uspGetAllProdBatchDtlForWeb", ConnectionString);
            return dsRows;
        }

        public long blGetProductPrevAlias(string ProdName, string ProdBrand, long CategoryID, long MarketingID, long ManufacturingID)
        {
            string[] arrSPParams = { "ProdName", "ProdBrand", "CategoryID", "MarketingID", "ManufacturingID" };
            object[] arrSPParamVals = { ProdName, ProdBrand, CategoryID, MarketingID, ManufacturingID };
            // The scalar that uspGetPrevHighestAlias returns is converted with
            // BrironexConvert.ToInt64 before it is returned.
            return GeneralClass.BrironexConvert.ToInt64(SystemClass.GlobalConnection.GetScallerValue("uspGetPrevHighestAlias", arrSPParams, arrSPParamVals, ConnectionString));

        }       
    }
}
