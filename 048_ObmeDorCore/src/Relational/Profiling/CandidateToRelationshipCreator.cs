/*
 * Turns scored column-pair candidates into detected relationships between pipelines. Candidates
 * are grouped per from/to pipeline pair. For each key column of the target pipeline, the
 * highest-scoring candidate is picked. The pair becomes a relationship only if every key column
 * got a candidate and no source column is used twice. Its score is the average of the chosen
 * scores, and results below the detection cutoff in the options are dropped.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Text;
using Autofac.AttributeExtensions;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

namespace ObmeDor.Core.Relational.Profiling
{
  [SingleInstance(As = new [] { typeof(ICandidateToRelationshipCreator) })]
  class CandidateToRelationshipCreator : ICandidateToRelationshipCreator
  {
    // Returns a new list. Groups failing either check are logged at debug level and skipped,
    // without throwing.
    public IEnumerable<IDetectedRelationship> CreateRelationshipsFromLikelyCandidates(IEnumerable<ScoredRelationshipCandidate> scoredCandidates,
      RelationshipDetectionOptions options, ILogger logger)
    {
      var relationships = new List<IDetectedRelationship>();
      foreach (var candidatesForRelationship in scoredCandidates.GroupBy(RelationshipGroupName))
      {
        var fromPipeline = candidatesForRelationship.First().FromPipeline;
        var toPipeline = candidatesForRelationship.First().ToPipeline;
        // Key columns come from the target pipeline's staging schema, so a relationship must cover
        // the target's whole key.
        var pkColumns = toPipeline.Loader.StagingSchema.Columns.Where(pkCol => toPipeline.Loader.IsKey(pkCol.Id)).ToList();

        var candidateList = candidatesForRelationship.ToList();
        // Holds at most one candidate per key column, in key column order. Key columns with no
        // candidate are dropped, which leaves this list shorter than pkColumns.
        var chosenCandidates = GetBestColumnMappingCandidates(pkColumns, candidateList).ToList();
        // With no key columns the chosen list is empty, and the match fails so no relationship is
        // scored.
        if (!CandidatesMatchToColumns(pkColumns, chosenCandidates))
        {
          logger.Debug("Relationship from {From} to {To} not added because it doesn't map ({ChosenCandidates}) to all of the key columns ({KeyColumns})", 
            fromPipeline.Name.Display.Value, toPipeline.Name.Display.Value, chosenCandidates.Select(c => c.FromColumn.Name.Database).Join(", "), pkColumns.Select(c => c.Name.Database).Join(", "));
          continue;
        }
        else if(!CandidatesMapFromUniqueColumns(chosenCandidates))
        {
          logger.Debug("Relationship from {From} to {To} not added because it maps the same column multiple times ({ChosenCandidates}))",
            fromPipeline.Name.Display.Value, toPipeline.Name.Display.Value, chosenCandidates.Select(c => c.FromColumn.Name.Database).Join(", "));
          continue;
        }

        relationships.Add(new DetectedRelationship(fromPipeline, toPipeline, RelationshipOrigin.FromProfiling,
          GetDetectionScore(chosenCandidates), name: null, mappings: GetMappings(chosenCandidates)));
      }
      // Example: chosen scores 0.9 and 0.7 average to 0.8, so with a detected cutoff of 0.85 that
      // relationship is removed here.
      return relationships.Where(r => r.DetectionScore >= options.RollupCutoff.Detected).ToList();
    }

    static bool CandidatesMapFromUniqueColumns(IReadOnlyList<ScoredRelationshipCandidate> chosenCandidates)
    {
      // Compares source columns by display name. If one source column is the best match for two
      // key columns, the distinct count falls below the list count and the group is rejected.
      return chosenCandidates.DistinctBy(c => c.FromColumn.Name.Display.Value).Count() == chosenCandidates.Count;
    }

    static string RelationshipGroupName(ScoredRelationshipCandidate candidate)
    {
      // The key holds both pipeline ids in order, so candidates pointing opposite ways between the
      // same two pipelines land in separate groups.
      return $"from__{candidate.FromPipeline.Id}__to__{candidate.ToPipeline.Id}";
    }

    static IEnumerable<ScoredRelationshipCandidate> GetBestColumnMappingCandidates(IEnumerable<IColumn> toColumns, IEnumerable<ScoredRelationshipCandidate> candidates)
    {
      // Candidates are matched to key columns by display name, not by column id.
      var candidatesByToColumn = candidates.ToLookup(g => g.ToColumn.Name.Display.Value);
      return
        toColumns.Select(toCol => candidatesByToColumn[toCol.Name.Display.Value])
          .Select(GetBestCandidate).NotNull();
    }

    static ScoredRelationshipCandidate GetBestCandidate(IEnumerable<ScoredRelationshipCandidate> candidates)
    {
      // OrderByDescending is stable, so on equal scores the earliest candidate wins. An empty
      // group yields null, which the caller filters out.
      return candidates.OrderByDescending(c => c.Score).FirstOrDefault();
    }

    static bool CandidatesMatchToColumns(IReadOnlyList<IColumn> toColumns, IReadOnlyList<ScoredRelationshipCandidate> candidates)
    {
      // A count mismatch means some key column had no candidate. The zero check rejects a target
      // with no key columns.
      if (toColumns.Count != candidates.Count || candidates.Count == 0)
      {
        return false;
      }
      return candidates.All(candidate => toColumns.Any(to => to.Name.Display == candidate.ToColumn.Name.Display));
    }

    static IEnumerable<IDetectedRelationshipMapping> GetMappings(IEnumerable<ScoredRelationshipCandidate> chosenCandidates)
    {
      return
        chosenCandidates.Select(
          c =>
            new DetectedRelationshipMapping(
              new FlexibleRelationshipForeignKeyColumnClauseExpression(new LocalColumnReference(c.FromColumn)),
              new FlexibleRelationshipPrimaryKeyColumnClauseExpressionState(new ColumnReferenceState(c.ToColumn))))
          .ToList();
    }

    static double GetDetectionScore(IReadOnlyList<ScoredRelationshipCandidate> candidates)
    {
      return candidates.Average(c => c.Score);
    }
  }
}
