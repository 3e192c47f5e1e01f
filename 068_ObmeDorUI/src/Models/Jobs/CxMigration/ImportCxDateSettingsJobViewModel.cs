/*
 * Shows the Cx date-settings import job as a node that reports at most one message, the job's
 * exception.
 */
using System;
using System.Collections.Generic;
using ObmeDor.UI.Jobs.CxMigration;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.CxMigration;

internal class ImportCxDateSettingsJobViewModel(IImportCxDateSettingsJob job, ITimeFormatter timeFormatter = null) : JobViewModel(job, timeFormatter)
{
    public override string Id => GetType().ToString();

    public override Enum Code => CxMigrationJobCode.ImportDateSettings;

    public override IEnumerable<IJobMessageViewModelTreeNode> Messages
    {
        get
        {
            // When the job has no exception, nothing is yielded and the node shows no messages.
            // The exception node is keyed by this node's Id.
            if (job.Exception != null)
            {
                yield return new JobExceptionViewModel(job.Exception, Id);
            }
        }
    }
}
