using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Core.Diagnostics;

/// <summary>
/// Diagnostic data about data sources. The result is a plain string map, so both keys and values
/// are text.
/// </summary>
public interface IDataSourceVersionsProvider
{
    /// <summary>
    /// Gets a map of key value pairs for data source type -> last data change time
    /// </summary>
    Task<IReadOnlyDictionary<string, string>>  Get(CancellationToken cancellationToken);
}
