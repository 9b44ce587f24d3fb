using SystemClass;

namespace BL.Inventory
{
	/// <summary>
	/// Sets up blShortSurp for a stock adjustment document. The dataset is tagged with alias
	/// "ADJS", type 'I', stock flag 'A', and no posting to accounts. The caller's ExtraFlag is
	/// kept, and blSetProperties is called afterwards.
	/// </summary>
	class blReconcileCurStock : blShortSurp
    {
        public blReconcileCurStock(char ExtraFlag)
        {
            SetDefaults(ExtraFlag);
        }
        public blReconcileCurStock(char ExtraFlag, string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults(ExtraFlag);
        }

        private void SetDefaults(char ExtraFlag)
        {
            dsInvoice.ExtendedProperties["TranAlias"] = "ADJS";
            dsInvoice.ExtendedProperties["Tag"] = 342;
            dsInvoice.ExtendedProperties["TranType"] = 'I';
            dsInvoice.ExtendedProperties["StockFlag"] = 'A';
            dsInvoice.ExtendedProperties["PostInAc"] = false;
            // ExtraFlag is stored before blSetProperties is called, so it is already set when that
            // call runs.
            this.ExtraFlag = ExtraFlag;
            blSetProperties();
        }
    }
}
