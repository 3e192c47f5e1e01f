/*
 * Evaluates a KPI resource held in the session state pocket and turns the result into gauge and
 * legend image URLs for the client. GetGauge clamps the requested size and calls EnsureResult,
 * which evaluates the KPI at most once under the controller mutex. It then renders the gauge
 * through the static URL builders, which hand each rendered image to the shared application image
 * pool. When evaluation yields nothing, or the legend render yields no URL, a clear placeholder
 * image stands in and hover legends are turned off.
 */
using System;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Helpers;
using GarmeFen.Resources.Kpis;
using GarmeFen.Resources.Kpis.Gauges;
using GarmeFen.Resources.Themes;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;
using GarmeFen.Resources.Themes.ThemeComponents;
using Pelvazo.Query.Connections;
using Pelvazo.Text;
using Pelvazo.Threading;
using Pelvazo.Web.Core;

using GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Gauges;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis
{
	public class KpiController : ResourceController<global::GarmeFen.Resources.Kpis.Kpi>
	{
		/// <summary>
		/// Lifetime passed to the image pool with each rendered gauge or legend image.
		/// </summary>
		private const int imageTimeout = 30;

		public static string ImageCssClass => "KpiImage";

		public IKpiRenderable KpiResult { get; private set; }

		public KpiController(string statePocketKey)
			: base(statePocketKey)
		{
		}

		/// <summary>
		/// The lock on ControllerMutex keeps concurrent callers from evaluating twice. Evaluation
		/// is skipped while the connection cannot query, which leaves KpiResult null, so a later
		/// call retries.
		/// </summary>
		internal void EnsureResult()
		{
			using (PelvazoLock.Lock(ControllerMutex))
			{
				if (KpiResult == null && ((Pelvazo.Query.OlapResource)base.ResourceInstance).Connection.CanQuery())
				{
					KpiResult = base.ResourceInstance.Evaluate();
				}
			}
		}

		public static string GetGaugeImageUrl(IKpiRenderable kpiResult, IThemeManager themeManager, int availableWidth, int availableHeight, LocalizableString resourceName, bool forPrint)
		{
			var renderingOptions = new GaugeRenderingOptions(availableWidth, availableHeight);
			// Print output is rendered at print resolution scaling and without blending.
			if (forPrint)
			{
				renderingOptions.QualityScaleFactor = PrintResolution.PrintImageScaling;
				renderingOptions.DisableBlending = true;
			}
			var gaugeImage = WebGauge.RenderImage(kpiResult, themeManager, renderingOptions);
			// The pool takes the image stream, its MIME type, the lifetime and the resource name,
			// and returns the URL the client fetches the image from.
			var gaugeImageUrl = ApplicationImagePool.Instance.Add(gaugeImage.Stream, gaugeImage.MimeType, imageTimeout, resourceName.Value);
			return gaugeImageUrl;
		}

		/// <summary>
		/// Works like GetGaugeImageUrl but renders only the legend, and it has no print variant.
		/// </summary>
		public static string GetLegendUrl(IKpiRenderable kpiResult, IThemeManager themeManager, int availableWidth, int availableHeight, LocalizableString resourceName)
		{
			var gaugeImage = WebGauge.RenderImage(kpiResult, themeManager, new GaugeRenderingOptions(availableWidth, availableHeight) { LegendOnly = true });
			var legendUrl = ApplicationImagePool.Instance.Add(gaugeImage.Stream, gaugeImage.MimeType, imageTimeout, resourceName.Value);
			return legendUrl;
		}

		internal GaugeClientReturn GetGauge(int width, int height)
		{
			// Negative sizes are clamped to zero before rendering, so a width of -5 becomes 0.
			width = Math.Max(0, width);
			height = Math.Max(0, height);

			EnsureResult();

			var result = new GaugeClientReturn();
			// The tooltip background comes from the theme's gauge background component. It is set
			// even when there is no KPI result.
			var backgroundColor = ThemeManager.EvaluateComponentValue(GarmeFen.Resources.Themes.ThemeComponents.Helper.ComponentReference(GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Kpis.Gauge.Background));
			result.TooltipBackgroundColor = backgroundColor;

			if (KpiResult != null)
			{
				result.Url = GetGaugeImageUrl(KpiResult, ThemeManager, width, height, ((GarmeFen.Core.Resources.Resource)ResourceInstance).Name, false);

				var gaugeInfo = new GaugeInfoFactory().Create(KpiResult.Kpi);
				// A hover legend needs two things: a gauge kind that supports legends for this
				// result, and a size and theme for which DisplayLegendOnHover agrees.
				result.DisplayLegendOnHover = gaugeInfo.IsLegendSupported(KpiResult) && gaugeInfo.DisplayLegendOnHover(width, height, ThemeManager);
				if (result.DisplayLegendOnHover)
				{
					result.LegendUrl = GetLegendUrl(KpiResult, ThemeManager, width, height, ((GarmeFen.Core.Resources.Resource)ResourceInstance).Name);
					// If the legend URL is empty, the clear image stands in and hover is switched
					// off.
					if (result.LegendUrl.IsNullOrEmpty())
					{
						result.LegendUrl = ContentUrlResolver.Instance.Create(PortalContent.Controls_ContextMenu_Images_clear_gif);
						result.DisplayLegendOnHover = false;
					}
				}

				// The invalid anchor warning goes only to users allowed to design this resource.
				// Other users get the gauge without the error.
				if (KpiResult.InvalidAnchor && SecurityService.CanDesignType((GarmeFen.Core.Resources.Resource)ResourceInstance, (SecurityPrincipal)User.CurrentUser))
				{
					result.Error = KpiText.Warning_InvalidAnchor;
				}
			}
			else
			{
				// With no result, the clear image stands in for the gauge and no legend is
				// offered.
				result.Url = ContentUrlResolver.Instance.Create(PortalContent.Controls_ContextMenu_Images_clear_gif);
				result.DisplayLegendOnHover = false;
			}

			return result;
		}
	}
}
