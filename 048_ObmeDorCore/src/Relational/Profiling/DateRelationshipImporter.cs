/*
 * Detects date relationships for a single date column of a foreign-key pipeline and imports what
 * was found. The detector receives one candidate made from that pipeline and column. Its results
 * go straight to the relationship importer, which returns the resulting relationship states.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Relational.Profiling
{
    internal class DateRelationshipImporter : IDateRelationshipImporter
    {
        private readonly DomainModel.IReadOnlyModel model;
        private readonly IDateRelationshipDetector dateRelationshipDetector;
        private readonly IDetectedRelationshipImporter relationshipImporter;

        public DateRelationshipImporter(DomainModel.IReadOnlyModel model, IDateRelationshipDetector dateRelationshipDetector,
            IDetectedRelationshipImporter relationshipImporter)
        {
            this.model = model;
            this.dateRelationshipDetector = dateRelationshipDetector;
            this.relationshipImporter = relationshipImporter;
        }

        public IReadOnlyList<IRelationshipState> ImportForColumn(IPipeline fkPipeline, ColumnId dateColumn)
        {
            // Wraps the pipeline and its single column into one candidate, so detection is limited
            // to that column.
            var detectedRelationships = dateRelationshipDetector.DetectRelationships(model, [new SpecificDateRelationshipDetectionCandidate(fkPipeline, [dateColumn])]);
            return relationshipImporter.Import(fkPipeline, detectedRelationships);
        }
    }
}
