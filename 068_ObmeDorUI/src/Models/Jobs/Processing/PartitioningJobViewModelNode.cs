/*
 * Builds the job-tree node that groups the per-partition loads of one materialization job under a
 * single parent. Each read of ChildJobs creates a new child node for every partition and passes
 * its position so that child Ids stay unique. State and Result have no values of their own and are
 * worked out from the partition list each time they are read. The node has no messages and no
 * elapsed time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Text;
using TimeFormatter = Pelvazo.Time.Formatting.TimeFormatter;
using ValidationRuleSet =
    ObmeDor.Core.DomainModel.Processing.IValidationJob<ObmeDor.Core.DomainModel.Validation.Model.
        IModelRuleSet>;

using JobGroup = ObmeDor.Core.Jobs.JobGroup;
using ProcessingJobText = ObmeDor.Core.DomainModel.Processing.ProcessingJobText;

namespace ObmeDor.UI.Models.Jobs.Processing
{
    public class PartitioningJobViewModelNode : IJobViewModelTreeNode
    {
        private readonly Core.DomainModel.Pipelines.Loaders.IMaterializeFromDataSourceLoaderSourceJob materializeJob;
        private readonly ISourceMaterializationJobMessageViewModelsProvider messageProvider;
        private readonly TimeFormatter.ITimeFormatter timeFormatter;
        private readonly string parentId;
        private readonly IReadOnlyList<PartitionLoadInfo> partitions;

        public PartitioningJobViewModelNode(
            Core.DomainModel.Pipelines.Loaders.IMaterializeFromDataSourceLoaderSourceJob materializeJob,
            ISourceMaterializationJobMessageViewModelsProvider messageProvider,
            TimeFormatter.ITimeFormatter timeFormatter,
            string parentId,
            IReadOnlyList<PartitionLoadInfo> partitions)
        {
            this.materializeJob = materializeJob;
            this.messageProvider = messageProvider;
            this.timeFormatter = timeFormatter;
            this.parentId = parentId;
            this.partitions = partitions;
        }

        public IEnumerable<IJobViewModelTreeNode> ChildJobs
        {
            get
            {
                // Select is lazy, so new child nodes are built on each enumeration. The zero-based
                // index becomes part of each child's Id: with parentId "X", the third partition
                // gets "XPartition2".
                return this.partitions.Select((partition, index) => new PerPartitionJobViewModelNode(
                    this.timeFormatter,
                    this.messageProvider,
                    this.materializeJob,
                    this.parentId,
                    index,
                    partition));
            }
        }

        public IEnumerable<IJobMessageViewModelTreeNode> Messages { get; } = Array.Empty<IJobMessageViewModelTreeNode>();

        /// <summary>
        /// One partition still Running keeps the whole group Running. An empty partition list gives
        /// Finished.
        /// </summary>
        public JobStateViewModel State =>
            this.partitions.Any(partition => partition.State == JobState.Running)
                ? JobStateViewModel.Running
                : JobStateViewModel.Finished;

        /// <summary>
        /// A single partition with a non-null Error marks the group Error even if every other
        /// partition succeeded. An empty list gives Success.
        /// </summary>
        public JobResultViewModel Result =>
            this.partitions.Any(partition => partition.Error != null)
                ? JobResultViewModel.Error
                : JobResultViewModel.Success;

        /// <summary>
        /// The prefix keeps this node's Id distinct from the parent Id it is built from.
        /// </summary>
        public string Id => "Partitioning" + this.parentId;
        public Enum Code => ProcessModelJobCode.LoadingDataOverPartitions;
        /// <summary>
        /// The caption's only format argument is the number of partitions.
        /// </summary>
        public IStringFormatArguments CaptionArguments => new StringFormatArguments(this.partitions.Count);

        /// <summary>
        /// The group has no timing of its own, so both elapsed values are null.
        /// </summary>
        public string ElapsedTime => null;

        public double? ElapsedTimeMinutes => null;
    }
}
