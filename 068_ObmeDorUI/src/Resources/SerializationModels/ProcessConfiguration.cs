/*
 * Describes one saved processing run as immutable records: whether warehouse and cube processing
 * run and with which nested options, which pipelines, tags, scripts, companies and data sources
 * take part, the load type, parallel limits, schedule and email trigger. Each "All" flag is paired
 * with selection lists whose attribute names that flag through nameof. Collections start as empty
 * arrays and nested options as new instances, so only LastModified starts null.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using GarmeFen.Core.Resources.Serialization.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.DataSource.Schema;
using NodaTime;

namespace ObmeDor.UI.Resources.SerializationModels;

public record ProcessConfiguration
{
    /// <summary>
    /// Each instance made without an Id gets a fresh Guid; init lets an initializer or deserializer
    /// replace it.
    /// </summary>
    public Guid Id { get; init; } = Guid.NewGuid();

    public string Name { get; init; } = String.Empty;

    public bool ProcessWarehouse { get; init; }

    public WarehouseProcessOptions ProcessWarehouseOptions { get; init; } = new();

    public bool ProcessCube { get; init; }
    
    public CubeProcessOptions ProcessCubeOptions { get; init; } = new();
    
    public bool AllPipelines { get; init; }

    /// <summary>
    /// The list is kept even when AllPipelines is true, so the flag and the selection can disagree.
    /// </summary>
    [NotPersistedWhen(nameof(AllPipelines))]
    public IReadOnlyList<DomainObjectId> SelectedPipelines { get; init; } = Array.Empty<DomainObjectId>();

    [NotPersistedWhen(nameof(AllPipelines))]
    public IReadOnlyList<PipelineTag> SelectedTags { get; init; } = Array.Empty<PipelineTag>();

    public bool AllDatabaseScripts { get; init; }        

    [NotPersistedWhen(nameof(AllDatabaseScripts))]
    public IReadOnlyList<ProcessScriptId> SelectedDatabaseScripts { get; init; } = Array.Empty<ProcessScriptId>();

    public bool AllCompanies { get; init; }        

    [NotPersistedWhen(nameof(AllCompanies))]
    public IReadOnlyList<CompanyValue> SelectedCompanies { get; init; } = Array.Empty<CompanyValue>();

    public bool AllDataSources { get; init; }

    [NotPersistedWhen(nameof(AllDataSources))]
    public IReadOnlyList<DomainObjectId> SelectedDataSources { get; init; } = Array.Empty<DomainObjectId>();

    public ProcessDataLoadType ProcessType { get; init; }

    public bool OverrideModelParallelSettings { get; init; }

    /// <summary>
    /// The default of 4 applies to both limits whenever no value is supplied.
    /// </summary>
    [PersistedWhen(nameof(OverrideModelParallelSettings))]
    public int MaxSourceReadingOperations { get; init; } = 4;

    [PersistedWhen(nameof(OverrideModelParallelSettings))]
    public int MaxResultWritingOperations { get; init; } = 4;
    
    public bool UseSchedule { get; init; }
    
    /// <summary>
    /// Condition Never makes System.Text.Json write this property even when other options would
    /// skip it.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.Never)]
    public ProcessSchedule Schedule { get; init; } = new DailyProcessSchedule();
    
    public ProcessEmailTrigger EmailOn { get; init; }

    public Instant? LastModified { get; init; }
}

public record WarehouseProcessOptions
{
    public bool MigrateSourceData { get; init; }

    public bool PerformTransformations { get; init; }

    /// <summary>
    /// Unlike the other flags, dependencies are included unless turned off.
    /// </summary>
    public bool IncludeDependencies { get; init; } = true;
}

public record CubeProcessOptions
{
    public bool ProcessOffline { get; init; }

    public bool CreateBackup { get; init; }
}
