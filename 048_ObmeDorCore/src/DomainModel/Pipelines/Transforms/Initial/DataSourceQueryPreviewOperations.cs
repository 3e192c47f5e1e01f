using System.Threading;
using Autofac.AttributeExtensions;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    /// <summary>
    /// The preview operations of a query loader (written from IDataSourceQueryPreviewOperations' callers; no
    /// implementation was in the tree): the rows come from the query loader's preview data provider (the query run
    /// capped at the preview size, with the preview filter and the global date filter, through the loader's
    /// transforms); after the preview table is filled, the preview staging table's migration time is recorded.
    /// </summary>
    public class DataSourceQueryPreviewOperations : IDataSourceQueryPreviewOperations
    {
        private readonly IFromDataSourceQueryLoaderPreviewDataProvider _previewDataProvider;
        private readonly TableRepositoryFactory _tableRepositoryFactory;
        private readonly ILogger _logger;

        public DataSourceQueryPreviewOperations(IFromDataSourceQueryLoaderPreviewDataProvider previewDataProvider,
            TableRepositoryFactory tableRepositoryFactory, ILogger logger)
        {
            _previewDataProvider = previewDataProvider;
            _tableRepositoryFactory = tableRepositoryFactory;
            _logger = logger;
        }

        public IPreviewMaterializerOperations Create(IPipeline<IFromDataSourceQueryLoader> pipeline,
            ISourceTablePreviewDefinition previewDefinition, IPreviewContext previewContext, IWarehouseCommandExecutor commandExecutor) =>
            new Operations(this, pipeline, previewDefinition, previewContext, commandExecutor);

        private class Operations : IPreviewMaterializerOperations
        {
            private readonly DataSourceQueryPreviewOperations _owner;
            private readonly IPipeline<IFromDataSourceQueryLoader> _pipeline;
            private readonly ISourceTablePreviewDefinition _previewDefinition;
            private readonly IPreviewContext _previewContext;
            private readonly IWarehouseCommandExecutor _commandExecutor;

            public Operations(DataSourceQueryPreviewOperations owner, IPipeline<IFromDataSourceQueryLoader> pipeline,
                ISourceTablePreviewDefinition previewDefinition, IPreviewContext previewContext, IWarehouseCommandExecutor commandExecutor)
            {
                _owner = owner;
                _pipeline = pipeline;
                _previewDefinition = previewDefinition;
                _previewContext = previewContext;
                _commandExecutor = commandExecutor;
            }

            public void UpdateStagingTableLastMigrationTime() =>
                _owner._tableRepositoryFactory.Create(_pipeline, _commandExecutor).PreviewStagingTableRepository.UpdateStagingTableLastMigrationTime();

            public IStreamDataTable GetData(WarehouseTimeStamp warehouseTimeStamp, CancellationToken cancellationToken) =>
                _owner._previewDataProvider.ReadData(_pipeline, _previewDefinition, _previewContext, warehouseTimeStamp,
                    _owner._logger, cancellationToken);
        }
    }
}
