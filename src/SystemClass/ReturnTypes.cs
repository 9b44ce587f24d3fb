namespace SystemClass
{
    /// <summary>
    /// The return types of the company (saleable, expired, damaged, ...): the ID and description
    /// of each, filled by blLogin from the return-type table after login.
    /// </summary>
    internal class ReturnTypes
    {
        public long SaleableID { get; set; }
        public string Saleable { get; set; }
        public long ExpiryID { get; set; }
        public string Expiry { get; set; }
        public long ShelfExpiryID { get; set; }
        public string ShelfExpiry { get; set; }
        public long DamagedID { get; set; }
        public string Damaged { get; set; }
        public long PriceDiffID { get; set; }
        public string PriceDiff { get; set; }
        public long RecdShortID { get; set; }
        public string RecdShort { get; set; }
        public long ReplID { get; set; }
        public string Repl { get; set; }
        public long MRPSaleableID { get; set; }
        public string MRPSaleable { get; set; }
        public long MRPExpiryID { get; set; }
        public string MRPExpiry { get; set; }
        public long MRPDamagedID { get; set; }
        public string MRPDamaged { get; set; }
        public long MRPReplID { get; set; }
        public string MRPRepl { get; set; }
    }
}
