/*
 * Produces MDX text for a Kpi from a query, component flags and a name.
 */
using GarmeFen.Resources.Query.DomGenerators.KPI;
using Pelvazo.Olap.Query;

namespace GarmeFen.Resources.Kpis
{
    public interface IKpiMdxGenerator
    {
        string GetMdx(Kpi kpi, KpiQuery query, KpiComponents components, string kpiName);
    }
}
