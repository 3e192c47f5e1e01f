namespace ObmeDor.DataSource.Analytics;

/// <summary>
/// Specifies data source element display type.
/// </summary>
public enum SourceAttributeDisplayType
{
    /// <summary>
    /// Attribute.
    /// </summary>
    Attribute,

    /// <summary>
    /// Level.
    /// </summary>
    Level,

    /// <summary>
    /// Hierarchy.
    /// </summary>
    Hierarchy,

    /// <summary>
    /// Member property.
    /// </summary>
    MemberProperty,

    /// <summary>
    /// Parent-child hierarchy.
    /// </summary>
    ParentChildHierarchy,
}
