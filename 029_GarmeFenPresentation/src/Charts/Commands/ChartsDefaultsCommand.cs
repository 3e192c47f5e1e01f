/*
 * Resets a chart's appearance to defaults for its chart type as one undoable step. Execute first
 * records the primary X and Y axes, the label options, the Y major grid flag and the theme's
 * legend placement. It then applies a common baseline and overrides it with blocks for each chart
 * family, in order, so a later block wins wherever two blocks touch the same setting. Revert
 * writes the recorded values back one property at a time. The legend placement is stored on the
 * view state's resource theme, so this command changes that theme as well as the appearance
 * settings.
 */
using GarmeFen.Core.Cultures;
using GarmeFen.Resources;
using GarmeFen.Resources.Charts;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections;
using Pelvazo.Olap;
using Pelvazo.Reflection;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class ChartsDefaultsCommand : ICommand
    {
        private readonly ChartAppearanceSettings _appearanceSettings;
        /// <summary>
        /// These are copies of the primary axes made in Execute. Revert reads back only the six
        /// properties that Execute changes.
        /// </summary>
        private ChartAxis _prevXAxis;
        private ChartAxis _prevYAxis;
        private LabelOptions _prevLabelOptions;
        private string _prevLegendPlacement;
        private bool _prevYMajorGrid;
        /// <summary>
        /// This is the theme taken from the view state at construction. ThemeLegendPlacement reads
        /// and writes its legend placement entry.
        /// </summary>
        private readonly Theme _chartTheme;

        public ChartsDefaultsCommand(ChartAppearanceSettings appearanceSettings, IChartViewState viewState)
        {
            _appearanceSettings = appearanceSettings;
            _chartTheme = viewState.ResourceTheme;
        }

        public void Execute()
        {
            // Copies, because the primary axes themselves are changed below.
            _prevXAxis = new ChartAxis();
            _prevXAxis.ShallowCopyFrom(_appearanceSettings.XAxes.Primary);
            _prevYAxis = new ChartAxis();
            _prevYAxis.ShallowCopyFrom(_appearanceSettings.YAxes.Primary);
            _prevLabelOptions = _appearanceSettings.LabelOptions;
            _prevYMajorGrid = _appearanceSettings.YAxes.DisplayMajorGrid;
            // Legend placement is recorded from the theme entry, not from the appearance settings.
            _prevLegendPlacement = ThemeLegendPlacement;

            // Baseline for every chart type: labels and ticks are shown on both axes, no display
            // units are used, and the cube number format applies. Both axes also get their decimal
            // places and currency symbol from the current formatting culture, plus category labels
            // and a bottom-centre legend.
            _appearanceSettings.XAxes.Primary.DisplayLabels = true;
            _appearanceSettings.YAxes.Primary.DisplayLabels = true;
            _appearanceSettings.XAxes.Primary.ChartDisplayUnits = DisplayUnitType.None;
            _appearanceSettings.YAxes.Primary.ChartDisplayUnits = DisplayUnitType.None;
            _appearanceSettings.XAxes.Primary.ChartDisplayFormat = NumberFormat.Cube;
            _appearanceSettings.YAxes.Primary.ChartDisplayFormat = NumberFormat.Cube;
            // For example, a formatting culture with two number decimal digits gives both axes 2
            // decimal places.
            _appearanceSettings.XAxes.Primary.ChartDecimalPlaces = CurrentCultures.Formatting.NumberFormat.NumberDecimalDigits;
            _appearanceSettings.YAxes.Primary.ChartDecimalPlaces = CurrentCultures.Formatting.NumberFormat.NumberDecimalDigits;
            _appearanceSettings.XAxes.Primary.ChartCurrencySymbol = CurrentCultures.Formatting.NumberFormat.CurrencySymbol;
            _appearanceSettings.YAxes.Primary.ChartCurrencySymbol = CurrentCultures.Formatting.NumberFormat.CurrencySymbol;
            _appearanceSettings.XAxes.Primary.DisplayTicks = true;
            _appearanceSettings.YAxes.Primary.DisplayTicks = true;
            _appearanceSettings.LabelOptions = LabelOptions.Category;
            // The theme entry is a string, so the enum is stored through ToValueString.
            ThemeLegendPlacement = LegendPlacement.BottomCenter.ToValueString();

            // Bars and rows
            if (IsBar(_appearanceSettings.ChartType))
            {
                _appearanceSettings.XAxes.Primary.DisplayLabels = false;
                _appearanceSettings.XAxes.Primary.DisplayTicks = false;
                _appearanceSettings.YAxes.Primary.DisplayTicks = false;
                _appearanceSettings.LabelOptions = LabelOptions.Category | LabelOptions.Value;
            }
            // BarMarker also counts as a bar, so it gets the bar settings above and also hides
            // the Y major grid.
            if (_appearanceSettings.ChartType == ChartType.BarMarker)
            {
                _appearanceSettings.YAxes.DisplayMajorGrid = false;
            }

            // columns
            if (IsColumn(_appearanceSettings.ChartType))
            {
                _appearanceSettings.XAxes.Primary.DisplayTicks = false;
                _appearanceSettings.YAxes.Primary.DisplayTicks = false;
            }
            // ColumnMarker also counts as a column type. It gets ticks off on both axes from the
            // column block, then labels with values.
            if (_appearanceSettings.ChartType == ChartType.ColumnMarker)
            {
                _appearanceSettings.LabelOptions = LabelOptions.Category | LabelOptions.Value;
            }

            // lines, spline, area
            if (IsLineSplineArea(_appearanceSettings.ChartType))
            {
                _appearanceSettings.YAxes.Primary.DisplayTicks = false;
            }

            // Pie
            if (_appearanceSettings.ChartType == ChartType.Pie)
            {
                ThemeLegendPlacement = LegendPlacement.RightCenter.ToValueString();
                _appearanceSettings.LabelOptions = LabelOptions.Value;
            }

            // Bubble
            if (_appearanceSettings.ChartType == ChartType.Bubble)
            {
                ThemeLegendPlacement = LegendPlacement.None.ToValueString();
            }
        }

        /// <summary>
        /// BarMarker is part of the bar family here.
        /// </summary>
        public bool IsBar(ChartType type)
        {
            // Plain, stacked, 100% stacked and marker bars all count as bars. The result depends
            // only on the type passed in.
            return type == ChartType.Bar || type == ChartType.StackedBar100 || type == ChartType.StackedBar || type == ChartType.BarMarker;
        }

        public bool IsColumn(ChartType type)
        {
            // Plain, stacked, 100% stacked and marker columns all count as columns.
            return type == ChartType.Column || type == ChartType.StackedColumn100 || type == ChartType.StackedColumn || type == ChartType.ColumnMarker;
        }

        public bool IsLineSplineArea(ChartType type)
        {
            // Only Line, Area, StackedArea and Spline are in this group.
            return type == ChartType.Line || type == ChartType.Area || type == ChartType.StackedArea || type == ChartType.Spline;
        }

        /// <summary>
        /// Execute's snapshot, its overrides and Revert all go through this one theme indexer
        /// entry.
        /// </summary>
        private string ThemeLegendPlacement
        {
            get { return _chartTheme[ThemeComponents.Portal.Chart.LegendPlacement]; }
            set { _chartTheme[ThemeComponents.Portal.Chart.LegendPlacement] = value; }
        }

        public void Revert()
        {
            // Revert needs a prior Execute, because the saved axes are created there. It assigns
            // properties onto the live primary axes, so the axis objects stay the same and only
            // their values change.
            _appearanceSettings.XAxes.Primary.DisplayLabels = _prevXAxis.DisplayLabels;
            _appearanceSettings.YAxes.Primary.DisplayLabels = _prevYAxis.DisplayLabels;
            _appearanceSettings.XAxes.Primary.DisplayTicks = _prevXAxis.DisplayTicks;
            _appearanceSettings.YAxes.Primary.DisplayTicks = _prevYAxis.DisplayTicks;
            _appearanceSettings.XAxes.Primary.ChartDisplayUnits = _prevXAxis.ChartDisplayUnits;
            _appearanceSettings.YAxes.Primary.ChartDisplayUnits = _prevYAxis.ChartDisplayUnits;
            _appearanceSettings.XAxes.Primary.ChartDisplayFormat = _prevXAxis.ChartDisplayFormat;
            _appearanceSettings.YAxes.Primary.ChartDisplayFormat = _prevYAxis.ChartDisplayFormat;
            _appearanceSettings.XAxes.Primary.ChartDecimalPlaces = _prevXAxis.ChartDecimalPlaces;
            _appearanceSettings.YAxes.Primary.ChartDecimalPlaces = _prevYAxis.ChartDecimalPlaces;
            _appearanceSettings.XAxes.Primary.ChartCurrencySymbol = _prevXAxis.ChartCurrencySymbol;
            _appearanceSettings.YAxes.Primary.ChartCurrencySymbol = _prevYAxis.ChartCurrencySymbol;
            _appearanceSettings.LabelOptions = _prevLabelOptions;
            // The grid flag is restored for every chart type, although Execute changes it only for
            // BarMarker.
            _appearanceSettings.YAxes.DisplayMajorGrid = _prevYMajorGrid;
            ThemeLegendPlacement = _prevLegendPlacement;
        }
    }
}
