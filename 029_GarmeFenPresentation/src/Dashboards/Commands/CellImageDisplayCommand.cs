using GarmeFen.Resources.Dashboards;

namespace GarmeFen.Presentation.Dashboards.Commands
{
    /// <summary>
    /// Sets the base image display of a cell
    /// </summary>
    /// <seealso cref="T:GarmeFen.Presentation.Dashboards.Commands.DashboardCellCommand`1" />
    public class CellImageDisplayCommand : DashboardCellCommand<ImageDisplay>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CellImageDisplayCommand"/> class.
        /// </summary>
        /// <param name="viewState">The view state.</param>
        public CellImageDisplayCommand(IWebFormsDashboardViewState viewState) : base(viewState)
        {
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public ImageDisplay Value { get; set; }

        /// <summary>
        /// Gets the value to change to on the cell.
        /// </summary>
        protected override ImageDisplay NewValue => Value;

        /// <summary>
        /// Gets the cell's ImageDisplay property.
        /// </summary>
        /// <param name="cell">The dashboard cell.</param>
        protected override ImageDisplay GetCellProperty(DashboardCell cell)
        {
            // Supplies the current display mode to the base command, which compares it with
            // NewValue.
            return cell.ImageDisplay;
        }

        /// <summary>
        /// Sets the given ImageDisplay property on the dashboard cell.
        /// </summary>
        /// <param name="cell">The dashboard cell</param>
        /// <param name="value">The New ImageDisplay value</param>
        protected override void SetCellProperty(DashboardCell cell, ImageDisplay value)
        {
            // Called by the base command to apply NewValue, which here is the Value property.
            cell.ImageDisplay = value;
        }
    }
}
