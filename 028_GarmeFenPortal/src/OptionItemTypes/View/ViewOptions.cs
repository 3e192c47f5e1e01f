/*
 * Declares memberless internal classes; several of them share names with namespaces or types
 * elsewhere under OptionItemTypes.
 */
namespace GarmeFen.Portal.OptionItemTypes.View;

internal class CellCalculations;

/// <summary>
/// Inside the View namespace, Chart resolves to this class and not to the OptionItemTypes.Chart
/// namespace.
/// </summary>
internal class Chart;

internal class Table;

internal class DesignControls;

internal class PageBreakPreview;

internal class SizeMode;

internal class ZoomMode;

internal class FitToScreen;

internal class FixedSize;

internal class ScaleToFit;

internal class PredefinedSize;

internal class Width;

internal class Height;

internal class PortalDesign;

/// <summary>
/// It has the same name as the Design.PrintDesign namespace, so code that reaches either one may
/// need a fully qualified name.
/// </summary>
internal class PrintDesign;

internal class ResetPrintDesign;

internal class Pager;

internal class PageColumns;
