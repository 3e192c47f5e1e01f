namespace GarmeFen.Resources.Themes
{
  /// <summary>
  /// Kind of value a theme component holds; used when resolving references.
  /// </summary>
  public enum ComponentType
  {
    Unknown,
    Text,
    Length,
    Color,
    Image,
    FontFace,
    Boolean,
    // Named by callers of a later version (appended, so the numbers above stay): BuiltinColor is
    // what Helper gives members with no ComponentTypeAttribute; 028 asks for LayoutComponent
    // (pivot table CSS) and Font (style sheet quoting).
    BuiltinColor,
    LayoutComponent,
    Font
  }
}
