/*
 * Combines two filters so that a resource matches when either one does, whether it is checked in
 * SQL, in memory, or through its cache dependency. Both sides add their parameters to the same
 * list, left side first, and each side renumbers its placeholders by the list size it finds.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Caching;
using Pelvazo.Utilities;

namespace GarmeFen.Core.Persistence.SearchFilters;

public class SearchFilterOr : ISearchFilter
{
  private readonly ISearchFilter _left;
  private readonly ISearchFilter _right;
  public SearchFilterOr(ISearchFilter left, ISearchFilter right) => (_left, _right) = (left, right);

  /// <summary>
  /// Both dependencies are joined with Or when present, otherwise whichever side has one is used,
  /// or null if neither does.
  /// </summary>
  public PelvazoCacheDependency? CacheDependency => _left.CacheDependency is not null
    && _right.CacheDependency is not null
    ? _left.CacheDependency.Or(_right.CacheDependency)
    : _left.CacheDependency ?? _right.CacheDependency;

  /// <summary>
  /// C# evaluates the interpolation from left to right, so the left side's parameters always come
  /// before the right side's in the list.
  /// </summary>
  public string GetSqlFilter(string resourceTableAlias, List<object> queryParameters) =>
    $"({_left.GetSqlFilter(resourceTableAlias, queryParameters)} OR {_right.GetSqlFilter(resourceTableAlias, queryParameters)})";

  public bool ResourceMatchesFilter(XElement searchMetadata) =>
    _left.ResourceMatchesFilter(searchMetadata) || _right.ResourceMatchesFilter(searchMetadata);

  /// <summary>
  /// The right side is not checked when the left already matches.
  /// </summary>
  public bool ResourceMatchesFilter(ResourceProperties resourceProperties, Func<XElement> getSearchMetadata) =>
    _left.ResourceMatchesFilter(resourceProperties, getSearchMetadata) ||
    _right.ResourceMatchesFilter(resourceProperties, getSearchMetadata);

  public override bool Equals(object? obj) =>
    obj.IfIs<SearchFilterOr>(other => _left.Equals(other._left) && _right.Equals(other._right));

  /// <summary>
  /// Multiplying the left hash by 397 makes the result depend on which side each filter is on.
  /// </summary>
  public override int GetHashCode() => (_left.GetHashCode() * 397) ^ _right.GetHashCode();
}
