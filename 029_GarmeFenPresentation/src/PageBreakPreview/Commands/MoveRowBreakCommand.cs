/*
 * Moves a row page break by wrapping the shared pagination info in a row view, so the base class
 * can run the drag logic.
 */
using GarmeFen.Presentation.CellSets;

namespace GarmeFen.Presentation.PageBreakPreview.Commands
{
    public class MoveRowBreakCommand : MovePageBreakCommand
    {
        public MoveRowBreakCommand(ICellSetViewState viewState) : base(viewState)
        {
        }

        /// <summary>
        /// A new wrapper over the same PaginationInfo is built on each read.
        /// </summary>
        protected override Resources.CellSets.ILinearPaginationInfo LinearPaginationInfo
            => new Resources.CellSets.RowPaginationInfo(PaginationInfo);
    }
}
