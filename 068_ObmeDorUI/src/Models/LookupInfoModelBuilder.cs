/*
 * Builds the tree of lookup choices shown for a step: relationships the step's data can follow and
 * the columns reachable at the end of a relationship path, each flagged if the step's existing
 * lookup settings already use it. LookupRoot lists the top-level relationships and expands each
 * eligible one one level by calling LookupLevel with a single-item path. LookupLevel walks a path
 * of relationship ids from the source pipeline to the pipeline each last relationship's primary
 * key resolves to, then lists that pipeline's further relationships and its sorted columns.
 * Selection flags come from comparing each stored setting's LookupPath with the current path,
 * level by level.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.Models.Step;
using Pelvazo.Utilities;
using IStep = ObmeDor.Core.DomainModel.Pipelines.Steps.IStep;
using LookupRelationship = ObmeDor.UI.Models.LookupRelationship;

namespace ObmeDor.UI.Models;

[SingleInstance]
public class LookupInfoModelBuilder
{
    private readonly IPipelineColumnSorter pipelineColumnSorter;
    private readonly ILookupRelationshipsProvider lookupRelationshipsProvider;

    public LookupInfoModelBuilder(IPipelineColumnSorter pipelineColumnSorter, ILookupRelationshipsProvider lookupRelationshipsProvider)
    {
        this.pipelineColumnSorter = pipelineColumnSorter;
        this.lookupRelationshipsProvider = lookupRelationshipsProvider;
    }

    /// <summary>
    /// Relationship models are built with an empty parent path and materialised with ToArray, while
    /// the level expansions stay lazy and run only when the result is enumerated. Ineligible
    /// relationships are listed but never expanded.
    /// </summary>
    public IEnumerable<LookupInfoModel> LookupRoot(IPipeline pipeline, IStep step)
    {
        var relationships = lookupRelationshipsProvider.GetLookupRelationships(pipeline, step.GetPreLookupSchema());

        var results = relationships
            .Select(r => CreateRelationshipLookupInfoModel(pipeline, step, r, []))
            .ToArray();

        var lookupLevels = relationships
            .Where(r => r.IsEligible)
            .SelectMany(r => LookupLevel(pipeline, step, [r.Relationship.Id]));

        return results.Concat(lookupLevels);
    }

    public IEnumerable<LookupInfoModel> LookupLevel(IPipeline pipeline, IStep step, IEnumerable<RelationshipId> parentRelationships)
    {
        var parents = parentRelationships.ToList();

        // Each path id must match exactly one relationship of the pipeline reached so far,
        // otherwise Single throws. For example, path [A, B] resolves A on the source pipeline,
        // then B on A's primary-key pipeline.
        var lookupsPipeline = parents
            .Aggregate(pipeline, (current, parent) => current
                .AllRelationships
                .Single(r => r.Id == parent)
                .ResolvePrimaryKey()
            );

        var lookupsSchema = lookupsPipeline.Schema;

        // Relationships already on the path are dropped so a level cannot offer a relationship the
        // path has already used.
        var relationships = lookupRelationshipsProvider.GetLookupRelationships(lookupsPipeline, lookupsSchema)
            .Where(r => !parents.Contains(r.Relationship.Id));

        // Models are built against the original pipeline and step, because the selection check in
        // GetPreviouslySelectedSettingsForLevel walks the path again from the source pipeline.
        var relationshipLookups = relationships
            .ToList()
            .Select(r => CreateRelationshipLookupInfoModel(pipeline, step, r, parents));

        var columnLookups = GenerateColumns(pipeline, step, parents, lookupsPipeline, lookupsSchema);

        var results = relationshipLookups.Concat(columnLookups);

        return results;
    }

    private IEnumerable<ColumnLookupInfoModel> GenerateColumns(
        IPipeline pipeline,
        IStep step,
        IReadOnlyList<RelationshipId> parents,
        IPipeline targetPipeline,
        IPipelineTableSchema targetPipelineSchema)
    {
        var previouslySelected = GetPreviouslySelectedSettingsForLevel(pipeline, step, parents);

        var columns = pipelineColumnSorter.Sort(targetPipeline, targetPipeline.Schema.Columns);

        // Only settings whose LookupPath length equals the current depth count toward selection,
        // so a column picked at a deeper level is not flagged here.
        return columns.Select(c => new ColumnLookupInfoModel(c.Column, parents.Select(r => r.Value),
            previouslySelected.Where(p => p.LookupPath.Count == parents.Count)
                .Any(lc => GetLookupColumnId(lc) == c.Column.Id), c.MasterId));
    }

    private static ColumnId GetLookupColumnId(IHydratedLookupSettings lookupSettings)
    {
        // When LookupPipelineReference yields a pipeline, the column is resolved against that
        // pipeline's current schema and its Id is used. If that gives no result, the Id stored in
        // the setting is used instead.
        return lookupSettings.LookupPipelineReference().Safe(p => lookupSettings.LookupColumn.Resolve(p.Resolve().Schema))
                   ?.Id
               ?? lookupSettings.LookupColumn.ColumnId;
    }

    private static LookupInfoModel CreateRelationshipLookupInfoModel(
        IPipeline pipeline,
        IStep step,
        LookupRelationship lookupRelationship,
        IReadOnlyList<RelationshipId> parents)
    {
        // The relationship counts as selected if any setting's path starts with the parents
        // followed by this relationship.
        return new RelationshipLookupInfoModel(
            lookupRelationship.Relationship,
            parents.Select(r => r.Value),
            GetPreviouslySelectedSettingsForLevel(pipeline, step,
                parents.Append(lookupRelationship.Relationship.Id).ToList()).Any(),
            lookupRelationship.IsEligible);
    }

    /// <summary>
    /// Keeps the settings whose LookupPath starts with the given parents. For example, parents [A,
    /// B] keep paths [A, B] and [A, B, C] but drop [A] and [A, C]. An empty parents list keeps
    /// every setting.
    /// </summary>
    private static IEnumerable<IHydratedLookupSettings> GetPreviouslySelectedSettingsForLevel(IPipeline pipeline, IStep step, IReadOnlyList<RelationshipId> parents)
    {
        // Removing shorter paths first keeps LookupPath[currentLevel] in the later filters within
        // range.
        var previouslySelected = GetLookupSettingsForStep(step).Where(c => c.LookupPath.Count >= parents.Count);
        var rover = pipeline;
        for (var index = 0; index < parents.Count; index++)
        {
            // The loop index is copied because the Where filters run lazily; capturing index
            // itself would make every filter see its final value.
            var currentLevel = index;
            var selectedRelationship = rover.AllRelationships.Single(r => r.Id == parents[currentLevel]);

            previouslySelected = previouslySelected.Where(c => c.LookupPath[currentLevel].RelationshipReference.RelationshipId == selectedRelationship.Id);
            rover = selectedRelationship.ResolvePrimaryKey();
        }

        return previouslySelected.ToList();
    }

    private static IEnumerable<IHydratedLookupSettings> GetLookupSettingsForStep(IStep step)
    {
        return step.LookupTransformSettings.ColumnSettings;
    }
}
