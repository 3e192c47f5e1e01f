/*
 * Moves a column page break by wrapping the shared pagination info in a column view, so the base
 * class can run the drag logic.
 */
using GarmeFen.Presentation.CellSets;

namespace GarmeFen.Presentation.PageBreakPreview.Commands
{
    public class MoveColumnBreakCommand : MovePageBreakCommand
    {
        public MoveColumnBreakCommand(ICellSetViewState viewState) : base(viewState)
        {
        }

        /// <summary>
        /// A new wrapper over the same PaginationInfo is built on each read.
        /// </summary>
        protected override Resources.CellSets.ILinearPaginationInfo LinearPaginationInfo
            => new Resources.CellSets.ColumnPaginationInfo(PaginationInfo);
    }
}
