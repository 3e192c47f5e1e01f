/*
 * Preview table data: a sequence of column ids plus a read-only list of rows, where each row is a
 * string array.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Preview
{
    [UsedInTypeScript]
    public interface IPreviewTableViewModel
    {
        IEnumerable<string> ColumnIds { get; }

        IReadOnlyList<string[]> Rows { get; }
    }
}
