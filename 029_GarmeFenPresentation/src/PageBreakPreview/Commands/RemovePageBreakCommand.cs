/*
 * Removes the row break, the column break or both at Position, marks that axis's breaks as
 * modified and sets its fixed page count to 0.
 */
using GarmeFen.Presentation.CellSets;

namespace GarmeFen.Presentation.PageBreakPreview.Commands
{
    public class RemovePageBreakCommand : CellPositionCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RemovePageBreakCommand" /> class.
        /// </summary>
        /// <param name="viewState">State of the view.</param>
        public RemovePageBreakCommand(ICellSetViewState viewState)
            : base(viewState)
        {
        }

        public override void Execute()
        {
            // An index of -1 leaves that axis alone, so the position (3, -1) removes only the row
            // break at 3.
            if (Position.RowIndex > -1)
            {
                PrintDesign.PaginationInfo.RemoveRowBreak(Position.RowIndex);
                PaginationInfo.RowBreaksModified = true;
                // As in InsertPageBreakCommand, editing a break by hand sets the fit-to-pages-tall
                // count to 0.
                PrintDesign.PagesTall = 0;
            }

            if (Position.ColIndex > -1)
            {
                PrintDesign.PaginationInfo.RemoveColumnBreak(Position.ColIndex);
                PaginationInfo.ColumnBreaksModified = true;
                // Setting the count to 0 makes the column breaks govern the width instead of a
                // fixed number of pages.
                PrintDesign.PagesWide = 0;
            }
        }

        /// <inheritdoc />
        public override void Revert()
        {
        }
    }
}
