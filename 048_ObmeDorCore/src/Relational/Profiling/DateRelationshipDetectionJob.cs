/*
 * Synchronously runs date relationship detection over the whole model: the detector matches the
 * provider's candidates against the model's date pipelines, and each foreign-key group of results
 * goes to the importer.
 */
using System.Linq;
using System.Threading;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using Serilog;

namespace ObmeDor.Core.Relational.Profiling
{
internal class DateRelationshipDetectionJob : Job, IRelationshipDetectionJob
{
    private readonly IReadOnlyModel _model;
    private readonly IDateRelationshipDetector _relationshipDetector;
    private readonly ICandidatesProvider<IDateRelationshipDetectionCandidate> _candidatesProvider;
    private readonly IDetectedRelationshipImporter _detectedRelationshipImporter;

    public DateRelationshipDetectionJob(IReadOnlyModel model,
                                        IDateRelationshipDetector relationshipDetector,
                                        ICandidatesProvider<IDateRelationshipDetectionCandidate> candidatesProvider,
                                        IDetectedRelationshipImporter detectedRelationshipImporter)
    {
        _model = model;
        _relationshipDetector = relationshipDetector;
        _candidatesProvider = candidatesProvider;
        _detectedRelationshipImporter = detectedRelationshipImporter;
    }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

    protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
    {
        // With the DateRelationshipDetector shown here the result is a deferred query, so the
        // detection work actually runs when GroupBy first enumerates it below, still inside this
        // method.
        var detectedRelationships = _relationshipDetector.DetectRelationships(_model, _candidatesProvider.Candidates);

        // GroupBy reads all results before the first Import call, so an exception during detection
        // means no group is imported.
        foreach (var group in detectedRelationships.GroupBy(d => d.ForeignKey))
            _detectedRelationshipImporter.Import(group.Key, group);
    }
}
}
