namespace BL.Utilities
{
    /// <summary>A statement of one account between two dates, as the bank writes them.</summary>
    public class ICICI_Stmt : ICICI
    {
        public string ACCOUNTNO { get; set; }
        public string FROMDATE { get; set; }
        public string TODATE { get; set; }
    }
}
