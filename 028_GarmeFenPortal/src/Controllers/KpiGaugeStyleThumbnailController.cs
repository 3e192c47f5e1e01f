/*
 * Renders PNG thumbnails that preview a KPI gauge style. Generate parses the style id and the
 * maximum pixel size, then looks for the PNG in the shared cache under the type name plus the
 * query string. On a miss, it builds a fixed sample KPI result for that style and rasterizes the
 * gauge XAML on an STA thread. It then caches the bytes. GenerateUrl builds the matching URL,
 * including a theme hash that Generate does not read but that makes the cache key different for
 * each theme.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.Windows;
using Pelvazo.Attributes;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Gauges;
using GarmeFen.Resources.Kpis;
using GarmeFen.Resources.Kpis.Gauges;
using GarmeFen.Resources.Themes;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;
using Pelvazo.Caching;
using Pelvazo.Olap;
using Pelvazo.Olap.Kpis;
using Pelvazo.Serialization;
using Pelvazo.Text;
using Pelvazo.Threading;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Xaml;
using Theme = GarmeFen.Resources.Themes.Theme;

namespace GarmeFen.Portal.Controllers
{
    [Lock(LockType.Off)]
    public class KpiGaugeStyleThumbnailController : Controller
    {
        private readonly IThemeManagerFactory themeManagerFactory;

        /// <summary>
        /// These names are shared by Generate's parameters and by GenerateUrl, so they must change
        /// together.
        /// </summary>
        internal const string UrlParamId = "id";
        internal const string UrlParamPixels = "px";
        internal const string UrlParamTheme = "hash";
        internal const string PageUrl = "KpiGaugeStyleThumbnail/Generate";

        public KpiGaugeStyleThumbnailController(IThemeManagerFactory themeManagerFactory)
        {
            this.themeManagerFactory = themeManagerFactory;
        }

        /// <param name="id">Gauge Style Resource Id</param>
        /// <param name="px">Maximum pixel dimension (either width or height)</param>
        /// <returns>PNG thumbnail of the gauge style</returns>
        [HttpGet]
        [CacheForever("*")]
        public FileResult Generate(string id, string px)
        {
            // An id that is missing or not a Guid makes the constructor throw, so the request
            // fails instead of falling back to anything.
            var gaugeStyleResourceId = new Guid(id);
            var pixels = 100;
            string pixelsParam = px;
            if (!string.IsNullOrEmpty(pixelsParam))
                pixels = int.Parse(pixelsParam, System.Globalization.CultureInfo.InvariantCulture);

            // The whole query string, including the theme hash, is part of the key, so each theme
            // and size combination is cached on its own and kept until removed manually.
            var totalUrlHash = GetType()?.ToString() + HttpContext.Request.QueryString;
            byte[] thumbnailData = CacheProvider.Shared[totalUrlHash] as byte[];

            if (thumbnailData == null)
            {
                var kpiSnapshot = KpiGaugeStyleThumbnailHelper.CreateKpiResultForThumbnail(gaugeStyleResourceId);

                thumbnailData = BuildThumbnail(kpiSnapshot, pixels, totalUrlHash);

                CacheProvider.Shared.Insert(totalUrlHash, thumbnailData, CacheDependencies.Manual);
            }

            return File(thumbnailData, "image/png");
        }

        private byte[] BuildThumbnail(IKpiRenderable kpiSnapshot, int maxPixels, string thumbnailCacheKey)
        {
            byte[] data = null;

            // The theme manager is created outside the STA delegate and captured by it. The data
            // variable is read only after RunInSta returns, so the rendering must finish before
            // then.
            IThemeManager themeManager = themeManagerFactory.Create((Kpi)kpiSnapshot.Kpi);
            var runner = new StaOperationRunner();
            runner.RunInSta(()=>
            {
                var gauge = XamlGauge.LoadGaugeFromXaml((GaugeStyle)kpiSnapshot.Kpi.GaugeStyle);
                gauge.Configure(kpiSnapshot, themeManager, GaugeRenderingOptions.DefaultOptions());
                // Example: a gauge of 200 by 100 gives a ratio of 2, so px 100 gives 100 by 50. A
                // gauge of 100 by 200 gives 0.5, so the size is 50 by 100.
                double aspectRatio = gauge.Size.Width / gauge.Size.Height;

                // Larger dimension should be the requested pixel amount
                Size uniformDimensions = aspectRatio > 1 ? new Size(maxPixels, maxPixels / aspectRatio) : new Size(maxPixels * aspectRatio, maxPixels);
                data = new Rasterizer(gauge.GaugeXaml, uniformDimensions).RenderToPng(true);
            });

            return data;
        }
    }

    public static class KpiGaugeStyleThumbnailHelper
    {
        /// <summary>
        /// Every thumbnail uses the same sample values: actual 50, previous 25, target 75, anchor
        /// 0, and boundaries at 0, 33, 66 and 100. The numeric value is shown and the legend is
        /// placed at the right bottom, so only the gauge style changes from one thumbnail to the
        /// next.
        /// </summary>
        public static IKpiRenderable CreateKpiResultForThumbnail(Guid gaugeStyleId)
        {
            var kpiSnapshot = new Kpi();
            kpiSnapshot.GaugeStyle = new(gaugeStyleId);
            kpiSnapshot.ShowNumeric = true;

            Theme kpiTheme = kpiSnapshot.ResourceTheme;
            kpiTheme[ThemeComponents.CommonComponents.Kpis.Gauge.LegendPlacement] = GarmeFen.Resources.LegendPlacement.RightBottom.ToString();

            KpiResult result = new KpiResult
            {
                Actual = (FormattedNumber)50d,
                PreviousResult = new SerializableUnknownType<IKpiResult>(new KpiResult { Actual = (FormattedNumber)25d }),
                Target = (FormattedNumber)75d,
                Anchor = (FormattedNumber)0d,
                Boundaries = new List<NamedKpiResult>()
                {
                    new((FormattedNumber)0d),
                    new((FormattedNumber)33d),
                    new((FormattedNumber)66d),
                    new((FormattedNumber)100d)
                }
            };
            return new KpiSnapshot(kpiSnapshot, result);
        }
    }

    public static class KpiGaugeStyleThumbnailUrlHelper
    {
        public static string GenerateUrl(Guid id, int maxPixels, string themeHash)
        {
            // The result has the form "/KpiGaugeStyleThumbnail/Generate?id=…&px=120&hash=…", with
            // the app root prepended. The "D" format writes the Guid with hyphens and no braces,
            // which new Guid in Generate accepts.
            return string.Format(
                "{0}{1}?{2}={3:D}&{4}={5}&{6}={7}",
                VirtualPathUtility.AppendTrailingSlash(HttpRuntime.AppDomainAppVirtualPath),
                KpiGaugeStyleThumbnailController.PageUrl,
                KpiGaugeStyleThumbnailController.UrlParamId,
                id,
                KpiGaugeStyleThumbnailController.UrlParamPixels,
                maxPixels.ToPlainString(),
                KpiGaugeStyleThumbnailController.UrlParamTheme,
                themeHash);
        }
    }
}
