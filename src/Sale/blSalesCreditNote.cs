/*
 * Configures a sales credit note object on top of blSalesCrNote and lists modified credit notes
 * for the current user. SetDefaults, which both constructors run, tags dsInvoice, calls
 * blSetProperties, then sets the transaction column defaults and an extra DBName parameter.
 */
using System.Data;
using SystemClass;

namespace BL.Sale
{
    class blSalesCreditNote : blSalesCrNote
    {
        public blSalesCreditNote()
        {
            SetDefaults();
        }
        public blSalesCreditNote(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        private void SetDefaults()
        {
            this.dsInvoice.ExtendedProperties["TranAlias"] = "SCRN";
            this.dsInvoice.ExtendedProperties["Tag"] = 388;
            this.dsInvoice.ExtendedProperties["TranType"] = 'S';
            this.dsInvoice.ExtendedProperties["StockFlag"] = 'I';
            this.dsInvoice.ExtendedProperties["PostInAc"] = true;

            this.blSetProperties();

            // Set after blSetProperties; new Transaction rows start with Cash 0 and Credit 1.
            this.dsInvoice.Transaction.Columns["Cash"].DefaultValue = 0;
            this.dsInvoice.Transaction.Columns["Credit"].DefaultValue = 1;

            // The two arrays are matched by index; the image database name is read once, when the
            // object is constructed.
            this.ExtraParamArray = new string[] { "DBName" };
            this.ExtraValueArray = new object[] { General.gblstrImageDBName };
        }

        public DataSet blSalesCrNoteGetModifiedList()
        {
            string[] ParamArray = { "@FKUserID" };
            object[] ValueArray = { this.objSystemDef.UserID };
            return SystemClass.GlobalConnection.GetDataSet("uspSalesCrNoteGetModifiedList", ParamArray, ValueArray, this.ConnectionString);
        }
    }
}
