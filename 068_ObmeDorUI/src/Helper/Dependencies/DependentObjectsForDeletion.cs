/*
 * Gathers what a deletion takes with it: the data sources and pipelines, plus the references held
 * by surviving pipelines and scripts. DependentObjectsDeleter removes those references before
 * deleting the pipelines and data sources.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Helper.Dependencies;

/// <summary>
/// Record equality compares these lists by reference, not by their items, so two instances built
/// from separate lists with the same contents are unequal.
/// </summary>
public record DependentObjectsForDeletion(
    IReadOnlyList<IConfiguredDataSource> DataSources,
    IReadOnlyList<IPipeline> Pipelines,
    IReadOnlyList<DependentRelationship> Relationships,
    IReadOnlyList<DependentLookup> Lookups,
    IReadOnlyList<DependentUnionStep> UnionSteps,
    IReadOnlyList<DependentProcessScriptPipelineReference> ProcessScriptPipelineReferences,
    IReadOnlyList<DependentManyToManyRelationship> ManyToManyRelationships,
    IReadOnlyList<DependentReferenceRelationship> ReferenceRelationships) : IDependentObjectsForDeletion;
