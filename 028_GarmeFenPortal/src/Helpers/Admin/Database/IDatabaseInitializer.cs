/*
 * Sets up a database in one of several ways: connect to an existing one, or get a configuration
 * for a new one. A new one is initialized from an optional external URL, a security configuration
 * and a usage-reporting flag. An already connected database can also be initialized.
 */
using System.Threading.Tasks;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Models.Admin.Database;

namespace GarmeFen.Portal.Helpers.Admin.Database;

public interface IDatabaseInitializer
{
    Task ConnectToExistingDatabase(DatabaseConfig databaseConfig);

    DatabaseConfig ConfigurationForNewDatabase();
    
    Task InitializeNewDatabase(
        DatabaseConfig databaseConfig,
        string? externalUrl,
        SecurityConfiguration securityConfiguration,
        bool reportProductUsage);

    void InitializeConnectedDatabase();
}
