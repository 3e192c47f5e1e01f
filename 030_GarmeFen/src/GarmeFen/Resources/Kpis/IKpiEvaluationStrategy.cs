/*
 * Evaluates a Kpi into an IKpiResult for a number format and component flags; layerSets is
 * optional and defaults to null.
 */
using GarmeFen.Resources.Query.DomGenerators.KPI;
using Pelvazo.Olap;
using Pelvazo.Olap.Kpis;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Kpis
{
    public interface IKpiEvaluationStrategy
    {
        IKpiResult Evaluate(Kpi kpi, NumberFormat numberFormat, KpiComponents components, SetList layerSets = null);
    }
}
