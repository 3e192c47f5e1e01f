using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Presentation.PageBreakPreview.Commands
{
    /// <summary>
    /// Command used to change the page order on print design.
    /// </summary>
    public class ChangePageOrderCommand : PageBreakPreviewCommand
    {
        /// <summary>
        /// Property, pointing to the new page order for command.
        /// </summary>
        public PageOrder PageOrder { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangePageOrderCommand"/> class.
        /// </summary>
        /// <param name="viewState">State of the view.</param>
        public ChangePageOrderCommand(ICellSetViewState viewState)
            : base(viewState) { }

        /// <summary>
        /// Assigns the order directly, and pagination info is left untouched. Revert makes no
        /// change, so the previous order is not restored.
        /// </summary>
        public override void Execute()
        {
            PrintDesign.PageOrder = PageOrder;
        }

        /// <inheritdoc />
        public override void Revert() { }
    }
}
