/*
 * Rebuilds cube relationships on a pipeline after new lookups are added to it. For each new
 * lookup, the relationships declared on the primary key at the end of its lookup path are copied
 * so that their foreign key columns point at this pipeline's columns, one mapping at a time. Each
 * mapping is taken first from the new lookup's output column, then from another lookup on an
 * equivalent path, then by translating the foreign key back through the path's cube relationships.
 * A relationship is kept only when every mapping was found and at least one came from the new
 * lookup. Results from all lookups are deduplicated by equivalence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;

// ReSharper disable PossibleMultipleEnumeration

namespace ObmeDor.Core.DomainModel;

/// <summary>
/// Registered with the container as one shared instance exposed as ILookupRelationshipInheritor;
/// all its members are static, so it keeps no state.
/// </summary>
[SingleInstance(As = [typeof(ILookupRelationshipInheritor)])]
public class LookupRelationshipInheritor : ILookupRelationshipInheritor
{
    public IEnumerable<ICubeRelationshipState> InheritRelationships(IPipeline pipeline,
        IEnumerable<IHydratedLookupSettings> newLookups)
    {
        var relationshipStates = new List<ICubeRelationshipState>();

        // Different lookups can yield equivalent relationships, so each candidate is compared with
        // AreEquivalent against those already kept; the first one seen wins, which makes the order
        // of newLookups decide which copy survives.
        foreach (var newLookup in newLookups)
        foreach (var inheritedRelationshipState in InheritRelationships(pipeline, newLookup))
            if (!relationshipStates.Contains(inheritedRelationshipState, (a, b) =>
                    CubeRelationshipHelpers.AreEquivalent(a, b))) // Sometimes, this method can return duplicate entries
                relationshipStates.Add(inheritedRelationshipState);

        return relationshipStates;
    }

    private static IEnumerable<ICubeRelationshipState> InheritRelationships(IPipeline pipeline,
        IHydratedLookupSettings newLookup)
    {
        // Only the last step of the path is used: its relationship is resolved and then its
        // primary key, and a failure at either step yields nothing; an empty LookupPath makes Last
        // throw.
        var currentPath = newLookup.LookupPath.Last().RelationshipReference.Resolve()?.ResolvePrimaryKey();
        if (currentPath == null) yield break;

        // Go through all cube relationships and find the ones pointing at the final FK
        foreach (var inheritableRelationship in currentPath.State.CubeRelationshipsState.CubeRelationshipStates)
        {
            var inheritedRelationship = InheritRelationship(pipeline, newLookup, inheritableRelationship);

            if (inheritedRelationship != null) yield return inheritedRelationship;
        }
    }

    private static ICubeRelationshipState? InheritRelationship(IPipeline pipeline,
        IHydratedLookupSettings newLookup, ICubeRelationshipState inheritableRelationship)
    {
        var mappings = new List<InheritedMapping>();

        foreach (var pkMapping in inheritableRelationship.Mappings)
        {
            var inheritedMapping = InheritMapping(pipeline, newLookup, pkMapping);
            if (inheritedMapping != null) mappings.Add(inheritedMapping);
        }

        // Mappings that could not be found are simply missing from the list, so the count check
        // below catches them.
        if (!IsRelationshipInheritable(inheritableRelationship, mappings))
            return null;

        // The copy keeps the original primary key reference and a clone of the name, but its
        // foreign key columns now come from this pipeline's schema.
        return new CubeRelationshipState(inheritableRelationship.PrimaryKeyReferenceState,
            mappings.Select(m => m.Mapping),
            inheritableRelationship.Name?.Clone());
    }

    /// <summary>
    /// Example: with mappings A and B, A found from the new lookup (New) and B from an existing
    /// lookup (Existing), the relationship is inherited; if B is not found, the count is 1 of 2 and
    /// it is dropped; if both are Existing, it is also dropped.
    /// </summary>
    private static bool IsRelationshipInheritable(ICubeRelationshipState inheritableRelationship,
        IReadOnlyList<InheritedMapping> mappings)
    {
        return mappings.Any(m => m.State == MappingState.New)
               && mappings.Count == inheritableRelationship.Mappings.Count;
    }

    private static InheritedMapping? InheritMapping(IPipeline pipeline, IHydratedLookupSettings newLookup,
        ICubeRelationshipMapping mapping)
    {
        var pipelineSchema = pipeline.Schema;

        // The sources are tried in this order, and only the first one can produce a New mapping.
        var mappingFromNewLookup = InheritMappingFromNewLookup(pipelineSchema, newLookup, mapping);
        if (mappingFromNewLookup != null) return mappingFromNewLookup;

        var mappingFromExistingLookups = InheritMappingFromExistingLookups(pipeline, pipelineSchema, newLookup, mapping);
        if (mappingFromExistingLookups != null) return mappingFromExistingLookups;

        var mappingFromRelationships = InheritMappingFromRelationships(pipelineSchema, newLookup, mapping);
        return mappingFromRelationships;
    }

    private static InheritedMapping? InheritMappingFromRelationships(IPipelineTableSchema pipelineSchema,
        IHydratedLookupSettings newLookup, ICubeRelationshipMapping mapping)
    {
        if (mapping.ForeignKey.ColumnId == null) return null;

        var fk = mapping.ForeignKey.ColumnId;
        // Walks the path from its last step back to its first, each cube relationship swapping the
        // current foreign key for the key it relates to; a flex relationship, an unresolved
        // relationship or an unmatched key ends the walk with null.
        foreach (var newLookupPath in newLookup.LookupPath.Reverse())
        {
            var relationship = newLookupPath.RelationshipReference.Resolve();
            if (relationship == null) return null;

            var nextFk = GetRelatedForeignKey(relationship, fk);
            if (nextFk != null) fk = nextFk;
            else return null;
        }

        return new InheritedMapping(CreateRelationshipMapping(pipelineSchema, fk, mapping), MappingState.Existing);
    }

    private static ColumnId? GetRelatedForeignKey(IRelationship relationship, ColumnId currentFk)
    {
        return relationship.Match(
            cube => cube.GetRelatedForeignKey(currentFk),
            flex => null
        );
    }

    private static InheritedMapping? InheritMappingFromExistingLookups(IPipeline pipeline,
        IPipelineTableSchema pipelineSchema, IHydratedLookupSettings newLookup, ICubeRelationshipMapping mapping)
    {
        // Looks at lookups in every step whose path is equivalent part by part, leaving out the
        // new lookup itself, and takes the first one that supplies a matching column.
        var cubeRelationship
            = GetAllLookupOnSamePath(pipeline, newLookup)
                .Except(newLookup.ToEnumerableOrEmpty())
                .Select(l => FindMappingsInHostPipeline(l, mapping, pipelineSchema))
                .FirstOrDefault(m => m != null);

        if (cubeRelationship != null)
            return new InheritedMapping(cubeRelationship, MappingState.Existing);
        return null;
    }

    private static InheritedMapping? InheritMappingFromNewLookup(IPipelineTableSchema pipelineSchema,
        IHydratedLookupSettings newLookup, ICubeRelationshipMapping mapping)
    {
        if (!LookupAndMappingMatchAndFkExistsAtEndOfPipeline(pipelineSchema, newLookup, mapping)) return null;
        return new InheritedMapping(CreateRelationshipMapping(pipelineSchema, newLookup.OutputColumnId, mapping),
            MappingState.New);
    }

    private static RelationshipMapping? FindMappingsInHostPipeline(IHydratedLookupSettings lookup,
        ICubeRelationshipMapping mapping, IPipelineTableSchema pipelineSchema)
    {
        if (!LookupAndMappingMatchAndFkExistsAtEndOfPipeline(pipelineSchema, lookup, mapping)) return null;
        return CreateRelationshipMapping(pipelineSchema, lookup.OutputColumnId, mapping);
    }

    private static bool LookupAndMappingMatchAndFkExistsAtEndOfPipeline(IPipelineTableSchema pipelineSchema,
        IHydratedLookupSettings lookup,
        ICubeRelationshipMapping mapping)
    {
        var lookupColumnId = GetLookupColumnId(lookup);
        // A lookup serves a mapping only when the column it looks up is the mapping's foreign key
        // and its output column exists in the pipeline schema.
        return lookupColumnId == mapping.ForeignKey.ColumnId &&
               pipelineSchema[lookup.OutputColumnId] != null;
    }

    private static ColumnId GetLookupColumnId(IHydratedLookupSettings lookupSettings)
    {
        // When the lookup refers to a pipeline, the lookup column is resolved against that
        // pipeline's schema and its Id is used; otherwise the stored ColumnId is the fallback.
        var outputColumnsId =
            HydratedLookupSettingsHelper.LookupPipelineReference(lookupSettings)
                .Safe(p => lookupSettings.LookupColumn.Resolve(p.Resolve().Schema))?.Id ??
            lookupSettings.LookupColumn.ColumnId;
        return outputColumnsId;
    }

    private static RelationshipMapping CreateRelationshipMapping(IPipelineTableSchema pipelineSchema,
        ColumnId finalName, ICubeRelationshipMapping mapping)
    {
        // The foreign key side becomes the pipeline column with id finalName; the primary key and
        // the original source column mapping are carried over unchanged.
        return new RelationshipMapping(
            new LocalColumnReference(pipelineSchema[finalName]),
            mapping.PrimaryKey,
            mapping.OriginalSourceColumnMapping);
    }

    private static IEnumerable<IHydratedLookupSettings> GetAllLookupOnSamePath(IPipeline pipeline,
        IHydratedLookupSettings newLookup)
    {
        return pipeline.Steps.Select(s => s.LookupTransformSettings)
            .SelectMany(t => t.ColumnSettings)
            .Where(l => l.LookupPath.AreEqual(newLookup.LookupPath,
                (a, b) => LookupPathPartHelper.AreEquivalent(a, b)));
    }

    /// <summary>
    /// Pairs a rebuilt mapping with its source: New only when the new lookup's own output column
    /// supplied it.
    /// </summary>
    private record InheritedMapping(ICubeRelationshipMapping Mapping, MappingState State);

    private enum MappingState
    {
        New,
        Existing
    }
}
