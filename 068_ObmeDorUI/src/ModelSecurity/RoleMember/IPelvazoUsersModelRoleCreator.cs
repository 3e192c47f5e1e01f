/*
 * A single asynchronous create-or-update operation that can be cancelled through the token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.UI.ModelSecurity.RoleMember
{
    public interface IPelvazoUsersModelRoleCreator
    {
        Task CreateOrUpdate(CancellationToken cancellationToken);
    }
}
