using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GarmeFen.Resources.Kpis;
using GarmeFen.Resources.Kpis.Gauges;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.Themes;
using Pelvazo.Colors;
using Pelvazo.Xaml;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Gauges
{
	/// <summary>
	/// Base of the gauges drawn from a gauge style's XAML template (a WPF tree holding the Telerik
	/// gauge): the subclasses find their scale, legend and indicators in <see cref="GaugeXaml"/> by
	/// name and configure them from a KPI result; <see cref="Render"/> rasterizes the tree to a PNG.
	/// WPF objects belong to the thread that made them: a gauge is made, configured and rendered on
	/// one STA thread (<see cref="XamlGaugeThreadPair"/>, or <see cref="Pelvazo.Threading.StaOperationRunner"/>).
	/// </summary>
	public abstract class XamlGauge : IPelvazoGauge
	{
		/// <summary>x:Name of the panel holding the gauge and its legend in every template.</summary>
		protected const string ContainerName = "container";
		/// <summary>x:Name of the legend panel.</summary>
		protected const string LegendName = "legend";
		/// <summary>x:Name of the numeric read-out inside a gauge.</summary>
		protected const string NumericIndicatorName = "numericIndicator";

		private const string PngMimeType = "image/png";

		private GaugeRenderingOptions renderOptions = GaugeRenderingOptions.DefaultOptions();

		// WPF values are held as object: a field of a WPF type stops the class loading where WPF is
		// absent (Mono), and the portal's type scans touch every public class (030's Rasterizer does the same).
		private object gaugeXaml, gauge, legend, defaultSize, size, worstCaseColor, bestCaseColor;

		/// <summary>The root of the loaded template; what is rasterized.</summary>
		public FrameworkElement GaugeXaml { get => (FrameworkElement)gaugeXaml; protected set => gaugeXaml = value; }

		/// <summary>The Telerik gauge inside the template.</summary>
		protected Telerik.Windows.Controls.RadGauge Gauge { get => (Telerik.Windows.Controls.RadGauge)gauge; set => gauge = value; }

		/// <summary>The legend panel inside the template (scale gauges).</summary>
		protected Panel Legend { get => (Panel)legend; set => legend = value; }

		/// <summary>The gauge's natural size, grown by a docked legend.</summary>
		public Size DefaultSize { get => defaultSize is Size size ? size : default; protected set => defaultSize = value; }

		/// <summary>The size the gauge is laid out at.</summary>
		public Size Size { get => this.size is Size size ? size : default; protected set => this.size = value; }

		/// <summary>The theme's worst-case and best-case colours, read on each <see cref="Configure"/>.</summary>
		protected Color WorstCaseColor { get => worstCaseColor is Color color ? color : default; private set => worstCaseColor = value; }
		protected Color BestCaseColor { get => bestCaseColor is Color color ? color : default; private set => bestCaseColor = value; }

		public abstract GaugeType GaugeType { get; }

		public abstract bool CanDisplayLegend();

		public abstract double MinimumSizeRatio();

		public abstract void ConfigurePins(IKpiRenderable kpiData, string format);

		/// <summary>
		/// Clears what an earlier configuration added (a pooled gauge is configured again for each
		/// KPI) and reads the status colours; the subclasses add the scale, ranges and indicators.
		/// </summary>
		public virtual void Configure(IKpiRenderable kpiData, IThemeManager themeManager, GaugeRenderingOptions renderOptions)
		{
			CleanUp();
			this.renderOptions = renderOptions ?? GaugeRenderingOptions.DefaultOptions();
			WorstCaseColor = themeManager[ThemeComponents.CommonComponents.Kpis.Gauge.WorstCaseColor].HtmlToXamlColor();
			BestCaseColor = themeManager[ThemeComponents.CommonComponents.Kpis.Gauge.BestCaseColor].HtmlToXamlColor();
		}

		protected abstract void CleanUp();

		protected abstract void Refresh();

		/// <summary>
		/// Rasterizes the configured gauge (or its legend alone, <see cref="GaugeRenderingOptions.LegendOnly"/>)
		/// scaled to fit the available size; the bitmap carries the quality factor's extra pixels, the
		/// rendered size is the layout size.
		/// </summary>
		public KpiImage Render()
		{
			var element = renderOptions.LegendOnly ? Legend : GaugeXaml;
			var naturalSize = renderOptions.LegendOnly ? GetLegendSize() : Size;
			if (naturalSize.Width <= 0 || naturalSize.Height <= 0)
				naturalSize = DefaultSize;

			var layoutSize = naturalSize.Scale(Scaling.CalculateScaleFactor(naturalSize, renderOptions.AvailableWidth, renderOptions.AvailableHeight));
			var quality = renderOptions.QualityScaleFactor > 0 ? renderOptions.QualityScaleFactor : 1.0;
			var pixelSize = layoutSize.Scale(quality);

			element.Width = naturalSize.Width;
			element.Height = naturalSize.Height;
			element.LayoutTransform = new ScaleTransform(pixelSize.Width / naturalSize.Width, pixelSize.Height / naturalSize.Height);
			var png = new Rasterizer(element, pixelSize).RenderToPng(true);

			var renderedSize = new Size<Pixels>(new Pixels((int)Math.Round(layoutSize.Width)), new Pixels((int)Math.Round(layoutSize.Height)));
			return new KpiImage(renderedSize, new MemoryStream(png), PngMimeType);
		}

		/// <summary>The size the legend's rows take, measured without limits.</summary>
		protected Size GetLegendSize()
		{
			Legend.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
			return Legend.DesiredSize;
		}

		/// <summary>
		/// The result's boundary values that are real numbers, in order, each value once (two equal
		/// boundaries would make an empty range).
		/// </summary>
		protected static IList<double> RemoveDuplicatesBoundaries(IKpiRenderable kpiData)
		{
			return (kpiData.Boundaries ?? new List<Pelvazo.Olap.Kpis.NamedKpiResult>())
				.Where(b => b.Value.IsRealNumber)
				.Select(b => b.Value.NumericValue)
				.Distinct()
				.ToList();
		}

		public static SolidColorBrush GetSolidBrush(Color color)
		{
			return new SolidColorBrush(color);
		}

		/// <summary>
		/// Loads the gauge a style describes: its kind picks the class, its serialized layout is the
		/// XAML template.
		/// </summary>
		public static XamlGauge LoadGaugeFromXaml(GaugeStyle gaugeStyle)
		{
			var xaml = gaugeStyle.SerializedGaugeLayout;
			switch (gaugeStyle.Style)
			{
				case GaugeType.Linear:
					return new LinearXamlGauge(xaml);
				case GaugeType.Numeric:
					return new NumericXamlGauge(xaml);
				case GaugeType.Radial:
					return new RadialXamlGauge(xaml);
				default:
					throw new ArgumentOutOfRangeException(nameof(gaugeStyle), gaugeStyle.Style, null);
			}
		}
	}
}
