/*
 * Presents the warehouse processing job as a tree node. If the bootstrapping job recorded an
 * exception, the node shows that exception as its message and has no children. Otherwise its
 * children are, in this order: relationship cleanup, pipeline job groups, process script jobs and
 * materialization. Each of these optional jobs contributes nothing when absent. Pipeline groups
 * and scripts are sorted by OrderJobNodes within their own block, never across blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    public class ProcessWarehouseJobViewModel : JobViewModel
    {
        private readonly IBootstrappingProcessWarehouseJob _job;
        private readonly Maybe<ICleanWarehouseRelationshipsJob> _cleanupWarehouseRelationshipsJob;
        private readonly Maybe<IProcessWarehouseJob> _processWarehouseJob;
        private readonly Maybe<IMaterializePipelineRelationshipsJob> _materializePipelineRelationshipsJob;
        private readonly IProcessScriptJobViewModelFactory _processScriptJobViewModelFactory;
        private readonly ITimeFormatter _timeFormatter;

        public override string Id
        {
            // The id is the type name alone. The cleanup and materialize children take it as their
            // id prefix.
            get { return GetType().ToString(); }
        }

        public override Enum Code
        {
            get { return ProcessModelJobCode.ProcessWarehouse; }
        }

        public override IEnumerable<IJobViewModelTreeNode> ChildJobs
        {
            get
            {
                return _job.Exception.Maybe(_ => Enumerable.Empty<IJobViewModelTreeNode>()).Or(
                    CreateCleanupWarehouseRelationshipsJobViewModel()
                        .Concat(CreateProcessPipelineJobGroupViewModels().OrderJobNodes())
                        .Concat(CreateProcessScriptJobViewModels().OrderJobNodes())
                        .Concat(CreateMaterializeJobViewModel()));
            }
        }

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get { return _job.Exception.Map(ex => new JobExceptionViewModel(ex, Id)); }
        }

        private IEnumerable<IJobViewModelTreeNode> CreateProcessPipelineJobGroupViewModels()
        {
            return _processWarehouseJob.Select(j =>
                j.ProcessPipelineJobGroups.Select(g => new ProcessPipelineJobGroupViewModel(g, _timeFormatter))).Or(Enumerable.Empty<ProcessPipelineJobGroupViewModel>());
        }

        private IEnumerable<IJobViewModelTreeNode> CreateProcessScriptJobViewModels()
        {
            return _processWarehouseJob.Select(j =>
                j.ProcessScriptJobs.Select(_processScriptJobViewModelFactory.CreateScriptPrefixedJobViewModel)).Or(Enumerable.Empty<ProcessScriptJobViewModel>());
        }

        private IEnumerable<IJobViewModelTreeNode> CreateCleanupWarehouseRelationshipsJobViewModel()
        {
            // Selecting over the Maybe gives a sequence of zero or one node, which is why the
            // result can be concatenated straight into ChildJobs.
            return _cleanupWarehouseRelationshipsJob.Select(j =>
                new CleanupWarehouseRelationshipsJobViewModel(j, _timeFormatter, Id));
        }

        private IEnumerable<IJobViewModelTreeNode> CreateMaterializeJobViewModel()
        {
            return _materializePipelineRelationshipsJob.Select(j =>
                new MaterializePipelineRelationshipsJobViewModel(j, _timeFormatter, Id));
        }
    }
}
