/*
 * Creates import jobs. It holds the updaters and the add-pipeline job factory once and shares them
 * across jobs. Each CreateImportJob call combines these shared parts with the cube settings, cube
 * model, name updater and data source for one table.
 */
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Source;
using ObmeDor.MigrationAssistant.CubeModel;
using ObmeDor.MigrationAssistant.CubeSettings;

namespace ObmeDor.UI.Jobs.CxMigration
{
    public class ImportCxPipelineJobFactory : IImportCxPipelineJobFactory
    {
        private readonly IChangeColumnSelectionUpdater _changeColumnSelectionUpdater;
        private readonly IAddPipelineJobFactory _addPipelineJobFactory;
        private readonly IColumnTranslationsUpdater _columnTranslationsUpdater;
        private readonly IPipelineColumnReferencesUpdater _pipelineColumnReferencesUpdater;
        private readonly IAddCalculationUpdater _addCalculationUpdater;

        /// <summary>
        /// The parameter named pipelineColumnReferencesUpdaterFactory is stored and passed on as
        /// the references updater itself.
        /// </summary>
        public ImportCxPipelineJobFactory(
            IChangeColumnSelectionUpdater changeColumnSelectionUpdater,
            IAddPipelineJobFactory addPipelineJobFactory,
            IColumnTranslationsUpdater columnTranslationsUpdater,
            IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdaterFactory,
            IAddCalculationUpdater addCalculationUpdater)
        {
            _changeColumnSelectionUpdater = changeColumnSelectionUpdater;
            _addPipelineJobFactory = addPipelineJobFactory;
            _columnTranslationsUpdater = columnTranslationsUpdater;
            _pipelineColumnReferencesUpdater = pipelineColumnReferencesUpdaterFactory;
            _addCalculationUpdater = addCalculationUpdater;
        }

        public IImportCxPipelineJob CreateImportJob(
            CubeSettingsTableInformation cubeSettingsTableInformation,
            CubeModelInformation cubeModelInformation,
            PipelineNameAndDescriptionsUpdater nameAndDescriptionsUpdater,
            IConfiguredDataSource dataSource)
        {
            // Each call builds a new job. The job constructor takes the references updater before
            // the column-selection updater, which is a different order from this factory's own
            // parameters, so the positions here matter.
            return new ImportCxPipelineJob(
                cubeSettingsTableInformation,
                cubeModelInformation,
                nameAndDescriptionsUpdater,
                _pipelineColumnReferencesUpdater,
                _changeColumnSelectionUpdater,
                _addPipelineJobFactory,
                _columnTranslationsUpdater,
                _addCalculationUpdater,
                dataSource);
        }
    }
}
