/*
 * Works out whether a KPI's gauge can show a legend and whether that legend should appear only on
 * hover. The factory borrows a gauge from a pool context and initializes it. It then reads the
 * gauge's default size, size ratio and legend support into a GaugeInfo.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis;
using GarmeFen.Resources;
using GarmeFen.Resources.Kpis;
using GarmeFen.Resources.Themes;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;
using Pelvazo.Olap.Kpis;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
	public class GaugeInfo
	{
		public double MinimumReadableGaugeHeight { get; set; }
		public double MinimumReadableGaugeWidth { get; set; }
		public bool GaugeTypeSupportsLegend { get; set; }

		public bool IsLegendSupported(IKpiResult kpiResult) => kpiResult.Actual.HasNumericValue && GaugeTypeSupportsLegend;

		public bool DisplayLegendOnHover(int width, int height, IThemeManager themeManager) =>
			IsGaugeTooSmallToReadLegend(width, height) ||
			themeManager[ThemeComponents.CommonComponents.Kpis.Gauge.LegendPlacement] == LegendPlacement.None.ToString();

		/// <summary>
		/// A zero or negative dimension counts as unknown and never makes the gauge too small. With
		/// a minimum width of 100, a width of 60 is too small.
		/// </summary>
		private bool IsGaugeTooSmallToReadLegend(int width, int height) =>
			width > 0 && width < this.MinimumReadableGaugeWidth || height > 0 && height < this.MinimumReadableGaugeHeight;
	}

	[SingleInstance(As = new[] { typeof(IGaugeInfoFactory) })]
	public class GaugeInfoFactory : IGaugeInfoFactory
	{
		public GaugeInfo Create(IKpi kpi)
		{
			// The pair is disposed when Create returns, so every read of its gauge must happen
			// before then.
			using var xamlGaugeThreadPair = XamlGaugeThreadPairFactory.XamlGaugeThreadPairPoolContext(kpi, 0, 10);
			xamlGaugeThreadPair.Resource.EnsureGaugeInitialized();
			var size = xamlGaugeThreadPair.Resource.Gauge.DefaultSize;
			// The same ratio scales both dimensions. For example, a default size of 200x100 with a
			// ratio of 0.5 gives minimums of 100 and 50.
			var widthRatio = xamlGaugeThreadPair.Resource.Gauge.MinimumSizeRatio();

			return new GaugeInfo
			{
				GaugeTypeSupportsLegend = xamlGaugeThreadPair.Resource.Gauge.CanDisplayLegend(),
				MinimumReadableGaugeWidth = size.Width * widthRatio,
				MinimumReadableGaugeHeight = size.Height * widthRatio
			};
		}
	}
}
