/*
 * Point marker shapes for charts; None is the zero value, so an unset marker draws nothing.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Resources.Charts
{
    [TypeScriptEnum("Vis")]
    public enum MarkerType
    {
        None,
        Circle,
        Square,
        Diamond,
        TriangleUp,
        TriangleDown,
        Plus
    }
}
