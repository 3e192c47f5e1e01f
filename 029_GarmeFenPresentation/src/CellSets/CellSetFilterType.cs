/*
 * Filter kinds for a cell set, marked for TypeScript export, with Hidden as zero.
 */
namespace GarmeFen.Presentation.CellSets;

[TypeScriptEnum]
public enum CellSetFilterType
{
    Hidden = 0,
    SingleSelect,
    TimeContext,
    MultiSelect,
    DateRange,
}
