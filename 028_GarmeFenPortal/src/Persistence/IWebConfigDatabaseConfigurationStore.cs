/*
 * Exposes a database configuration through a read-only property.
 */
using GarmeFen.Core.Persistence;

namespace GarmeFen.Portal.Persistence
{
    public interface IWebConfigDatabaseConfigurationStore
    {
        DatabaseConfiguration DatabaseConfiguration { get; }
    }
}
