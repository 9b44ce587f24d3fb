using System.Data;

namespace BrironexDataControls
{
    /// <summary>Base of the typed DataSets.</summary>
    public class BrironexDataSet : DataSet
    {
        public BrironexDataSet() { }
    }
}
