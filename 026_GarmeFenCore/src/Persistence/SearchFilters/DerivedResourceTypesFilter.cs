/*
 * Builds a resource type filter from base types by asking a resource type info manager for each
 * base type's derived types and matching all of them; the generic form takes its single base type
 * from T.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Persistence.SearchFilters;

public class DerivedResourceTypesFilter : ResourceTypeFilter
{
  /// <summary>
  /// Derived types of every base type are joined into one array without removing duplicates; an
  /// empty result reaches the base constructor's empty-list check.
  /// </summary>
  public DerivedResourceTypesFilter(IResourceTypeInfoManager resourceTypeInfoManager, params Type[] baseTypes) : base(
    baseTypes
        .SelectMany(t => DerivedTypes(resourceTypeInfoManager, t))
        .ToArray()
  )
  {
  }

  public DerivedResourceTypesFilter(params Type[] baseTypes)
    : this(ResourceTypeInfoManager.Instance, baseTypes) { }

  private static IEnumerable<Type> DerivedTypes(IResourceTypeInfoManager resourceTypeInfoManager, Type baseType) =>
    resourceTypeInfoManager.DerivedTypes(baseType);
}

public class DerivedResourceTypesFilter<T> : DerivedResourceTypesFilter
{
  public DerivedResourceTypesFilter() : base(typeof(T)) { }
}
