/*
 * Acts as the root node for an upgrade-and-process job. ChildJobs yields check-for-updates and
 * update-model nodes when the solution upgrade has them. It then flattens in the children of a
 * process or process-and-publish node built from the bootstrapping job. Messages lifts that same
 * inner node's messages, so the inner node itself never appears in the tree. Every read of
 * ChildJobs or Messages builds a new inner node.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.UI.Processing;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.Processing;

public class UpdateAndProcessModelResourceJobViewModel : JobViewModelTreeNode, IJobViewModelTreeRootNode
{
    private readonly IUpgradeAndProcessModelResourceJob _upgradeAndProcessModelResourceJob;
    private readonly ITimeFormatter _timeFormatter;
    private readonly IProcessModelResourceJobViewModelProvider _processVmProvider;

    public UpdateAndProcessModelResourceJobViewModel(IUpgradeAndProcessModelResourceJob job, ITimeFormatter timeFormatter, IProcessModelResourceJobViewModelProvider processVmProvider)
        : base(new JobStateProvider(job))
    {
        _upgradeAndProcessModelResourceJob = job;
        _timeFormatter = timeFormatter;
        _processVmProvider = processVmProvider;
    }

    public override IEnumerable<IJobViewModelTreeNode> ChildJobs =>
        GetChildJobViewModels(_upgradeAndProcessModelResourceJob);

    public override IEnumerable<IJobMessageViewModelTreeNode> Messages
    {
        get
        {
            // Each null-conditional step short-circuits. A missing bootstrapping job or process
            // job gives a null node, and the ?? turns that into an empty sequence, so Messages is
            // then empty.
            foreach (var message in CreateProcessModelJobViewModelTreeNode(_upgradeAndProcessModelResourceJob.BootstrappingProcessModelResourceJob?.ProcessModelResourceJob)
                         ?.Messages
                     ?? Enumerable.Empty<IJobMessageViewModelTreeNode>())
            {
                yield return message;
            }
        }
    }

    /// <summary>
    /// The job is taken as a parameter; ChildJobs passes the one given to the constructor.
    /// </summary>
    public IEnumerable<IJobViewModelTreeNode> GetChildJobViewModels(IUpgradeAndProcessModelResourceJob job)
    {
        // A null SolutionUpgradeJob skips both upgrade nodes through ?. and each node is also
        // skipped when its own sub-job is null.
        if (job.SolutionUpgradeJob?.CheckForUpdatesJob != null)
        {
            yield return new CheckForUpdatesJobViewModel(job.SolutionUpgradeJob.CheckForUpdatesJob, _timeFormatter);
        }

        if (job.SolutionUpgradeJob?.UpdateModelJob != null)
        {
            yield return new UpdateModelJobViewModel(job.SolutionUpgradeJob.UpdateModelJob, _timeFormatter);
        }

        // This uses the same empty-sequence fallback as Messages, so a missing process job means
        // the upgrade nodes are the only children.
        foreach (var childJob
                 in CreateProcessModelJobViewModelTreeNode(job.BootstrappingProcessModelResourceJob
                         ?.ProcessModelResourceJob)
                     ?.ChildJobs
                 ?? Enumerable.Empty<IJobViewModelTreeNode>())
        {
            yield return childJob;
        }
    }

    private IJobViewModelTreeNode? CreateProcessModelJobViewModelTreeNode(IProcessModelResourceJob? processModelResourceJob)
    {
        if (processModelResourceJob == null)
        {
            return null;
        }
        // Match chooses the view model class by the kind of process job; both kinds receive the
        // same provider and formatter.
        return processModelResourceJob.Match<IJobViewModelTreeNode>(
            processJob => new ProcessModelResourceJobViewModel(processJob, _processVmProvider, _timeFormatter),
            processAndPublishJob => new ProcessAndPublishModelResourceJobViewModel(processAndPublishJob,
                _processVmProvider, _timeFormatter));
    }
}
