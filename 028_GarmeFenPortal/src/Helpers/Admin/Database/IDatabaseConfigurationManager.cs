/*
 * Builds DatabaseConfig values for an existing or a new database, applies a configuration
 * asynchronously, and updates a connection password from a ServerConfig.
 */
using System.Threading.Tasks;
using GarmeFen.Portal.Models.Admin.Database;

namespace GarmeFen.Portal.Helpers.Admin.Database;

public interface IDatabaseConfigurationManager
{
    Task ChangeConfiguration(DatabaseConfig databaseConnection);
    void UpdateConnectionPassword(ServerConfig serverConnection);
    DatabaseConfig CreateConfigurationForExistingDatabase();
    DatabaseConfig CreateConfigurationForNewDatabase();
}
