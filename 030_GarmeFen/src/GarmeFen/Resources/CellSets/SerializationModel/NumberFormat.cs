/*
 * Describes how a cell's numbers are shown: a format type plus display units, a custom format
 * string, a currency and an optional count of decimal places.
 */
using System;

using Pelvazo.Olap;

namespace GarmeFen.Resources.CellSets.SerializationModel
{
  public record NumberFormat
  {
    public NumberFormatType Type { get; init; }

    public DisplayUnitType Units { get; init; } = DisplayUnitType.Auto;

    /// <summary>
    /// Custom format and currency default to empty strings rather than null.
    /// </summary>
    public String CustomFormat { get; init; } = String.Empty;

    public String Currency { get; init; } = String.Empty;

    /// <summary>
    /// Null here differs from zero: null gives no count of decimal places at all.
    /// </summary>
    public Int32? DecimalPlaces { get; init; }
  } // End record NumberFormat
} // End namespace GarmeFen.Resources.CellSets.SerializationModel
