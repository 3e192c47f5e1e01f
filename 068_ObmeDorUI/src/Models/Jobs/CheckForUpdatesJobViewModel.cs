/*
 * Presents the check-for-model-updates job as a tree node: its messages mirror the wrapped job's
 * message list in order, and one exception node follows them when the job's Exception is set.
 */
using System;
using System.Collections.Generic;
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Processing;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Models.Jobs
{
    public class CheckForUpdatesJobViewModel : JobViewModel
    {
        private CheckForUpdatesJob _job;

        public override string Id => GetType().ToString();

        public override Enum Code { get; } = ProcessModelJobCode.CheckForModelUpdates;

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                for (int i = 0; i < _job.Messages.Count; i++)
                    yield return new JobMessageViewModel(Id + i, _job.Messages[i]);

                if (_job.Exception != null)
                    yield return new JobExceptionViewModel(_job.Exception, Id);
            }
        }
    }
}
