/*
 * WAMP RPC contract for a cache, with each method registered under its WampProcedure name. Every
 * call takes a value-factory Guid and a version string and returns the value as a string. Most
 * calls also take a string key: GetOrAddTableProperty scopes that key to a TableId, while
 * GetOrAddTablesProperty has no table argument.
 */
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSourceProcess.Host.Api.Dto;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataSourceProcess.Host.Api.Proxies
{
    public interface ICacheProxy
    {
        [WampProcedure("ICacheProxyGetOrAdd")]
        Task<string> GetOrAdd(string key, System.Guid valueFactoryId, string version, CancellationToken cancellationToken);

        [WampProcedure("ICacheProxyOverwrite")]
        Task<string> Overwrite(string key, System.Guid valueFactoryId, string version, CancellationToken cancellationToken);

        [WampProcedure("ICacheProxyGetOrAddTableProperty")]
        Task<string> GetOrAddTableProperty(TableId tableId, string key, System.Guid valueFactoryId, string version, CancellationToken cancellationToken);

        [WampProcedure("ICacheProxyGetOrAddTablesProperty")]
        Task<string> GetOrAddTablesProperty(string key, System.Guid valueFactoryId, string version, CancellationToken cancellationToken);
    }
}
