/*
 * Exposes the KpiComponents flags chosen for KPI query generation.
 */
namespace GarmeFen.Resources.Query.DomGenerators.KPI
{
    public interface IKpiComponentProvider
    {
        KpiComponents Components { get; }
    }
}
