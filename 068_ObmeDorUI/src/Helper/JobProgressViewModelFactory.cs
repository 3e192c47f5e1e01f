/*
 * Builds the two progress view models for a job tree: a full one from a single flattened tree, and
 * an incremental one holding only the differences between two trees. Both paths flatten through
 * the injected flattener. The incremental path then passes the previous and current flattened
 * trees to the changes detector, in that old-then-new order, and wraps the result with the
 * caller's sequence number.
 */
using Autofac.AttributeExtensions;
using ObmeDor.UI.Models;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Helper;

[SingleInstance(As = new[] { typeof(IJobProgressViewModelFactory) })]
public class JobProgressViewModelFactory : IJobProgressViewModelFactory
{
    private readonly IJobTreeFlattener jobTreeFlattener;
    private readonly IJobTreeChangesDetector jobTreeChangesDetector;

    public JobProgressViewModelFactory(IJobTreeFlattener jobTreeFlattener, IJobTreeChangesDetector jobTreeChangesDetector)
    {
        this.jobTreeFlattener = jobTreeFlattener;
        this.jobTreeChangesDetector = jobTreeChangesDetector;
    }

    public FullJobProgressViewModel CreateFullJobProgressViewModel(
        IJobViewModelTreeRootNode jobViewModel, 
        object extraInfo)
    {
        return FullJobProgressViewModel.Create(this.jobTreeFlattener.CreateFlattenedJobTree(jobViewModel), jobViewModel, extraInfo);
    }

    public IncrementalChangesJobProgressViewModel CreateChangedJobProgressViewModel(
        IJobViewModelTreeRootNode current, 
        IJobViewModelTreeRootNode previous,
        int sequenceNumber)
    {
        // Both trees are flattened again on every call, and nothing from an earlier call is
        // reused.
        var currentFlattenedJobTree = jobTreeFlattener.CreateFlattenedJobTree(current);
        var previousFlattentedJobTree = jobTreeFlattener.CreateFlattenedJobTree(previous);

        var jobViewModelChanges = jobTreeChangesDetector.DetectJobTreeChanges(previousFlattentedJobTree, currentFlattenedJobTree);
        return IncrementalChangesJobProgressViewModel.Create(jobViewModelChanges, sequenceNumber);
    }
}
