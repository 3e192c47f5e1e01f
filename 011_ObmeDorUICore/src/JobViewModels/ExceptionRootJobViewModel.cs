/*
 * Serves as a root view model when only an exception is known: always Finished with an Error
 * result, no child jobs, and a single message wrapping the exception.
 */
using System;
using System.Collections.Generic;

namespace ObmeDor.UICore.JobViewModels
{
    public class ExceptionRootJobViewModel : IJobViewModelTreeRootNode
    {
        private readonly Exception _exception;

        public ExceptionRootJobViewModel(Exception exception)
        {
            _exception = exception;
        }

        public JobStateViewModel State => JobStateViewModel.Finished;

        public JobResultViewModel Result => JobResultViewModel.Error;

        public IEnumerable<IJobViewModelTreeNode> ChildJobs => new IJobViewModelTreeNode[0];

        public IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            // The empty base id gives this message the id "Exception".
            get { yield return new JobExceptionViewModel(_exception, string.Empty); }
        }
    }
}
