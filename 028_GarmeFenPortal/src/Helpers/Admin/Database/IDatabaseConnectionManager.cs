/*
 * Works against a SQL Server through a DatabaseConfig: it lists databases, tests a connection and
 * saves the configuration asynchronously. It can initialize a database from either a
 * DatabaseConfig or a core DatabaseConfiguration.
 */
using System.Threading.Tasks;
using GarmeFen.Core.Persistence;
using GarmeFen.Portal.Models.Admin.Database;

namespace GarmeFen.Portal.Helpers.Admin.Database;

public interface IDatabaseConnectionManager
{
    SqlServerDatabasesResult GetDatabasesInfo(DatabaseConfig serverConnection);
    SqlServerConnectionResult TestConnection(DatabaseConfig databaseConnection);

    Task SaveConnection(DatabaseConfig databaseConfig);

    void InitializeDatabase(DatabaseConfig databaseConfig);
    void InitializeDatabase(DatabaseConfiguration databaseConfiguration);
}
