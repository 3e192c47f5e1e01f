using System.Threading;
using System.Threading.Tasks;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataSource.PelvazoDataSource.Api
{
    /// <summary>
    /// Lets the connector's process ask the modeller for read-only connection settings of the Pelvazo database
    /// (the modeller's IPelvazoDatabaseConnectionDetailsProvider; procedures start with the interface's name, as the
    /// data source authorizer expects).
    /// </summary>
    public interface IHasPelvazoDatabaseConnectionDetailsProxy
    {
        [WampProcedure("IHasPelvazoDatabaseConnectionDetailsProxyGetReadOnlyConnectionSettings")]
        Task<PelvazoDatabaseConnectionSettings> GetReadOnlyConnectionSettings(CancellationToken cancellationToken);
    }
}
