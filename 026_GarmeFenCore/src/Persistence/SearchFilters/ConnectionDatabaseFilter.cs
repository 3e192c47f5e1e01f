using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Persistence.SearchFilters;

/// <summary>
/// Resources whose connection (written under the search metadata's "Connection" node) points at the
/// given database name.
/// </summary>
public class ConnectionDatabaseFilter : SearchFilterBase
{
    private readonly string _databaseName;

    public ConnectionDatabaseFilter(string databaseName)
    {
        _databaseName = databaseName;
    }

    protected override string XQuery => $"/r:{Resource.SearchMetadataRoot}/Connection/DatabaseName[. = {{0}}]";

    protected override IEnumerable<object> Parameters
    {
        get { yield return _databaseName; }
    }
}
