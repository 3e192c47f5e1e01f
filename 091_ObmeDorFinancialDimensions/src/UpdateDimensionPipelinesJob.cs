using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.ModelUpdating;
using Serilog;

namespace ObmeDor.FinancialDimensions;

/// <summary>
/// Updates the data source's pipelines once the dimension pipelines exist: the updater factory
/// decides per pipeline (the model as it stands when this job runs), the sorter puts dependencies
/// first, and a dependency-cycle check runs before the updates.
/// </summary>
public class UpdateDimensionPipelinesJob : AsyncBootstrappingJob
{
    private readonly UpdatePipelineJobsFactory _updatePipelineJobsFactory;
    private readonly IReadOnlyModel _model;
    private readonly IDependencyCycleDetector _dependencyCycleDetector;

    public UpdateDimensionPipelinesJob(UpdatePipelineJobsFactory updatePipelineJobsFactory, IReadOnlyModel model, IDependencyCycleDetector dependencyCycleDetector)
    {
        _updatePipelineJobsFactory = updatePipelineJobsFactory;
        _model = model;
        _dependencyCycleDetector = dependencyCycleDetector;
    }

    /// <summary>Null until the job has run.</summary>
    public UpdatePipelinesJob UpdatePipelinesJob { get; private set; }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    protected override async Task CreateChildrenAsync(ILogger logger, CancellationToken cancellationToken)
    {
        var updatePipelineJobs = (await _updatePipelineJobsFactory.CreateJobs(cancellationToken).ConfigureAwait(false)).ToList();
        UpdatePipelinesJob = new UpdatePipelinesJob(
            new DependencyCycleDetectionJob<IPipeline>(_dependencyCycleDetector, _model.AllPipelines), updatePipelineJobs);
    }

    protected override IEnumerable<IJob> BootstrappedChildren
    {
        get
        {
            if (UpdatePipelinesJob != null)
            {
                yield return UpdatePipelinesJob;
            }
        }
    }
}
