using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Presentation.PageBreakPreview.Commands
{
    /// <summary>
    /// Restores the default print layout: scale 1, no fit mode, no page counts and no manual
    /// breaks.
    /// </summary>
    public class ResetPageBreaksCommand : PageBreakPreviewCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResetPageBreaksCommand"/> class.
        /// </summary>
        /// <param name="viewState">State of the view.</param>
        public ResetPageBreaksCommand(ICellSetViewState viewState)
            : base(viewState)
        {
        }

        public override void Execute()
        {
            // Scale is reset together with PageScale, so no leftover zoom survives after fit mode
            // is turned off.
            PrintDesign.Scale = 1.0f;
            PrintDesign.PageScale = PageScale.None;
            PrintDesign.PagesWide = 0;
            PrintDesign.PagesTall = 0;
            // Runs after the counts are cleared, leaving breaks to be rebuilt from the defaults
            // just set.
            PaginationInfo.Reset();
        }

        /// <inheritdoc />
        public override void Revert()
        {
        }
    }
}
