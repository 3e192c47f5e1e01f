/*
 * WAMP procedures that start a data source process from CreateDataSourceProcessOptions, returning
 * a Guid, and end one given a process Guid.
 */
using System;
using System.Threading.Tasks;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataGateway.Api
{
    public interface IDataSourceProcessManager
    {
        [WampProcedure("IDataSourceProcessManager.CreateProcess")]
        Task<Guid> CreateProcess(CreateDataSourceProcessOptions options);

        [WampProcedure("IDataSourceProcessManager.EndProcess")]
        Task EndProcess(Guid processId);
    }
}
