/*
 * Exposes the imported-pipeline configuration job as a node, and every plain string message of the
 * job is shown as a warning.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Jobs.CxMigration;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.CxMigration;

internal class ConfigureImportedPipelinesJobViewModel(IConfigureImportedPipelinesJob job, ITimeFormatter timeFormatter = null) : JobViewModel(job, timeFormatter)
{
    /// <summary>
    /// Uses the short type name, while most sibling nodes use the namespace-qualified name.
    /// </summary>
    public override string Id => GetType().Name;

    public override Enum Code => CxMigrationJobCode.ConfigurePipelines;

    public override IEnumerable<IJobMessageViewModelTreeNode> Messages
    {
        get
        {
            for (var i = 0; i < job.Messages.Count; i++)
            {
                // Each Id is this node's Id plus the message index, e.g.
                // ConfigureImportedPipelinesJobViewModel0, then ...1, so each message is unique.
                // The list is read again on every enumeration.
                yield return new JobMessageViewModel(Id + i, new JobMessage(JobMessageType.Warning, job.Messages[i]));
            }
        }
    }
}
