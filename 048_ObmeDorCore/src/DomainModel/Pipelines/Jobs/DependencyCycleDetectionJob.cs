using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

/// <summary>
/// Job which will detect any dependency cycles in the supplied dependency graph.
/// </summary>
public class DependencyCycleDetectionJob<T> : Job where T : class, IHasDependencies<T>
{
    /// <summary>
    /// The detector is asked about cycles reachable from these roots only; nodes not reachable from
    /// any root are never examined.
    /// </summary>
    private readonly IDependencyCycleDetector _dependencyCycleDetector;
    private readonly IReadOnlyList<T> _dependencyRoots;

    /// <summary>
    /// Initializes a new instance of the <see cref="DependencyCycleDetectionJob{T}"/> class. 
    /// </summary>
    /// <param name="dependencyCycleDetector">The <see cref="IDependencyCycleDetector"/> that will be used to check for dependency cycles.</param>
    /// <param name="dependencyRoots">The dependency graph roots to check.</param>
    public DependencyCycleDetectionJob(IDependencyCycleDetector dependencyCycleDetector, IReadOnlyList<T> dependencyRoots)
    {
        _dependencyCycleDetector = dependencyCycleDetector;
        _dependencyRoots = dependencyRoots;
    }

    /// <summary>
    /// Gets the <see cref="DependencyCycle{T}"/> detected by the job.
    /// </summary>
    public DependencyCycle<T> DependencyCycle { get; private set; }

    /// <summary>
    /// Gets a value indicating whether any dependency cycles have been detected by the job.
    /// </summary>
    public bool HasDependencyCycles => DependencyCycle != null;

    /// <summary>
    /// Gets the error behavior for the job.
    /// </summary>
    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    /// <summary>
    /// Gets a value indicating whether the job is in error.
    /// </summary>
    protected override bool IsInError => HasDependencyCycles;

    /// <summary>
    /// Performs the main job operation.
    /// </summary>
    /// <param name="logger">The logger to log traces, diagnostics and debug info to.</param>
    /// <param name="cancellationToken">The <see cref="System.Threading.CancellationToken"/> to cancel the operation.</param>
    protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
    {
        // Only the first detected cycle is kept, so one cycle is enough to put the job in error
        // and later cycles are not reported. With no roots, or no cycles, this stays null and the
        // job is not in error.
        DependencyCycle = _dependencyCycleDetector.DetectDependencyCycles(_dependencyRoots).FirstOrDefault();
    }
}
