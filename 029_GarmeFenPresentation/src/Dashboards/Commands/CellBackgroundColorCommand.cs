namespace GarmeFen.Presentation.Dashboards.Commands
{
    /// <summary>
    /// Sets the background color of the dashboard cell at the selected position
    /// </summary>
    /// <seealso cref="T:GarmeFen.Presentation.Dashboards.Commands.CellColorCommand" />
    public class CellBackgroundColorCommand : CellColorCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CellBackgroundColorCommand"/> class.
        /// </summary>
        /// <param name="viewState">The view state of the dashboard.</param>
        public CellBackgroundColorCommand(IWebFormsDashboardViewState viewState)
            : base(viewState, global::GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Dashboards.Cell.BackgroundColor)
        {
        }
    }
}
