namespace EInvSchemas
{
    /// <summary>One invoice of a b2b entry: number, date, value and invoice type.</summary>
    public class Inv
    {
        public string inum { get; set; }
        public string idt { get; set; }
        public decimal val { get; set; }
        public string inv_typ { get; set; }
    }
}
