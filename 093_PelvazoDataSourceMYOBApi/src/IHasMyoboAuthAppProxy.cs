using System.Threading;
using System.Threading.Tasks;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataSource.MYOB.Api
{
    /// <summary>
    /// Lets the MYOB connector's process ask the modeller which OAuth app to sign in with (served by the modeller's
    /// HasMyobOAuthAppProxy; its procedures start with the interface's name, as the data source authorizer expects).
    /// </summary>
    public interface IHasMyoboAuthAppProxy
    {
        [WampProcedure("IHasMyoboAuthAppProxyAllocatedApp")]
        Task<MyobApp> AllocatedApp(CancellationToken cancellationToken);

        [WampProcedure("IHasMyoboAuthAppProxyShouldUseTestingApp")]
        Task<bool> ShouldUseTestingApp(CancellationToken cancellationToken);
    }
}
