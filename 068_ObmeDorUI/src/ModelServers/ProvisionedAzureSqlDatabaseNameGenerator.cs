/*
 * Builds tenant-prefixed database names for one tenant alias.
 */
using GarmeFen.Core.Settings.New;

namespace ObmeDor.UI.ModelServers
{
    public class ProvisionedAzureSqlDatabaseNameGenerator : IProvisionedAzureSqlDatabaseNameGenerator
    {
        private readonly TenantAlias tenantAlias;

        public ProvisionedAzureSqlDatabaseNameGenerator(TenantAlias tenantAlias)
        {
            this.tenantAlias = tenantAlias;
        }

        public string CreateName(string baseName)
        {
            // The alias is turned into a string by its explicit conversion, then passed to the
            // shared helper, which throws if that string is null or empty.
            return ProvisionedDatabaseNameGenerationHelper.CreateName((string)tenantAlias, baseName);
        }
    }
}
