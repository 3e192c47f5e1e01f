using GarmeFen.Resources.Dashboards;

namespace GarmeFen.Presentation.Dashboards.Commands
{
    /// <summary>
    /// Sets the transparency property of a Cell
    /// </summary>
    public class CellBackgroundTransparencyCommand : DashboardCellCommand<int>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CellBackgroundTransparencyCommand"/> class.
        /// </summary>
        /// <param name="viewState">The view state.</param>
        public CellBackgroundTransparencyCommand(IWebFormsDashboardViewState viewState) : base(viewState)
        {
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// Gets the value to change to on the cell.
        /// </summary>
        protected override int NewValue => Value;

        /// <summary>
        /// Gets current transparency value of the cell.
        /// </summary>
        protected override int GetCellProperty(DashboardCell cell)
        {
            // Supplies the current transparency to the base command. No range check is applied to
            // the value here.
            return cell.Transparency;
        }

        /// <summary>
        /// Sets the given transparency value to the given cell.
        /// </summary>
        protected override void SetCellProperty(DashboardCell cell, int value)
        {
            // Stores the value exactly as given, with no clamping.
            cell.Transparency = value;
        }
    }
}
