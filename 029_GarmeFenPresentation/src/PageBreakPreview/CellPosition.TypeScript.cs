using Pelvazo.Attributes;

namespace GarmeFen.Presentation.PageBreakPreview
{
    /// <summary>
    /// Represents the index of a cell within a cell set
    /// </summary>
    [UsedInTypeScript]
    public class CellPosition
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CellPosition"/> class.
        /// </summary>
        public CellPosition() { }


        /// <summary>
        /// Initializes a new instance of the <see cref="CellPosition"/> class.
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="colIndex">Index of the col.</param>
        public CellPosition(int rowIndex, int colIndex)
        {
            // Both indexes are zero-based; -1 on either axis means no row or column is targeted,
            // as the page break commands test with "> -1".
            RowIndex = rowIndex;
            ColIndex = colIndex;
        }

        /// <summary>
        /// Gets or sets the index of the row.
        /// </summary>
        public int RowIndex { get; set; }

        /// <summary>
        /// Gets or sets the index of the column.
        /// </summary>
        public int ColIndex { get; set; }
    }
}
