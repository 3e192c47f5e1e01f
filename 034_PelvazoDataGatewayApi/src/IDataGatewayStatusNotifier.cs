/*
 * WAMP procedures, called by their attribute names, that report a gateway on a given machine and
 * installation started or stopped.
 */
using System;
using System.Threading.Tasks;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataGateway.Api
{
    public interface IDataGatewayStatusNotifier
    {
        [WampProcedure("IDataGatewayStatusNotifier.Started")]
        Task Started(string machineName, Guid installationId);

        [WampProcedure("IDataGatewayStatusNotifier.Stopped")]
        Task Stopped(string machineName, Guid installationId);
    }
}
