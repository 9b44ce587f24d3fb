/*
 * Sets the name and adds a dtSysDefault table. No typed property exposes that table, so callers
 * find it in Tables.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsSysDefaults : BrironexDataSet
    {
        public dsSysDefaults()
        {
            this.DataSetName = "dsSysDefaults";
            this.Tables.Add(new dtSysDefault());
        }

    }
}
