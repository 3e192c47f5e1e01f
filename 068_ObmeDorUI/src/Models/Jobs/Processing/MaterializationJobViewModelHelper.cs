/*
 * Turns a failed source materialization into a job message tree node. A duplicate key failure
 * becomes an informational message that names the key columns, and any other failure becomes an
 * exception view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Text;

namespace ObmeDor.UI.Models.Jobs.Processing;

public static class MaterializationJobViewModelHelper
{
    public static IJobMessageViewModelTreeNode CreateErrorJobViewModel(
        IMaterializeSourceJob job,
        string parentId,
        Exception? parentJobException
    )
    {
        return parentJobException is DuplicateKeyException
            ? CreateDuplicateKeysJobMessageViewModel(parentId, parentJobException, job)
            : CreateDefaultJobViewModel(parentId, parentJobException);
    }

    private static IJobMessageViewModelTreeNode CreateDefaultJobViewModel(
        string parentId,
        Exception? parentJobException
    )
    {
        return new JobExceptionViewModel(parentJobException!, parentId);
    }

    private static JobMessageViewModel CreateDuplicateKeysJobMessageViewModel(
        string parentId,
        Exception parentJobException,
        IMaterializeSourceJob job
    )
    {
        var stagingSchema = job.Pipeline.Loader.StagingSchema;
        // Maps each key column id to its database name in the loader's staging schema. Single
        // throws if an id matches no column or more than one.
        var keys = GetKeys(job).Select(k =>
            stagingSchema.Columns.Single(c => c.Id == k).Name.Database.Value
        );
        // The node id is the parent id plus a fixed suffix. The text joins the column names with
        // commas, so keys Id and Code give "Id, Code", followed by the exception message.
        return new JobMessageViewModel(
            $"{parentId}DuplicateKeysException",
            new(
                Core.Jobs.JobMessageType.Information,
                ProcessingJobText.MaterializeSourceDuplicateKey.FormatWith(
                    keys.Join(", "),
                    parentJobException.Message
                )
            )
        );
    }

    /// <summary>
    /// Table jobs supply their own keys, while query, date and data jobs use the keys of their
    /// pipeline's loader.
    /// </summary>
    private static IEnumerable<Core.Relational.ColumnId> GetKeys(IMaterializeSourceJob job) =>
        job.Match(
            tableJob => tableJob.Keys,
            queryJob => queryJob.Pipeline.Loader.Keys,
            dateJob => dateJob.Pipeline.Loader.Keys,
            dataJob => dataJob.Pipeline.Loader.Keys
        );
}
