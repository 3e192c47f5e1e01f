/*
 * Holds the data source, model and services that every import run shares. For each request it
 * builds a new root import job from them plus the caller's connection provider, database name,
 * selected tables, locale id and date settings flag. Each call returns a separate job, but every
 * job receives the same injected instances.
 */
using System.Collections.Generic;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.MigrationAssistant;
using ObmeDor.MigrationAssistant.CubeSettings;
using ObmeDor.UI.Helper.CxMigration;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Jobs.CxMigration
{
    internal class ImportCxPipelinesRootJobFactory
    {
        private readonly DataSourceResource _dataSource;

        /// <summary>
        /// Passed as the root job's IReadOnlyModel; that job's save step saves all of this model's
        /// pipelines.
        /// </summary>
        private readonly IModel _model;

        private readonly ISourceTableDescriptionsProvider _sourceTableDescriptionsProvider;

        private readonly CubeSettingsInformationProvider _cubeSettingsInformationProvider;

        private readonly ICxDateSettingsImporter _cxDateSettingsImporter;


        private readonly IImportCxPipelineJobFactory _importCxPipelineJobFactory;

        private readonly ISavePipelinesJobFactory _savePipelinesJobFactory;

        private readonly IConfigureImportedPipelinesJobFactory _configureImportedPipelinesJobFactory;

        /// <summary>
        /// Holds a job, not a factory. The same ISaveDataSourceResourceJob instance is handed to
        /// every root job this factory creates, and each root job yields it as its first child.
        /// </summary>
        private readonly ISaveDataSourceResourceJob _saveDataSourceResourceJobFactory;

        public ImportCxPipelinesRootJobFactory(DataSourceResource dataSource, IModel model, ISourceTableDescriptionsProvider sourceTableDescriptionsProvider, CubeSettingsInformationProvider cubeSettingsInformationProvider, ICxDateSettingsImporter cxDateSettingsImporter,
            IImportCxPipelineJobFactory importCxPipelineJobFactory, 
            ISavePipelinesJobFactory savePipelinesJobFactory, IConfigureImportedPipelinesJobFactory configureImportedPipelinesJobFactory, ISaveDataSourceResourceJob saveDataSourceResourceJobFactory)
        {
            _dataSource = dataSource;
            _model = model;
            _sourceTableDescriptionsProvider = sourceTableDescriptionsProvider;
            _cubeSettingsInformationProvider = cubeSettingsInformationProvider;
            _cxDateSettingsImporter = cxDateSettingsImporter;
            _importCxPipelineJobFactory = importCxPipelineJobFactory;
            _savePipelinesJobFactory = savePipelinesJobFactory;
            _configureImportedPipelinesJobFactory = configureImportedPipelinesJobFactory;
            _saveDataSourceResourceJobFactory = saveDataSourceResourceJobFactory;
        }

        /// <summary>
        /// With an empty selectedTables, the returned job only saves the data source, loads cube
        /// settings, optionally imports date settings and saves all pipelines.
        /// </summary>
        public IImportCxPipelinesRootJob CreateJob(IAmoServerConnectionProvider amoConnectionProvider, string databaseName, IReadOnlyList<VirtualTableId> selectedTables, int lcid, bool importDateSettings)
        {

            return new ImportCxPipelinesRootJob(_model, _dataSource, _saveDataSourceResourceJobFactory, _importCxPipelineJobFactory, _configureImportedPipelinesJobFactory, _savePipelinesJobFactory, amoConnectionProvider, databaseName, selectedTables, lcid, importDateSettings, _sourceTableDescriptionsProvider, _cubeSettingsInformationProvider, _cxDateSettingsImporter);
        }
    }
}
