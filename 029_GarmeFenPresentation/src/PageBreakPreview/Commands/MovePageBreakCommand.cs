using System.Collections.Generic;
using System.Linq;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources.CellSets;
using Pelvazo.Collections;

namespace GarmeFen.Presentation.PageBreakPreview.Commands
{
    /// <summary>
    /// Drags an existing break from StartCellIndex to EndCellIndex. Any breaks the drag passes over
    /// are removed.
    /// </summary>
    public abstract class MovePageBreakCommand : PageBreakPreviewCommand
    {
        /// <summary>
        /// Gets or sets the start index of the element that is moved
        /// </summary>
        public int StartCellIndex { get; set; }

        /// <summary>
        /// Gets or sets the end index of the element that is moved
        /// </summary>
        public int EndCellIndex { get; set; }

        /// <summary>
        /// Gets or sets the total number of cells in the cell set. Required to rebuild the set if the command
        /// removes page that create the full cell set.
        /// </summary>
        public int TotalNumberOfCells { get; set; }

        /// <summary>
        /// Position of the dragged break in the list, or -1 if StartCellIndex holds no break. It is
        /// read from the current list, so it must be used before the list is replaced.
        /// </summary>
        private int StartPageBreakIndex => PageBreaks.IndexOf(StartCellIndex);
        private IList<int> PageBreaks => LinearPaginationInfo.PageBreaks;
        private bool IsMovingRight => EndCellIndex > StartCellIndex;
        /// <summary>
        /// Equal start and end indexes count as a left move.
        /// </summary>
        private bool IsMovingLeft => !IsMovingRight;

        protected MovePageBreakCommand(ICellSetViewState viewState) : base(viewState)
        {
        }

        /// <summary>
        /// Axis adapter. The subclasses create a new wrapper on each access over the same
        /// PaginationInfo.
        /// </summary>
        protected abstract ILinearPaginationInfo LinearPaginationInfo { get; }

        /// <inheritdoc />
        public override void Execute()
        {
            // Nothing happens unless the target is past cell 0 and a break exists at the start
            // index.
            if (EndCellIndex > 0 && StartPageBreakIndex > -1)
            {
                var isLastItemInDrag = StartPageBreakIndex == PageBreaks.Count() - 1;
                var oldBreakCount = PageBreaks.Count;
                var nonMovingBreaks = PageBreaks.Where(IsOutsideOfMovingElements).ToList();
                // Counts breaks swept by the drag, excluding the dragged break itself. Example:
                // breaks [3,7,10], drag 3 to 8 removes 3 and 7, giving 3-1-1 = 1.
                var numPageBreaksRemoved = oldBreakCount - nonMovingBreaks.Count() - 1;
                // Computed before ReplaceWith, while StartPageBreakIndex still refers to the old
                // list.
                var nextPageBreakIndex = GetNextPageBreakIndex(numPageBreaksRemoved);

                // Example, right move: [10] gets 8 inserted at 0, giving [8,10]. Left move:
                // [3,7,10] with 10 dragged to 5 leaves [3]; the index is 2-1 = 1, giving [3,5].
                nonMovingBreaks.Insert(nextPageBreakIndex, EndCellIndex);
                PageBreaks.ReplaceWith(nonMovingBreaks);
                LinearPaginationInfo.PageBreaksModified = true;

                // Moving or sweeping away the last break changes where the final page ends, so the
                // coverage of all cells is rechecked against TotalNumberOfCells.
                if (isLastItemInDrag || nextPageBreakIndex == nonMovingBreaks.Count - 1)
                {
                    LinearPaginationInfo.RecalculateCoversAllCells(TotalNumberOfCells);
                }
            }
        }

        private int GetNextPageBreakIndex(int numPageBreaksRemoved)
        {
            // Swept breaks lie before the dragged one only on a left move, so only then does the
            // insert slot shift down by their count.
            return IsMovingRight ? StartPageBreakIndex : StartPageBreakIndex - numPageBreaksRemoved;
        }

        /// <summary>
        /// Bounds are inclusive, so the dragged break and any break at the target index are both
        /// dropped.
        /// </summary>
        private bool IsOutsideOfMovingElements(int breakIndex)
        {
            return !IsInsideRightDraggedRange(breakIndex) && !IsInsideLeftDraggedRange(breakIndex);
        }

        private bool IsInsideRightDraggedRange(int breakIndex)
        {
            return IsMovingRight && breakIndex >= StartCellIndex && breakIndex <= EndCellIndex;
        }

        private bool IsInsideLeftDraggedRange(int breakIndex)
        {
            return IsMovingLeft && breakIndex >= EndCellIndex && breakIndex <= StartCellIndex;
        }

        /// <inheritdoc />
        public override void Revert()
        {
        }
    }
}
