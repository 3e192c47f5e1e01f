/*
 * Holds the preview's column ids and its already formatted rows, one string array per row.
 * PreviewSize is a public constant of 250.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Models.Preview;

public class PreviewTableViewModel : IPreviewTableViewModel
{
    public const int PreviewSize = 250;

    public PreviewTableViewModel(
        IReadOnlyList<string> columnIds,
        IReadOnlyList<string[]> formattedRows)
    {
        ColumnIds = columnIds;
        Rows = formattedRows;
    }
    
    public IEnumerable<string> ColumnIds { get; private set; }

    public IReadOnlyList<string[]> Rows { get; private set; }
}
