/*
 * Bootstraps one AddPipelineJob per table that must be added: each selected table plus any table
 * it depends on that has no pipeline in the model yet. All child jobs share one
 * name-and-descriptions updater. It is created in CreateChildrenAsync and released by Dispose.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using ObmeDor.UICore;

namespace ObmeDor.UI.Jobs
{
    internal class AddPipelinesJob : AsyncBootstrappingJob, IAddPipelinesJob
    {
        private readonly IConfiguredDataSource dataSource;
        private readonly IReadOnlyList<VirtualTableId> selectedTableIds;
        private readonly IAddPipelineJobFactory addPipelineJobFactory;
        private readonly ISourceTableDescriptionsProvider sourceTableDescriptionsProvider;
        private readonly ITableDependenciesProvider dependenciesProvider;
        private readonly IModelPipelineSearch modelPipelineSearch;
        /// <summary>
        /// Null until CreateChildrenAsync runs, which is why Dispose uses a null-conditional call.
        /// </summary>
        private PipelineNameAndDescriptionsUpdater _nameAndDescriptionsUpdater;

        public AddPipelinesJob(
            IConfiguredDataSource dataSource, IReadOnlyList<VirtualTableId> selectedTableIds, IAddPipelineJobFactory addPipelineJobFactory, ISourceTableDescriptionsProvider sourceTableDescriptionsProvider, ITableDependenciesProvider dependenciesProvider, IModelPipelineSearch modelPipelineSearch)
        {
            this.dataSource = dataSource;
            this.selectedTableIds = selectedTableIds;
            this.addPipelineJobFactory = addPipelineJobFactory;
            this.sourceTableDescriptionsProvider = sourceTableDescriptionsProvider;
            this.dependenciesProvider = dependenciesProvider;
            this.modelPipelineSearch = modelPipelineSearch;
            // Starts empty so BootstrappedChildren and AddedPipelines can be read before children
            // are created.
            AddPipelineJobs = new IAddPipelineJob[0];
        }

        public IReadOnlyList<IAddPipelineJob> AddPipelineJobs { get; private set; }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        protected override async Task CreateChildrenAsync(ILogger logger, CancellationToken cancellationToken)
        {
            // Dependency lookups for all selected tables run concurrently; the await yields one
            // table set per selected table, in selection order.
            var dependantTableIdSets = await Task.WhenAll(selectedTableIds.Select(tableId => dependenciesProvider.Get(dataSource, tableId, cancellationToken))).ConfigureAwait(false);

            _nameAndDescriptionsUpdater = new PipelineNameAndDescriptionsUpdater(dataSource, selectedTableIds, sourceTableDescriptionsProvider);

            // Only dependencies are filtered against the model; selected tables are always
            // appended, then duplicates removed. Example: selected A and B, A depends on C, B
            // depends on C and D, and D already has a pipeline. The sequence C, C, D is filtered
            // to C, C, then A and B are appended, and Distinct gives C, A, B: three jobs.
            AddPipelineJobs = dependantTableIdSets
                .SelectMany(tables => tables)
                .Where(PipelineIsNotCreatedInModel)
                .Concat(selectedTableIds)
                .Distinct()
                .Select(tableId => addPipelineJobFactory.CreateJob(dataSource, tableId, AdditionalTablesSelection.Empty, _nameAndDescriptionsUpdater))
                .ToArray();
        }

        protected override IEnumerable<IJob> BootstrappedChildren => AddPipelineJobs;

        /// <summary>
        /// Child jobs that failed or have not run contribute null entries, so the result has one
        /// element per child job.
        /// </summary>
        public IReadOnlyList<IPipeline<IFromDataSourceTableLoader>> AddedPipelines => AddPipelineJobs.Select(j => j.Pipeline).ToArray();

        private bool PipelineIsNotCreatedInModel(VirtualTableId virtualTableId) => modelPipelineSearch.FindExistingPipelines(dataSource, virtualTableId).None();

        public void Dispose()
        {
            _nameAndDescriptionsUpdater?.Dispose();
        }
    }
}
