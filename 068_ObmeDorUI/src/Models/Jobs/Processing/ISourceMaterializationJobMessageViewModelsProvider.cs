/*
 * Builds job message tree nodes about source materialization: bulk and partitioned performance,
 * full-load reasons, and exception details.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Models.Jobs.Processing
{
    public interface ISourceMaterializationJobMessageViewModelsProvider
    {
        /// <summary>
        /// Each method takes the parent id as its first argument.
        /// </summary>
        IEnumerable<IJobMessageViewModelTreeNode> GetBulkPerformanceMessages(string parentId, MaterializeInfo materializeInfo);
        /// <summary>
        /// Takes a read-only list of PartitionLoadInfo.
        /// </summary>
        IEnumerable<IJobMessageViewModelTreeNode> GetPartitionedPerformanceMessages(string parentId, IReadOnlyList<PartitionLoadInfo> partitions);
        IJobMessageViewModelTreeNode CreateFullLoadReason(string parentId, IFullLoadReason fullLoadReason);
        /// <summary>
        /// Plain and partitioned exception variants take the same exception and job arguments.
        /// </summary>
        IJobMessageViewModelTreeNode CreateExceptionDetailJobViewModel(string parentId, Exception exception, IMaterializeSourceJob job);
        IJobMessageViewModelTreeNode CreatePartitionedExceptionDetailJobViewModel(string parentId, Exception exception, IMaterializeSourceJob job);
    }
}
