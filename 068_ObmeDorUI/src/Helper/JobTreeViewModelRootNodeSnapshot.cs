/*
 * Holds a job tree root's state, result, child jobs and messages as getter-only properties that
 * the constructor assigns once.
 */
using ObmeDor.UICore.JobViewModels;
using System.Collections.Generic;

namespace ObmeDor.UI.Helper {
    public class JobTreeViewModelRootNodeSnapshot
        : IJobViewModelTreeRootNode
    {
        public JobTreeViewModelRootNodeSnapshot(
            JobStateViewModel state,
            JobResultViewModel result,
            IReadOnlyList<JobViewModelSnapshot> childJobs,
            IReadOnlyList<IJobMessageViewModelTreeNode> messages)
        {
            State = state;
            Result = result;
            ChildJobs = childJobs;
            Messages = messages;
        }

        public JobStateViewModel State { get; }

        public JobResultViewModel Result { get; }

        /// <summary>
        /// Input must be a list of JobViewModelSnapshot, but it is exposed through the wider tree
        /// node interface.
        /// </summary>
        public IEnumerable<IJobViewModelTreeNode> ChildJobs { get; }

        public IEnumerable<IJobMessageViewModelTreeNode> Messages { get; }
    }
}
