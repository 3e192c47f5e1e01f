/*
 * WAMP procedure returning a GatewayStatus with the machine name and installation id.
 */
using System.Threading.Tasks;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataGateway.Api
{
    public interface IDiagnostics
    {
        [WampProcedure("IDiagnostics.Status")]
        Task<GatewayStatus> Status();
    }
}
