namespace BL.Utilities
{
    /// <summary>
    /// Describes one aggregate: which function to run, over which column, and the name of the
    /// result column.
    /// </summary>
    public class DataTableAggregateFunction
    {
        /// <summary>
        /// getter/setter to UDAgrregateFunction
        /// </summary>
        public AggregateFunction enmFunction { get; set; }

        /// <summary>
        /// getter/setter to ColumnName property
        /// </summary>
        public string ColumnName { get; set; }

        /// <summary>
        /// getter/setter to OutPutColumnName
        /// </summary>
        public string OutPutColumnName { get; set; }
    }
}
