/*
 * Represents the combined process-and-publish job in the job tree. The base JobViewModel handles
 * state and timing. The child list is delegated to the provider, which builds it from the job's
 * sub-jobs.
 */
using System;
using System.Collections.Generic;
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Processing;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.Processing
{
    public class ProcessAndPublishModelResourceJobViewModel : JobViewModel
    {
        private readonly ProcessAndPublishModelResourceJob processAndPublishJob;
        private readonly IProcessModelResourceJobViewModelProvider childJobViewModelProvider;

        public ProcessAndPublishModelResourceJobViewModel(ProcessAndPublishModelResourceJob job, IProcessModelResourceJobViewModelProvider childJobViewModelProvider, ITimeFormatter timeFormatter)
            : base(job, timeFormatter)
        {
            this.processAndPublishJob = job;
            this.childJobViewModelProvider = childJobViewModelProvider;
        }

        /// <summary>
        /// The provider is called on every read and its result is not cached, so the children match
        /// the job's current sub-jobs.
        /// </summary>
        public override IEnumerable<IJobViewModelTreeNode> ChildJobs => this.childJobViewModelProvider.GetChildJobViewModels(this.processAndPublishJob);

        public override Enum Code => ProcessModelJobCode.ProcessAndPublishModel;
        /// <summary>
        /// Taken from the type name, so every instance has the same Id.
        /// </summary>
        public override string Id => this.GetType().ToString();
    }
}
