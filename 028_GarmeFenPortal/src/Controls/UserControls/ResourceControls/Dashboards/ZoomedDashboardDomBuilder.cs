/*
 * Renders a dashboard scaled to fit the available space. The base builder lays out the dashboard
 * at the content size multiplied by a scale ratio, and a CSS scale of the inverse ratio then
 * shrinks it back. The result is placed at the top-left of a container sized to the content and
 * offset by ContentOffset.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Printing;
using GarmeFen.Resources;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Printing;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    public class ZoomedDashboardDomBuilder : DashboardDomBuilder
    {
        public ZoomedDashboardDomBuilder(Dashboard dashboard,
            DashboardThemeSizing themeSizing,
            IDashboardCellManager dashboardCellManager,
            ICellContentHtmlBuilder cellContentHtmlBuilder,
            IResourceViewCssClassProvider viewClassProvider,
            IDashboardCellBackgroundColorFactory cellBackgroundColorFactory, IDashboardCellThemeManagerFactory cellThemeManagerFactory) 
            : base(dashboard, themeSizing, dashboardCellManager, cellContentHtmlBuilder, viewClassProvider, cellBackgroundColorFactory, cellThemeManagerFactory)
        {
        }

        protected override ScriptedHtmlGenericControlFragment RenderDashboard(Size<Pixels> availableSpace)
        {
            Size<Pixels> contentSize = ContentSize(availableSpace);
            HtmlGenericControl mainContainer = DashboardContainer(contentSize);
            // Worked case with zoom enabled in a non-fixed zoom mode: a 2400x600 layout in 800x600
            // content gives ratios 3 and 1, so the ratio is 3. The base then renders at 2400x1800,
            // and scale(0.333...) brings it back to 800x600.
            float scaleRatio = ScaleToMinimumSize(contentSize);

            ScriptedHtmlGenericControlFragment dashboardFragment = base.RenderDashboard(contentSize * scaleRatio);
            dashboardFragment.Control.Style["-webkit-transform"] = FormattableString.Invariant($"scale({(1/scaleRatio)})");
            // Top and left are zeroed because positioning is handled by the container's offset.
            dashboardFragment.Control.Style[HtmlTextWriterStyle.Top] = "0px";
            dashboardFragment.Control.Style[HtmlTextWriterStyle.Left] = "0px";

            mainContainer.Controls.Add(dashboardFragment.Control);

            return new ScriptedHtmlGenericControlFragment(mainContainer, dashboardFragment.StyleSheets, dashboardFragment.Scripts, dashboardFragment.ClientObjectBuilders);
        }

        private HtmlGenericControl DashboardContainer(Size<Pixels> contentSize)
        {
            return new HtmlGenericControl("div")
            {
                Attributes =
                {
                    ["class"] = "dashboardContentContainer",
                },
                Style =
                {
                    [HtmlTextWriterStyle.Width] = $"{contentSize.Width}px",
                    [HtmlTextWriterStyle.Height] = $"{contentSize.Height}px",
                    [HtmlTextWriterStyle.Top] = $"{ContentOffset.Height}px",
                    [HtmlTextWriterStyle.Left] = $"{ContentOffset.Width}px"
                }
            };
        }

        /// <summary>
        /// With the DashboardZoom switch on, a layout that fits or uses FixedSize zoom stays at 1,
        /// and so does a 0x0 layout, which always fits. Otherwise the larger of the width and
        /// height ratios is used. With the switch off, a non-FixedSize layout with nonzero
        /// dimensions gets the larger ratio clamped to at least 1, so the dashboard is shrunk but
        /// never enlarged. Every other case returns 1.
        /// </summary>
        private float ScaleToMinimumSize(Size<Pixels> contentSize)
        {
            var maxSize = Dashboard.Layout.Size;
            if (ResourceSwitch.DashboardZoom.Enabled)
            {
                var zoomMode = Dashboard.Layout.ZoomMode;
                // FixedSize mode, or a layout that already fits, is drawn at natural size.
                if (zoomMode == DashboardZoomMode.FixedSize || (maxSize.Width <= contentSize.Width.Value && maxSize.Height <= contentSize.Height.Value))
                    return 1.0f;
                return Math.Max(maxSize.Width / contentSize.Width.Value, maxSize.Height / contentSize.Height.Value);
            }
            if(Dashboard.Layout.SizeMode != DashboardSizeMode.FixedSize && maxSize.Width != 0 && maxSize.Height != 0)
                return Math.Max(Math.Max(maxSize.Width / contentSize.Width.Value, maxSize.Height / contentSize.Height.Value), 1f);
            return 1.0f;
        }
    }
}
