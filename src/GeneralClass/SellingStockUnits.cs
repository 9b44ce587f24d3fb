namespace GeneralClass
{
    /// <summary>
    /// The unit a quantity is entered in (QtyUnit, FreeQtyUnit are '1' or '2'): itSells is the
    /// second, loose unit, the one only products sold loose may use.
    /// </summary>
    public enum SellingStockUnits
    {
        itSells = '2'
    }
}
