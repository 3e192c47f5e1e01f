using GarmeFen.Resources.Dashboards;

namespace GarmeFen.Presentation.Dashboards.Commands
{
    /// <summary>
    /// Set cell show slicer to the given flag
    /// </summary>
    public class CellShowSlicersInlineCommand : DashboardCellCommand<bool>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CellShowSlicersInlineCommand"/> class.
        /// </summary>
        /// <param name="viewState">The dashboard view state.</param>
        public CellShowSlicersInlineCommand(IWebFormsDashboardViewState viewState) : base(viewState)
        {
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public bool Value { get; set; }

        /// <summary>
        /// Gets the value to change to on the cell.
        /// </summary>
        protected override bool NewValue => Value;

        /// <summary>
        /// Gets the current ShowSlicersInline property of the given DashboardCell.
        /// </summary>
        /// <param name="cell">The dashboard cell.</param>
        protected override bool GetCellProperty(DashboardCell cell)
        {
            // Supplies the current flag to the base command, which compares it with NewValue.
            return cell.ShowSlicersInline;
        }

        /// <summary>
        /// Sets the given ShowSlicersInline property on the given cell.
        /// </summary>
        /// <param name="cell">The dashboard cell.</param>
        /// <param name="value">The ShowSlicersInline value.</param>
        protected override void SetCellProperty(DashboardCell cell, bool value)
        {
            // Called by the base command to apply NewValue, which here is the Value property.
            cell.ShowSlicersInline = value;
        }
    }
}
