/*
 * Presents the post-process cleanup step as a job node whose only possible message is the cleanup
 * job's exception. Id is the type name alone, so every instance shares one Id.
 */
using System;
using System.Collections.Generic;
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Processing;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Models.Jobs
{
    public class PostProcessCleanupJobViewModel: JobViewModel
    {
        private PostProcessCleanupJob _postProcessCleanupJob;

        public override string Id => GetType().ToString();
        public override Enum Code => ProcessModelJobCode.PostProcessCleanup;

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                // Nothing is yielded when the cleanup job has no exception.
                if (_postProcessCleanupJob.Exception != null)
                {
                    yield return new JobExceptionViewModel(_postProcessCleanupJob.Exception, Id);
                }
            }
        }
    }
}
