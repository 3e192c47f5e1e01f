using System.Collections.Generic;
using Pelvazo.Caching;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// A named SQL query with its positional parameter values ({0}, {1}, ... in the text, as DataContext.ExecuteQuery
    /// takes them) and the cache dependency its results are cached under.
    /// </summary>
    public record SqlQuery(string Name, string Sql, IReadOnlyList<object> ParameterValues, PelvazoCacheDependency CacheDependency);
}
