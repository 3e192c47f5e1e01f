using System;
using System.Collections;
using System.Collections.Generic;

namespace GarmeFen.Presentation.CellSets;

/// <summary>
///     The formatting entries of a cell set result, one per address (base style, header, aggregate header, row/column
///     header or cells), in the order their addresses were first formatted. Written from CellSetResultBuilder, its caller.
/// </summary>
internal class FormattingCollection : IEnumerable<CellSetFormatting>
{
    private readonly List<CellSetFormatting> entries = new();
    private readonly Dictionary<(CellSetFormattingAddress Address, int? RowColumnHeader), int> positions = new();

    /// <summary>
    ///     Applies an edit to the entry at the address the given formatting carries, starting that entry from the given
    ///     formatting when the address has none yet.
    /// </summary>
    public void Format(CellSetFormatting address, Func<CellSetFormatting, CellSetFormatting> edit)
    {
        var key = (new CellSetFormattingAddress
        {
            BaseStyle = address.BaseStyle,
            Header = address.Header,
            AggregateHeader = address.AggregateHeader,
            Cells = address.Cells
        }, address.RowColumnHeader);

        if (this.positions.TryGetValue(key, out int position))
        {
            this.entries[position] = edit(this.entries[position]);
        }
        else
        {
            this.positions[key] = this.entries.Count;
            this.entries.Add(edit(address));
        }
    }

    public IEnumerator<CellSetFormatting> GetEnumerator() => this.entries.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
}
