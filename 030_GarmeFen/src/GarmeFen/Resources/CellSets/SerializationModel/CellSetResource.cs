using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources.SerializationModels;
using GarmeFen.Resources.Olap.SerializationModel;
using GarmeFen.Resources.RichTextObjects.SerializationModel;

namespace GarmeFen.Resources.CellSets.SerializationModel
{
    /// <summary>
    /// Stored form of a pivot table and chart item: what CellSetResourceConversion writes
    /// (WithCellSetSerializationProperties) and reads back (WithCellSetDomainProperties). Axis 0 is
    /// columns, 1 rows.
    /// </summary>
    public abstract record CellSetResource : OlapResource
    {
        public RichText Title { get; init; } = new();

        public SortedMember[] SortedColumns { get; init; } = [];

        public SortedMember[] SortedRows { get; init; } = [];

        public SortedSet<OrderedHeaders> ReorderedColumns { get; init; } = [];

        public SortedSet<OrderedHeaders> ReorderedRows { get; init; } = [];

        /// <summary>
        /// Shown member property names, by hierarchy unique name.
        /// </summary>
        public SortedDictionary<UniqueNameReference, SortedSet<string>> MemberProperties { get; init; } = new();

        public SortedDictionary<UniqueNameReference, Rename> RenamedMembers { get; init; } = new();

        public SortedDictionary<string, Rename> RenamedHierarchyHeaders { get; init; } = new();

        public CellAnnotation[] CellAnnotations { get; init; } = [];

        public Palette Palette { get; init; } = new();

        public bool DisplayTable { get; init; }

        public TableAppearance Table { get; init; } = new();

        public bool DisplayChart { get; init; }

        public ChartAppearance Chart { get; init; } = new();

        public SortedSet<Styling> Styling { get; init; } = [];

        public CellSetPrintSettings Printing { get; init; } = new();
    }

    /// <summary>
    /// A sorted header: its tuple and the direction.
    /// </summary>
    public record SortedMember
    {
        public MemberTuple Header { get; init; } = new MemberTuple([]);

        public SortDirection Direction { get; init; }
    }

    /// <summary>
    /// The members from the axis root down to a parent header, root first.
    /// </summary>
    public class MemberPath : MemberTuple
    {
        public MemberPath(IEnumerable<UniqueNameReference> members) : base(members)
        {
        }
    }

    /// <summary>
    /// A parent header (by its path) and its children in the user's order. Ordered by the parent's
    /// path, so each parent is written once.
    /// </summary>
    public record OrderedHeaders : IComparable<OrderedHeaders>
    {
        public MemberPath Parent { get; init; } = new MemberPath([]);

        public UniqueNameReference[] OrderedChildren { get; init; } = [];

        public int CompareTo(OrderedHeaders other) => other is null ? 1 : Parent.CompareTo(other.Parent);
    }

    /// <summary>
    /// A user caption given to a member or a hierarchy header.
    /// </summary>
    public record Rename
    {
        public string Caption { get; init; } = string.Empty;

        public Translations CaptionTranslations { get; init; } = Translations.Empty;
    }

    /// <summary>
    /// A note on one cell: the cell's members and the text.
    /// </summary>
    public record CellAnnotation
    {
        public SortedSet<UniqueNameReference> Cell { get; init; } = [];

        public string Text { get; init; } = string.Empty;

        public Translations TextTranslations { get; init; } = Translations.Empty;
    }
}
