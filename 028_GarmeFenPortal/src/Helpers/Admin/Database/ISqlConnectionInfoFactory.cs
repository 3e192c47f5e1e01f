/*
 * Turns one DatabaseConfig into SqlDatabaseConnectionInfo, in both a normal and an elevated form.
 */
using GarmeFen.Core.Persistence.Sql.Configuration;
using GarmeFen.Portal.Models.Admin.Database;

namespace GarmeFen.Portal.Helpers.Admin.Database;

public interface ISqlConnectionInfoFactory
{
    SqlDatabaseConnectionInfo CreateDatabaseConnectionInfo(DatabaseConfig configuration);
    SqlDatabaseConnectionInfo CreateElevatedDatabaseConnectionInfo(DatabaseConfig configuration);
}
