using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using Pelvazo.CubeModel;

namespace GarmeFen.Presentation.CellSets;

// The viewer's wire shapes of a cell set, written from CellSetResultBuilder (which builds them), ICellSetResultBuilder
// and the portal's callers (CellSetResourceController, ReportingCopilotTool). Positions and members are shipped as
// indices into the result's Hierarchies and Members arrays.

/// <summary>Which slices of the result to build and how to render the cell values.</summary>
public record CellSetResultOptions
{
    public bool IncludeSlicers { get; init; }
    public NumberFormatSyntax NumberFormatting { get; init; }
    public bool ForDesign { get; init; }
}

/// <summary>A hierarchy entry: its unique name, caption and level count.</summary>
[UsedInTypeScript]
public record CellSetHierarchy(string UniqueName, string Caption, int LevelCount);

/// <summary>A member entry: its hierarchy's index (-1 for none), its unique name without the hierarchy prefix, caption and level number.</summary>
[UsedInTypeScript]
public record CellSetMemberInfo(int Hierarchy, string UniqueName, string Caption, int LNum);

/// <summary>A row hierarchy header: the hierarchy's index and its caption where it differs from the hierarchy's own.</summary>
[UsedInTypeScript]
public record CellSetHierarchyHeader(int Hierarchy, string Caption);

/// <summary>A column or row header: its member's index, child headers, caption override, indentation and level span.</summary>
[UsedInTypeScript]
public record CellSetHeader(int Member, CellSetHeader[] Children, string Caption, int? Indent, int? LevelSpan);

/// <summary>A grid cell: its number, its text when it has no number, and its index into NumberFormats (null for the first).</summary>
[UsedInTypeScript]
public record CellSetCell(double? Number, string Text, int? FormatIndex);

/// <summary>A sort entry: the axis, the sorted tuple's member unique names and the direction.</summary>
[UsedInTypeScript]
public record CellSetOrderBy(AxisIndex Axis, string[] Tuple, bool Ascending);

/// <summary>An expanded level or member, or a collapsed member, by hierarchy and member indices.</summary>
[UsedInTypeScript]
public record CellSetExpandCollapse
{
    public int? ExpandHierarchy { get; init; }
    public int? ExpandLNum { get; init; }
    public int? ExpandMember { get; init; }
    public int? CollapseMember { get; init; }
}

/// <summary>The slicers of a cell set resource, without its grid.</summary>
[UsedInTypeScript]
public record SlicerDataResult(
    Guid ResourceId,
    string RequestId,
    CellSetHierarchy[] Hierarchies,
    CellSetMemberInfo[] Members,
    CellSetSlicer[] Slicers,
    string Error = null);

/// <summary>A cell set laid out for the viewer.</summary>
[UsedInTypeScript]
public record CellSetResult(
    Guid ResourceId,
    string RequestId,
    string Name,
    string Database,
    CellSetHierarchy[] Hierarchies,
    CellSetMemberInfo[] Members,
    CellSetHierarchyHeader[] RowHierarchies,
    CellSetHeader[] Columns,
    CellSetHeader[] Rows,
    List<List<CellSetCell>> Cells,
    string[] NumberFormats,
    bool HasOnDemandRefreshSupport,
    CellSetSlicer[] Slicers,
    CellSetExpandCollapse[] ExpandCollapses,
    CellSetOrderBy[] OrderBy,
    CellSetFormatting[] Formatting,
    CellSetQuery Query,
    string Error,
    long? DurationMs,
    CubeInfo CubeInfo);
