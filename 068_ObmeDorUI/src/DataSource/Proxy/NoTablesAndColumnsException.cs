using System;

namespace ObmeDor.UI.DataSource.Proxy;

/// <summary>
/// The no source tables and columns exception.
/// </summary>
public class NoTablesAndColumnsException:Exception
{
    /// <inheritdoc />
    public NoTablesAndColumnsException():base("No source tables or columns can be found for the data source.")
    {
    }
}
