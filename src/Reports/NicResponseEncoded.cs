namespace BL.Reports
{
    /// <summary>The encoded part of a cancel reply; its content is not read.</summary>
    public class NicResponseEncoded
    {
    }
}
