/*
 * Wraps the post-process cleanup job for the job tree. The base JobViewModel supplies state and
 * timing, and this class adds a fixed code, an Id taken from the runtime type name, and an
 * exception message only when the job has failed.
 */
using System;
using System.Collections.Generic;
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Processing;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.Processing
{
    public class PostProcessCleanupJobViewModel : JobViewModel
    {
        private readonly PostProcessCleanupJob postProcessCleanupJob;

        public PostProcessCleanupJobViewModel(PostProcessCleanupJob job, ITimeFormatter timeFormatter)
            : base(job, timeFormatter)
        {
            this.postProcessCleanupJob = job;
        }

        /// <summary>
        /// Because the Id comes from the type name, all instances of this type share one Id.
        /// </summary>
        public override string Id => this.GetType().ToString();

        public override Enum Code => ProcessModelJobCode.PostProcessCleanup;

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                // With no exception, the iterator yields nothing and the message list is empty.
                if (this.postProcessCleanupJob.Exception != null)
                {
                    yield return new JobExceptionViewModel(this.postProcessCleanupJob.Exception, this.Id);
                }
            }
        }
    }
}
