/*
 * Reads the dashboard layout sizes from the theme manager once, at construction, and exposes them
 * as whole-pixel integers. Each theme setting is looked up by key, parsed as a web Unit and
 * truncated to an int, and a missing or empty setting becomes 0.
 */
using System;
using System.Globalization;
using System.Web.UI.WebControls;

using GarmeFen.Resources.Themes;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    public class DashboardThemeSizing
    {
        public DashboardThemeSizing(IThemeManager themeManager)
        {
            CellBorderWidth = GetThemeComponentPixelValue(themeManager, ThemeComponents.CommonComponents.Dashboards.Cell.BorderWidth);
            CellSpacing = GetThemeComponentPixelValue(themeManager, ThemeComponents.CommonComponents.Dashboards.Cell.Spacing);
            ContentPadding = GetThemeComponentPixelValue(themeManager, ThemeComponents.CommonComponents.Dashboards.Cell.ContentPadding);
            HeaderHeight = GetThemeComponentPixelValue(themeManager, ThemeComponents.CommonComponents.Dashboards.Header.Height);
            TopOffset = GetThemeComponentPixelValue(themeManager, ThemeComponents.CommonComponents.Dashboards.Container.TopOffset);
            LeftOffset = GetThemeComponentPixelValue(themeManager, ThemeComponents.CommonComponents.Dashboards.Container.LeftOffset);
        }

        /// <summary>
        /// These values are set only in the constructor, so theme changes made later are not
        /// reflected in an existing instance.
        /// </summary>
        public int CellBorderWidth { get; private set; }
        public int CellSpacing { get; private set; }
        public int ContentPadding { get; private set; }
        public int HeaderHeight { get; private set; }
        public int TopOffset { get; private set; }
        public int LeftOffset { get; private set; }

        // This is not captured in the Dashboards theme settings because there does not exist scenarios where we may want to tweak the parameter.
        public int GridLinePadding { get { return 2; } }

        /// <summary>
        /// Only the number is kept, whatever the unit: "12px" gives 12, and "1.5em" gives 1 because
        /// the cast truncates.
        /// </summary>
        private static int GetThemeComponentPixelValue(IThemeManager themeManager, Enum key)
        {
            string valueString = themeManager[key];

            // The invariant culture makes "1.5" parse the same on any server locale; a string Unit
            // cannot parse throws FormatException.
            return valueString.IsNullOrEmpty() ?
                0 : (int)new Unit(valueString, CultureInfo.InvariantCulture).Value;
        }
    }
}
