/*
 * Names an otherwise empty data set dsListProduct and adds no tables of its own.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsListProduct : BrironexDataSet
    {
        public dsListProduct()
        {
            this.DataSetName = "dsListProduct";
        }
    }
}
