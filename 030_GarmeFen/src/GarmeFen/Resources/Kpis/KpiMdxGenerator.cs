/*
 * Builds the MDX text for a KPI query by handing the KPI's connection and its cube name to the
 * query itself. It is registered as one shared IKpiMdxGenerator instance.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Olap.Query;
using GarmeFen.Resources.Query.DomGenerators.KPI;

namespace GarmeFen.Resources.Kpis;

[SingleInstance(As = [typeof(IKpiMdxGenerator)])]
public class KpiMdxGenerator : IKpiMdxGenerator
{
    public string GetMdx(Kpi kpi, KpiQuery query, KpiComponents components, string kpiName)
    {
        return query.GetMdx(kpi.Connection.CubeName, kpi.Connection, components, kpiName);
    }
}
