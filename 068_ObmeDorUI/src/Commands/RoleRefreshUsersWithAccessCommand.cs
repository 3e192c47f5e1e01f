/*
 * Refreshes the users with access to a role, asynchronously, through the injected refresher inside
 * the validation runner's async run. The refresh cannot be cancelled, since CancellationToken.None
 * is passed. The returned task is the runner's task.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Security;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    public class RoleRefreshUsersWithAccessCommand : IAsyncCommand
    {
        private readonly IModelRole _roleImplementation;
        private readonly IValidationRunner _validationRunner;
        private readonly IRoleUsersWithAccessRefresher _roleUsersWithAccessRefresher;

        public RoleRefreshUsersWithAccessCommand(IModelRole modelRole, IValidationRunner validationRunner,
            IRoleUsersWithAccessRefresher roleUsersWithAccessRefresher)
        {
            _roleImplementation = modelRole;
            _validationRunner = validationRunner;
            _roleUsersWithAccessRefresher = roleUsersWithAccessRefresher;
        }

        public Task Execute()
        {
            return _validationRunner.RunAndValidateAsync(() => _roleUsersWithAccessRefresher.Refresh(_roleImplementation, CancellationToken.None));
        }
    }
}
