/*
 * Runs source relationship detection over the candidates from the provider, groups the detected
 * relationships by their foreign key pipeline, and hands each group to the importer. Detection
 * finishes completely before the first import call.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.Relational.Profiling
{
    internal class SourceRelationshipDetectionJob : AsyncJob, IRelationshipDetectionJob
    {
        private ISourceRelationshipDetector relationshipDetector;
        private ICandidatesProvider<SourceRelationshipDetectionCandidate> candidatesProvider;
        private IDetectedRelationshipImporter detectedRelationshipImporter;

        public SourceRelationshipDetectionJob
        (
            ISourceRelationshipDetector relationshipDetector,
            ICandidatesProvider<SourceRelationshipDetectionCandidate> candidatesProvider,
            IDetectedRelationshipImporter detectedRelationshipImporter
        )
        {
            this.relationshipDetector = relationshipDetector;
            this.candidatesProvider = candidatesProvider;
            this.detectedRelationshipImporter = detectedRelationshipImporter;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

        protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
        {
            // The async sequence is fully materialised first because GroupBy needs every item. The
            // cancellation token applies to that enumeration only. Each group key is the
            // ForeignKey pipeline, so the importer gets, per pipeline, all relationships in which
            // it is the foreign side.
            foreach (IGrouping<ObmeDor.Core.DomainModel.Pipelines.IPipeline, ObmeDor.Core.DomainModel.Pipelines.IDetectedRelationship> d in
                    (await relationshipDetector
                        .DetectRelationships(candidatesProvider.Candidates)
                        .ToListAsync(cancellationToken)
                        .ConfigureAwait(false))
                    .GroupBy(d => d.ForeignKey))
            {
                detectedRelationshipImporter.Import(d.Key, d);
            }
        }
    }
}
