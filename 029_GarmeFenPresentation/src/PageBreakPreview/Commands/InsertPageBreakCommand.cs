using GarmeFen.Presentation.CellSets;

namespace GarmeFen.Presentation.PageBreakPreview.Commands
{
    /// <summary>
    /// Encapsulates the index of the row or column to insert a page break at
    /// </summary>
    public class InsertPageBreakCommand : CellPositionCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InsertPageBreakCommand"/> class.
        /// </summary>
        /// <param name="viewState">State of the view.</param>
        public InsertPageBreakCommand(ICellSetViewState viewState)
            : base(viewState)
        {
        }

        /// <summary>
        /// Creates a page break at the specified row/column position
        /// </summary>
        public override void Execute()
        {
            // A row index of -1 skips the row axis. The design may also refuse the index; in that
            // case nothing on this axis changes.
            if (Position.RowIndex > -1 && PrintDesign.CanInsertRowBreaks(Position.RowIndex))
            {
                PaginationInfo.InsertRowBreak(Position.RowIndex);
                PaginationInfo.RowBreaksModified = true;
                // A manual break overrides fit-to-pages, so the pages-tall count is cleared to 0.
                PrintDesign.PagesTall = 0;
            }

            // Checked independently of the row step, so one position can add a row break, a column
            // break, or both.
            if (Position.ColIndex > -1 && PrintDesign.CanInsertColumnBreaks(Position.ColIndex))
            {
                PaginationInfo.InsertColumnBreak(Position.ColIndex);
                PaginationInfo.ColumnBreaksModified = true;
                // Cleared for the same reason as pages tall: manual column breaks replace the
                // fit-to-pages width.
                PrintDesign.PagesWide = 0;
            }
        }

        /// <inheritdoc />
        public override void Revert() { }
    }
}
