using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    /// <summary>
    /// The preview operations of a data-entry loader (written from IDataEntryPreviewOperations' caller and the query
    /// loader's sibling; no implementation was in the tree): the entered rows through the loader's transform; after
    /// the preview table is filled, the preview staging table's migration time is recorded.
    /// </summary>
    public class DataEntryPreviewOperations : IDataEntryPreviewOperations
    {
        private readonly FromDataEntryDataProvider _dataProvider;
        private readonly TableRepositoryFactory _tableRepositoryFactory;

        public DataEntryPreviewOperations(FromDataEntryDataProvider dataProvider, TableRepositoryFactory tableRepositoryFactory)
        {
            _dataProvider = dataProvider;
            _tableRepositoryFactory = tableRepositoryFactory;
        }

        public IPreviewMaterializerOperations Create(IPipeline<IFromDataEntryLoader> pipeline, IWarehouseCommandExecutor commandExecutor) =>
            new PreviewMaterializerOperations(
                () => _tableRepositoryFactory.Create(pipeline, commandExecutor).PreviewStagingTableRepository.UpdateStagingTableLastMigrationTime(),
                (timestamp, _) => _dataProvider.ReadData(pipeline.Loader, timestamp));
    }
}
