using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    /// <summary>
    /// The preview operations of a table loader's data supplier (written from IDataSourceTablePreviewOperations'
    /// caller and the query loader's sibling; no implementation was in the tree): the rows come from the table
    /// loader's preview data provider; after the preview table is filled, the supplier's preview staging table's
    /// migration time is recorded.
    /// </summary>
    public class DataSourceTablePreviewOperations : IDataSourceTablePreviewOperations
    {
        private readonly IFromDataSourceTableLoaderPreviewDataProvider _previewDataProvider;
        private readonly TableRepositoryFactory _tableRepositoryFactory;
        private readonly ILogger _logger;

        public DataSourceTablePreviewOperations(IFromDataSourceTableLoaderPreviewDataProvider previewDataProvider,
            TableRepositoryFactory tableRepositoryFactory, ILogger logger)
        {
            _previewDataProvider = previewDataProvider;
            _tableRepositoryFactory = tableRepositoryFactory;
            _logger = logger;
        }

        public IPreviewMaterializerOperations Create(IPipeline<IFromDataSourceTableLoader> pipeline, IDataSupplier dataSupplier,
            ISourceTablePreviewDefinition previewDefinition, IPreviewContext previewContext, IWarehouseCommandExecutor commandExecutor) =>
            new PreviewMaterializerOperations(
                () => _tableRepositoryFactory.Create(pipeline, dataSupplier, commandExecutor).PreviewStagingTableRepository.UpdateStagingTableLastMigrationTime(),
                (timestamp, cancellationToken) => _previewDataProvider.ReadData(pipeline, dataSupplier, previewDefinition, previewContext, timestamp, _logger, cancellationToken));
    }

    /// <summary>
    /// Preview operations made of the two steps a loader kind gives (shared by the table, date-settings and
    /// data-entry preview operations).
    /// </summary>
    internal sealed class PreviewMaterializerOperations : IPreviewMaterializerOperations
    {
        private readonly System.Action _updateStagingTableLastMigrationTime;
        private readonly System.Func<WarehouseTimeStamp, CancellationToken, IStreamDataTable> _getData;

        public PreviewMaterializerOperations(System.Action updateStagingTableLastMigrationTime, System.Func<WarehouseTimeStamp, CancellationToken, IStreamDataTable> getData)
        {
            _updateStagingTableLastMigrationTime = updateStagingTableLastMigrationTime;
            _getData = getData;
        }

        public void UpdateStagingTableLastMigrationTime() => _updateStagingTableLastMigrationTime();

        public IStreamDataTable GetData(WarehouseTimeStamp warehouseTimeStamp, CancellationToken cancellationToken) =>
            _getData(warehouseTimeStamp, cancellationToken);
    }
}
