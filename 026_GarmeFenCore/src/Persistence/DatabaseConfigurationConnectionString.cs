using System;

namespace GarmeFen.Core.Persistence;

/// <summary>
/// The rest of DatabaseConfiguration: a configuration is its connection string, parsed on first
/// use.
/// </summary>
public partial class DatabaseConfiguration
{
    public DatabaseConfiguration(string dbConnectionString)
        : base(dbConnectionString)
    {
        _connectionStringBuilder = new Lazy<System.Data.SqlClient.SqlConnectionStringBuilder>(() => GetSqlConnectionStringBuilder(Value));
    }
}
