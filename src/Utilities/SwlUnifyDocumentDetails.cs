namespace BL.Utilities
{
    /// <summary>The shared file: its content type and its content in base64.</summary>
    public class SwlUnifyDocumentDetails
    {
        public string documentType { get; set; }
        public string document { get; set; }
    }
}
