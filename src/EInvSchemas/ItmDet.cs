namespace EInvSchemas
{
    /// <summary>The tax detail of an invoice item (Itm.itm_det); nothing reads its fields.</summary>
    public class ItmDet
    {
    }
}
