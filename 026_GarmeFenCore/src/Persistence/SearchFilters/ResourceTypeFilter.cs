/*
 * Filters resources by type name. The names serve as the filter's parameters and become a SQL IN
 * list, an XPath or-chain over the properties node, or an in-memory ordinal comparison with the
 * resource's ResourceType. Type arguments are reduced to their Name; CachedResourceTypeFilter<T>
 * passes T's resource type name to its base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Core.Persistence.SearchFilters;

public class CachedResourceTypeFilter<T> : CachedResourceTypeFilter
{
  public CachedResourceTypeFilter() : base(ResourceTypeManager.GetResourceTypeName(typeof(T))) { }
}

public class ResourceTypeFilter : SearchFilterBase
{
  private readonly IEnumerable<string> _resourceTypeNames;

  /// <summary>
  /// An empty list would produce an empty IN () clause and an empty XPath predicate, so it is
  /// rejected here.
  /// </summary>
  public ResourceTypeFilter(IReadOnlyCollection<string> resourceTypeNames) =>
    _resourceTypeNames = resourceTypeNames.None()
      ? throw new ArgumentException("No resource types specified", nameof(resourceTypeNames))
      : resourceTypeNames;

  public static ResourceTypeFilter For<T>() where T : Resource => new(new[] { typeof(T) });

  /// <summary>
  /// Reads ResourceType straight from the properties, so the search metadata delegate is never
  /// invoked.
  /// </summary>
  public override bool ResourceMatchesFilter(ResourceProperties resourceProperties, Func<XElement> getSearchMetadata) =>
    _resourceTypeNames.Contains(resourceProperties.ResourceType, StringComparer.Ordinal);

  /// <summary>
  /// Only the short Type.Name is kept, so types in different namespaces with the same name match
  /// the same resources.
  /// </summary>
  public ResourceTypeFilter(IEnumerable<Type> resourceTypes) : this(resourceTypes.Select(type => type.Name).ToArray()) { }

  /// <summary>The resources of any of the given types (028's solution tests name them one by one).</summary>
  public ResourceTypeFilter(params Type[] resourceTypes) : this((IEnumerable<Type>)resourceTypes) { }

  /// <summary>
  /// With two names and alias r this yields "r.ResourceType IN ({0}, {1})"; the base GetSqlFilter
  /// then renumbers the placeholders by the parameter offset.
  /// </summary>
  protected override string GetSqlFilter(string resourceTableAlias) =>
    $"{resourceTableAlias}.ResourceType IN ({Parameters.Select((_, i) => $"{{{i}}}").Join(", ")})";

  protected override string XQuery =>
    $"{ResourcePropertiesNode}[{Parameters.Select((_, i) => $"@ResourceType = {{{i}}}").Join(" or ")}]";

  protected override IEnumerable<object> Parameters => _resourceTypeNames;
}
