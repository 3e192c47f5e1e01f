/*
 * Declares public memberless classes that other assemblies can reach; NumericFormat and
 * CurrencyFormat here are distinct from the internal classes in TableFormatting.
 */
namespace GarmeFen.Portal.OptionItemTypes.Gauge;

public class LegendPlacement;

public class LegendPlacementSubitem;

public class LessIsBetter;

public class ResetGauge;

public class ZoomFactor;

public class HistoryPoints;

public class GaugeStyle;

public class GaugeStyleSubitem;

public class ShowTickLabels;

public class NumberMajorTicks;

public class NumberMediumTicks;

public class NumberMinorTicks;

public class LabelFontSize;

public class ShowNumeric;

public class NumericFormat;

public class NumericDecimalDigitCount;

public class CurrencyFormat;
