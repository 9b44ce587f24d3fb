namespace ERP.Data.ViewModel.Master
{
    /// <summary>A cost-centre split of a document, carried in its form model as loaded.</summary>
    public class CostCenterDtlModel
    {
    }
}
