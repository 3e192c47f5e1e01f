using System.Collections.Generic;

namespace ObmeDor.CubeModel;

/// <summary>
/// A dimension of the cube model: its attributes (the key attribute among them) and hierarchies.
/// </summary>
public interface IDimension
{
    DimensionId Id { get; }
    DimensionName Name { get; }
    CLocalizedString Caption { get; }
    CLocalizedString Description { get; }
    AnalyticsDimensionType DimensionType { get; }
    IReadOnlyList<DimensionAttribute> Attributes { get; }
    IReadOnlyList<CHierarchy> Hierarchies { get; }
    /// <summary>
    /// The attribute marked as key; null when the dimension has none.
    /// </summary>
    DimensionAttribute KeyAttribute { get; }
}

public record Dimension(
    DimensionId Id,
    DimensionName Name,
    CLocalizedString Caption,
    CLocalizedString Description,
    AnalyticsDimensionType DimensionType,
    IReadOnlyList<DimensionAttribute> Attributes,
    IReadOnlyList<CHierarchy> Hierarchies) : IDimension
{
    public DimensionAttribute KeyAttribute => System.Linq.Enumerable.FirstOrDefault(Attributes, a => a.IsKey);

    /// <summary>
    /// The link templates of the dimension's attributes by attribute name (published as the dimension's annotation).
    /// </summary>
    public IReadOnlyDictionary<string, GarmeFen.Core.Resources.DataSources.DeepLinkAnnotation> LinkAttributes { get; init; } =
        new Dictionary<string, GarmeFen.Core.Resources.DataSources.DeepLinkAnnotation>();
}

/// <summary>
/// A user hierarchy of a dimension; its levels in order.
/// </summary>
public record CHierarchy(HierarchyId Id, HierarchyName Name, CLocalizedString Caption, CLocalizedString Description, IReadOnlyList<CHierarchyLevel> Levels);

/// <summary>
/// A hierarchy level, built on the dimension attribute it names.
/// </summary>
public record CHierarchyLevel(AttributeId AttributeId, HierarchyLevelName Name, CLocalizedString Caption, CLocalizedString Description);
