/*
 * Wraps an analytics deployment job as a tree node. The node's only message is informational and
 * depends on the job's deployment state, not on an exception.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Controllers.Helper.Solution;
using ObmeDor.UI.Localization;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.ModelCreation;

public class ImportAnalyticsJobViewModel : JobViewModel
{
    private readonly DeployAnalyticsJob _deployAnalyticsJob;

    public ImportAnalyticsJobViewModel(DeployAnalyticsJob job, ITimeFormatter timeFormatter)
        : base(job, timeFormatter)
    {
        _deployAnalyticsJob = job;
    }

    public override string Id => GetType().ToString();

    public override Enum Code => InitializeModelJobCode.ImportAnalytics;

    public override IEnumerable<IJobMessageViewModelTreeNode> Messages
    {
        get
        {
            // Only the AnalyticsDeployed state produces a message: an information entry with the
            // already-deployed text. Any other state leaves Messages empty.
            if (_deployAnalyticsJob.DeploymentState == AnalyticsDeploymentState.AnalyticsDeployed)
            {
                // The message key is the type name followed by AnalyticsDeployed.
                yield return new JobMessageViewModel($"{Id}AnalyticsDeployed",
                    new JobMessage(JobMessageType.Information,
                        ModelWizardText.AnalyticsAlreadyDeployed));
            }
        }
    }
}
