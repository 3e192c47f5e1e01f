/*
 * Root node for a model processing run. Its child job nodes are delegated to the injected
 * provider, and its only message is the last-publish timestamp of the same job.
 */
using System;
using System.Collections.Generic;
using ObmeDor.UICore.JobViewModels;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Jobs;

namespace ObmeDor.UI.Models.Jobs
{
    public class ProcessModelResourceJobViewModel : JobViewModel
    {
        private readonly ProcessModelResourceJob _job;
        private readonly IProcessModelResourceJobViewModelProvider _jobViewModelProvider;

        public override IEnumerable<IJobViewModelTreeNode> ChildJobs => _jobViewModelProvider.GetChildJobViewModels(_job);
        public override Enum Code => ProcessModelJobCode.ProcessModel;
        public override string Id => GetType().ToString();

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                // Builds a new message node on each enumeration; it reads the job's publish time
                // when it is formatted.
                yield return new LastPublishTimestampMessageViewModel(_job);
            }
        }
    }
}
