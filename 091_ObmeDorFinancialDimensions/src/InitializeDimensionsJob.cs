using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using Serilog;

namespace ObmeDor.FinancialDimensions;

/// <summary>
/// Asks the connector for the jobs of the selected dimensions when it runs (the selection is read
/// from the source then), and runs them one after the other.
/// </summary>
public class InitializeDimensionsJob : AsyncBootstrappingJob
{
    private readonly IInitializeDimensionJobsFactory _initializeDimensionJobsFactory;

    public InitializeDimensionsJob(IInitializeDimensionJobsFactory initializeDimensionJobsFactory)
    {
        _initializeDimensionJobsFactory = initializeDimensionJobsFactory;
    }

    /// <summary>Empty until the job has run.</summary>
    public IReadOnlyList<IInitializeDimensionJob> InitializeDimensionJobs { get; private set; } = [];

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    protected override async Task CreateChildrenAsync(ILogger logger, CancellationToken cancellationToken)
    {
        InitializeDimensionJobs = await _initializeDimensionJobsFactory.CreateJobs(cancellationToken).ConfigureAwait(false);
    }

    protected override IEnumerable<IJob> BootstrappedChildren => InitializeDimensionJobs;
}
