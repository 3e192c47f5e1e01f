using GarmeFen.Resources.Themes.ThemeComponents.CommonComponents;

namespace GarmeFen.Presentation.Dashboards.Commands
{
    /// <summary>
    /// Sets the foreground color of the dashboard cell at the selected position
    /// </summary>
    /// <seealso cref="T:GarmeFen.Presentation.Dashboards.Commands.CellColorCommand" />
    public class CellForegroundColorCommand : CellColorCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CellForegroundColorCommand"/> class.
        /// </summary>
        /// <param name="viewState">State of the view.</param>
        public CellForegroundColorCommand(IWebFormsDashboardViewState viewState)
            : base(viewState, Base.ForegroundColor)
        {
        }
    }
}
