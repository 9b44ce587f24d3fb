namespace BrironexDataControls.BusinessLayer
{
    /// <summary>Edit status of a grid row, as kept in its ModeForm column (2: left out of the save).</summary>
    public enum enEditStatus
    {
        Cancel = 2
    }
}
