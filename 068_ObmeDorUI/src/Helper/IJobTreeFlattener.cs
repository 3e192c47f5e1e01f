/*
 * Declares flattening a job tree starting from its root children view model.
 */
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Helper;

public interface IJobTreeFlattener {
    FlattenedJobTree CreateFlattenedJobTree(IJobChildrenViewModel jobTreeRootNode);
}
