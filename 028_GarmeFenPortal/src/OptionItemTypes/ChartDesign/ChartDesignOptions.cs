/*
 * Declares internal classes with no fields or methods, so each is meaningful only as a distinct
 * type, and two such classes are never interchangeable even when their roles look alike.
 */
namespace GarmeFen.Portal.OptionItemTypes.ChartDesign;

internal class SelectData;

internal class SwapSeries;

internal class PlotType;

/// <summary>
/// The simple name Color clashes with System.Drawing.Color in any file that imports both
/// namespaces, and there it has to be written qualified.
/// </summary>
internal class Color;

internal class IncreaseColor;

internal class DecreaseColor;

internal class TotalColor;

internal class XAxis;

internal class YAxis;

internal class SizeDropDown;

internal class LineStyleDropDown;

internal class MarkerTypeDropDown;

internal class MinWidth;

internal class MinHeight;

internal class SetMinSizeToCurrent;

internal class Transparent;

internal class ExplodedSegments;

internal class XAxisMajorGridlines;

internal class XAxisMinorGridlines;

internal class XAxisInterlaced;

internal class YAxisMajorGridlines;

internal class YAxisMinorGridlines;

internal class YAxisInterlaced;

internal class DisplayLabels;

internal class DisplayLabelsOptions;

internal class UseChartColor;

internal class LabelColor;

internal class LabelsOutside;

internal class TotalLabel;
