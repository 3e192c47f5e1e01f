using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources.SerializationModels;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Resources.CellSets.SerializationModel
{
    /// <summary>
    /// Stored form of an analysis (AnalysisConverter): its query (slicers, filters, axes,
    /// calculations), expand/collapse/hide state, summaries and axis filters, on top of the cell set
    /// settings. Index-free: the Columns/Rows pairs stand for axis 0 and 1.
    /// </summary>
    public record Analysis : CellSetResource
    {
        public AnalysisSlicer Slicers { get; init; } = new();

        public QueryPart[] Filters { get; init; } = [];

        public QueryPart[] Columns { get; init; } = [];

        public QueryPart[] Rows { get; init; } = [];

        public QueryPart[] ConditionalFormatting { get; init; } = [];

        public QueryPart[] CellCalculations { get; init; } = [];

        public SortedSet<UniqueNameReference> SignFlips { get; init; } = [];

        public Expansion[] ExpandedColumns { get; init; } = [];

        public Expansion[] ExpandedRows { get; init; } = [];

        public Collapse[] CollapsedColumns { get; init; } = [];

        public Collapse[] CollapsedRows { get; init; } = [];

        public HiddenMember[] HiddenColumns { get; init; } = [];

        public HiddenMember[] HiddenRows { get; init; } = [];

        public bool BreakHierarchy { get; init; }

        public AggregatePosition ParentPosition { get; init; }

        public ResourceReference[] DrillTargets { get; init; } = [];

        /// <summary>
        /// Stored negated, so an absent flag means the default detail report drill-through is on.
        /// </summary>
        public bool NoDefaultDetailReportDrillThrough { get; init; }

        public SortedSet<HiddenExpandCollapse> HiddenExpandCollapses { get; init; } = [];

        public SortedSet<HiddenSubtotal> HiddenSubtotals { get; init; } = [];

        public SortedSet<AxisSummary> ColumnSummaries { get; init; } = [];

        public SortedSet<AxisSummary> RowSummaries { get; init; } = [];

        public AxisFilter ColumnFilter { get; init; }

        public AxisFilter RowFilter { get; init; }
    }

    /// <summary>
    /// One expansion: a member, a whole level, or (Subtotal) the tuple of an expanded subtotal.
    /// </summary>
    public record Expansion
    {
        public UniqueNameReference? Member { get; init; }

        public string? Level { get; init; }

        public UniqueNameReference[]? Subtotal { get; init; }
    }

    /// <summary>
    /// One collapse: a member, a hierarchy whose subtotals are collapsed, or a collapsed subtotal's
    /// tuple.
    /// </summary>
    public record Collapse
    {
        public UniqueNameReference? Member { get; init; }

        public string? SubtotalHierarchy { get; init; }

        public UniqueNameReference[]? Subtotal { get; init; }
    }

    /// <summary>
    /// One hidden header: a single member or a whole header tuple.
    /// </summary>
    public record HiddenMember
    {
        public UniqueNameReference? Member { get; init; }

        public UniqueNameReference[]? Header { get; init; }
    }

    /// <summary>
    /// A hierarchy whose expand/collapse buttons are hidden.
    /// </summary>
    public record HiddenExpandCollapse : IComparable<HiddenExpandCollapse>
    {
        public string Hierarchy { get; init; } = string.Empty;

        public int CompareTo(HiddenExpandCollapse other) => other is null ? 1 : string.CompareOrdinal(Hierarchy, other.Hierarchy);
    }

    /// <summary>
    /// A hierarchy whose subtotals are hidden.
    /// </summary>
    public record HiddenSubtotal : IComparable<HiddenSubtotal>
    {
        public string Hierarchy { get; init; } = string.Empty;

        public int CompareTo(HiddenSubtotal other) => other is null ? 1 : string.CompareOrdinal(Hierarchy, other.Hierarchy);
    }
}
