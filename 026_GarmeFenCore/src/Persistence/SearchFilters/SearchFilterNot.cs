using System;
using System.Collections.Generic;
using System.Xml.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Caching;
using Pelvazo.Utilities;

namespace GarmeFen.Core.Persistence.SearchFilters;

/// <summary>
/// The resources the inner filter does not match (beside <see cref="SearchFilterOr"/>; 028's query designer leaves
/// templates with a tag out with it).
/// </summary>
public class SearchFilterNot : ISearchFilter
{
  private readonly ISearchFilter _inner;
  public SearchFilterNot(ISearchFilter inner) => _inner = inner;

  public PelvazoCacheDependency? CacheDependency => _inner.CacheDependency;

  public string GetSqlFilter(string resourceTableAlias, List<object> queryParameters) =>
    $"(NOT {_inner.GetSqlFilter(resourceTableAlias, queryParameters)})";

  public bool ResourceMatchesFilter(XElement searchMetadata) => !_inner.ResourceMatchesFilter(searchMetadata);

  public bool ResourceMatchesFilter(ResourceProperties resourceProperties, Func<XElement> getSearchMetadata) =>
    !_inner.ResourceMatchesFilter(resourceProperties, getSearchMetadata);

  public override bool Equals(object? obj) => obj.IfIs<SearchFilterNot>(other => _inner.Equals(other._inner));

  public override int GetHashCode() => ~_inner.GetHashCode();
}
