namespace BL.Utilities
{
    /// <summary>A balance inquiry of one account.</summary>
    public class ICICI_Bal : ICICI
    {
        public string ACCOUNTNO { get; set; }
    }
}
