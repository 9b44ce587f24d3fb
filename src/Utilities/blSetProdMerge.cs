/*
 * Runs product-maintenance stored procedures through GlobalConnection.ExecuteSPReturn, one
 * procedure per method, using the ConnectionString that the three-argument constructor hands to
 * blBase. Each method builds two parallel arrays of parameter names and values, which must line up
 * by position and length. Most methods return the procedure's success flag. blMergeProducts throws
 * on failure instead, blDeleteLot reports only whether an exception occurred, and blChangeLot
 * judges success from a returned value. Several calls add General.objSystemDef.UserID as FKUserID,
 * and some pass a fixed FKFormID of 127.
 */
using System;
using SystemClass;
using System.Data;
using GeneralClass;

namespace BL.Utilities
{
    class blSetProdMerge : blBase
    {
        /// <summary>
        /// Sets no connection details; only the three-argument constructor passes ConnectionString
        /// to blBase.
        /// </summary>
        public blSetProdMerge() { }
        public blSetProdMerge(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        /// <summary>
        /// Sends xmlString unchanged as AddData to uspProductMerge.
        /// </summary>
        public void blMergeProducts(string xmlString)
        {
            {
                String[] Parm = { "AddData" };
                Object[] ObjParm = { xmlString };
                // A merge that reports failure is raised to the caller as an exception.
                if (!GlobalConnection.ExecuteSPReturn("uspProductMerge", Parm, ObjParm, ConnectionString))
                    throw new InvalidOperationException("Product merge failed.");
            }
        }

        /// <summary>
        /// OldValue and NewValue have every single quote doubled before sending, so a'b becomes
        /// a''b; tblName, ColumnName, StrProduct and StrCategory go as given. Here FKFormID comes
        /// from the caller rather than the fixed 127.
        /// </summary>
        public bool blChangeValues(String tblName, String ColumnName, String OldValue, String NewValue, bool IsColInt, String StrProduct, String StrCategory, long FKFormID, bool UpdateProd)
        {
            String[] Parm = { "tblName", "ColumnName", "OldValue", "NewValue", "IsColInt", "StrProduct", "StrCategory", "FKUserID", "FKFormID", "UpdateProd" };
            Object[] ObjParm = { tblName, ColumnName, OldValue.Replace("'", "''"), NewValue.Replace("'", "''"), IsColInt, StrProduct, StrCategory, General.objSystemDef.UserID, FKFormID, UpdateProd };
            return GlobalConnection.ExecuteSPReturn("uspChangeValues", Parm, ObjParm, ConnectionString);
        }

        public bool blChangeTaxTypeInLot(String StrProduct)
        {
            String[] Parm = { "StrProduct", "FKUserID", "FKFormID" };
            Object[] ObjParm = { StrProduct, General.objSystemDef.UserID, (long)127 };
            return GlobalConnection.ExecuteSPReturn("uspChangeTaxTypeInLot", Parm, ObjParm, ConnectionString);
        }

        public bool blChangeCategTaxInProd(String StrCategory, bool UpdateInLot)
        {
            String[] Parm = { "StrCategory", "UpdateInLot", "FKUserID", "FKFormID" };
            Object[] ObjParm = { StrCategory, UpdateInLot, General.objSystemDef.UserID, (long)127 };
            return GlobalConnection.ExecuteSPReturn("uspChangeCategTaxInProd", Parm, ObjParm, ConnectionString);
        }


        /// <summary>
        /// GetXml serializes the whole DataSet, so every table and row in DsGrid goes to the
        /// procedure as one AddData string.
        /// </summary>
        public bool blChangeGenericInProd(DataSet DsGrid)
        {
            string AddData = DsGrid.GetXml();
            String[] Parm = { "AddData", "FKUserID", "FKFormID" };
            Object[] ObjParm = { AddData, General.objSystemDef.UserID, (long)127 };
            return GlobalConnection.ExecuteSPReturn("uspChangeGenericInProd", Parm, ObjParm, ConnectionString);
        }

        /// <summary>
        /// UpdateInLot is sent under the parameter name UpdateLot, so a rename on either side must
        /// keep the name the procedure expects.
        /// </summary>
        public bool blChangeSTaxFromHSN(String StrCategory, bool UpdateInLot)
        {
            String[] Parm = { "StrCategory", "UpdateLot" };
            Object[] ObjParm = { StrCategory, UpdateInLot };
            return GlobalConnection.ExecuteSPReturn("uspChangeSTaxFromHSN", Parm, ObjParm, ConnectionString);
        }

        /// <summary>
        /// Unlike blChangeSTaxFromHSN, this sends only StrCategory, with no lot flag and no user or
        /// form ID.
        /// </summary>
        public bool blChangePTaxFromHSN(String StrCategory)
        {
            String[] Parm = { "StrCategory" };
            Object[] ObjParm = { StrCategory };
            return GlobalConnection.ExecuteSPReturn("uspChangePTaxFromHSN", Parm, ObjParm, ConnectionString);
        }

        public bool blUpdateHSNInCategory(long FKHSNID, string StrCategory)
        {
            String[] Parm = { "FKHSNID", "StrCategory" };
            Object[] ObjParm = { FKHSNID, StrCategory };
            return GlobalConnection.ExecuteSPReturn("uspUpdateHSNInCategory", Parm, ObjParm, ConnectionString);
        }

        public bool blUpdateHSNInProduct(long FKHSNID, string StrProduct)
        {
            String[] Parm = { "FKHSNID", "StrProduct" };
            Object[] ObjParm = { FKHSNID, StrProduct };
            return GlobalConnection.ExecuteSPReturn("uspUpdateHSNInProduct", Parm, ObjParm, ConnectionString);
        }

        /// <summary>
        /// Sends FKUserID but no FKFormID.
        /// </summary>
        public bool blChangeHSNFromDateInProduct(long FKProdID, long FKOldHSNID, long FKNewHSNID, DateTime EffectiveDate)
        {
            String[] Parm = { "FKProdID", "FKOldHSNID", "FKNewHSNID", "EffectiveDate", "FKUserID" };
            Object[] ObjParm = { FKProdID, FKOldHSNID, FKNewHSNID, EffectiveDate, General.objSystemDef.UserID };
            return GlobalConnection.ExecuteSPReturn("uspChangeHSNFromDateInProduct", Parm, ObjParm, ConnectionString);
        }

        public bool blChangeUniqueID(String OldValue, String NewValue, long FKProdID)
        {
            String[] Parm = { "OldValue", "NewValue", "FKProdID", "FKUserID", "FKFormID" };
            Object[] ObjParm = { OldValue, NewValue, FKProdID, General.objSystemDef.UserID, (long)127 };
            return GlobalConnection.ExecuteSPReturn("uspChangeUniqueID", Parm, ObjParm, ConnectionString);
        }

        /// <summary>
        /// The flag from uspDeleteUnusedLot is ignored. true means only that no exception was
        /// thrown, and any exception is swallowed and becomes false.
        /// </summary>
        public bool blDeleteLot()
        {
            try
            {
                GlobalConnection.ExecuteSPReturn("uspDeleteUnusedLot", null, null, ConnectionString);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Uses the ExecuteSPReturn overload that takes ret as an extra argument and returns an
        /// object. That result goes through BrironexConvert.ToInt16, and only a value above zero
        /// counts as success: 1 gives true, while 0 or a negative value gives false.
        /// </summary>
        public bool blChangeLot(long ProdID, long OldLotID, long NewLotID, long LocationID)
        {
            object ret = 0;
            String[] Parm = { "ProdID", "OldLotID", "NewLotID", "LocationID" };
            Object[] ObjParm = { ProdID, OldLotID, NewLotID, LocationID };
            ret = GlobalConnection.ExecuteSPReturn("uspChangeLot", Parm, ObjParm, ret, ConnectionString);
            return (BrironexConvert.ToInt16(ret) > 0);
        }

    }
}
