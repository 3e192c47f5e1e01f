using GarmeFen.Presentation.CellSets;
 
namespace GarmeFen.Presentation.PageBreakPreview.Commands
{
    /// <summary>
    /// Sets how many pages tall the design is scaled to; only row breaks depend on this value.
    /// </summary>
    public class ChangePagesTallCommand : PageBreakPreviewCommand
    {
        /// <summary>
        /// Gets or sets the new amount of pages the design should scale to.
        /// </summary>
        public  int PagesTall { get; set; }
 
        /// <summary>
        /// Initializes a new instance of the <see cref="ChangePagesTallCommand"/> class.
        /// </summary>
        public ChangePagesTallCommand(ICellSetViewState viewState)
            : base(viewState) { }
 
        public override void Execute()
        {
            // An unchanged value returns early, so existing row breaks survive a repeated command.
            if (PrintDesign.PagesTall != PagesTall)
            {
                PrintDesign.PagesTall = PagesTall;
                // Only rows are reset; column breaks stay, since the pages-wide value is
                // unaffected.
                PaginationInfo.ResetRows();
            }
        }
 
        /// <inheritdoc />
        public override void Revert() { }
    }
}
