/*
 * Supplies the image sources used for scorecard status and trend icons. Warning and the unknown
 * icons are content URLs for fixed PNG resources. Colored status indicators and trend arrows are
 * image-generator URLs for XAML resources with Size and Color parameters, and arrows also get
 * Angle. Status icons picked from an icon set are instead embedded as base64 data URIs from the
 * icon's binary data.
 */
using Pelvazo.Web.Core;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Scorecards;
namespace GarmeFen.Portal.Printing.Resources.Scorecards
{
    using System.Linq;
    using Portal.Controllers;
    using Portal.Controls.UserControls.ResourceControls.Scorecards;
    using Portal.Helpers;
    using GarmeFen.Resources.Scorecards;
    using Pelvazo.Web.Core;
    using Pelvazo.Collections;
    using Pelvazo.Text;

    public class ScorecardIconUrlProvider : IScorecardIconUrlProvider
    {
        private const string StatusIndicatorResourceName = "GarmeFen.Portal.Controls.UserControls.ResourceControls.Scorecards.Images.StatusIndicator.xaml";
        private const string TrendArrowResourceName = "GarmeFen.Portal.Controls.UserControls.ResourceControls.Scorecards.Images.TrendArrow.xaml";
        private readonly IHtmlImageEmbedder imageEmbedder;
        private readonly IContentUrlResolver contentUrlResolver;

        public ScorecardIconUrlProvider(IHtmlImageEmbedder imageEmbedder, IContentUrlResolver contentUrlResolver)
        {
            this.imageEmbedder = imageEmbedder;
            this.contentUrlResolver = contentUrlResolver;
        }

        /// <summary>
        /// These properties resolve the content URL again on every access.
        /// </summary>
        public string Warning => contentUrlResolver.Create(PortalContent.Controls_UserControls_ResourceControls_Images_IconWarning_png);
        public string UnknownStatus => contentUrlResolver.Create(PortalContent.Controls_UserControls_ResourceControls_Scorecards_status_unknown_png);
        public string UnknownTrend => contentUrlResolver.Create(PortalContent.Controls_UserControls_ResourceControls_Scorecards_trend_unknown_png);

        public string GetStatusIndicator(string color)
        {
            return GetImageUrl(StatusIndicatorResourceName, color);
        }

        public string GetStatusIndicator(StatusIconSet statusIcons, double rollupValue)
        {
            // The icon set picks the icon matching the rollup value, and that icon's own MIME type
            // and bytes are embedded.
            var icon = statusIcons.GetIconForValue(rollupValue);
            return imageEmbedder.CreateBase64DataUri(icon.ResourceForRead.MimeType, icon.ResourceForRead.BinaryData);
        }

        public string GetTrendArrow(string color, double trend)
        {
            // Trend is a number -1 to 1, convert this to a clockwise angle
            double angle = -trend * 90;

            // Examples: trend 1 gives Angle -90, trend -0.5 gives 45, and trend 0.5 gives -45.
            return GetImageUrl(TrendArrowResourceName, color, new UrlParameter("Angle", angle.ToPlainString()));
        }

        private static string GetImageUrl(string imageResourceName, string color, params UrlParameter[] parameters)
        {
            // Size and Color always come first in the query, followed by any extra parameters such
            // as Angle.
            UrlParameter[] sizeAndColor =
            {
                new UrlParameter("Size", ScorecardHelper.StatusImageSize.ToPlainString()),
                new UrlParameter("Color", color)
            };

            return ImageGeneratorUrlHelper.GetContentUrl(imageResourceName, sizeAndColor.Append(parameters).ToArray());
        }
    }
}
