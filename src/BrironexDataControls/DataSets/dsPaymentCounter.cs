namespace BrironexDataControls.DataSets
{
    /// <summary>
    /// Payment counter: the unpaid bills and the saved counter transactions. Their columns are the
    /// ones the procedures return.
    /// </summary>
    public class dsPaymentCounter : BrironexDataSet
    {
        public dsPaymentCounter()
        {
            this.DataSetName = "dsPaymentCounter";
            this.Tables.Add(new BrironexDataTable("Transaction"));
            this.Tables.Add(new BrironexDataTable("SavedTran"));
        }

        public BrironexDataTable Transaction => (BrironexDataTable)this.Tables["Transaction"];

        public BrironexDataTable SavedTran => (BrironexDataTable)this.Tables["SavedTran"];
    }
}
