namespace BL.GST
{
    /// <summary>One line of a b2b or reverse-charge document of the new return, by HSN code.</summary>
    public class itemshsn
    {
        public string hsn { get; set; }
        public decimal txval { get; set; }
        public decimal rate { get; set; }
        public decimal igst { get; set; }
        public decimal sgst { get; set; }
        public decimal cgst { get; set; }
        public decimal cess { get; set; }
    }
}
