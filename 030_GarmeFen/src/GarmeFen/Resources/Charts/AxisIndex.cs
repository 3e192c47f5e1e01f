/*
 * Chart axis X or Y. It is a separate type from the cube model AxisIndex that ICellSetSnapshot
 * aliases.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Resources.Charts
{
    [TypeScriptEnum("Pelvazo.Charts")]
    public enum AxisIndex
    {
        X,
        Y
    }
}
