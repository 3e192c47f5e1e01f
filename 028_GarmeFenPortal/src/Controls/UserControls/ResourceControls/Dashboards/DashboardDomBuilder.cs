/*
 * Renders a dashboard into a static html div tree, together with the stylesheets, script bundle
 * flags and client object builders that the html needs. The public RenderDashboard first makes
 * sure the cells are set up. It then builds an absolutely sized outer div and renders the layout's
 * root node into it at the content size. A wrapper for the background cell follows at the full
 * available space. The stylesheets and builders from both parts are concatenated and their script
 * flags OR-ed together. The outer div is added to the caller's destination, which is returned
 * wrapped in a fragment.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Printing;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Scripts;
using Pelvazo.Web.Core.StyleSheets;
using IStyleSheet = Pelvazo.Web.Core.StyleSheets.IStyleSheet;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    /// <summary>
    /// Class responsible for rendering a dashboard to static html.
    /// 
    /// This html is primarily intended for printing (PDF) output which is why all the functions return a
    /// <see cref="IScriptedHtmlFragment" />. The script fragments are intended to be evaluated by special printing processes that control page output.
    /// Passing the fragment to an Html builder intended for standard web output will add unnecessary scripts and css to the output page.
    /// </summary>
    public class DashboardDomBuilder : IDashboardDomBuilder
    {
        protected readonly Dashboard Dashboard;
        private DashboardThemeSizing themeSizing;
        private IDashboardCellManager dashboardCellManager;
        private ICellContentHtmlBuilder cellContentHtmlBuilder;
        private IResourceViewCssClassProvider viewClassProvider;
        private IDashboardCellBackgroundColorFactory cellBackgroundColorFactory;
        private IDashboardCellThemeManagerFactory cellThemeManagerFactory;

        public DashboardDomBuilder(Dashboard dashboard, DashboardThemeSizing themeSizing, IDashboardCellManager dashboardCellManager, ICellContentHtmlBuilder cellContentHtmlBuilder, IResourceViewCssClassProvider viewClassProvider, IDashboardCellBackgroundColorFactory cellBackgroundColorFactory, IDashboardCellThemeManagerFactory cellThemeManagerFactory)
        {
            this.themeSizing = themeSizing;
            this.dashboardCellManager = dashboardCellManager;
            this.cellContentHtmlBuilder = cellContentHtmlBuilder;
            this.viewClassProvider = viewClassProvider;
            this.cellBackgroundColorFactory = cellBackgroundColorFactory;
            this.cellThemeManagerFactory = cellThemeManagerFactory;
            Dashboard = dashboard;
        }

        /// <summary>
        /// The returned fragment wraps the caller's destination rather than the inner dashboard
        /// div, so the caller receives its own control back with all collected resources attached.
        /// </summary>
        public IScriptedHtmlFragment RenderDashboard(HtmlGenericControl destination, Size<Pixels> availableSpace)
        {
            // Cell setup runs before any part is rendered, because rendering reads the dashboard's
            // cells and layout.
            dashboardCellManager.EnsureCellSetup();
            var renderResult = RenderDashboard(availableSpace);
            destination.Controls.Add(renderResult.Control);

            return new ScriptedHtmlGenericControlFragment(destination, renderResult.StyleSheets, renderResult.Scripts, renderResult.ClientObjectBuilders);
        }

        /// <summary>
        /// A new part factory is built on every call, so no rendered state carries over between
        /// renders.
        /// </summary>
        protected virtual ScriptedHtmlGenericControlFragment RenderDashboard(Size<Pixels> availableSpace)
        {
            var dashboardControl = CreateDashboardControl(availableSpace);

            var styleSheets = new List<IStyleSheet>();
            // Script bundles start empty and each part's bundles are merged in with a bitwise OR,
            // so a bundle needed by either part ends up set exactly once.
            var scripts = PrintScriptBundles.None;
            var clientObjectBuilders = new List<IClientObjectBuilder>();

            var dashboardRenderablePartFactory = new DashboardRenderablePartFactory(themeSizing, Dashboard, cellContentHtmlBuilder, viewClassProvider, cellBackgroundColorFactory, cellThemeManagerFactory);

            // The root node gets the reduced content size, while the background cell below gets
            // the full available space.
            var renderedRootNode = RenderRootNode(dashboardRenderablePartFactory, ContentSize(availableSpace));
            dashboardControl.Controls.Add(renderedRootNode.Control);
            styleSheets.AddRange(renderedRootNode.StyleSheets);
            scripts |= renderedRootNode.Scripts;
            clientObjectBuilders.AddRange(renderedRootNode.ClientObjectBuilders);

            var backgroundCell = GetDashboardBackgroundCell(Dashboard.Layout.BackgroundCell, availableSpace, dashboardRenderablePartFactory);
            // The background cell wrapper is added after the root node, so it comes second among
            // the dashboard div's children.
            dashboardControl.Controls.Add(backgroundCell.Control);
            styleSheets.AddRange(backgroundCell.StyleSheets);
            scripts |= backgroundCell.Scripts;
            clientObjectBuilders.AddRange(backgroundCell.ClientObjectBuilders);

            return new ScriptedHtmlGenericControlFragment(dashboardControl, styleSheets, scripts, clientObjectBuilders);
        }

        private HtmlGenericControl CreateDashboardControl(Size<Pixels> availableSpace)
        {
            // AttributeCollection and CssStyleCollection take no collection initializer in .NET
            // Framework 4.8 (not IEnumerable), so the entries are added one by one.
            var div = new HtmlGenericControl("div");
            div.Attributes.Add("class", "dashboard");
            div.Style.Add(HtmlTextWriterStyle.Width, string.Format("{0}px", availableSpace.Width));
            div.Style.Add(HtmlTextWriterStyle.Height, string.Format("{0}px", availableSpace.Height));
            // Top and left come from ContentOffset, whose Height holds the top offset and whose
            // Width holds the left offset.
            div.Style.Add(HtmlTextWriterStyle.Top, string.Format("{0}px", ContentOffset.Height));
            div.Style.Add(HtmlTextWriterStyle.Left, string.Format("{0}px", ContentOffset.Width));
            return div;
        }

        /// <summary>
        /// Packs the theme offsets as Width = LeftOffset and Height = TopOffset.
        /// </summary>
        protected Size ContentOffset
        {
            get
            {
                return
                    new Size(themeSizing.LeftOffset, themeSizing.TopOffset);
            }
        }

        protected ScriptedHtmlGenericControlFragment RenderRootNode(IDashboardRenderablePartFactory dashboardRenderablePartFactory, Size<Pixels> rootNodeSize)
        {
            var rootNode = Dashboard.Layout.RootNode;
            return dashboardRenderablePartFactory.CreateNode(rootNode, Dashboard.Layout.Orientation, rootNodeSize).Render();
        }

        protected Size<Pixels> ContentSize(Size<Pixels> availableSpace)
        {
            // The offset is removed on both sides and the result is clamped at zero. For example,
            // a width of 800 with LeftOffset 10 gives 780, and a width of 15 gives 0 instead of
            // -5.
            var width = Pixels.Max((Pixels)0f, availableSpace.Width - (Pixels)(float)(2 * themeSizing.LeftOffset));
            var height = Pixels.Max((Pixels)0f, availableSpace.Height - (Pixels)(float)(2 * themeSizing.TopOffset));
            return new Size<Pixels>(width, height);
        }

        /// <summary>
        /// Wraps the rendered background cell in a div sized to the given space and passes on that
        /// cell's stylesheets, scripts and builders unchanged.
        /// </summary>
        protected virtual ScriptedHtmlGenericControlFragment GetDashboardBackgroundCell(DashboardCell cell, Size<Pixels> size, DashboardRenderablePartFactory dashboardRenderablePartFactory)
        {
            var div = new HtmlGenericControl("div");
            div.Attributes.Add("class", "background-cell-wrapper");
            div.Style["width"] = size.Width.ToString() + "px";
            div.Style["height"] = size.Height.ToString() + "px";
            var result = dashboardRenderablePartFactory.CreateBackgroundCell(cell, size).Render();
            div.Controls.Add(result.Control);

            return new ScriptedHtmlGenericControlFragment(div, result.StyleSheets, result.Scripts, result.ClientObjectBuilders);
        }
    }
}
