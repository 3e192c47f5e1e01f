/*
 * Asynchronously refreshes the users with access for one model role; cancellable.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Security;

namespace ObmeDor.UI.Commands {
    public interface IRoleUsersWithAccessRefresher {
        Task Refresh(IModelRole modelRole, CancellationToken cancellationToken);
    }
}
