using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Dashboards;
using Pelvazo.Web.Core;
using GarmeFen.Resources.Themes;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;
using GarmeFen.Resources.Printing;
using Pelvazo.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
  /// <summary>
  /// Represents a <see cref="DashboardCell"/> that can be rendered as server control and has a bacgorund element (div) that is used for backgroundImage and backgroundColor.
  /// </summary>
  public class RenderableBackgroundCell : RenderableCell
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="RenderableBackgroundCell"/> class.
    /// </summary>
    /// <param name="cell">The <see cref="DashboardCell"/> to be rendered.</param>
    /// <param name="size">The total <see cref="Size"/> the rendered <see cref="DashboardCell"/> will ocupy. This determines the content or text's font size, the image's size, etc.</param>
    /// <param name="cellRenderInfo">Provides information about the <see cref="DashboardCell"/>'s rendering settings.</param>
    /// <param name="dashboard">The <see cref="Dashboard"/> containing this <see cref="DashboardCell"/>.</param>
    /// <param name="cellContentHtmlBuilder">An <see cref="ICellContentHtmlBuilder"/> that is used for rendering the <see cref="DashboardCell"/>'s content.</param>
    /// <param name="viewClassProvider">An <see cref="IResourceViewCssClassProvider"/> used to get the css classes that should be applied to the content's div.</param>
    /// <param name="cellThemeManagerFactory">A <see cref="IDashboardCellThemeManagerFactory"/> used to provide a the correct <see cref="IThemeManager"/> for the given cell's id.</param>
    public RenderableBackgroundCell(DashboardCell cell, Size<Pixels> size, ICellRenderInfo cellRenderInfo, Dashboard dashboard, ICellContentHtmlBuilder cellContentHtmlBuilder, IResourceViewCssClassProvider viewClassProvider, IDashboardCellThemeManagerFactory cellThemeManagerFactory)
      : base(cell, size, cellRenderInfo, dashboard, cellContentHtmlBuilder, viewClassProvider, cellThemeManagerFactory)
    {
    }


    /// <summary>
    /// Applies the correct background style to the cell div.
    /// </summary>
    /// <param name="cellDiv">The cell div.</param>
    protected override void ApplyCellBackgroundColor(HtmlGenericControl cellDiv)
    {
      // This variant always takes the theme's cell background colour and ignores any per-cell
      // colour.
      cellDiv.Style[HtmlTextWriterStyle.BackgroundColor] = CellThemeManager[ThemeComponents.CommonComponents.Dashboards.Cell.BackgroundColor];

      // Transparency is a percentage turned into CSS opacity: a Transparency of 25 gives 0.75, 0
      // gives 1 and 100 gives 0.
      double opacity = (100 - _cell.Transparency) / 100.0;
      // Formatted with ToPlainString rather than the current culture, so a decimal comma cannot
      // end up in the CSS value.
      cellDiv.Style["opacity"] = opacity.ToPlainString();
    }
  }
}
