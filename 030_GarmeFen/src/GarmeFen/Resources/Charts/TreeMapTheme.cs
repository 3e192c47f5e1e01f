/*
 * Tree map coloring; GradientByLevel is the zero value.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Resources.Charts
{
    [TypeScriptEnum("Pelvazo")]
    public enum TreeMapTheme
    {
        GradientByLevel,
        HeatMap
    }
}
