using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Printing;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
  /// <summary>
  /// Represents a <see cref="DashboardCell"/> that can be rendered as server control and has a simple background color
  /// </summary>
  public class RenderableRegularCell : RenderableCell
  {
    /// <summary>
    /// Supplies the plain background colour; the theme manager comes from the base class.
    /// </summary>
    private readonly IDashboardCellBackgroundColorFactory _backgroundColorFactory;

    /// <summary>
    /// Initializes a new instance of the <see cref="RenderableRegularCell"/> class.
    /// </summary>
    /// <param name="cell">The <see cref="DashboardCell"/> to be rendered.</param>
    /// <param name="size">The total <see cref="Size"/> the rendered <see cref="DashboardCell"/> will ocupy. This determines the content or text's font size, the image's size, etc.</param>
    /// <param name="cellRenderInfo">Provides information about the <see cref="DashboardCell"/>'s rendering settings.</param>
    /// <param name="dashboard">The <see cref="Dashboard"/> containing this <see cref="DashboardCell"/>.</param>
    /// <param name="cellContentHtmlBuilder">An <see cref="ICellContentHtmlBuilder"/> that is used for rendering the <see cref="DashboardCell"/>'s content.</param>
    /// <param name="viewClassProvider">An <see cref="IResourceViewCssClassProvider"/> used to get the css classes that should be applied to the content's div.</param>
    /// <param name="backgroundColorFactory">A <see cref="IDashboardCellBackgroundColorFactory"/> used for getting the backgroundColor.</param>
    /// <param name="cellThemeManagerFactory">A <see cref="IDashboardCellThemeManagerFactory"/> used to provide a the correct <see cref="IThemeManager"/> for the given cell's id.</param>
    public RenderableRegularCell(DashboardCell cell, Size<Pixels> size, ICellRenderInfo cellRenderInfo, Dashboard dashboard, ICellContentHtmlBuilder cellContentHtmlBuilder, IResourceViewCssClassProvider viewClassProvider, IDashboardCellBackgroundColorFactory backgroundColorFactory, IDashboardCellThemeManagerFactory cellThemeManagerFactory)
      : base(cell, size, cellRenderInfo, dashboard, cellContentHtmlBuilder, viewClassProvider, cellThemeManagerFactory)
    {
      _backgroundColorFactory = backgroundColorFactory;
    }


    /// <summary>
    /// Applies the correct background style to the cell div.
    /// </summary>
    /// <param name="cellDiv">The cell div.</param>
    protected override void ApplyCellBackgroundColor(HtmlGenericControl cellDiv)
    {
      // The colour depends on both the cell and its cell theme manager, so this must run after the
      // base constructor has set CellThemeManager, which Render guarantees.
      cellDiv.Style[HtmlTextWriterStyle.BackgroundColor] = _backgroundColorFactory.CreateBackgroundColor(_cell, CellThemeManager);
    }
  }
}
