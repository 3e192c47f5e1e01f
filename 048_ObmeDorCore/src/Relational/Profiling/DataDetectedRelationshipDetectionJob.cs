/*
 * Detects relationships from profiled data asynchronously: candidates from the provider go to the
 * detector, and the results reach the importer one foreign-key group at a time, with the total
 * duration logged at debug level.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.Relational.Profiling
{
internal class DataDetectedRelationshipDetectionJob : AsyncJob, IRelationshipDetectionJob
{
    private IDataRelationshipDetector _relationshipDetector;
    private ICandidatesProvider<DataRelationshipDetectionCandidate> _candidatesProvider;
    private readonly IDetectedRelationshipImporter _detectedRelationshipImporter;

    public DataDetectedRelationshipDetectionJob(IDataRelationshipDetector relationshipDetector,
                                                ICandidatesProvider<DataRelationshipDetectionCandidate> candidatesProvider,
                                                IDetectedRelationshipImporter detectedRelationshipImporter)
    {
        _relationshipDetector = relationshipDetector;
        _candidatesProvider = candidatesProvider;
        _detectedRelationshipImporter = detectedRelationshipImporter;
    }

    /// <summary>
    /// Returns Continue rather than Fail, unlike the aggregate profiling job.
    /// </summary>
    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

    protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
    {
        var stopwatch = System.Diagnostics.Stopwatch.StartNew();
        logger.Debug("Starting relationship detection from profiled data");

        // ConfigureAwait(false) lets the remaining steps resume without the caller's
        // synchronization context.
        var detectedRelationships = await _relationshipDetector.DetectRelationships(_candidatesProvider.Candidates,
                                                                                    logger,
                                                                                    cancellationToken)
                                                               .ConfigureAwait(false);

        // Relationships sharing a ForeignKey reach Import in one call, in order of first
        // appearance: keys A, B, A give two calls, A with two items, then B.
        foreach (var group in detectedRelationships.GroupBy(d => d.ForeignKey))
            _detectedRelationshipImporter.Import(group.Key, group);

        stopwatch.Stop();
        // Only reached on success; if detection or import throws, no completion time is logged.
        logger.Debug("Relationship detection completed in {ElapsedTime}", stopwatch.Elapsed);
    }
}
}
