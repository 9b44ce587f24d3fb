/*
 * Moves products between categories. blGetProdByCatg lists a category's products through
 * uspGetProdByCatg. blUpdateCatgInTran sends the new category, the products as one string, the
 * transaction-update flag, and the form and old category IDs to uspUpdateCagchange, then returns
 * that call's result.
 */
using System.Data;
using SystemClass;

// Module      : Common UI
// Menu        : Inventory
// Form        : Category
// Purpose     : To change Category.
// Description : Program to change the category of products.
                 
namespace BL.CommonUI
{
    class blCatgChange : blBase
    {
        #region Form Constructors
        // Form Constructor
        public blCatgChange()
            : base()
        {
        }

        public blCatgChange(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        #endregion Form Constructors

        #region Methods


        public DataSet blGetProdByCatg(long CatgID)
        {
            return SystemClass.GlobalConnection.GetDataSet("uspGetProdByCatg", "CatgID", CatgID, ConnectionString);
        }

        public bool blUpdateCatgInTran(long CatgID, string StrProduct,  bool UpdateTran,long FKFormID,long FKOldCatgID)
        {
            string[] sParam = { "CatgId", "strProduct", "UpdateTran", "FKUserID", "FKFormID","FKOldCatgID" };
            // The user ID is read from the static General.objSystemDef, not from the definition
            // passed to the constructor. Values pair with the names above by position.
            object[] oValue = { CatgID, StrProduct, UpdateTran, General.objSystemDef.UserID, FKFormID, FKOldCatgID };
            return SystemClass.GlobalConnection.ExecuteSPReturn("uspUpdateCagchange", sParam, oValue, ConnectionString);
        }

        #endregion Methods

    }

}
