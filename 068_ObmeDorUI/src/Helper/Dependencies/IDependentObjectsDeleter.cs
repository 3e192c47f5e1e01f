/*
 * Pairs a deleter with the bundle it consumes. IDependentObjectsForDeletion groups dependent items
 * by kind, and DeleteDependentObjects takes that bundle as a whole.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Helper.Dependencies;

public interface IDependentObjectsDeleter {
    void DeleteDependentObjects(IDependentObjectsForDeletion dependentObjectsForDeletion);
}

/// <summary>
/// Every member is a read-only list, so this contract gives no way to add to the bundle.
/// DataSources is fully qualified because ObmeDor.Core.Source is not imported here.
/// </summary>
public interface IDependentObjectsForDeletion{
    IReadOnlyList<ObmeDor.Core.Source.IConfiguredDataSource> DataSources { get; }
    IReadOnlyList<IPipeline> Pipelines { get; }
    IReadOnlyList<DependentRelationship> Relationships { get; }
    IReadOnlyList<DependentLookup> Lookups { get; }
    IReadOnlyList<DependentUnionStep> UnionSteps { get; }
    IReadOnlyList<DependentProcessScriptPipelineReference> ProcessScriptPipelineReferences { get; }
    IReadOnlyList<DependentManyToManyRelationship> ManyToManyRelationships { get; }
    IReadOnlyList<DependentReferenceRelationship> ReferenceRelationships { get; }
}
