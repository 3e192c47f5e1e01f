/*
 * Holds one cell border's style, size and theme color; each part is nullable, so any of them can
 * be left unset, and size is kept as text.
 */
using System;

using GarmeFen.Resources.Themes;

namespace GarmeFen.Resources.CellSets.SerializationModel
{
  public record Border
  {
    public BorderStyle? Style { get; init; }
    public String? Size { get; init; }
    public ThemeColor? Color { get; init; }

  } // End record Border
} // End namespace GarmeFen.Resources.CellSets.SerializationModel
