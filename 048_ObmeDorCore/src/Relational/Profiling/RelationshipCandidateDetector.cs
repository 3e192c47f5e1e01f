/*
 * Finds candidate key relationships between pipelines and scores profiled candidates.
 * RelationshipCandidateDetector makes two passes: first the given pipelines are checked as the
 * referencing side against every regular pipeline, then the regular pipelines missing from the
 * given list are checked against the given ones. In both passes, pipelines fed from the
 * foreign-key table of a declared data source relationship are dropped from the referencing side.
 * Each surviving pair goes to the pair detector with the referenced pipeline's staging key
 * columns. RelationshipCandidateScorer maps each candidate's data, naming and value-ratio scores
 * onto a shared scale and returns their weighted average.
 */
namespace ObmeDor.Core.Relational.Profiling {
    using ObmeDor.Core.DomainModel;
    using ObmeDor.Core.DomainModel.Pipelines;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Pelvazo.Collections;
    using Pelvazo.Primitives;
    using Pelvazo.Text;

    /// <summary>
    /// Holds a snapshot of the model's pipelines taken at construction, so pipelines added to the
    /// model later are not found by id or by source table.
    /// </summary>
    internal class RelationshipCandidateDetector : IRelationshipCandidateDetector {
        private readonly IPipelinePairRelationshipCandidateDetector _pipelinePairRelationshipCandidateDetector;
        private readonly IPipelineTypeJudge _pipelineTypeJudge;
        private readonly IReadOnlyModel _model;
        private readonly IFromDataSourcePipelineLookup _fromDataSourcePipelineLookup;

        private readonly IReadOnlyDictionary<DomainObjectId, IPipeline> _pipelinesById;

        public RelationshipCandidateDetector(IReadOnlyModel model, IPipelinePairRelationshipCandidateDetector pipelinePairRelationshipCandidateDetector, IPipelineTypeJudge pipelineTypeJudge) {
            _pipelinePairRelationshipCandidateDetector = pipelinePairRelationshipCandidateDetector;
            _pipelineTypeJudge = pipelineTypeJudge;
            _model = model;

            // ToDictionary throws if two pipelines share an Id, so the model must hold unique ids.
            _pipelinesById = model.AllPipelines.ToDictionary(p => p.Id);
            _fromDataSourcePipelineLookup = new FromDataSourcePipelineLookup(_model.AllPipelines);
        }

        /// <summary>
        /// Output is the concatenation of both passes; a pipeline pair can be reported in each
        /// direction, once per pass.
        /// </summary>
        public IReadOnlyList<RelationshipCandidate> DetectRelationshipCandidates(IReadOnlyList<DataRelationshipDetectionCandidate> pipelines, IReadOnlyList<DataSourceRelationship> dataSourceRelationships) {
            //figure out if any of the specified pipelines are actually a foreign key pointing to a data source relationship
            IReadOnlyList<DataRelationshipDetectionCandidate> PipelinesExcludingDsRelationshipFks = PipelinesExcludingSourceRelationshipFks(dataSourceRelationships, pipelines, _fromDataSourcePipelineLookup);

            //also, add regular pipes to FK candidates
            IReadOnlyList<DataRelationshipDetectionCandidate> fkCandidates = _model.AllPipelines
                .Where(_pipelineTypeJudge.IsRegularPipeline)
                .Select(c => new DataRelationshipDetectionCandidate(c, false))
                .ToList();
            //get the difference of the fk candidates and everything else.
            IReadOnlyList<DataRelationshipDetectionCandidate> pKcandidates = fkCandidates.Except(pipelines,
                    new LambdaComparer<DataRelationshipDetectionCandidate>(
                        (a, b) => Equals(a.Pipeline, b.Pipeline),
                        p => p.Pipeline.GetHashCode()))
                .ToList();

            //compare our new FK candidates against everything else to make sure they also aren't an FK
            IReadOnlyList<DataRelationshipDetectionCandidate> PKcandidatesExcludingDsRelationshipFks = PipelinesExcludingSourceRelationshipFks(dataSourceRelationships, pKcandidates, _fromDataSourcePipelineLookup);


            // First pass: every regular pipeline is a target, including ones also in the given
            // list; self-pairs are skipped later, and these targets are never marked
            // ForeignKeyOnly, so none is skipped.
            List<RelationshipCandidate> ret = new List<RelationshipCandidate>();
            //get the candidate FKs, and compare against the candidate PKs.
            ret.AddRange(DetectCandidates(
                PipelinesExcludingDsRelationshipFks,
                fkCandidates
                ));

            //get the candidate PKs, and compare against the candidate FKs.
            ret.AddRange(DetectCandidates(
                PKcandidatesExcludingDsRelationshipFks,
                pipelines
                ));

            return ret;
        }

        /// <summary>
        /// Tries every referencing and target pair, so the work grows with the product of the two
        /// list sizes.
        /// </summary>
        private IReadOnlyList<RelationshipCandidate> DetectCandidates(IReadOnlyList<DataRelationshipDetectionCandidate> fkCandidates, IReadOnlyList<DataRelationshipDetectionCandidate> pkCandidates) {
            List<RelationshipCandidate> ret = new List<RelationshipCandidate>();

            foreach (DataRelationshipDetectionCandidate fkPipe in fkCandidates) {
                //never want a table pointing to itself.
                foreach (DataRelationshipDetectionCandidate pkPipe in pkCandidates.Where(p => !Equals(fkPipe.Pipeline, p.Pipeline))) {
                    // A candidate flagged ForeignKeyOnly may only be the referencing side, never
                    // the target.
                    if (pkPipe.ForeignKeyOnly) {
                        continue;
                    }

                    IEnumerable<RelationshipCandidate> detectedRelationship = DetectCandidates(
                        fkPipe,
                        pkPipe);

                    ret.AddRange(detectedRelationship);
                }
            }

            return ret;
        }

        private IEnumerable<RelationshipCandidate> DetectCandidates(DataRelationshipDetectionCandidate fkCandidate, DataRelationshipDetectionCandidate pkCandidate) {
            // The pipelines are re-read from the id map, so the pair detector gets the model's
            // instances rather than those held by the candidates.
            IPipeline fkPipeline = _pipelinesById.Get(fkCandidate.Pipeline.Id);
            IPipeline pkPipeline = _pipelinesById.Get(pkCandidate.Pipeline.Id);

            // When either lookup yields null, the pair adds nothing instead of failing the whole
            // detection.
            if (fkPipeline == null || pkPipeline == null) {
                return Array.Empty<RelationshipCandidate>();
            }

            // Referencing columns are whatever the candidate carries, while target columns are
            // only the staging schema columns that the target's loader reports as key.
            IReadOnlyList<IColumn> fkColumns = fkCandidate.Columns;
            IEnumerable<IColumn> pkColumns = pkPipeline.Loader.StagingSchema.Columns
                .Where(c => pkPipeline.Loader.IsKey(c.Id))
                .ToList();

            IEnumerable<RelationshipCandidate> detectedCandidates = _pipelinePairRelationshipCandidateDetector.DetectRelationshipCandidates(fkPipeline, fkColumns, pkPipeline, pkColumns);

            return detectedCandidates;
        }

        /// <summary>
        /// Works on a copy, so the caller's list is not changed; with no relationships the copy
        /// comes back unchanged.
        /// </summary>
        private static IReadOnlyList<DataRelationshipDetectionCandidate> PipelinesExcludingSourceRelationshipFks(IReadOnlyList<DataSourceRelationship> dataSourceRelationships, IReadOnlyList<DataRelationshipDetectionCandidate> pipelines, IFromDataSourcePipelineLookup fromDataSourcePipelineLookup) {
            List<DataRelationshipDetectionCandidate> PipelinesExcludingDsRelationshipFks = new List<DataRelationshipDetectionCandidate>(pipelines);
            foreach (DataSourceRelationship dataSourceRelationship in dataSourceRelationships) {
                IEnumerable<IPipeline> pipelinesFromTable = fromDataSourcePipelineLookup.GetPipelinesFromTable(dataSourceRelationship.DataSourceId, dataSourceRelationship.Relationship.ForeignKey);
                // Removes a candidate when its pipeline reads from the foreign-key table of any
                // declared relationship.
                PipelinesExcludingDsRelationshipFks.RemoveAll(p => pipelinesFromTable.Contains(p.Pipeline));
            }

            return PipelinesExcludingDsRelationshipFks;
        }
    }

    /// <summary>
    /// Registered as a single shared instance; its fields are never written after construction.
    /// </summary>
    [Autofac.AttributeExtensions.SingleInstance(As = [typeof(IRelationshipCandidateScorer)])]
    internal class RelationshipCandidateScorer : IRelationshipCandidateScorer {
        private const int IntDistinctThreshold = 10;
        private const double IntScorePenaltyIfBelowDistinctCountThreshold = .5;
        private const int MinWordLength = 2;
        private readonly char[] _columnNameDelimiters = [' ', '_'];
        /// <summary>
        /// Matching on these generic words counts half, since many unrelated columns contain them.
        /// </summary>
        private readonly HashSet<string> _devaluedWords = ["no", "id"];

        public IEnumerable<ScoredRelationshipCandidate> ScoreCandidates(IEnumerable<ProfiledRelationshipCandidate> candidates, RelationshipDetectionOptions options) {
            return candidates.Select(c => ScoreCandidate(c, options));
        }

        /// <summary>
        /// ValueRatio is added only for integer targets, so a candidate carries two or three
        /// scores.
        /// </summary>
        private ScoredRelationshipCandidate ScoreCandidate(ProfiledRelationshipCandidate candidate, RelationshipDetectionOptions options) {
            Dictionary<RelationshipMatchScoreType, double> scores = new Dictionary<RelationshipMatchScoreType, double>();
            scores.Add(RelationshipMatchScoreType.DataMatch, GetDataMatchScore(candidate.FromProfile, candidate.IntersectionsCount));
            scores.Add(RelationshipMatchScoreType.NamingMatch, ColumnNameMatch(candidate.FromColumn.Name.Database, candidate.ToTableName, candidate.ToColumn.Name.Database));

            if (candidate.ToProfile.IsIntValues) {
                scores.Add(RelationshipMatchScoreType.ValueRatio, GetMaxRatio(candidate));
            }

            return new ScoredRelationshipCandidate(candidate, CalculateRollupScore(options, candidate, scores));
        }

        /// <summary>
        /// Compares the two columns' maxima, smaller over larger; for example, maxima of 80 and 100
        /// give 0.8.
        /// </summary>
        private static double GetMaxRatio(ProfiledRelationshipCandidate candidate) {
            // Guards the division when the target maximum is zero.
            if (candidate.ToProfile.MaxValue == 0) {
                return 0; //0 by definition.
            }

            var min = Math.Min(candidate.ToProfile.MaxValue, candidate.FromProfile.MaxValue);
            var max = Math.Max(candidate.ToProfile.MaxValue, candidate.FromProfile.MaxValue);

            return (double)min / max;
        }

        /// <summary>
        /// For example, from "customer_id" against table "customer" and column "id": both sets are
        /// {customer, id}; the shared words score 1 + 0.5 = 1.5, divided by 2 gives 0.75.
        /// </summary>
        private double ColumnNameMatch(string fromColumn, string toTable, string toColumn) {
            HashSet<string> fromWords = GetWords(fromColumn);
            HashSet<string> toWords = GetWords(toTable, toColumn);

            if (fromWords.Count == 0 || toWords.Count == 0) {
                return 0;
            }

            HashSet<string> intersect = new HashSet<string>(fromWords);
            intersect.IntersectWith(toWords);

            // Dividing by the larger set penalises extra unmatched words on either side.
            return intersect.Sum(w => ComputeWordScore(w)) / Math.Max(toWords.Count, fromWords.Count);
        }

        private double ComputeWordScore(string word) {
            if (!_devaluedWords.Contains(word)) {
                return 1;
            }

            return .5;
        }

        /// <summary>
        /// Table and column names are joined with a space, so their words merge into one set;
        /// lowercasing makes the match case-insensitive, and one-letter words are dropped.
        /// </summary>
        private HashSet<string> GetWords(params string[] names) {
            return names.Join(" ")
                .Split(_columnNameDelimiters)
                .Select(s => s.ToLowerInvariantSafe())
                .Where(s => s.Length >= MinWordLength)
                .ToHashSet();
        }

        private static double GetDataMatchScore(ColumnDataInfo fkDataInfo, long intersectionCount) {
            if (fkDataInfo == null) {
                throw new ArgumentNullException(nameof(fkDataInfo));
            }

            return ComputeScore(fkDataInfo, intersectionCount);
        }

        /// <summary>
        /// The result is the share of distinct referencing values found in the target, capped at 1.
        /// For example, 8 distinct values with 6 intersections gives a match ratio of 0.25 and a
        /// score of 0.75; with integer values and 8 &lt; 10, this halves to 0.375.
        /// </summary>
        private static double ComputeScore(ColumnDataInfo fkDataInfo, long intersectionCount) {
            if (fkDataInfo.DistinctCount == 0) {
                return 0;
            }

            // Max(0, …) covers an intersection count above the distinct count, which would
            // otherwise push the score above 1.
            double matchRatio = Math.Max(0, (fkDataInfo.DistinctCount - intersectionCount) / (double)fkDataInfo.DistinctCount);
            double score = 1 - matchRatio;

            // The full score is kept when there are enough distinct values, or when the values are
            // not integers and either have fractions or have no nonzero decimal keys (null counts
            // as true); whole-number decimals are penalised like integers.
            if (fkDataInfo.DistinctCount >= IntDistinctThreshold || (!fkDataInfo.IsIntValues && (HasFractionalDecimals(fkDataInfo) ?? true))) {
                return score;
            }

            return score * IntScorePenaltyIfBelowDistinctCountThreshold;
        }

        /// <summary>
        /// Returns null when there are no nonzero decimal keys to judge from. Keys of other types
        /// and zeros are ignored.
        /// </summary>
        private static bool? HasFractionalDecimals(ColumnDataInfo columnDataInfo) {
            IReadOnlyList<decimal> values = columnDataInfo.ValueCounts.Keys().OfType<decimal>().Where(k => k != 0).ToList();

            if (values.Any(k => k != decimal.Floor(k))) {
                //It has fractions.
                return true;
            }

            if (values.Any()) {
                //No fractions.
                return false;
            }

            //no values.
            return null;
        }

        /// <summary>
        /// Each raw score is mapped by its rule's boundaries into bands: below Negative maps to
        /// [-1,0), up to Possible maps to [0, RollupScores.Possible), up to Detected maps to the
        /// next band, and above that maps towards 1. For example, with Possible 0.5, Detected 0.8
        /// and rollup scores 0.4 and 0.7, a raw 0.65 falls halfway through the third band and maps
        /// to 0.55.
        /// </summary>
        private static double CalculateRollupScore(RelationshipDetectionOptions relationshipDetectionOptions, ProfiledRelationshipCandidate candidate, Dictionary<RelationshipMatchScoreType, double> scores) {
            double accumulatedScore = 0;
            double totalWeight = 0;

            foreach (KeyValuePair<RelationshipMatchScoreType, double> pair in scores) {
                double value = pair.Value;
                WeightedDetectionBoundaries rule = GetRule(pair.Key, relationshipDetectionOptions, candidate.BothInPrimaryKey, candidate.ToProfile.IsIntValues);

                double normalizedScore;
                if (value < rule.Negative) {
                    normalizedScore = GetScore(value, -1, 0, 0, rule.Negative);
                } else if (value < rule.Possible) {
                    normalizedScore = GetScore(value, 0, relationshipDetectionOptions.RollupScores.Possible, rule.Negative, rule.Possible);
                } else if (value < rule.Detected) {
                    normalizedScore = GetScore(value, relationshipDetectionOptions.RollupScores.Possible, relationshipDetectionOptions.RollupScores.Detected, rule.Possible, rule.Detected);
                } else {
                    normalizedScore = GetScore(value, relationshipDetectionOptions.RollupScores.Detected, 1, rule.Detected, 1);
                }

                accumulatedScore += normalizedScore * rule.Weight;
                totalWeight += rule.Weight;
            }

            // The result is a weighted average of the mapped scores, using each rule's weight.
            return accumulatedScore / totalWeight;
        }

        private static WeightedDetectionBoundaries GetRule(RelationshipMatchScoreType scoreType, RelationshipDetectionOptions relationshipDetectionOptions, bool bothInPrimaryKey, bool pkIsIntValues) {
            WeightedDetectionBoundaries ret;
            switch (scoreType) {
                case RelationshipMatchScoreType.DataMatch:
                    ret = relationshipDetectionOptions.DataMatchRule;
                    break;
                case RelationshipMatchScoreType.NamingMatch:
                    // Naming is judged more or less strictly depending on whether the target holds
                    // integer values.
                    ret = pkIsIntValues ? relationshipDetectionOptions.WordMatchRule : relationshipDetectionOptions.NonIntPkWordMatchRule;
                    break;
                case RelationshipMatchScoreType.ValueRatio:
                    // The ratio rule differs when both columns are part of primary keys.
                    ret = bothInPrimaryKey ? relationshipDetectionOptions.PKRatioRule : relationshipDetectionOptions.FKRatioRule;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(scoreType), scoreType, null);
            }
            return ret;
        }

        /// <summary>
        /// Plain linear interpolation of value from [startRange, endRange] onto [minScore,
        /// maxScore]; values outside the range are extrapolated, not clamped.
        /// </summary>
        private static double GetScore(double value, double minScore, double maxScore, double startRange, double endRange) {
            var valueRange = (endRange - startRange);
            var valueFactor = (value - startRange) / valueRange;
            var scoreRange = maxScore - minScore;
            var scoreValue = minScore + valueFactor * (scoreRange);
            return scoreValue;
        }
    }

    /// <summary>
    /// Immutable pairing of a column with the score it was given.
    /// </summary>
    internal class ScoredColumn : IScoredColumn {
        public ScoredColumn(IColumnWithDataInfo column, double score) {
            Column = column;
            Score = score;
        }
        public IColumnWithDataInfo Column { get; }
        public double Score { get; }
    }
}
