/*
 * An IKpiResult that also exposes an IKpi.
 */
using Pelvazo.Olap.Kpis;

namespace GarmeFen.Resources.Kpis
{
    public interface IKpiRenderable : IKpiResult
    {
        IKpi Kpi { get; }
    }
}
