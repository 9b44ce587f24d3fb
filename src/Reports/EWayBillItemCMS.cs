namespace BL.Reports
{
    /// <summary>One line of an e-way bill as the CMS (CompuTax) service takes it.</summary>
    public class EWayBillItemCMS
    {
        public string itemNo { get; set; }
        public string productName { get; set; }
        public string productDesc { get; set; }
        public string hsnCode { get; set; }
        public decimal quantity { get; set; }
        public string qtyUnit { get; set; }
        public decimal taxableAmount { get; set; }
        public decimal sgstRate { get; set; }
        public decimal cgstRate { get; set; }
        public decimal igstRate { get; set; }
        public decimal cessRate { get; set; }
    }
}
