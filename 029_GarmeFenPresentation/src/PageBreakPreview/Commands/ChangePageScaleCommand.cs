/*
 * Sets the print design's page scale and clears the pagination and both page counts when the scale
 * really changes; Revert does nothing.
 */
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Presentation.PageBreakPreview.Commands
{
    public class ChangePageScaleCommand : PageBreakPreviewCommand
    {
        public PageScale PageScale { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangePageScaleCommand"/> class.
        /// </summary>
        /// <param name="viewState">State of the view.</param>
        public ChangePageScaleCommand(ICellSetViewState viewState) : base(viewState)
        {
        }

        public override void Execute()
        {
            // True only when the target is AllOnOnePage and both counts are already 0. For
            // example, None to AllOnOnePage with counts 0 and 0 skips Reset, but with PagesWide 2
            // it resets.
            var resetPagesTall = PageScale == PageScale.AllOnOnePage && PrintDesign.PagesWide == 0 && PrintDesign.PagesTall == 0;

            if (PrintDesign.PageScale != PageScale && !resetPagesTall)
            {
                PaginationInfo.Reset();
                PrintDesign.PagesWide = 0;
                PrintDesign.PagesTall = 0;
            }
            PrintDesign.PageScale = PageScale;
        }

        /// <inheritdoc />
        public override void Revert() { }
    }
}
