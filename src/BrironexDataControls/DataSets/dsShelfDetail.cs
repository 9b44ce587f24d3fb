/*
 * Sets only the data set name and adds no tables, so Tables starts out empty.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsShelfDetail : BrironexDataSet
    {
        public dsShelfDetail()
        {
            this.DataSetName = "dsShelfDetail";
        }
    }
}
