using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    /// <summary>
    /// Determines whether the given source table is supported by the connection.
    /// </summary>
    public interface ISupportsDataSourceDeletesJudge
    {
        /// <summary>
        /// Determines if it's possible to capture deletes for the given data supplier.
        /// </summary>
        Task<bool> CanCaptureDeletes(
            IDataSupplier dataSupplier,
            IFromDataSourceLoader loader,
            CancellationToken cancellationToken);
    }

    /// <summary>
    /// Determines whether the given source table is supported by the connection.
    /// </summary>
    public class SupportsDataSourceDeletesJudge : ISupportsDataSourceDeletesJudge
    {
        private readonly ITestDataSourceDeletes _testDataSourceDeletes;

        public SupportsDataSourceDeletesJudge(ITestDataSourceDeletes testDataSourceDeletes)
        {
            _testDataSourceDeletes = testDataSourceDeletes;
        }

        /// <summary>
        /// Determines if it's possible to capture deletes for the given data supplier.
        /// </summary>
        public async Task<bool> CanCaptureDeletes(
            IDataSupplier dataSupplier,
            IFromDataSourceLoader loader,
            CancellationToken cancellationToken)
        {
            // Only the supplier's own source table is tested, so the returned list holds at most
            // that one table, subject to the loader's setting overrides.
            var supportedSourceTables = await _testDataSourceDeletes.GetSupportedSourceTables(
                new [] { dataSupplier.SourceTable },
                dataSupplier.DataSource,
                loader.DataSourceSettingsOverrides,
                cancellationToken).ConfigureAwait(false);

            // An empty result means the table cannot have deletes captured; any returned entry
            // counts as support.
            return supportedSourceTables.Any();
        }
    }
}
