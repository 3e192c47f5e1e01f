/*
 * Holds one cell of a cell set together with the tuples that address it, and passes value and
 * format queries through to an optional formatted cell. A tuple matches the cell when it is a
 * subset of either the major or the minor tuple.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Pelvazo.Olap;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.CellSets;

public class AddressedCell : IAddressedCell
{
    /// <summary>
    /// The three tuples are required and throw ArgumentNullException when null, but the formatted
    /// cell may be null.
    /// </summary>
    public AddressedCell(IPelvazoTuple majorTuple, IPelvazoTuple minorTuple, IPelvazoTuple cellTuple, IFormattedCell cell)
    {
        MajorTuple = majorTuple ?? throw new ArgumentNullException(nameof(majorTuple));
        MinorTuple = minorTuple ?? throw new ArgumentNullException(nameof(minorTuple));
        CellTuple = cellTuple ?? throw new ArgumentNullException(nameof(cellTuple));
        Cell = cell;
    }

    public IPelvazoTuple MajorTuple { get; }
    public IPelvazoTuple MinorTuple { get; }
    public IPelvazoTuple CellTuple { get; }

    private IFormattedCell? Cell { get; }

    /// <summary>
    /// The check uses only the major and minor tuples; CellTuple is never consulted.
    /// </summary>
    public bool ContainsTuple(IPelvazoTuple tuple)
    {
        return tuple.IsSubsetOf(MajorTuple) || tuple.IsSubsetOf(MinorTuple);
    }

    public string FormatString => Cell.FormatString;

    public string CubeFormatString => Cell.CubeFormatString;

    public FormattedNumber Content => Cell.Content;

    public string? ErrorMessage => Cell.ErrorMessage;

    /// <summary>
    /// Returns false when no formatted cell was supplied, and tells the compiler that Cell is
    /// non-null whenever it returns true.
    /// </summary>
    [MemberNotNullWhen(true, nameof(Cell))]
    public bool HasError => Cell != null && Cell.HasError;

    [MemberNotNullWhen(true, nameof(Cell))]
    public bool HasContent => Cell != null && Cell.HasContent;

    public string? GetProperty(string key) => Cell.GetProperty(key);

    /// <summary>
    /// XOR makes the result the same whichever of the two tuples is major and which is minor.
    /// </summary>
    public string TupleHash => (MajorTuple.TupleHash ^ MinorTuple.TupleHash).ToString();
}
