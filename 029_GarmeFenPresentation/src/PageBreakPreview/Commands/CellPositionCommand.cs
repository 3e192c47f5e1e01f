using GarmeFen.Presentation.CellSets;

namespace GarmeFen.Presentation.PageBreakPreview.Commands
{
    /// <summary>
    /// Encapsulates the position of cell for the view to work on.
    /// </summary>
    public abstract class CellPositionCommand : PageBreakPreviewCommand
    {
        /// <summary>
        /// Gets or sets the cell.
        /// </summary>
        public CellPosition Position { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CellPositionCommand" /> class.
        /// </summary>
        /// <param name="viewState">State of the view.</param>
        protected CellPositionCommand(ICellSetViewState viewState)
            : base(viewState) { }
    }
}
