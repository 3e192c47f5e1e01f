/*
 * Declares the four tenant operations the controller forwards to. Each returns a Tenant and
 * accepts a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Portal.Controllers;

namespace GarmeFen.Portal.Helpers.UpgradeService
{
    public interface IMaintenanceSchedulingService
    {
        Task<Tenant> GetTenant(string tenantId, CancellationToken cancellationToken);

        Task<Tenant> UpdateTenant(Tenant tenant, CancellationToken cancellationToken);

        Task<Tenant> RescheduleTenantUpgrade(Tenant tenant, CancellationToken cancellationToken);

        Task<Tenant> UpgradeTenantNow(Tenant tenant, CancellationToken cancellationToken);
    }
}
