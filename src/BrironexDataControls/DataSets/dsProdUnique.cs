/*
 * Holds one dtProdUnique table, exposed through a property that finds it by the name
 * ProdUniqueMas.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsProdUnique : BrironexDataSet
    {
        public dsProdUnique()
        {
            this.DataSetName = "dsProdUnique";
            this.Tables.Add(new dtProdUnique());
        }

        public dtProdUnique ProdUniqueMas => (dtProdUnique)this.Tables["ProdUniqueMas"];
    }
}
