/*
 * Renders only the legend of a KPI gauge as an image of the requested width and height, drawn with
 * the current theme.
 */
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Gauges;
using GarmeFen.Resources.Kpis;
using GarmeFen.Resources.Kpis.Gauges;
using GarmeFen.Resources.Themes;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Models
{
	public class KpiLegendRenderer : IKpiLegendRenderer
	{
		private readonly ResourceViewState<Kpi> _viewState;
		private readonly IThemeManager _themeManager;

		public KpiLegendRenderer(ResourceViewState<Kpi> viewState, IThemeManager themeManager)
		{
			_viewState = viewState;
			_themeManager = themeManager;
		}

		public KpiImage Render(int width, int height)
		{
			// The KPI resource is evaluated on every call, and the result is what the gauge
			// renderer draws.
			var renderable = _viewState.Resource.Evaluate();
			// LegendOnly limits the output to the legend.
			var options = new GaugeRenderingOptions(width, height) {LegendOnly = true};
			return WebGauge.RenderImage(renderable, _themeManager, options);
		}
	}
}
