/*
 * Acts as the root of the job tree for an upgrade-then-process run. Its children are, in order,
 * the check-for-updates and update-model nodes when those sub-jobs exist, then the children of the
 * process node built for the bootstrapping process job, placed at the same level instead of under
 * that node. Messages come only from that process node. Each read of ChildJobs or Messages builds
 * a fresh process node through CreateProcessModelJobViewModelTreeNode, which picks a plain or a
 * process-and-publish view model according to the job's kind.
 */
using System.Collections.Generic;
using ObmeDor.UI.Processing;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    public class UpdateAndProcessModelResourceJobViewModel: JobViewModelTreeNode, IJobViewModelTreeRootNode
    {
        private IUpgradeAndProcessModelResourceJob _updateAndProcessModelResourceJob;
        private ITimeFormatter _timeFormatter;
        private IProcessModelResourceJobViewModelProvider _processModelResourceJobViewModelProvider;

        public override IEnumerable<IJobViewModelTreeNode> ChildJobs => GetChildJobViewModels(_updateAndProcessModelResourceJob);
        
        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                // If the bootstrapping job or its process job is missing, the null-conditional
                // chain passes null, the helper returns null, and no messages are yielded.
                var processJob = CreateProcessModelJobViewModelTreeNode(_updateAndProcessModelResourceJob.BootstrappingProcessModelResourceJob?.ProcessModelResourceJob);
                if (processJob?.Messages != null)
                {
                    foreach (var message in processJob.Messages)
                    {
                        yield return message;
                    }
                }
            }
        }

        public IEnumerable<IJobViewModelTreeNode> GetChildJobViewModels(
            IUpgradeAndProcessModelResourceJob job)
        {
            // SolutionUpgradeJob may be null, and each upgrade child is included on its own only
            // when its sub-job exists.
            if (job.SolutionUpgradeJob?.CheckForUpdatesJob != null)
            {
                yield return new CheckForUpdatesJobViewModel(job.SolutionUpgradeJob.CheckForUpdatesJob, _timeFormatter);
            }
            if (job.SolutionUpgradeJob?.UpdateModelJob != null)
            {
                yield return new UpdateModelJobViewModel(job.SolutionUpgradeJob.UpdateModelJob, _timeFormatter);
            }
            // The process node itself is never yielded, only its children, so they sit beside the
            // upgrade nodes.
            if (job.BootstrappingProcessModelResourceJob?.ProcessModelResourceJob != null)
            {
                var processJob = CreateProcessModelJobViewModelTreeNode(job.BootstrappingProcessModelResourceJob?.ProcessModelResourceJob);
                if (processJob.ChildJobs != null)
                {
                    foreach (var childJob in processJob.ChildJobs)
                    {
                        yield return childJob;
                    }
                }
            }
        }

        private IJobViewModelTreeNode CreateProcessModelJobViewModelTreeNode(IProcessModelResourceJob processModelResourceJob)
        {
            // A null job gives a null node. Messages guards with ?., and GetChildJobViewModels
            // checks for null before calling.
            if (processModelResourceJob == null)
            {
                return null;
            }

            // Match dispatches on the job's variant: the first lambda handles a plain process job
            // and the second a process-and-publish job. Both view models get the shared provider
            // and time formatter.
            return processModelResourceJob.Match<IJobViewModelTreeNode>(
                processJob => new ProcessModelResourceJobViewModel(processJob, _processModelResourceJobViewModelProvider, _timeFormatter),
                processAndPublishJob => new ProcessAndPublishModelResourceJobViewModel(processAndPublishJob, _processModelResourceJobViewModelProvider, _timeFormatter));
        }
    }
}
