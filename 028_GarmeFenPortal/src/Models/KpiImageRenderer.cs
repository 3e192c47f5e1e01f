/*
 * Renders a KPI gauge as an image of a requested pixel size by evaluating the view state's KPI and
 * drawing it with the injected theme manager.
 */
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Gauges;
using GarmeFen.Resources.Kpis;
using GarmeFen.Resources.Kpis.Gauges;
using GarmeFen.Resources.Themes;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Models;

public class KpiImageRenderer : IKpiImageRenderer
{
    private ResourceViewState<Kpi> viewState;
    private IThemeManager themeManager;

    public KpiImageRenderer
    (
        ResourceViewState<Kpi> viewState
        , IThemeManager themeManager
    )
    {
        this.viewState = viewState;
        this.themeManager = themeManager;
    }

    public KpiImage Render
    (
        int width
        , int height
    )
    {
        // The KPI is evaluated again on every call, so each image comes from a fresh evaluation.
        var kpiRenderable = viewState.Resource.Evaluate();
        var options = new GaugeRenderingOptions(width, height);
        return WebGauge.RenderImage(kpiRenderable, themeManager, options);
    }
}
