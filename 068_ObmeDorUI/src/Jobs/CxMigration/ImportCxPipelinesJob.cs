/*
 * Builds one child import job per selected table when migrating CubeXpress pipelines into a
 * configured data source. The job relies on a cube settings load job and a cube model load job
 * having run already, because CreateChildren reads their results. A single name-and-description
 * updater is created for the data source and the selected table ids, then shared by every child
 * job and released in Dispose. Until CreateChildren runs, ImportPipelineJobs is empty, so the
 * bootstrapped children list is empty too.
 */
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using System;
using System.Collections.Generic;
using System.Linq;
using Serilog;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.MigrationAssistant.CubeModel;
using ObmeDor.MigrationAssistant.CubeSettings;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Jobs.CxMigration
{
    internal class ImportCxPipelinesJob : BootstrappingJob, IImportCxPipelinesJob
    {
        private readonly IReadOnlyModel _model;
        private readonly System.Guid _dataSourceId;
        private readonly IImportCxPipelineJobFactory _importCxPipelineJobFactory;

        private readonly LoadCubeSettingsJob _loadCubeSettingsJob;
        private readonly LoadCubeModelJob _loadCubeModelJob;
        private readonly IReadOnlyList<VirtualTableId> _tables;
        private readonly ISourceTableDescriptionsProvider _sourceTableDescriptionsProvider;

        private PipelineNameAndDescriptionsUpdater? _nameAndDescriptionUpdater;

        public ImportCxPipelinesJob(
            IReadOnlyModel model,
            System.Guid dataSourceId,
            IImportCxPipelineJobFactory importCxPipelineJobFactory,
            LoadCubeSettingsJob loadCubeSettingsJob,
            LoadCubeModelJob loadCubeModelJob,
            IReadOnlyList<VirtualTableId> tables,
            ISourceTableDescriptionsProvider sourceTableDescriptionsProvider)
        {
            _model = model;
            _dataSourceId = dataSourceId;

            _importCxPipelineJobFactory = importCxPipelineJobFactory;
            _loadCubeSettingsJob = loadCubeSettingsJob;
            _loadCubeModelJob = loadCubeModelJob;
            _tables = tables;
            _sourceTableDescriptionsProvider = sourceTableDescriptionsProvider;

            ImportPipelineJobs = Array.Empty<IImportCxPipelineJob>();
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        protected override void CreateChildren(ILogger logger)
        {
            // First throws when the model holds no data source with this id, and the error
            // behavior of Fail then applies to this job.
            var dataSource = _model.DataSources.First(ds => ds.Id.Value == _dataSourceId);
            var cubeSettingsInformation = _loadCubeSettingsJob.CubeSettingsInformation;
            var cubeModelInformation = _loadCubeModelJob.CubeModelInformation;

            // The hash set drops duplicate table ids. The filter keeps the order of the cube
            // settings table list, not the order of _tables, and table ids missing from the cube
            // settings produce no child job. For example, selecting [B, A, X] against settings [A,
            // B, C] yields children for A then B.
            var selectedTables = _tables.ToHashSet();
            var tablesInformation = cubeSettingsInformation.TableInformation
                                                           .Where(t => selectedTables.Contains(t.UnsanitizedTableId))
                                                           .ToArray();
            var tableIds = tablesInformation.Select(t => t.UnsanitizedTableId).ToArray();

            // All children receive this single instance, so it lives as long as this job and is
            // disposed only here.
            _nameAndDescriptionUpdater = new(dataSource, tableIds, _sourceTableDescriptionsProvider);

            // The cube model information is passed on as it is, including null when the model load
            // job recorded an exception instead.
            ImportPipelineJobs = tablesInformation.Select(t => CreateImportJob(t, cubeModelInformation, _nameAndDescriptionUpdater, dataSource)).ToArray();
        }

        private IImportCxPipelineJob CreateImportJob(CubeSettingsTableInformation tableInformation, CubeModelInformation cubeModelInformation, PipelineNameAndDescriptionsUpdater nameAndDescriptionsUpdater, IConfiguredDataSource dataSource)
        {
            return _importCxPipelineJobFactory.CreateImportJob(tableInformation, cubeModelInformation, nameAndDescriptionsUpdater, dataSource);
        }

        protected override IEnumerable<IJob> BootstrappedChildren
        {
            get
            {
                // The iterator reads ImportPipelineJobs each time it is enumerated, so it only
                // sees children after CreateChildren has replaced the empty array.
                foreach (var job in ImportPipelineJobs)
                {
                    yield return job;
                }
            }
        }

        public IReadOnlyList<IImportCxPipelineJob> ImportPipelineJobs { get; private set; }

        /// <summary>
        /// The null-conditional call makes Dispose a no-op if CreateChildren never ran.
        /// </summary>
        public void Dispose()
        {
            _nameAndDescriptionUpdater?.Dispose();
        }
    }
}
