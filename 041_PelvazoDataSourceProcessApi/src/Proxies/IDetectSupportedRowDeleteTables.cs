using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataSourceProcess.Api.Proxies
{
    /// <summary>
    /// Remote contract for finding which of the given tables can report their deleted rows (written from 068's
    /// DetectSupportedRowDeleteTablesClient, its one caller).
    /// </summary>
    public interface IDetectSupportedRowDeleteTables
    {
        /// <summary>
        /// Returns the subset of the given plain and company tables that support row deletes.
        /// </summary>
        [WampProcedure("IDetectSupportedRowDeleteTablesGetSupportedRowDeleteTables")]
        Task<DataSourceTables> GetSupportedRowDeleteTables(
            DataSourceTables dataSourceTables,
            DataSourceSettingCollection settings,
            CancellationToken cancellationToken);
    }
}
