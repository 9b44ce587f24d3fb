namespace BrironexDataControls.Receivable
{
    /// <summary>Form numbers of the receivable masters, sent as the form of the master log.</summary>
    public enum enFormName
    {
        Cheque_Book = 331
    }
}
