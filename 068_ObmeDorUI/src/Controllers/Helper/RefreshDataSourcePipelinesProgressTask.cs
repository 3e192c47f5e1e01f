/*
 * Wraps a dependency-cycle-checking data source pipeline refresh job as a progress task with a
 * dispatch id given at construction. CreateViewModel builds the view model tree through the root
 * factory. It passes that factory the job held by the base class, the nested refresh job view
 * model factory and the time formatter.
 */
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Controllers.Helper;

public class RefreshDataSourcePipelinesProgressTask : JobProgressTask<IRefreshDataSourcePipelinesJob<DependencyCycleCheckingRefreshPipelinesSchemasJob>>
{
    private readonly IRefreshDataSourcePipelinesJobViewModelFactory _rootJobViewModelFactory;
    private readonly IRefreshDataSourcePipelinesRefreshJobViewModelFactory<DependencyCycleCheckingRefreshPipelinesSchemasJob> _refreshJobViewModelFactory;
    private readonly ITimeFormatter _timeFormatter;

    public RefreshDataSourcePipelinesProgressTask(IRefreshDataSourcePipelinesJob<DependencyCycleCheckingRefreshPipelinesSchemasJob> job, IRefreshDataSourcePipelinesJobViewModelFactory rootJobViewModelFactory, IRefreshDataSourcePipelinesRefreshJobViewModelFactory<DependencyCycleCheckingRefreshPipelinesSchemasJob> refreshJobViewModelFactory, ITimeFormatter timeFormatter, string dispatchId) : base(job)
    {
        _rootJobViewModelFactory = rootJobViewModelFactory;
        _refreshJobViewModelFactory = refreshJobViewModelFactory;
        _timeFormatter = timeFormatter;
        // The dispatch id is set once here; the getter-only property can't change afterwards.
        DispatchId = dispatchId;
    }

    public override string DispatchId { get; }

    public override IJobViewModelTreeRootNode CreateViewModel()
    {
        // Job is the instance handed to the base constructor.
        return _rootJobViewModelFactory.CreateViewModel(Job, _refreshJobViewModelFactory, _timeFormatter);
    }
}
