/*
 * Builds relationship candidates between two pipelines by pairing every column on the from side
 * with every column on the to side. The pairing only happens when the pipeline judge accepts the
 * pipeline pair, and only pairs the column judge accepts are kept. Each kept pair becomes a
 * RelationshipCandidate with both pipelines, their database names and whether each column is a key
 * in its pipeline. The result is lazy, so judges, key checks and name lookups run only when the
 * caller enumerates it.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Relational.Profiling
{
    internal class PipelinePairRelationshipCandidateDetector : IPipelinePairRelationshipCandidateDetector
    {
        private IShouldDetectDataRelationshipBetweenPipelinesJudge pipelinesJudge;
        private IShouldDetectDataRelationshipBetweenColumnsJudge columnsJudge;

        public PipelinePairRelationshipCandidateDetector(
            IShouldDetectDataRelationshipBetweenPipelinesJudge shouldDetectDataRelationshipBetweenPipelinesJudge,
            IShouldDetectDataRelationshipBetweenColumnsJudge shouldDetectDataRelationshipBetweenColumnsJudge)
        {
            this.pipelinesJudge = shouldDetectDataRelationshipBetweenPipelinesJudge;
            this.columnsJudge = shouldDetectDataRelationshipBetweenColumnsJudge;
        }

        public IEnumerable<RelationshipCandidate> DetectRelationshipCandidates(
            IPipeline fromPipeline,
            IEnumerable<IColumn> fromColumns,
            IPipeline toPipeline,
            IEnumerable<IColumn> toColumns)
        {
            // Captured by the lambdas below as a per-call cache of database names by pipeline id,
            // so DerivedPipelineName is not re-read for every candidate pair; it is filled during
            // enumeration, not here.
            Dictionary<DomainObjectId, DatabaseName> pipelineNames = new Dictionary<DomainObjectId, DatabaseName>();

            // When the pipeline judge refuses, no column is examined and an empty sequence comes
            // back.
            if (pipelinesJudge.ShouldDetectDataRelationship(fromPipeline, toPipeline))
            {
                // Cross product of the two column lists: 3 from columns and 4 to columns give 12
                // pairs, each passed to the column judge. The first element of each pair plays the
                // foreign key and the second the primary key.
                return
                    (
                        from fk in fromColumns
                        from pk in toColumns
                        select new
                        {
                            Fk = fk,
                            Pk = pk
                        }
                    )
                    .Where
                    (
                        candidatePair => columnsJudge.ShouldDetectDataRelationship(candidatePair.Fk, candidatePair.Pk)
                    )
                    .Select
                    (
                        candidatePair => new RelationshipCandidate
                            (
                                fromPipeline,
                                DatabaseNameFor(fromPipeline, pipelineNames),
                                candidatePair.Fk,
                                fromPipeline.IsKey(candidatePair.Fk.Id),
                                toPipeline,
                                DatabaseNameFor(toPipeline, pipelineNames),
                                candidatePair.Pk,
                                toPipeline.IsKey(candidatePair.Pk.Id)
                            )
                    );
            }

            return Enumerable.Empty<RelationshipCandidate>();
        }

        /// <summary>
        /// Keyed by pipeline id, so the from and to pipelines get separate entries unless they
        /// share an id; the name is read through the factory only when no entry exists yet.
        /// </summary>
        private static DatabaseName DatabaseNameFor(
            IPipeline pipeline,
            IDictionary<DomainObjectId, DatabaseName> pipelineNames)
        {
            return
                pipelineNames.GetOrCreateNew
                (
                    pipeline.Id,
                    () => pipeline.DerivedPipelineName.Database
                );
        }
    }
}
