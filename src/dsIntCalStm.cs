/*
 * Builds a dataset, derived from dsPurchase, that holds the two interest-statement tables defined
 * in dtIntCalStm.cs and exposes each through a typed property.
 */
namespace BL
{
    internal class dsIntCalStm : BrironexDataControls.DataSets.dsPurchase {

        protected dtIntCalStmTrn dtIntCalStmTrn;

        protected dtIntCalStmDtl dtIntCalStmDtl;

        [System.Diagnostics.DebuggerNonUserCode()]
        public dsIntCalStm()
        {
            this.DataSetName = "NewDataSet";
            this.dtIntCalStmTrn = new dtIntCalStmTrn();
            this.dtIntCalStmDtl = new dtIntCalStmDtl();
            // Each new table is looked up under "BrironexDataTable" right after it is added and
            // renamed at once. Renaming before the next Add keeps the two tables from sharing that
            // name, which DataTableCollection rejects.
            this.Tables.Add(this.dtIntCalStmTrn);
            this.Tables["BrironexDataTable"].TableName = "IntCalStmTrn";
            this.Tables.Add(this.dtIntCalStmDtl);
            this.Tables["BrironexDataTable"].TableName = "IntCalStmDtl";
        }

        public dtIntCalStmTrn IntCalStmTrn
        {
            get
            {
                return this.dtIntCalStmTrn;
            }
            set
            {
                this.dtIntCalStmTrn = value;
            }
        }

        public dtIntCalStmDtl IntCalStmDtl
        {
            get
            {
                return this.dtIntCalStmDtl;
            }
            set
            {
                this.dtIntCalStmDtl = value;
            }
        }
    }
}
