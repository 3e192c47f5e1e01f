/*
 * Internal step that turns scored relationship candidates into detected relationships under the
 * given detection options.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Relational.Profiling
{
    internal interface ICandidateToRelationshipCreator
    {
        /// <summary>
        /// MustUseReturnValue marks the returned sequence as one callers must consume.
        /// </summary>
        [MustUseReturnValue]
        IEnumerable<IDetectedRelationship> CreateRelationshipsFromLikelyCandidates(
            IEnumerable<ScoredRelationshipCandidate> scoredCandidates,
            RelationshipDetectionOptions options, ILogger logger);
    }
}
