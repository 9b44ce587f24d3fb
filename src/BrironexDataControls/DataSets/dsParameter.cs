/*
 * Creates an empty dataset named dsParameter with no tables of its own.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsParameter : BrironexDataSet
    {
        public dsParameter()
        {
            this.DataSetName = "dsParameter";
        }
    }
}
