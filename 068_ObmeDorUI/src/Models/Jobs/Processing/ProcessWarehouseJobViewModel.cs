/*
 * Builds the job tree for warehouse processing. The bootstrapping job supplies this node's own
 * state and decides what is shown: if it has an exception, the node has no children and a single
 * exception message. Otherwise the children are, in order, warehouse relationship cleanup, the
 * pipeline groups, the script jobs and relationship materialization. Each part appears only when
 * its optional job is present. Pipeline groups are linked to model pipeline ids through the
 * sub-resource properties provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Resources;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.Processing
{
    public class ProcessWarehouseJobViewModel : JobViewModel
    {
        /// <summary>
        /// The Maybe fields hold optional jobs; an absent one contributes no nodes and no messages.
        /// </summary>
        private Maybe<IApplyMaxDopJob> _applyMaxDopJob;
        private Maybe<IInitializeWarehouseTimestampJob> _initializeWarehouseTimestampJob;
        private Maybe<ICleanWarehouseRelationshipsJob> _cleanWarehouseRelationshipsJob;
        private IBootstrappingProcessWarehouseJob _bootstrappingProcessWarehouseJob;
        private Maybe<IProcessWarehouseJob> _processWarehouseJob;
        private Maybe<IMaterializePipelineRelationshipsJob> _materializeRelationshipsJob;
        private readonly IProcessScriptJobViewModelFactory _processScriptJobViewModelFactory;
        private readonly IFromDataSourceMaterializationJobMessageViewModelsProvider _fromDataSourceMaterializationJobMessageViewModelsProvider;
        private readonly ISourceMaterializationJobMessageViewModelsProvider _sourceMaterializationJobMessageViewModelsProvider;
        private readonly IModelSubResourcePropertiesProvider _modelSubResourcePropertiesProvider;

        private readonly ITimeFormatter _timeFormatter;

        public ProcessWarehouseJobViewModel(Maybe<IApplyMaxDopJob> applyMaxDopJob, Maybe<IInitializeWarehouseTimestampJob> initializeWarehouseTimestampJob, Maybe<ICleanWarehouseRelationshipsJob> cleanWarehouseRelationshipsJob, IBootstrappingProcessWarehouseJob bootstrappingProcessWarehouseJob, Maybe<IProcessWarehouseJob> processWarehouseJob, Maybe<IMaterializePipelineRelationshipsJob> materializeRelationshipsJob, ITimeFormatter timeFormatter, IProcessScriptJobViewModelFactory processScriptJobViewModelFactory, IFromDataSourceMaterializationJobMessageViewModelsProvider fromDataSourceMaterializationJobMessageViewModelsProvider, ISourceMaterializationJobMessageViewModelsProvider sourceMaterializationJobMessageViewModelsProvider, IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider)
            : base(bootstrappingProcessWarehouseJob, timeFormatter)
        {
            _applyMaxDopJob = applyMaxDopJob;
            _initializeWarehouseTimestampJob = initializeWarehouseTimestampJob;
            _cleanWarehouseRelationshipsJob = cleanWarehouseRelationshipsJob;
            _bootstrappingProcessWarehouseJob = bootstrappingProcessWarehouseJob;
            _processWarehouseJob = processWarehouseJob;
            _materializeRelationshipsJob = materializeRelationshipsJob;
            _processScriptJobViewModelFactory = processScriptJobViewModelFactory;
            _fromDataSourceMaterializationJobMessageViewModelsProvider = fromDataSourceMaterializationJobMessageViewModelsProvider;
            _sourceMaterializationJobMessageViewModelsProvider = sourceMaterializationJobMessageViewModelsProvider;
            _modelSubResourcePropertiesProvider = modelSubResourcePropertiesProvider;
            _timeFormatter = timeFormatter;
        }

        /// <summary>
        /// The type name alone forms the Id, and child view models receive it as their id prefix.
        /// </summary>
        public override string Id => GetType().ToString();
        public override Enum Code => ProcessModelJobCode.ProcessWarehouse;

        /// <summary>
        /// If the bootstrap exception is present, Select maps it to an empty sequence and Or
        /// returns that; otherwise the concatenation is used. The argument to Or is an ordinary
        /// expression, so all four Create methods run before Or is called even when the exception
        /// is present. Pipeline and script nodes are ordered separately, while the cleanup and
        /// materialize nodes keep their fixed places.
        /// </summary>
        public override IEnumerable<IJobViewModelTreeNode> ChildJobs => _bootstrappingProcessWarehouseJob.Exception.Maybe().Select(_ => Enumerable.Empty<IJobViewModelTreeNode>())
                                                                            .Or(CreateCleanupWarehouseRelationshipsJobViewModel()
                                                                            .Concat(CreateProcessPipelineJobGroupViewModels().OrderJobNodes())
                                                                            .Concat(CreateProcessScriptJobViewModels().OrderJobNodes())
                                                                            .Concat(CreateMaterializeRelationshipsJobViewModel()));

        IEnumerable<IJobViewModelTreeNode> CreateProcessPipelineJobGroupViewModels()
        {
            // This maps each pipeline's domain object id to its Id; ToDictionary throws if two
            // pipelines share a domain object id.
            var pipelines = _modelSubResourcePropertiesProvider.Pipelines.ToDictionary(p => p.GetDomainObjectId(), p => p.Id);
            // Each group's pipeline id is looked up in that map, and the result is passed on as
            // PipelineId.
            return _processWarehouseJob.Select(j => j.ProcessPipelineJobGroups.Select(g => new ProcessPipelineJobGroupViewModel(g, _timeFormatter, _fromDataSourceMaterializationJobMessageViewModelsProvider, _sourceMaterializationJobMessageViewModelsProvider, pipelines.GetStruct(g.Pipeline.Id))))
                .Or(Array.Empty<ProcessPipelineJobGroupViewModel>());
        }

        IEnumerable<IJobViewModelTreeNode> CreateProcessScriptJobViewModels()
        {
            // Script jobs use the prefixed code, which distinguishes them from plain script nodes
            // elsewhere.
            return _processWarehouseJob.Select(j => j.ProcessScriptJobs.Select(_processScriptJobViewModelFactory.CreateScriptPrefixedJobViewModel))
                .Or(Array.Empty<ProcessScriptJobViewModel>());
        }

        private IEnumerable<IJobViewModelTreeNode> CreateCleanupWarehouseRelationshipsJobViewModel()
        {
            // The query over the Maybe yields zero or one node; cleanup also receives the optional
            // max-dop and timestamp jobs.
            return from j in _cleanWarehouseRelationshipsJob
                select new CleanupWarehouseRelationshipsJobViewModel(j, _applyMaxDopJob, _initializeWarehouseTimestampJob, _timeFormatter, Id);
        }

        private IEnumerable<IJobViewModelTreeNode> CreateMaterializeRelationshipsJobViewModel()
        {
            // Yields zero or one node, depending on whether the materialize job is present.
            return from j in _materializeRelationshipsJob
                select new MaterializePipelineRelationshipsJobViewModel(j, _timeFormatter, Id);
        }

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                // Yields zero or one message: the bootstrap exception, tagged with this node's Id.
                return _bootstrappingProcessWarehouseJob.Exception.Maybe(ex => new JobExceptionViewModel(ex, Id));
            }
        }
    }
}
