/*
 * Shows the cube settings load job as a node whose only possible message is the job's exception.
 */
using System;
using System.Collections.Generic;
using ObmeDor.UI.Jobs.CxMigration;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.CxMigration;

internal class LoadCubeSettingsJobViewModel(LoadCubeSettingsJob job, ITimeFormatter timeFormatter = null) : JobViewModel(job, timeFormatter)
{
    public override string Id => GetType().ToString();

    public override Enum Code => CxMigrationJobCode.LoadCubeSettings;

    public override IEnumerable<IJobMessageViewModelTreeNode> Messages
    {
        get
        {
            // Nothing is yielded when the job has no exception. Otherwise one exception node is
            // keyed by this node's Id.
            if (job.Exception != null)
            {
                yield return new JobExceptionViewModel(job.Exception, Id);
            }
        }
    }
}
