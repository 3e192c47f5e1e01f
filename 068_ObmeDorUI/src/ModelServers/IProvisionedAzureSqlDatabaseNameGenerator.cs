/*
 * Turns a base name into a database name for provisioned Azure SQL.
 */
namespace ObmeDor.UI.ModelServers
{
    public interface IProvisionedAzureSqlDatabaseNameGenerator
    {
        string CreateName(string baseName);
    }
}
