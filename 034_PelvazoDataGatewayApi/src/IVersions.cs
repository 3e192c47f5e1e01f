/*
 * WAMP procedures that each return a version string, one for the gateway API and one for the
 * gateway.
 */
using System.Threading.Tasks;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataGateway.Api
{
    public interface IVersions
    {
        [WampProcedure("IVersions.GetGatewayApiVersion")]
        Task<string> GetGatewayApiVersion();

        [WampProcedure("IVersions.GetGatewayVersion")]
        Task<string> GetGatewayVersion();
    }
}
