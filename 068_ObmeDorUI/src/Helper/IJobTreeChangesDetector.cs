/*
 * Declares comparing an older and a latest flattened job tree into a set of changes.
 */
namespace ObmeDor.UI.Helper;

public interface IJobTreeChangesDetector {
    JobTreeChanges DetectJobTreeChanges(FlattenedJobTree oldFlattenedJobTree, FlattenedJobTree latestFlattenedJobTree);
}
