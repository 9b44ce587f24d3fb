using System;
using System.Data;

namespace BrironexDataControls
{
    /// <summary>A column of a typed table, with the mandatory flag that the business layer sets.</summary>
    public class BrironexDataColumn : DataColumn
    {
        public bool IsMandatory { get; set; }

        public BrironexDataColumn() { }

        public BrironexDataColumn(string columnName, Type dataType) : base(columnName, dataType) { }
    }
}
