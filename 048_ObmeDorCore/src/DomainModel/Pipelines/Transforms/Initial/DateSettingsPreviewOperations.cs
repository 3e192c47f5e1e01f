using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    /// <summary>
    /// The preview operations of a date-settings loader (written from IDateSettingsPreviewOperations' caller and the
    /// query loader's sibling; no implementation was in the tree): the generated dates, as the materializer reads them;
    /// after the preview table is filled, the preview staging table's migration time is recorded.
    /// </summary>
    public class DateSettingsPreviewOperations : IDateSettingsPreviewOperations
    {
        private readonly IFromDateSettingsDataProvider _dataProvider;
        private readonly TableRepositoryFactory _tableRepositoryFactory;

        public DateSettingsPreviewOperations(IFromDateSettingsDataProvider dataProvider, TableRepositoryFactory tableRepositoryFactory)
        {
            _dataProvider = dataProvider;
            _tableRepositoryFactory = tableRepositoryFactory;
        }

        public IPreviewMaterializerOperations Create(IPipeline<IFromDateSettingsLoader> pipeline, IWarehouseCommandExecutor commandExecutor) =>
            new PreviewMaterializerOperations(
                () => _tableRepositoryFactory.Create(pipeline, commandExecutor).PreviewStagingTableRepository.UpdateStagingTableLastMigrationTime(),
                (timestamp, _) => _dataProvider.ReadData(pipeline, timestamp));
    }
}
