/*
 * A formatted cell ready for output: content is required, a null style becomes a new CellStyle,
 * indents are clamped to at least 0 and spans to at least 1, so rowSpan 0 becomes 1.
 */
using System;

namespace GarmeFen.Presentation.PivotTables;

public class FormattedPivotTableCell
{
    public FormattedPivotTableCell(ICellContent content, CellStyle style, string annotation, int indents = 0, int rowSpan = 1, int columnSpan = 1)
    {
        Content = content ?? throw new ArgumentNullException(nameof(content));
        Style = style ?? new CellStyle();
        Annotation = annotation;
        Indents = Math.Max(indents, 0);
        RowSpan = Math.Max(rowSpan, 1);
        ColumnSpan = Math.Max(columnSpan, 1);
    }

    public ICellContent Content { get; }

    public CellStyle Style { get; }

    public string Annotation { get; }

    public int Indents { get; }

    public int RowSpan { get; }

    public int ColumnSpan { get; }
}
