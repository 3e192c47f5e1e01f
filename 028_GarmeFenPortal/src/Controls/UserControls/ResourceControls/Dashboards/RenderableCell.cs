using System.Web.UI;
using System.Web.UI.HtmlControls;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.Themes;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;
using Pelvazo.Web.Core;
using System.Linq;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    /// <summary>
    /// Represents a <see cref="DashboardCell"/> that can be rendered as server control.
    /// </summary>
    public abstract class RenderableCell
    {
        #region Fields

        /// <summary>
        /// The wrapped <see cref="DashboardCell"/>.
        /// </summary>
        protected readonly DashboardCell _cell;

        private readonly IResourceViewCssClassProvider _viewClassProvider;
        private readonly IDashboardCellThemeManagerFactory _cellThemeManagerFactory;
        private readonly Size<Pixels> _size;
        private readonly ICellRenderInfo _cellRenderInfo;
        private readonly Dashboard _dashboard;
        private readonly ICellContentHtmlBuilder _cellContentHtmlBuilder;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderableCell"/> class.
        /// </summary>
        /// <param name="cell">The <see cref="DashboardCell"/> to be rendered.</param>
        /// <param name="size">
        /// The total <see cref="Size"/> the rendered <see cref="DashboardCell"/> will occupy. This determines the content or text's font size, the image's size, etc.</param>
        /// <param name="cellRenderInfo">Provides information about the <see cref="DashboardCell"/>'s rendering settings.</param>
        /// <param name="dashboard">The <see cref="Dashboard"/> containing this <see cref="DashboardCell"/>.</param>
        /// <param name="cellContentHtmlBuilder">An <see cref="ICellContentHtmlBuilder"/> that is used for rendering the <see cref="DashboardCell"/>'s content.</param>
        /// <param name="viewClassProvider">An <see cref="IResourceViewCssClassProvider"/> used to get the css classes that should be applied to the content's div.</param>
        /// <param name="cellThemeManagerFactory">A <see cref="IDashboardCellThemeManagerFactory"/> used to provide a <see cref="IThemeManager"/> that is used for rendering the <see cref="DashboardCell"/>'s background.</param>
        protected RenderableCell(DashboardCell cell, Size<Pixels> size, ICellRenderInfo cellRenderInfo, Dashboard dashboard, ICellContentHtmlBuilder cellContentHtmlBuilder, IResourceViewCssClassProvider viewClassProvider, IDashboardCellThemeManagerFactory cellThemeManagerFactory)
        {
            _cell = cell;
            _size = size;
            _cellRenderInfo = cellRenderInfo;
            _dashboard = dashboard;
            _cellContentHtmlBuilder = cellContentHtmlBuilder;
            _viewClassProvider = viewClassProvider;
            _cellThemeManagerFactory = cellThemeManagerFactory;

            // The theme manager is resolved once at construction, so the cell header and both
            // background overrides read the same instance; the factory is called from the base
            // constructor, before any subclass field is set.
            CellThemeManager = _cellThemeManagerFactory.ForCell(_cell.InstanceId);
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the <see cref="IThemeManager"/> used for rendering the <see cref="DashboardCell"/>.
        /// This manager isn't the same used for rendering the content of the <see cref="DashboardCell.Resource"/>.
        /// To get the <see cref="IThemeManager"/> used for rendering the <see cref="DashboardCell.Resource"/> use <see cref="IDashboardCellThemeManagerFactory.ForCellResource(System.Guid)"/>.
        /// </summary>
        protected IThemeManager CellThemeManager { get; private set; }

        /// <summary>
        /// Gets the <see cref="DashboardCellInfo"/> about the underlying <see cref="DashboardCell"/>.
        /// </summary>
        private DashboardCellInfo CellInfo {
            get {
                return _dashboard.GetCellInfo(_cell.InstanceId);
            }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Renders this <see cref="RenderableCell"/>.
        /// </summary>
        /// <returns>A <see cref="HtmlGenericControl"/> representing the rendered <see cref="DashboardCell"/>.</returns>
        public ScriptedHtmlGenericControlFragment Render()
        {
            var cellDiv = new HtmlGenericControl("div");
            cellDiv.Attributes["class"] = "cell";
            // Padding is set first; the background, title, alignment classes and content follow in
            // this order, so the title renders above the content.
            cellDiv.Style[HtmlTextWriterStyle.Padding] = CellPaddingStyle;

            ApplyCellBackgroundColor(cellDiv);

            if (_cellRenderInfo.HasTitle) {
                cellDiv.Controls.Add(CellHeader());
            }

            if (_cell.CenterHorizontally) {
                cellDiv.Attributes["class"] += " block-align-center";
            }

            if (_cell.CenterVertically) {
                cellDiv.Attributes["class"] += " block-align-middle";
            }

            // The image display value is lowercased to form a class name such as
            // is-image-display-<value>.
            cellDiv.Attributes["class"] += " is-image-display-" + _cell.ImageDisplay.ToString().ToLowerInvariant();

            var contentDiv = CellContent();
            cellDiv.Controls.Add(contentDiv.Control);

            return new ScriptedHtmlGenericControlFragment(cellDiv, contentDiv.StyleSheets, contentDiv.Scripts, contentDiv.ClientObjectBuilders);
        }

        /// <summary>
        /// Applies the correct background style to the cell div.
        /// </summary>
        /// <param name="cellDiv">The cell div.</param>
        protected abstract void ApplyCellBackgroundColor(HtmlGenericControl cellDiv);

        /// <summary>
        /// Renders the title.
        /// </summary>
        /// <returns>An <see cref="HtmlGenericControl"/> containing the content.</returns>
        private HtmlGenericControl CellHeader()
        {
            var cellTitleDiv = CreateDiv("title");
            cellTitleDiv.Style[HtmlTextWriterStyle.Color] = CellThemeManager[ThemeComponents.CommonComponents.Base.ForegroundColor];
            cellTitleDiv.InnerText = GetCellTitle();
            return cellTitleDiv;
        }

        /// <summary>
        /// Renders the content.
        /// </summary>
        /// <returns>An <see cref="HtmlGenericControl"/> containing the content.</returns>
        private ScriptedHtmlGenericControlFragment CellContent()
        {
            var contentDiv = CreateDiv("content");

            var availableContentSize = GetAvailableCellContentSpace();
            // The whole style attribute is written here, so any Style entry set before this line
            // would be lost; the explicit height below is applied afterwards and wins over the
            // formatted one.
            contentDiv.Attributes["style"] = string.Format("width: {0}px; height: {1}px; padding: {2}px;", availableContentSize.Width, availableContentSize.Height, _cellRenderInfo.ContentPadding);
            // Uses IntValue so the height is a plain integer pixel count, whatever the formatted
            // Size prints.
            contentDiv.Style[HtmlTextWriterStyle.Height] = availableContentSize.Height.IntValue + "px";

            var cellResourceThemeManager = _cellThemeManagerFactory.ForCellResource(_cell.InstanceId);
            // Content is built only when the cell has a resource and a resource theme manager
            // exists; otherwise the content div stays empty and no style sheets, scripts or client
            // objects are emitted.
            if (CellInfo.Resource != null && cellResourceThemeManager != null)
            {
                var childDiv = new HtmlGenericControl("div");
                childDiv.Attributes["class"] = _viewClassProvider.GetClass(CellInfo.Resource) + " alignment-container";

                // The content builder receives the space left after padding, border and header,
                // not the cell's full size.
                var contentFragment = _cellContentHtmlBuilder.BuildContentHtml(_cell, new Size<Pixels>(availableContentSize.Width, availableContentSize.Height), cellResourceThemeManager);
                childDiv.InnerHtml = contentFragment.Contents;
                contentDiv.Controls.Add(childDiv);

                // The style sheets, scripts and client object builders of the content fragment are
                // passed up so the page can include them.
                return new ScriptedHtmlGenericControlFragment(contentDiv, contentFragment.StyleSheets, contentFragment.Scripts, contentFragment.ClientObjectBuilders);
            } else {
                return new ScriptedHtmlGenericControlFragment(contentDiv, Enumerable.Empty<Pelvazo.Web.Core.StyleSheets.IStyleSheet>(), PrintScriptBundles.None, Enumerable.Empty<Pelvazo.Web.Core.Scripts.IClientObjectBuilder>());
            }
        }

        /// <summary>
        /// Gets the title of the <see cref="RenderableCell"/>.
        /// </summary>
        /// <returns>The cell's title.</returns>
        private string GetCellTitle()
        {
            // Without a title, or with neither a cell title nor a resource, an empty string is
            // returned, so Resource is never dereferenced when null.
            if (!_cellRenderInfo.HasTitle || (_cell.CellTitle == null && CellInfo.Resource == null)) {
                return string.Empty;
            }

            // An explicit cell title takes precedence over the resource name.
            return _cell.CellTitle ?? CellInfo.Resource.Name.Value;
        }

        /// <summary>
        /// Gets the amount of space available inside of a <see cref="DashboardCell"/> when the padding, border width and title height are taken into account.
        /// </summary>
        /// <returns>A <see cref="Size"/> representing the space. Both dimensions are guaranteed to be non-negative.</returns>
        private Size<Pixels> GetAvailableCellContentSpace()
        {
            var paddingArea = PaddingArea;
            // Clamped at zero so a cell smaller than its padding never yields a negative width or
            // height.
            int availableWidth = System.Math.Max(0, _size.Width.IntValue - paddingArea.Width.IntValue);
            int availableHeight = System.Math.Max(0, _size.Height.IntValue - paddingArea.Height.IntValue);
            return new Size<Pixels>(availableWidth, availableHeight);
        }

        /// <summary>
        /// Gets the padding area of the <see cref="RenderableCell"/>.
        /// </summary>
        /// <returns>A <see cref="Size"/> representing the padding area.</returns>
        private Size<Pixels> PaddingArea {
            get {
                // Border, content padding and cell padding each appear on both sides, hence the
                // factor 2. For border 1, content padding 4 and cell padding 5 the total is 20.
                int total = 2 * (_cellRenderInfo.CellBorderWidth + _cellRenderInfo.ContentPadding + _cellRenderInfo.CellPadding);
                // Only the height also loses the header height; with a 30 pixel header the example
                // gives 20 wide by 50 high.
                return new Size<Pixels>(total, total + _cellRenderInfo.HeaderHeight);
            }
        }

        /// <summary>
        /// Gets the CSS padding styles.
        /// </summary>
        /// <value>The style as a string.</value>
        private string CellPaddingStyle {
            get { return string.Format("{0}px", _cellRenderInfo.CellPadding); }
        }

        /// <summary>
        /// Creates an <see cref="HtmlGenericControl"/> representing a div, setting its <code>class</code> attribute to given value.
        /// </summary>
        /// <param name="cssClass">The css class to apply to the created div.</param>
        /// <returns>A created <see cref="HtmlGenericControl"/>.</returns>
        private static HtmlGenericControl CreateDiv(string cssClass)
        {
            var div = new HtmlGenericControl("div");
            div.Attributes["class"] = cssClass;
            return div;
        }
        #endregion Methods
    }
}
