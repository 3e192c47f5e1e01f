/*
 * Gathers the style settings for a cell set address, which it inherits from StylingAddress: font
 * and text, cell color and alignment, four borders, size, number format, and chart options for the
 * same cells. Nearly every member is nullable, so a record can carry only the settings it sets.
 */
using System;
using System.Collections.Generic;

using GarmeFen.Resources.Charts;
using GarmeFen.Resources.Themes;

namespace GarmeFen.Resources.CellSets.SerializationModel
{
  public record Styling : StylingAddress
  {
    public String? FontFace { get; init; }

    public String? FontSize { get; init; }

    public Boolean? Bold { get; init; }

    public Boolean? Italic { get; init; }

    public TextDecoration? Decoration { get; init; }

    public ThemeColor? TextColor { get; init; }

    public ThemeColor? CellColor { get; init; }

    public TextAlign? Align { get; init; }

    public Int32? Indentation { get; init; }

    public String? Margin { get; init; }

    /// <summary>
    /// Unlike the other nullable members, each of the four borders starts as an empty Border rather
    /// than null. A record built without borders therefore still has one per side, with all of its
    /// parts null.
    /// </summary>
    public Border? TopBorder { get; init; } = new();

    public Border? BottomBorder { get; init; } = new();

    public Border? LeftBorder { get; init; } = new();

    public Border? RightBorder { get; init; } = new();

    public String? Width { get; init; }

    public String? Height { get; init; }


    public NumberFormat? Format { get; init; }


    public ChartType? ChartType { get; init; }

    public AxisId? XAxisId { get; init; }

    public AxisId? YAxisId { get; init; }

    public ThemeColor? ChartColor { get; init; }

    public Boolean? ChartTransparent { get; init; }

    public Int32? ChartSize { get; init; }

    public LineStyle? LineStyle { get; init; }

    public MarkerType? MarkerType { get; init; }

    /// <summary>
    /// A sorted set keeps the label options ordered and free of duplicates.
    /// </summary>
    public SortedSet<LabelOptions>? ShowLabels { get; init; }

    public ThemeColor? LabelColor { get; init; }

    /// <summary>
    /// This member is not nullable, so an unset value reads as false rather than absent.
    /// </summary>
    public Boolean ExplodedPieSegment { get; init; }
  } // end record Styling
} // end namespace GarmeFen.Resources.CellSets.SerializationModel
