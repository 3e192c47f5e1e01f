using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Presentation.PageBreakPreview.Commands
{
    /// <summary>
    /// Sets where the printed content sits horizontally on the page. Revert makes no change, so it
    /// cannot be undone through this command.
    /// </summary>
    public class ChangeHorizontalAlignmentCommand : PageBreakPreviewCommand
    {
        /// <summary>
        /// Gets or sets the new page alignment.
        /// </summary>
        public PageAlignment Alignment { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeHorizontalAlignmentCommand"/> class.
        /// </summary>
        public ChangeHorizontalAlignmentCommand(ICellSetViewState viewState)
            : base(viewState) { }

        /// <summary>
        /// Assigns the alignment without comparing it to the current value, so a repeated command
        /// has no further effect.
        /// </summary>
        public override void Execute()
        {
            PrintDesign.HorizontalAlignment = Alignment;
        }

        /// <inheritdoc />
        public override void Revert() { }
    }
}
