namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables
{
    /// <summary>
    /// Describes an annotation and what cell it is connected to.
    /// </summary>
    public class AnnotatedCell
    {
        /// <summary>
        /// Initializes a new instance of the AnnotatedCell class.
        /// </summary>
        /// <param name="row">The row of the annotated cell.</param>
        /// <param name="column">The column of the annotated cell.</param>
        /// <param name="annotation">The text of the annotation.</param>
        public AnnotatedCell(int row, int column, string annotation)
        {
            Row = row;
            Column = column;
            Annotation = annotation;
        }

        /// <summary>
        /// Gets the row of the annotated cell.
        /// </summary>
        public int Row { get; }

        /// <summary>
        /// Gets the column of the annotated cell.
        /// </summary>
        public int Column { get; }

        /// <summary>
        /// Gets the text of the annotation.
        /// </summary>
        public string Annotation { get; }

        /// <summary>
        /// Returns a string with the values of the row, column and annotation properties.
        /// </summary>
        /// <returns>A string with the values of the row, column and annotation properties.</returns>
        public override string ToString()
        {
            // For diagnostics only; the text is not parsed anywhere.
            return $"Row: {Row} Column: {Column} Annotation: {Annotation}";
        }
    }
}
