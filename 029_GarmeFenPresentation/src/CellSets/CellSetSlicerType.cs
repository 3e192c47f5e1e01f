/*
 * Slicer kinds for a cell set, marked for TypeScript export, with Hidden as zero.
 */
namespace GarmeFen.Presentation.CellSets;

[TypeScriptEnum]
public enum CellSetSlicerType
{
    Hidden = 0,
    Single,
    Multi,
    Range,
}
