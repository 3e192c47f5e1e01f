/*
 * Defines a job that adds one pipeline for a primary table of a configured data source. It does
 * not add the pipeline itself: when the base job asks for children, it builds a
 * name-and-descriptions updater for that one table and has the factory make a single add-pipeline
 * job that uses it. That job is exposed through AddPipelineJobs, AddedPipelines and
 * BootstrappedChildren, and Dispose releases the updater.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using Pelvazo.Attributes;
using System;
using System. Collections. Generic;
using System. Linq;
using System. Threading;
using System. Threading. Tasks;
using Serilog;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel. Processing. Jobs;
using ObmeDor.Core.DomainModel.Pipelines. Jobs;
using ObmeDor.Core.DomainModel.Pipelines. Loaders;
using ObmeDor.Core.DomainModel.Pipelines. Updaters;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;

namespace ObmeDor.UI. Jobs
{
    internal class AddSinglePipelineJob: BootstrappingJob, IAddPipelinesJob
    {
        /// <summary>
        /// The constructor only stores its inputs; nothing touches the data source until
        /// CreateChildren runs.
        /// </summary>
        private readonly IConfiguredDataSource _dataSource;
        private readonly VirtualTableId _primaryTableId;
        private readonly AdditionalTablesSelection _additionalTablesSelection;
        private readonly IAddPipelineJobFactory _addPipelineJobFactory;
        private readonly ISourceTableDescriptionsProvider _sourceTableDescriptionsProvider;

        /// <summary>
        /// Null until CreateChildren runs, so Dispose must tolerate its absence.
        /// </summary>
        [CanBeNull]
        private PipelineNameAndDescriptionsUpdater _nameAndDescriptionsUpdater;

        public AddSinglePipelineJob([NotNull] IConfiguredDataSource dataSource,
            VirtualTableId primaryTableId,
            [NotNull] AdditionalTablesSelection additionalTablesSelection,
            [NotNull] IAddPipelineJobFactory addPipelineJobFactory,
            [NotNull] ISourceTableDescriptionsProvider sourceTableDescriptionsProvider)
        {
            _dataSource = dataSource;
            _primaryTableId = primaryTableId;
            _additionalTablesSelection = additionalTablesSelection;
            _addPipelineJobFactory = addPipelineJobFactory;
            _sourceTableDescriptionsProvider = sourceTableDescriptionsProvider;
            // Starts empty, so AddedPipelines and BootstrappedChildren yield nothing if read
            // before CreateChildren.
            AddPipelineJobs = Array.Empty<IAddPipelineJob>();
        }

        [NotNull]
        public IReadOnlyList<IAddPipelineJob> AddPipelineJobs { get; private set; }

        /// <summary>
        /// Fail is the error behavior this job reports to the job framework.
        /// </summary>
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        protected override void CreateChildren(ILogger logger)
        {
            // The updater is stored in a field as well as handed to the child job, so that Dispose
            // can release it after the child has finished with it.
            _nameAndDescriptionsUpdater = new PipelineNameAndDescriptionsUpdater(_dataSource,
                new[] { _primaryTableId }, _sourceTableDescriptionsProvider);
            // The factory receives the same updater instance built just above; the final argument
            // is passed as true.
            var addPipelineJob = _addPipelineJobFactory.CreateJob(_dataSource, _primaryTableId, _additionalTablesSelection,
                _nameAndDescriptionsUpdater, true);
            // Replaces the empty array with exactly one child job.
            AddPipelineJobs = new[] { addPipelineJob };
        }

        protected override IEnumerable<IJob> BootstrappedChildren => AddPipelineJobs;

        /// <summary>
        /// Projects each child's Pipeline into a new array on every read, so it reflects whatever
        /// CreateChildren has produced so far.
        /// </summary>
        public IReadOnlyList<IPipeline<IFromDataSourceTableLoader>> AddedPipelines =>
            AddPipelineJobs.Select(j => j.Pipeline).ToArray();

        /// <summary>
        /// Does nothing when CreateChildren never ran.
        /// </summary>
        public void Dispose()
        {
            _nameAndDescriptionsUpdater?.Dispose();
        }
    }
}
