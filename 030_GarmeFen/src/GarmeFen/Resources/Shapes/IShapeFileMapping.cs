namespace GarmeFen.Resources.Shapes
{
  /// <summary>
  /// A mapping between the data driving a <see cref="ShapeFile"/>,
  /// and a target geographic resource.
  /// </summary>
  public interface IShapeFileMapping
  {
    /// <summary>
    /// The <see cref="ShapeFile"/> property of the resource that identifies each shape.
    /// </summary>
    /// <remarks>
    /// If <see cref="IsAutoMapped"/> is true, the configured value for
    /// <see cref="ShapeFile.FriendlyNameProperty"/> will be used instead.
    /// </remarks>
    string LocationProperty { get; }
    /// <summary>
    /// When true, the FriendlyNameProperty of the shape file is used instead of LocationProperty.
    /// </summary>
    bool IsAutoMapped { get; }
    Guid ResourceId { get; }
    /// <summary>
    /// Values of the key property that identify the shapes being mapped.
    /// </summary>
    HashSet<string> KeyPropertyValues { get; }

  }
}
