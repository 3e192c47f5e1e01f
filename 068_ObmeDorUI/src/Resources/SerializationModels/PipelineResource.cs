using System;
using System.Collections.Generic;

using GarmeFen.Core.Resources.Serialization.Attributes;
using GarmeFen.Core.Resources.SerializationModels;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Relational;
using Pelvazo.Primitives;

namespace ObmeDor.UI.Resources.SerializationModels;

/// <summary>
/// The serialization model for an ETL pipeline
/// </summary>
public record PipelineResource : Resource
{
    /// <summary>
    /// The OID that uniquely identifies this object.
    /// </summary>
    public DomainObjectId DomainObjectId { get; init; } = DomainObjectId.Empty;

    /// <summary>
    /// The database name to use when publishing a pipeline
    /// </summary>
    /// <remarks>
    /// If empty then the name of the pipeline will be used.
    /// </remarks>
    public DatabaseName CustomDatabaseName { get; init; }

    /// <summary>
    /// The mode to use when materializing this pipeline
    /// </summary>
    public PipelineMaterializationMode CreatePipelineAs { get; init; }

    /// <summary>
    /// True to indicate the pipeline should fail if duplicates are found in the primary key key
    /// </summary>
    public bool EnforceKeyUniqueness { get; init; } = true;

    /// <summary>
    /// True to indicate the entity is a small list of 'constants' or lookups.
    /// </summary>
    public bool IsPicklist { get; init; }

    /// <summary>
    /// Options that can be set to improve picklist query performance
    /// </summary>
    [PersistedWhen(nameof(IsPicklist))]
    public PicklistOptions Picklist { get; init; } = new ();

    /// <summary>
    /// Determine if errors when loading the pipeline should be fatal or partial
    /// </summary>
    public PipelineErrorMode ErrorMode { get; init; }

    /// <summary>
    /// True to force writing all rows to the output without using incremental load logic.
    /// </summary>
    public bool DisableWarehouseIncrementalLoad { get; init; }

    /// <summary>
    /// Use MERGE (insert/update/delete) upsert logic to load data rather than incremental insert-only logic
    /// </summary>
    public bool SynchronizeDeletes { get; init; }

    /// <summary>
    /// True to publish this pipeline to enable SSAS models/tables
    /// </summary>
    public bool ForReporting { get; init; }

    /// <summary>
    /// The semantic options for this pipeline used when creating an SSAS projection
    /// </summary>
    public SemanticLayerDesign SemanticLayer { get; init; } = new ();

    /// <summary>
    /// The primary Id for data records.
    /// </summary>
    public ColumnId PrimaryKeyColumn { get; init; }

    /// <summary>
    /// Keys to use when writing to a warehouse.
    /// </summary>
    public IReadOnlyList<ColumnId> AdditionalWarehouseKeys { get; init; } = [];

    /// <summary>
    /// Hierarchies for this pipeline
    /// </summary>
    public IReadOnlyList<Hierarchy> Hierarchies { get; init; } = [];

    /// <summary>
    /// Additional Indexes for this pipeline
    /// </summary>
    public IReadOnlyList<PipelineIndex> Indexes { get; init; } = [];

    /// <summary>
    /// ProcessScript dependencies for this pipeline
    /// </summary>
    public IReadOnlyList<DomainObjectReference<ProcessScriptId>> ProcessScriptDependencies { get; init; } = [];
}

/// <summary>
/// Use Guid for Pipeline id.
/// </summary>
public class PipelineId : TypedGuid
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PipelineId"/> class.
    /// </summary>
    /// <param name="id">The wrapped id.</param>
    public PipelineId(Guid id) : base(id)
    {
    }
}
