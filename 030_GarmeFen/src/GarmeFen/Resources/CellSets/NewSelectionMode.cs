/*
 * How a new selection is made. Freeform is the zero value, so an unset mode is freeform; the other
 * modes cover all cells, all headers, or all column or all row headers.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Resources.CellSets
{
    [TypeScriptEnum("Pelvazo")]
    public enum NewSelectionMode
    {
        Freeform,
        AllCells,
        AllHeaders,
        AllColumnHeaders,
        AllRowHeaders
    }
}
