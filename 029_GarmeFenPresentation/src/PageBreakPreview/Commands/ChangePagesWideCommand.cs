using GarmeFen.Presentation.CellSets;
 
namespace GarmeFen.Presentation.PageBreakPreview.Commands
{
    /// <summary>
    /// Sets how many pages wide the design is scaled to; only column breaks depend on this value.
    /// </summary>
    public class ChangePagesWideCommand : PageBreakPreviewCommand
    {
        /// <summary>
        /// Gets or sets the new amount of pages the design should scale to.
        /// </summary>
        public  int PagesWide { get; set; }
 
        /// <summary>
        /// Initializes a new instance of the <see cref="ChangePagesWideCommand"/> class.
        /// </summary>
        public ChangePagesWideCommand(ICellSetViewState viewState)
            : base(viewState) { }
 
        public override void Execute()
        {
            // An unchanged value returns early, so existing column breaks survive a repeated
            // command.
            if (PrintDesign.PagesWide != PagesWide)
            {
                PrintDesign.PagesWide = PagesWide;
                // Only columns are reset; row breaks stay, since the pages-tall value is
                // unaffected.
                PaginationInfo.ResetColumns();
            }
        }
 
        /// <inheritdoc />
        public override void Revert() { }
    }
}
