/*
 * Renders a legend as a KpiImage of a given width and height.
 */
using GarmeFen.Resources.Kpis;

namespace GarmeFen.Portal.Models;

public interface IKpiLegendRenderer
{
    KpiImage Render(int width, int height);
}
