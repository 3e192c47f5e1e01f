/*
 * Chart legend positions, each named as a side followed by a place along that side, with None as
 * the zero value. LegendPlacementDefault.Value makes RightTop the default rather than the zero
 * value. Because it is a const, its value is compiled into every caller, so a change only takes
 * effect where callers are rebuilt.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace GarmeFen.Resources
{
    [LocalizableEnum(typeof(LegendPlacementText))]
    [TypeScriptEnum("Pelvazo")]
    public enum LegendPlacement
    {
        None,
        TopLeft,
        TopCenter,
        TopRight,
        LeftTop,
        LeftCenter,
        LeftBottom,
        BottomLeft,
        BottomCenter,
        BottomRight,
        RightTop,
        RightCenter,
        RightBottom,
    }

    public static class LegendPlacementDefault
    {
        public const LegendPlacement Value = LegendPlacement.RightTop;
    }
}
