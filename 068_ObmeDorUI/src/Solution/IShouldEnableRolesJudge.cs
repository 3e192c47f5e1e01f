/*
 * Decides asynchronously, with cancellation, whether roles should be enabled.
 */
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Solution
{
    public interface IShouldEnableRolesJudge
    {
        Task<bool> ShouldEnableRoles(CancellationToken cancellationToken);
    }
}
