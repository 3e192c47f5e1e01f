/*
 * Represents the process-only model resource job in the job tree. The base JobViewModel supplies
 * state and timing, the shared provider builds the child steps, and the only message is the last
 * publish timestamp.
 */
using System;
using System.Collections.Generic;
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Processing;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;
using ValidationRuleSet =
    ObmeDor.Core.DomainModel.Processing.IValidationJob<ObmeDor.Core.DomainModel.Validation.Model.
        IModelRuleSet>;


namespace ObmeDor.UI.Models.Jobs.Processing
{
    public class ProcessModelResourceJobViewModel : JobViewModel
    {
        private readonly ProcessModelResourceJob processModelJob;
        private readonly IProcessModelResourceJobViewModelProvider childJobViewModelProvider;

        public ProcessModelResourceJobViewModel(ProcessModelResourceJob job, IProcessModelResourceJobViewModelProvider childJobViewModelProvider, ITimeFormatter timeFormatter)
            : base(job, timeFormatter)
        {
            this.processModelJob = job;
            this.childJobViewModelProvider = childJobViewModelProvider;
        }

        /// <summary>
        /// Built on every read from the job's current sub-jobs. The provider skips the
        /// update-published-model step for this kind of job.
        /// </summary>
        public override IEnumerable<IJobViewModelTreeNode> ChildJobs => this.childJobViewModelProvider.GetChildJobViewModels(this.processModelJob);

        public override Enum Code => ProcessModelJobCode.ProcessModel;
        public override string Id => this.GetType().ToString();

        /// <summary>
        /// There is always exactly one message, whatever the job state. The message view model
        /// receives the whole job.
        /// </summary>
        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get { yield return new LastPublishTimestampMessageViewModel(this.processModelJob); }
        }
    }
}
