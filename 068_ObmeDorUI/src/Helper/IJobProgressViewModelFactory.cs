/*
 * Declares two view model builds from job trees. One is full and takes extra info; the other is
 * incremental, from current and previous trees with a sequence number.
 */
using ObmeDor.UI.Models;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Helper;

public interface IJobProgressViewModelFactory {
    FullJobProgressViewModel CreateFullJobProgressViewModel(IJobViewModelTreeRootNode jobViewModel, object extraInfo);

    IncrementalChangesJobProgressViewModel CreateChangedJobProgressViewModel(IJobViewModelTreeRootNode current, IJobViewModelTreeRootNode previous, int sequenceNumber);
}
