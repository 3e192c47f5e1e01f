/*
 * WAMP procedure that schedules a gateway update from a raw byte array.
 */
using System.Threading.Tasks;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataGateway.Api
{
    public interface IGatewayUpdater
    {
        [WampProcedure("IGatewayUpdater.ScheduleUpdate")]
        Task ScheduleUpdate(byte[] assemblies);
    }
}
