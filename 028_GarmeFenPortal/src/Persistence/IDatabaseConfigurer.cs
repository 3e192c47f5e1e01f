/*
 * Applies a given database configuration.
 */
using GarmeFen.Core.Persistence;

namespace GarmeFen.Portal.Persistence
{
    public interface IDatabaseConfigurer
    {
        void Configure(DatabaseConfiguration databaseConfiguration);
    }
}
