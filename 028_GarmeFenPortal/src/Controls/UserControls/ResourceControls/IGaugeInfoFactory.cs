/*
 * Builds the GaugeInfo describing a gauge for a given KPI.
 */
using GarmeFen.Resources.Kpis;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    public interface IGaugeInfoFactory
    {
        GaugeInfo Create(IKpi kpi);
    }
}
