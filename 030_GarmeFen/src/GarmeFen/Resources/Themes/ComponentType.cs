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
    Boolean
  }
}
