/*
 * Declares snapshotting a job tree root using a string-keyed concurrent dictionary of job view
 * model snapshots, which permits access from several threads.
 */
using System.Collections.Concurrent;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Helper;

public interface IJobTreeSnapshotter {
    JobTreeViewModelRootNodeSnapshot SnapshotJobTree(IJobViewModelTreeRootNode rootNode, ConcurrentDictionary<string, JobViewModelSnapshot> jobViewModelSnapshots);
}
