/*
 * Names the cell set parts a base style targets, marked for TypeScript export, with All as zero.
 */
namespace GarmeFen.Presentation.CellSets;

[TypeScriptEnum]
public enum BaseStyle
{
    All = 0,
    Headers,
    ColumnHeaders,
    RowHeaders,
    ColumnParent,
    RowParent,
}
