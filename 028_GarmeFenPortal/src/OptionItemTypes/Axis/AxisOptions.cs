/*
 * Declares memberless internal classes with no state or behavior, so they are useful only as
 * types, for example as the Type passed as an option item's Name, as RibbonNumberFormatComboHelper
 * accepts.
 */
namespace GarmeFen.Portal.OptionItemTypes.Axis;

internal class AxisSelect;

internal class ChartDisplayFormat;

internal class ChartDisplayUnits;

internal class ChartCurrencySymbol;

internal class ChartDecimalPlaces;

internal class ChartCustomNumberFormat;

internal class DisplayAxisTicks;

internal class DisplayAxisLabels;

internal class AxisLogarithmic;

internal class AxisReversed;

internal class AxisOpposite;

internal class AxisTitle;

internal class AxisReset;

internal class AxisDelete;

internal class AxisMinimum;

internal class AxisMaximum;

internal class AxisInterval;
