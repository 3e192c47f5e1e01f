/*
 * Positional record bundling a slicer's hierarchy, caption, types and slices.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Presentation.CellSets;

/// <summary>
/// SelectAll stays null when callers omit it.
/// </summary>
[UsedInTypeScript]
public record CellSetSlicer(
    int Hierarchy, string Caption, CellSetSlicerType Type, CellSetSlicerType? MaxType, CellSetSlice[] Slices,
    bool? SelectAll = null
);
