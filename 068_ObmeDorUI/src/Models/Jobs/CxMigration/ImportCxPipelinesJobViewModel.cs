/*
 * Builds the node for the batch Cx pipeline import. Its children are one
 * ImportCxPipelineJobViewModel per import job, in the job's order, and each child shares this
 * node's formatter.
 */
using System;
using System.Collections.Generic;
using ObmeDor.UI.Jobs.CxMigration;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.CxMigration;

internal class ImportCxPipelinesJobViewModel(IImportCxPipelinesJob job, ITimeFormatter timeFormatter = null) : JobViewModel(job, timeFormatter)
{
    private readonly ITimeFormatter _timeFormatter = timeFormatter;

    public override string Id => GetType().ToString();

    public override Enum Code => CxMigrationJobCode.ImportPipelines;

    public override IEnumerable<IJobViewModelTreeNode> ChildJobs
    {
        get
        {
            // A null job list yields no children instead of throwing in the foreach.
            if (job.ImportPipelineJobs == null)
                yield break;
            foreach (var importPipelineJob in job.ImportPipelineJobs)
                yield return new ImportCxPipelineJobViewModel(importPipelineJob, _timeFormatter);
        }
    }
}
