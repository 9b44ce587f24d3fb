using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>A dynamic form with the forms it connects to and the queries and query steps they use, gathered to be sent as one XML.</summary>
    public class dsDynamicFrmExport : BrironexDataSet
    {
        public dsDynamicFrmExport()
        {
            this.DataSetName = "dsDynamicFrmExport";
            this.Tables.Add(new dtDynamicFrmTrn());
            this.Tables.Add(new dtDynamicFrmDtl());
            this.Tables.Add(new dtQueryStepMas());
        }

        public dtDynamicFrmTrn DynamicFrmTrn => (dtDynamicFrmTrn)this.Tables["DynamicFrmTrn"];

        public dtQueryStepMas QueryStep_Mas => (dtQueryStepMas)this.Tables["QueryStep_Mas"];
    }
}
