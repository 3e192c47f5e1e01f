/*
 * Builds one date relationship for each pairing of a date pipeline in the model with a candidate
 * column. Pipelines whose loader is an IFromDateSettingsLoader act as the primary-key side, using
 * their date key column, and each candidate column, resolved in its pipeline's accumulated schema,
 * forms the foreign-key side.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

namespace ObmeDor.Core.Relational.Profiling
{
/// <summary>
/// Autofac registers one shared instance, exposed only as IDateRelationshipDetector.
/// </summary>
[SingleInstance(As = new[] { typeof(IDateRelationshipDetector) })]
internal class DateRelationshipDetector : IDateRelationshipDetector
{
    private readonly IAccumulatedSchemaGenerator _accumulatedSchemaGenerator;

    public DateRelationshipDetector(IAccumulatedSchemaGenerator accumulatedSchemaGenerator)
    {
        _accumulatedSchemaGenerator = accumulatedSchemaGenerator;
    }

    public IEnumerable<IDetectedRelationship> DetectRelationships(IReadOnlyModel model, IReadOnlyList<IDateRelationshipDetectionCandidate> candidates)
    {
        // Result count is date pipelines times total candidate columns: two date pipelines and
        // candidates with 3 and 1 columns give 8 relationships. No date pipelines or no candidates
        // gives an empty sequence.
        return model.AllPipelines
                    .Where(p => p.Loader is IFromDateSettingsLoader)
                    .SelectMany(dp => candidates.SelectMany(c => CreateDateRelationshipsForCandidate(c, 
                                                                                                    new Pipeline<IFromDateSettingsLoader>(dp))));
    }

    private IEnumerable<IDetectedRelationship> CreateDateRelationshipsForCandidate(IDateRelationshipDetectionCandidate candidate,
                                                                                   IPipeline<IFromDateSettingsLoader> datePipeline)
    {
        // Generated once per pairing of candidate and date pipeline, each time the deferred
        // sequence is enumerated, and shared by all of that candidate's columns.
        var accumulatedSchema = _accumulatedSchemaGenerator.GenerateAccumulatedStepSchema(candidate.Pipeline);
        return candidate.ColumnIds.Select(columnId => CreateDateRelationship(candidate.Pipeline,
                                                                             datePipeline,
                                                                             accumulatedSchema[columnId]));
    }

    private static IDetectedRelationship CreateDateRelationship(IPipeline pipeline, 
                                                                IPipeline<IFromDateSettingsLoader> datePipeline,
                                                                IColumn column)
    {
        // The date key column goes on the primary-key side of the mapping, the candidate column on
        // the foreign-key side.
        var foreignKeyColumn = datePipeline.Loader.DateSettings.DateKeyColumn;
        var relationshipMapping = new DetectedRelationshipMapping(new FlexibleRelationshipForeignKeyColumnClauseExpression(new LocalColumnReference(column)),
                                                                  new FlexibleRelationshipPrimaryKeyColumnClauseExpressionState(new ColumnReferenceState(foreignKeyColumn)));
        return new DetectedRelationship(pipeline,
                                        datePipeline,
                                        relationshipMapping.ToEnumerable()){DetectionOrigin = RelationshipOrigin.FromProfiling,
                                                                            DetectionScore = 1.0};
    }
}
}
