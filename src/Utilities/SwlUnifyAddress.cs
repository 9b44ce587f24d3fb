namespace BL.Utilities
{
    /// <summary>An address as the document-sharing service takes it: the full address, its city and pincode.</summary>
    public class SwlUnifyAddress
    {
        public string fullAddress { get; set; }
        public string city { get; set; }
        public string pincode { get; set; }
    }
}
