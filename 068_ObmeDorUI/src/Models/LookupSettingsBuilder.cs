/*
 * Turns a lookup choice made in the UI (a column id, a path of raw relationship values and a
 * column name) into an ILookupSettings. GetRelationshipsFromPath walks the path, pairing each
 * relationship's state with the pipeline its primary key resolves to. The private
 * CreateLookupSettings then builds the path parts and finds the named column in the last pipeline
 * reached.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;
using IRelationship = ObmeDor.Core.DomainModel.Pipelines.IRelationship;

namespace ObmeDor.UI.Models;

[SingleInstance]
public class LookupSettingsBuilder
{
    public ILookupSettings CreateLookupSettings(IPipeline pipeline, LookupInfo lookupInfo)
    {
        return CreateLookupSettings(
            new ColumnId(lookupInfo.Id),
            GetRelationshipsFromPath(pipeline, lookupInfo.Path.Select(pp => new RelationshipId(pp))).ToList(),
            new DisplayName(lookupInfo.ColumnName));
    }

    private static IEnumerable<RelationshipStateAndPipeline> GetRelationshipsFromPath(IPipeline pipeline, IEnumerable<RelationshipId> path)
    {
        var lookupsPipeline = pipeline;
        var lookupsPipelineState = pipeline.State;
        foreach (var part in path)
        {
            // The state is searched among both the cube and the flexible relationship states of
            // the pipeline reached so far. It must match exactly once, otherwise Single throws.
            var relationshipState = lookupsPipeline.State.CubeRelationshipsState.CubeRelationshipStates
                .Concat<IRelationshipState>(lookupsPipelineState.FlexibleRelationshipsState.FlexibleRelationshipStates)
                .Single(r => r.Id == part);

            var relationship = lookupsPipeline.AllRelationships.Single(r => r.Id == relationshipState.Id);

            var pkPipeline = relationship.ResolvePrimaryKey();
            yield return new RelationshipStateAndPipeline(relationshipState, pkPipeline);
            // Later path parts are resolved against this primary-key pipeline, so each id is
            // relative to the previous step.
            lookupsPipeline = pkPipeline;
            lookupsPipelineState = pkPipeline.State;
        }
    }

    private static ILookupSettings CreateLookupSettings(
        ColumnId columnId,
        IReadOnlyList<RelationshipStateAndPipeline> relationships,
        DisplayName lookupColumnName)
    {
        var relationshipsPath = relationships.Select(p =>
                new LookupPathPartState(new RelationshipReferenceState(p.RelationshipState)))
            .ToArray();

        // Last throws if the path is empty. The column is looked up by display name in the final
        // pipeline, and its data type is copied into the settings.
        var finalColumn = relationships.Last().PrimaryKeyPipeline.Schema.GetColumnByName(lookupColumnName)
                          ?? throw new InvalidOperationException("Lookup column not found in lookup pipeline: " +
                                                                 lookupColumnName);

        return new LookupSettings(columnId, relationshipsPath, finalColumn, lookupColumnName, finalColumn.DataType);
    }

    private record RelationshipStateAndPipeline(IRelationshipState RelationshipState, IPipeline PrimaryKeyPipeline);
}
