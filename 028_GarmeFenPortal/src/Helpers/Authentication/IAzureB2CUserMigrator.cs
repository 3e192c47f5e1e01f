/*
 * Offers one cancellable, asynchronous MigrateAll operation for users.
 */
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Portal.Helpers.Authentication;

public interface IAzureB2CUserMigrator
{
    Task MigrateAll(CancellationToken cancellationToken);
}
