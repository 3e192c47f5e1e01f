/*
 * Builds a KpiViewModel from an IKpiRenderable.
 */
using GarmeFen.Resources.Kpis;

namespace GarmeFen.Portal.Models;

public interface IKpiViewModelBuilder
{
    KpiViewModel Create(IKpiRenderable kpiRenderable);
}
