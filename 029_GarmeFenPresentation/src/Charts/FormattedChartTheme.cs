/*
 * Reads chart styling from the theme manager: the legend placement and a palette of series
 * colours. The palette is six series components, each shown at five lightness adjustments, giving
 * 30 colours.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources;
using GarmeFen.Resources.Themes;
using Pelvazo.Text;

namespace GarmeFen.Presentation.Charts
{
    public class FormattedChartTheme : IFormattedChartTheme
    {
        public FormattedChartTheme(IThemeManager themeManager)
        {
            this.themeManager = themeManager;
        }

        public LegendPlacement LegendPlacement
        {
            get
            {
                // The stored component value is parsed into the LegendPlacement enum on every
                // read.
                return themeManager.GetComponent(ThemeComponents.Portal.Chart.LegendPlacement).Value.ToEnum<LegendPlacement>();
            }
        }

        /// <summary>
        /// The sequence is deferred, so each enumeration asks the theme manager again for all 30
        /// adjusted colours.
        /// </summary>
        public IEnumerable<string> Colors
        {
            get
            {
                return GenerateAccents();
            }
        }

        private IEnumerable<string> GenerateAccents()
        {
            // Rounds 0 to 4 map to lightness steps 0, 20, 5, 10 and 15, and the default case is
            // reached only for round 4. For example, colours 7 to 12 are series 1 to 6 lightened
            // by 20.
            return Enumerable.Range(0, 5).SelectMany(i =>
                GenerateAdjustedAccents(CalculateAdjustment(i)));
        }

        private static int CalculateAdjustment(int i)
        {
            switch (i)
            {
                case 3:
                    return 10;
                case 2:
                    return 5;
                case 1:
                    return 20;
                case 0:
                    return 0;
                default:
                    return 15;
            }
        }

        /// <summary>
        /// Yields the six series components in fixed order, all with the same lightness adjustment.
        /// </summary>
        private IEnumerable<String> GenerateAdjustedAccents(int adjustment)
        {
            yield return themeManager.AdjustComponent(ThemeComponents.Portal.Chart.Series1, AdjustmentType.Lightness, adjustment);
            yield return themeManager.AdjustComponent(ThemeComponents.Portal.Chart.Series2, AdjustmentType.Lightness, adjustment);
            yield return themeManager.AdjustComponent(ThemeComponents.Portal.Chart.Series3, AdjustmentType.Lightness, adjustment);
            yield return themeManager.AdjustComponent(ThemeComponents.Portal.Chart.Series4, AdjustmentType.Lightness, adjustment);
            yield return themeManager.AdjustComponent(ThemeComponents.Portal.Chart.Series5, AdjustmentType.Lightness, adjustment);
            yield return themeManager.AdjustComponent(ThemeComponents.Portal.Chart.Series6, AdjustmentType.Lightness, adjustment);
        }

        private IThemeManager themeManager;
    }
}
