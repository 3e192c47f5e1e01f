#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using Pelvazo.Collections;

#endregion

namespace GarmeFen.Resources.CellSets.SerializationModel
{
    /// <summary>
    /// Represents the address of a cell or member that may be styled.
    /// Exactly one address type differentiator must be set — all other properties must be <see langword="null"/>.
    /// </summary>
    public abstract record StylingAddress 
        : IComparable<StylingAddress>
    {
        /// <summary>
        /// Style applied to an entire axis (rows, columns, or both simultaneously).
        /// </summary>
        public BaseStyle? BaseStyle { get; init; }
        
        /// <summary>
        /// Style applied to members of a specific dimension hierarchy.
        /// </summary>
        public string? HierarchyHeader { get; init; }
        
        /// <summary>
        /// Style applied to a specific column header member.
        /// </summary>
        public MemberTuple? ColumnHeader { get; init; }
        
        /// <summary>
        /// Style applied to a specific column aggregate member.
        /// </summary>
        public MemberTuple? ColumnAggregate { get; init; }
        
        /// <summary>
        /// Style applied to a specific row header member.
        /// </summary>
        public MemberTuple? RowHeader { get; init; }
        
        /// <summary>
        /// Style applied to specific coordinate members.
        /// </summary>
        [Description("Set of member unique names")] 
        public SortedSet<UniqueNameReference>? Cell { get; init; }
        
        /// <summary>
        /// Style applied to a specific row or column member.
        /// </summary>
        public MemberTuple? RowOrColumn { get; init; }

        public int CompareTo(StylingAddress? other)
        {
            if (this is not null)
            {
                switch (BaseStyle, HierarchyHeader, ColumnHeader, ColumnAggregate, RowHeader, Cell, RowOrColumn)
                {
                    // Arms are tried in declaration order, so an address with several kinds set is
                    // compared by the first kind the other address also has. A zero here is final
                    // and never falls through to kind rank.
                    case (not null, _, _, _, _, _, _) when other is not null &&
                                                           other.BaseStyle is { } otherStyle:
                        return BaseStyle.Value.CompareTo(otherStyle);
                    // Ordinal comparison keeps the order independent of the current culture.
                    case (_, not null, _, _, _, _, _) when other is not null &&
                                                           other.HierarchyHeader is { } otherHeader:
                        return string.Compare(HierarchyHeader, otherHeader, StringComparison.Ordinal);
                    case (_, _, not null, _, _, _, _) when other is not null && other.ColumnHeader is { }
                        otherColumnHeader:
                        return ColumnHeader.CompareTo(otherColumnHeader);
                    case (_, _, _, not null, _, _, _) when other is not null && other.ColumnAggregate is { }
                        otherColumnAggregate:
                        return ColumnAggregate.CompareTo(otherColumnAggregate);
                    case (_, _, _, _, not null, _, _) when other is not null && other.RowHeader is { }
                        otherRowHeader:
                        return RowHeader.CompareTo(otherRowHeader);
                    // Both sets are sorted, so their element order is fixed before the sequence
                    // comparison.
                    case (_, _, _, _, _, not null, _) when other is not null && other.Cell is { }
                        otherCell:
                        return Cell.SequenceCompare(otherCell);
                    case (_, _, _, _, _, _, not null) when other is not null && other.RowOrColumn
                        is { } otherRowOrColumn:
                        return RowOrColumn.CompareTo(otherRowOrColumn);
                }
            }

            // Reached when the two addresses share no set kind; the difference in kind rank orders
            // them, e.g. BaseStyle (0) against Cell (5) gives -5. A null other, or an address with
            // no kind set, makes TypeOrder throw ArgumentOutOfRangeException.
            return TypeOrder(this) - TypeOrder(other);

        }

        /// <summary>
        /// Assigns a numeric precedence to each <see cref="StylingAddress"/> type.
        /// Used as a fallback when two addresses share no set property that can be compared.
        /// </summary>
        private static int TypeOrder(StylingAddress? address)
        {
            // The ranks must stay in the same order as the CompareTo arms so kinds sort
            // consistently.
            return address switch
            {
                { BaseStyle: not null } => 0,
                { HierarchyHeader: not null } => 1,
                { ColumnHeader: not null } => 2,
                { ColumnAggregate: not null } => 3,
                { RowHeader: not null } => 4,
                { Cell: not null } => 5,
                { RowOrColumn: not null } => 6,
                _ => throw new ArgumentOutOfRangeException(nameof(address), address, "Unexpected styling address.")
            };
        }
    }
}
