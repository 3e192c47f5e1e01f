/*
 * Yields the child job view model tree nodes for a process model resource job.
 */
using System.Collections.Generic;
using ObmeDor.UI.Processing;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Models.Jobs
{
    public interface IProcessModelResourceJobViewModelProvider
    {
        IEnumerable<IJobViewModelTreeNode> GetChildJobViewModels(IProcessModelResourceJob job);
    }
}
