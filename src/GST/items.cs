namespace BL.GST
{
    /// <summary>One rate line of a b2c entry of the new return.</summary>
    public class items
    {
        public decimal txval { get; set; }
        public decimal rate { get; set; }
        public decimal igst { get; set; }
        public decimal cgst { get; set; }
        public decimal sgst { get; set; }
        public decimal cess { get; set; }
    }
}
