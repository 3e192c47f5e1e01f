using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Presentation.PageBreakPreview.Commands
{
    /// <summary>
    /// Sets where the printed content sits vertically on the page. Revert makes no change, so it
    /// cannot be undone through this command.
    /// </summary>
    public class ChangeVerticalAlignmentCommand : PageBreakPreviewCommand
    {
        /// <summary>
        /// Gets or sets the new page alignment.
        /// </summary>
        public PageAlignment Alignment { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeVerticalAlignmentCommand" /> class.
        /// </summary>
        public ChangeVerticalAlignmentCommand(ICellSetViewState viewState)
            : base(viewState) { }

        public override void Execute()
        {
            PrintDesign.VerticalAlignment = Alignment;
        }

        /// <inheritdoc />
        public override void Revert() { }
    }
}
