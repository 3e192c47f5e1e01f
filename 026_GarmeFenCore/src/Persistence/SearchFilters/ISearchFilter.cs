#region Imports

using System.Collections.Generic;
using System.Xml.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Caching;

#endregion Imports

namespace GarmeFen.Core.Persistence.SearchFilters {

  /// <summary>
  /// A filter works two ways: as a SQL condition with positional parameters, or in memory against a
  /// resource's search metadata.
  /// </summary>
  public interface ISearchFilter {
    /// <summary>
    /// Add the SQL query filter string needed to implement the search filter.
    /// 
    /// The SQL parameters are added to the passed-in list in the right order as question marks are added to the SQL filter string.
    /// 
    /// Additional tables can be joined for more complicated filters with the passed-in resource table alias.
    /// </summary>
    string GetSqlFilter(string resourceTableAlias, List<object> queryParameters);

    /// <summary>
    /// Apply the search filter in memory
    /// </summary>
    bool ResourceMatchesFilter(XElement searchMetadata);

    /// <summary>
    /// Apply the search filter in memory
    /// </summary>
    bool ResourceMatchesFilter(ResourceProperties resourceProperties, System.Func<XElement> getSearchMetadata);

    /// <summary>
    /// Names the dependency that invalidates cached search results produced with this filter.
    /// </summary>
    PelvazoCacheDependency CacheDependency { get; }
  }
}
