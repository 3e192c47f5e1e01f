/*
 * Turns source materialization results into job message nodes: row count and speed figures, the
 * reason for a full load, and error details that name the key columns when a duplicate key is hit.
 * Every node id is built from the caller's parentId, so callers passing distinct parent ids get
 * distinct message ids. The class is registered with Autofac as a single shared instance behind
 * its interface and keeps no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.UICore.JobViewModels;
using Autofac.AttributeExtensions;
using Pelvazo.Text;

namespace ObmeDor.UI.Models.Jobs.Processing;

[SingleInstance(As = [typeof(ISourceMaterializationJobMessageViewModelsProvider)])]
public class SourceMaterializationJobMessageViewModelsProvider : ISourceMaterializationJobMessageViewModelsProvider
{
    /// <summary>
    /// Emits exactly two information messages, rows copied and then rows per second, both computed
    /// from one MaterializeInfo by MaterializeMetricsHelper.
    /// </summary>
    public IEnumerable<IJobMessageViewModelTreeNode> GetBulkPerformanceMessages(string parentId, MaterializeInfo materializeInfo)
    {
        var (rowsCopied, rowsPerSecond) = MaterializeMetricsHelper.CalculateSingleMetrics(materializeInfo);

        yield return new JobMessageViewModel("RowsCopied" + parentId,
            new JobMessage(JobMessageType.Information, ProcessingJobText.RowsCopied.FormatLocal(rowsCopied)));
        yield return new JobMessageViewModel("Speed" + parentId, new JobMessage(JobMessageType.Information,
            ProcessingJobText.RowsCopiedSpeed.FormatLocal(rowsPerSecond)));
    }

    /// <summary>
    /// Emits the same two messages as the bulk case, but the helper combines the figures across the
    /// partition list.
    /// </summary>
    public IEnumerable<IJobMessageViewModelTreeNode> GetPartitionedPerformanceMessages(
        string parentId, 
        IReadOnlyList<PartitionLoadInfo> partitions)
    {
        var (rowsCopied, rowsPerSecond) = MaterializeMetricsHelper.CalculatePartitionMetrics(partitions);

        yield return new JobMessageViewModel("RowsCopied" + parentId,
            new JobMessage(JobMessageType.Information, ProcessingJobText.RowsCopied.FormatLocal(rowsCopied)));
        yield return new JobMessageViewModel("Speed" + parentId, new JobMessage(JobMessageType.Information,
            ProcessingJobText.RowsCopiedSpeed.FormatLocal(rowsPerSecond)));
    }

    public IJobMessageViewModelTreeNode CreateFullLoadReason(string parentId, IFullLoadReason fullLoadReason)
    {
        return new JobMessageViewModel("FullLoad" + parentId,
            new JobMessage(JobMessageType.Information,
                ProcessingJobText.SourceFullLoad.FormatWith(fullLoadReason.ReasonText)));
    }

    public IJobMessageViewModelTreeNode CreateExceptionDetailJobViewModel(string parentId, Exception exception,
        IMaterializeSourceJob job)
    {
        // A duplicate key gets a readable error listing the key columns by database name,
        // comma-separated, followed by the exception text. Every other exception falls back to the
        // generic exception node.
        if (exception is DuplicateKeyException)
        {
            var keyNames = GetKeyNames(job);

            return new JobMessageViewModel(parentId + "DuplicateKeysException",
                new JobMessage(JobMessageType.Error,
                    ProcessingJobText.MaterializeSourceDuplicateKey.FormatWith(keyNames.Join(", "),
                        exception.Message)));
        }
        
        return new JobExceptionViewModel(exception, parentId);
    }
    
    public IJobMessageViewModelTreeNode CreatePartitionedExceptionDetailJobViewModel(string parentId, Exception exception, 
        IMaterializeSourceJob job)
    {
        // This matches the single case except that the message uses the partitioning text.
        if (exception is DuplicateKeyException)
        {
            var keyNames = GetKeyNames(job);

            return new JobMessageViewModel(parentId + "DuplicateKeysException", new JobMessage(JobMessageType.Error,
                ProcessingJobText.MaterializeSourcePartitioningDuplicateKey.FormatWith(keyNames.Join(", "),
                    exception.Message)));
        }
        
        return new JobExceptionViewModel(exception, parentId);
    }

    /// <summary>
    /// Table jobs carry their own keys, while the other kinds use the keys of the pipeline's
    /// loader.
    /// </summary>
    private static IEnumerable<ColumnId> GetKeys(IMaterializeSourceJob job) => job.Match(
        tableJob => tableJob.Keys,
        queryJob => queryJob.Pipeline.Loader.Keys,
        dateJob => dateJob.Pipeline.Loader.Keys,
        dataJob => dataJob.Pipeline.Loader.Keys
    );

    private static IEnumerable<string> GetKeyNames(IMaterializeSourceJob job)
    {
        var stagingSchema =  job.Pipeline.Loader.StagingSchema;

        // Single requires each key to match exactly one staging column; a key with no match or
        // several matches makes it throw InvalidOperationException.
        return GetKeys(job).Select(k => stagingSchema.Columns.Single(c => c.Id == k).Name.Database.Value);
    }
}
