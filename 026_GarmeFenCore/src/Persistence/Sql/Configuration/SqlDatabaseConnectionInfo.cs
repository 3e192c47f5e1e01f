/*
 * Names one database on a server given by its connection details.
 */
namespace GarmeFen.Core.Persistence.Sql.Configuration;

public class SqlDatabaseConnectionInfo
{
    public SqlServerConnectionInfo ServerConnectionInfo { get; set; }
    public string DatabaseName { get; set; }
}
