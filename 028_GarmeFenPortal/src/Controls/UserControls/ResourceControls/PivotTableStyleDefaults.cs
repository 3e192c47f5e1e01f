using System;
using PivotTableTheme = GarmeFen.Resources.Themes.ThemeComponents.Portal.PivotTable;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    /// <summary>
    /// The pivot table's theme components the ribbon falls back on when a selection has no
    /// formatting of its own. Read by PivotTableOptionProvider only: it passes
    /// CellSetTableThemeDefaults.Fonts.Formatting as RibbonFormattingHelper's background colour
    /// component and CellSetTableThemeDefaults.Borders.Formatting as its font colour component,
    /// Color.BackgroundColor as the row colour buttons' default, and reads
    /// Formatting.GradientEnabled as the theme's "true"/"false" gradient value.
    /// </summary>
    public static class PivotTableStyleDefaults
    {
        public static class CellSetTableThemeDefaults
        {
            public static class Fonts
            {
                public static readonly Enum Formatting = PivotTableTheme.Base.BackgroundColor;
            }

            public static class Borders
            {
                public static readonly Enum Formatting = PivotTableTheme.Base.FontColor;
            }
        }

        public static class Formatting
        {
            public static readonly Enum GradientEnabled = PivotTableTheme.Formatting.MemberLevelGradient;
        }

        public static class Color
        {
            public static readonly Enum BackgroundColor = PivotTableTheme.Base.BackgroundColor;
        }
    }
}
