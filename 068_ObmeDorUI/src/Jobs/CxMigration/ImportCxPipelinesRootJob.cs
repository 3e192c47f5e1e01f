/*
 * Builds and orders the child jobs that load cube settings and a cube model over a server
 * connection, import pipelines from them into the model, and then save the pipelines.
 * CreateChildren constructs the jobs and wires later jobs to earlier ones: the settings and model
 * loaders feed the pipeline import, and all three feed the configuration step.
 * BootstrappedChildren then yields the jobs that were created and skips those that were not.
 * Saving the data source resource comes first and saving pipelines comes last. The import and
 * configuration steps exist only when at least one table is selected, and the date settings import
 * exists only when requested.
 */
using Serilog;
using System;
using System.Collections.Generic;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.MigrationAssistant;
using ObmeDor.UI.Resources;
using ObmeDor.UICore;
using ObmeDor.UI.Helper.CxMigration;
using Pelvazo.Primitives;

namespace ObmeDor.UI.Jobs.CxMigration
{
    /// <summary>
    /// Every job property except SaveDataSourceResourceJob starts null and is filled in by
    /// CreateChildren; SaveDataSourceResourceJob comes from the constructor.
    /// </summary>
    internal class ImportCxPipelinesRootJob : BootstrappingJob, IImportCxPipelinesRootJob, IDisposable
    {
        public ISaveDataSourceResourceJob SaveDataSourceResourceJob { get; }

        public LoadCubeSettingsJob LoadCubeSettingsJob { get; private set; }


        public LoadCubeModelJob LoadCubeModelJob { get; private set; }

        public IImportCxPipelinesJob ImportCxPipelinesJob { get; private set; }

        public IConfigureImportedPipelinesJob ConfigurePipelinesJob { get; private set; }

        public ISavePipelinesJob SavePipelinesJob { get; private set; }

        public IImportCxDateSettingsJob ImportCxDateSettingsJob { get; private set; }

        private readonly IReadOnlyModel _model;

        private readonly DataSourceResource _dataSource;

        private readonly IImportCxPipelineJobFactory _importCxPipelineJobFactory;

        private readonly IConfigureImportedPipelinesJobFactory _configurePipelinesJobFactory;

        private readonly ISavePipelinesJobFactory _savePipelinesJobFactory;

        private readonly IAmoServerConnectionProvider _connectionProvider;

        private readonly string _databaseName;

        /// <summary>
        /// When this list is empty, no cube model is loaded and no pipelines are imported or
        /// configured, yet all pipelines are still saved.
        /// </summary>
        private readonly IReadOnlyList<VirtualTableId> _selectedTables;

        /// <summary>
        /// Passed only to LoadCubeModelJob, so it has no effect when no tables are selected.
        /// </summary>
        private readonly int _lcid;

        /// <summary>
        /// When false, ImportCxDateSettingsJob stays null and is never yielded as a child.
        /// </summary>
        private readonly bool _importDateSettings;

        private readonly ISourceTableDescriptionsProvider _sourceTableDescriptionsProvider;

        private readonly CubeSettingsInformationProvider _cubeSettingsInformationProvider;

        private readonly ICxDateSettingsImporter _cxDateSettingsImporter;

        public ImportCxPipelinesRootJob(
            IReadOnlyModel model,
            DataSourceResource dataSource,
            ISaveDataSourceResourceJob saveDataSourceResourceJob,
            IImportCxPipelineJobFactory importCxPipelineJobFactory,
            IConfigureImportedPipelinesJobFactory configurePipelinesJobFactory,
            ISavePipelinesJobFactory savePipelinesJobFactory,
            IAmoServerConnectionProvider connectionProvider,
            string databaseName,
            IReadOnlyList<VirtualTableId> selectedTables,
            int lcid,
            bool importDateSettings,
            ISourceTableDescriptionsProvider sourceTableDescriptionsProvider,
            CubeSettingsInformationProvider cubeSettingsInformationProvider,
            ICxDateSettingsImporter cxDateSettingsImporter)
        {
            _model = model;
            _dataSource = dataSource;
            _importCxPipelineJobFactory = importCxPipelineJobFactory;
            _configurePipelinesJobFactory = configurePipelinesJobFactory;
            _savePipelinesJobFactory = savePipelinesJobFactory;
            _connectionProvider = connectionProvider;
            _databaseName = databaseName;
            _selectedTables = selectedTables;
            _lcid = lcid;
            _importDateSettings = importDateSettings;
            _sourceTableDescriptionsProvider = sourceTableDescriptionsProvider;
            _cubeSettingsInformationProvider = cubeSettingsInformationProvider;
            _cxDateSettingsImporter = cxDateSettingsImporter;
            SaveDataSourceResourceJob = saveDataSourceResourceJob;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        protected override void CreateChildren(ILogger logger)
        {
            // Created unconditionally because the import, configuration and date settings jobs all
            // take this instance as an input.
            LoadCubeSettingsJob = new LoadCubeSettingsJob(_dataSource, _connectionProvider, _databaseName, _cubeSettingsInformationProvider);
                
            if (_selectedTables.Any())
            {
                LoadCubeModelJob = new LoadCubeModelJob(_connectionProvider, _databaseName, _lcid);
            
                // The data source's Data must implement IHasDomainId, otherwise this cast throws
                // InvalidCastException. Its typed id is converted to a plain Guid through
                // TypedGuid.
                ImportCxPipelinesJob = new ImportCxPipelinesJob(_model, (Guid)(TypedGuid)((IHasDomainId)_dataSource.Data).Id, _importCxPipelineJobFactory, LoadCubeSettingsJob, LoadCubeModelJob, _selectedTables, _sourceTableDescriptionsProvider);

                // The factory receives the same job instances that are yielded as children, so the
                // configuration step is tied to the jobs that actually run.
                ConfigurePipelinesJob = _configurePipelinesJobFactory.CreateJob(ImportCxPipelinesJob, LoadCubeModelJob, LoadCubeSettingsJob);
            }

            // Saves every pipeline in the model, not only the imported ones, which is why it is
            // created even when no tables are selected.
            SavePipelinesJob = _savePipelinesJobFactory.CreateJob(new AllPipelinesModifiedPipelinesProvider(_model));

            if (_importDateSettings)
            {
                ImportCxDateSettingsJob = new ImportCxDateSettingsJob(LoadCubeSettingsJob, _cxDateSettingsImporter);
            }
        }

        /// <summary>
        /// Reads the properties set by CreateChildren, so CreateChildren must run before this is
        /// enumerated; otherwise LoadCubeSettingsJob and SavePipelinesJob are yielded as null.
        /// </summary>
        protected override IEnumerable<ObmeDor.Core.Jobs.IJob> BootstrappedChildren
        {
            get
            {
                // The yield order puts each job after the jobs it was given in CreateChildren:
                // import comes after both loaders, and configuration comes after import.
                yield return SaveDataSourceResourceJob;
                yield return LoadCubeSettingsJob;

                if (LoadCubeModelJob != null)
                    yield return LoadCubeModelJob;

                if (ImportCxDateSettingsJob != null)
                    yield return ImportCxDateSettingsJob;

                if (ImportCxPipelinesJob != null)
                    yield return ImportCxPipelinesJob;

                if (ConfigurePipelinesJob != null)
                    yield return ConfigurePipelinesJob;

                yield return SavePipelinesJob;
            }
        }

        /// <summary>
        /// Only the pipeline import job is disposed. The null-conditional call covers runs with no
        /// selected tables and a Dispose before CreateChildren.
        /// </summary>
        public void Dispose()
        {
            ImportCxPipelinesJob?.Dispose();
        }

        /// <summary>
        /// Reports every pipeline as modified. ModifiedPipelines returns _model.AllPipelines on
        /// each access rather than a list captured at construction.
        /// </summary>
        private class AllPipelinesModifiedPipelinesProvider : IModifiedPipelinesProvider
        {
            private readonly IReadOnlyModel _model;

            public AllPipelinesModifiedPipelinesProvider(IReadOnlyModel model)
            {
                _model = model;
            }

            public IEnumerable<IPipeline> ModifiedPipelines => _model.AllPipelines;
        }
    }
}
