/*
 * Evaluates a Kpi; the strategy argument is optional and defaults to null.
 */
using Pelvazo.Olap.Kpis;

namespace GarmeFen.Resources.Kpis
{
    public interface IKpiEvaluator
    {
        IKpiResult EvaluateKpi(Kpi kpi, IKpiEvaluationStrategy strategy = null);
    }
}
