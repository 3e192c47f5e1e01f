/*
 * Defines the pipeline, the central domain object: a named unit with warehouse keys, a loader and
 * ordered steps, relationships of four kinds, a schema, analytics, column translations, script
 * dependencies, user indexes and picklist settings. It is also a dependency node over other
 * pipelines, so the dependency walkers and cycle detectors can run over pipelines, and it carries
 * a domain id. Relationships are added as state objects and read back as live relationship
 * objects, while removal goes through one RemoveRelationship taking a RelationshipId.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.DomainModel.Pipelines.Picklists;

namespace ObmeDor.Core.DomainModel.Pipelines;

[CannotApplyEqualityOperator]
public interface IPipeline : IHasDependencies<IPipeline>, IDomainObject, IHasDomainId
{
    void RegenerateId();
    IPipelineName Name { get; set; }
    IPipelineName DerivedPipelineName { get; }
    LocalizableString Description { get; set; }

    /* Warehouse */
    void AddWarehouseKey(ILocalColumnReference column);
    /// <summary>
    /// Adding a warehouse key takes a column reference, but removing one goes by ColumnId.
    /// </summary>
    void RemoveWarehouseKey(ColumnId columnId);
    IEnumerable<ILocalColumnReference> AdditionalWarehouseKeys { get; }
    /// <summary>
    /// Additional warehouse keys and the primary key are cleared by separate calls.
    /// </summary>
    void ClearAdditionalWarehouseKeys();
    void ClearPrimaryKey();
    IReadOnlyList<ColumnId> Keys { get; }
    bool IsKey(ColumnId columnId);
    IWarehouseTableId WarehouseTableId { get; }
    ILoader Loader { get; }
    /* NOTE: the pipeline is only a facade on top of the loader and the steps */
    IReadOnlyList<IStep> Steps { get; }
    /// <summary>
    /// Finds a step by its Guid id.
    /// </summary>
    IStep this[Guid stepId] { get; }
    ForReporting ForReporting { get; set; }
    /// <summary>
    /// Returns a WarehouseMaterializationMode, a separate type from the PipelineMaterializationMode
    /// that is overridden and read below.
    /// </summary>
    WarehouseMaterializationMode GetDerivedMaterializationMode();
    /// <summary>
    /// The only way to change the mode, since MaterializationMode has no setter.
    /// </summary>
    void OverrideMaterializationMode(PipelineMaterializationMode mode);
    PipelineMaterializationMode MaterializationMode { get; }
    EnforceUniqueness EnforceUniqueness { get; set; }
    SynchronizeDeletes SynchronizeDeletes { get; set; }
    PerformWarehouseIncrementalLoad PerformWarehouseIncrementalLoad { get; set; }

    /* Transform/relationships */
    void AddCubeRelationship(ICubeRelationshipState relationship);
    /// <summary>
    /// Each relationship kind is added as its own state type and read back through the matching
    /// live list below.
    /// </summary>
    void AddFlexibleRelationship(IFlexibleRelationshipState relationship);
    void AddManyToManyRelationship(IManyToManyRelationshipState relationship);
    void AddReferenceRelationship(IReferenceRelationshipState relationship);
    void RemoveRelationship(RelationshipId relationshipId);
    IReadOnlyList<ICubeRelationship> CubeRelationships { get; }
    IReadOnlyList<IFlexibleRelationship> FlexibleRelationships { get; }
    IReadOnlyList<IManyToManyRelationship> ManyToManyRelationships { get; }
    IReadOnlyList<IReferenceRelationship> ReferenceRelationships { get; }
    /// <summary>
    /// Typed as the base IRelationship, which ICubeRelationship and IFlexibleRelationship both
    /// extend.
    /// </summary>
    IReadOnlyList<IRelationship> AllRelationships { get; }

    /* Data */
    IPipelineTableSchema Schema { get; }
    IPipelineAnalytics Analytics { get; }
    /// <summary>
    /// Captions and descriptions share the IColumnTranslations type, each keyed by ColumnId.
    /// </summary>
    IColumnTranslations ColumnCaptions { get; }
    IColumnTranslations ColumnDescriptions { get; }
    PipelineErrorConfiguration ErrorConfiguration { get; }
    
    /// <summary>
    /// Process script dependencies can be replaced as a whole list, while data script dependencies
    /// are read-only.
    /// </summary>
    IReadOnlyList<IMutableProcessScriptReference> ProcessScriptDependencies { get; set; }
    IReadOnlyList<IDataScript> DataScriptDependencies { get; }

    /* Misc */
    IEnumerable<PipelineDependency> CategorizedDependencies { get; }

    /* NOTE: statefulness is virtually irrelevant - it's the inflation process that matters */
    IPipelineState State { get; }
    
    /// <summary>
    /// User indexes are read as a list and changed one at a time, with removal by PipelineIndexId.
    /// </summary>
    IReadOnlyList<IUserPipelineIndex> UserIndexes { get; }
    void AddIndex(IUserPipelineIndex index);
    void RemoveIndex(PipelineIndexId id);

    /* v Picklist v */
    PicklistConfiguration PicklistConfiguration { get; set; }
}
