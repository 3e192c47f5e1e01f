/*
 * Groups the partitions of a partitioned source materialization under one tree node, with one
 * child node per partition. The node's own status is derived from the partitions it was given. It
 * has no messages and no elapsed time of its own, and its caption argument is the partition count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Models;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;
using Pelvazo.Time.Formatting.TimeFormatter.Extensions;

namespace ObmeDor.UI.Models.Jobs
{
    public class PartitioningJobViewModelNode : IIdentifiedJobViewModelTreeNode
    {
        private IMaterializeFromDataSourceLoaderSourceJob _materializedJob;
        private ITimeFormatter _timeFormatter;
        private string _parentId;
        private IReadOnlyList<PartitionMaterializeInfo> _partitions;

        public PartitioningJobViewModelNode(IMaterializeFromDataSourceLoaderSourceJob materializeJob, ITimeFormatter timeFormatter, string parentId, IReadOnlyList<PartitionMaterializeInfo> partitions)
        {
            _materializedJob = materializeJob;
            _timeFormatter = timeFormatter;
            _parentId = parentId;
            _partitions = partitions;
        }

        /// <summary>
        /// Each child gets this node's Id as parent and its zero-based position in the list; the
        /// children are rebuilt on every read.
        /// </summary>
        public IEnumerable<IJobViewModelTreeNode> ChildJobs => _partitions.Select((partition,index) => new PerPartitionJobViewModelNode(_timeFormatter, _materializedJob, Id, index, partition));

        public IEnumerable<IJobMessageViewModelTreeNode> Messages => Enumerable.Empty<IJobMessageViewModelTreeNode>();
        /// <summary>
        /// States [done, Running] give Running; an empty list gives CompleteSuccessfully, because
        /// Any is false.
        /// </summary>
        public JobStateViewModel State => _partitions.Any(partition => partition.State == JobState.Running) ? JobStateViewModel.Running : JobStateViewModel.CompleteSuccessfully;
        /// <summary>
        /// Result is computed apart from State, so one failed partition and one running partition
        /// give Running and Failed together.
        /// </summary>
        public JobResultViewModel Result => _partitions.Any(partition => partition.Error != null) ? JobResultViewModel.Failed : JobResultViewModel.Successful;
        /// <summary>
        /// Prefixing the parent id keeps this id distinct from the parent's own id.
        /// </summary>
        public string Id => $"Partitioning{_parentId}";
        public Enum Code => ProcessModelJobCode.LoadingDataOverPartitions;
        public IStringFormatArguments CaptionArguments => new StringFormatArguments(_partitions.Count);
        public string ElapsedTime => null;
        public double? ElapsedTimeMinutes => null;
    }
}
