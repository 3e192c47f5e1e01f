/*
 * Supplies a color value for one addressed cell of a cell set.
 */
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Themes;

namespace GarmeFen.Presentation.CellSets;

public interface ICellSetColorProvider
{
    ComponentValueInfo GetColor(IAddressedCell cell);
}
