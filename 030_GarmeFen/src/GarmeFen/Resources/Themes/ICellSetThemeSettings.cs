namespace GarmeFen.Resources.Themes
{
  /// <summary>
  /// The uit configuration values required to support cell set themes.
  /// </summary>
  public interface ICellSetThemeSettings
  {
    /// <summary>
    /// Each property names the theme key to read, so a cell set can use its own component enums.
    /// </summary>
    Enum PrimaryBackgroundColorKey { get; }
    Enum SecondaryBackgroundColorKey { get; }
    Enum TableBorderStyleKey { get; }
    Enum TableBorderWidthKey { get; }
    Enum TableBorderColorKey { get; }
    Enum TopBorderColorKey { get; }
    Enum LeftBorderColorKey { get; }
    Enum RightBorderColorKey { get; }
    Enum BottomBorderColorKey { get; }

  }
}
