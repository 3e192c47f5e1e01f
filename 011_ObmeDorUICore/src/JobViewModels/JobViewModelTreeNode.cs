/*
 * Base of the view model node hierarchy: reads state and result from an IJobStateProvider and lets
 * subclasses show errors as warnings.
 */
using System.Collections.Generic;

namespace ObmeDor.UICore.JobViewModels
{
    public abstract class JobViewModelTreeNode : IJobResultViewModel
    {
        private IJobStateProvider JobStateProvider { get; }

        protected JobViewModelTreeNode(IJobStateProvider jobStateProvider)
        {
            JobStateProvider = jobStateProvider;
        }

        public JobStateViewModel State => JobStateProvider.State;

        public JobResultViewModel Result
        {
            get
            {
                var baseResult = JobStateProvider.Result;

                // Only Error is remapped: a subclass returning Warning from DisplayErrorsAs turns
                // an Error result into Warning, while Canceled and Success pass through.
                return DisplayErrorsAs == ErrorDisplayType.Warning && baseResult == JobResultViewModel.Error ?
                    JobResultViewModel.Warning :
                    baseResult;
            }
        }

        public abstract IEnumerable<IJobViewModelTreeNode> ChildJobs { get; }

        public virtual IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get { yield break; }
        }

        /// <summary>
        /// Subclasses override this to downgrade their errors.
        /// </summary>
        protected virtual ErrorDisplayType DisplayErrorsAs => ErrorDisplayType.Error;

        protected enum ErrorDisplayType
        {
            Error,
            Warning
        }
    }
}
