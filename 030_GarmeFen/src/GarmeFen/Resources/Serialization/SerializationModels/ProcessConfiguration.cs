using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using NodaTime;

namespace GarmeFen.Core.Resources.SerializationModels;

/// <summary>
/// Options used to serialize a configured process
/// </summary>
public record ProcessConfiguration
{
    /// <summary>
    /// Gets the unique identifier of this configured process
    /// </summary>
    public Guid Id { get; init; } = Guid.NewGuid();
    /// <summary>
    /// Gets the name of this configured process
    /// </summary>
    public string Name { get; init; } = string.Empty;

    /// <summary>
    /// Gets a boolean value indicating whether to process the warehouse
    /// </summary>
    public bool ProcessWarehouse { get; init; }

    /// <summary>
    /// Gets the options used when processing the warehouse
    /// </summary>
    public WarehouseProcessOptions ProcessWarehouseOptions { get; init; } = new WarehouseProcessOptions();

    /// <summary>
    /// Gets a boolean value indicating whether to process the cube
    /// </summary>
    public bool ProcessCube { get; init; }

    /// <summary>
    /// Gets the options used when processing the cube
    /// </summary>
    public CubeProcessOptions ProcessCubeOptions { get; init; } = new CubeProcessOptions();

    /// <summary>
    /// Gets a boolean value indicating whether to process all pipelines
    /// </summary>
    public bool AllPipelines { get; init; }

    /// <summary>
    /// Gets a list of selected pipelines (only used if <see cref="AllPipelines"/> is set to false)
    /// </summary>
    [NotPersistedWhen(nameof(AllPipelines), true)]
    public IReadOnlyList<Guid> SelectedPipelines { get; init; } = Array.Empty<Guid>();
    /// <summary>
    /// Gets a list of selected pipeline tags (only used if <see cref="AllPipelines"/> is set to false)
    /// </summary>
    [NotPersistedWhen(nameof(AllPipelines), true)]
    public IReadOnlyList<string> SelectedTags { get; init; } = Array.Empty<string>();

    /// <summary>
    /// Gets a boolean value indicating whether to process all database scripts
    /// </summary>
    public bool AllDatabaseScripts { get; init; }

    /// <summary>
    /// Gets a list of selected database scripts (only used if <see cref="AllDatabaseScripts"/> is set to false)
    /// </summary>
    [NotPersistedWhen(nameof(AllDatabaseScripts), true)]
    public IReadOnlyList<Guid> SelectedDatabaseScripts { get; init; } = Array.Empty<Guid>();

    /// <summary>
    /// Gets a boolean value indicating whether to process all companies
    /// </summary>
    public bool AllCompanies { get; init; }

    /// <summary>
    /// Gets a list of selected company codes (only used if <see cref="AllCompanies"/> is set to false)
    /// </summary>
    [NotPersistedWhen(nameof(AllCompanies), true)]
    public IReadOnlyList<string> SelectedCompanies { get; init; } = Array.Empty<string>();

    /// <summary>
    /// Gets a boolean value indicating whether to process all data sources
    /// </summary>
    public bool AllDataSources { get; init; }

    /// <summary>
    /// Gets a list of selected data sources (only used if <see cref="AllDataSources"/> is set to false)
    /// </summary>
    [NotPersistedWhen(nameof(AllDataSources), true)]
    public IReadOnlyList<Guid> SelectedDataSources { get; init; } = Array.Empty<Guid>();

    /// <summary>
    /// Gets the type of processing that should be performed (full or incremental)
    /// </summary>
    public ProcessDataLoadType ProcessType { get; init; }

    /// <summary>
    /// Gets a boolean value indicating whether to override the parallelization settings of the model
    /// </summary>
    public bool OverrideModelParallelSettings { get; init; }

    /// <summary>
    /// Gets the maximum number of parallel source read operations to use (only relevant if <see cref="OverrideModelParallelSettings"/> is set to true)
    /// </summary>
    [NotPersistedWhen(nameof(OverrideModelParallelSettings), false)]
    public int MaxSourceReadingOperations { get; init; } = 4;

    /// <summary>
    /// Gets the maximum number of parallel target write operations to use (only relevant if <see cref="OverrideModelParallelSettings"/> is set to true)
    /// </summary>
    [NotPersistedWhen(nameof(OverrideModelParallelSettings), false)]
    public int MaxResultWritingOperations { get; init; } = 4;

    /// <summary>
    /// Gets a boolean value indicating whether to use a schedule to automatically run this process
    /// </summary>
    public bool UseSchedule { get; init; }

    /// <summary>
    /// Gets the schedule that applies to this process
    /// </summary>
    [JsonIgnore]
    public ProcessSchedule Schedule { get; init; } = new DailyProcessSchedule();

    /// <summary>
    /// Gets the email trigger that applies when to receive notifications after an automated process has run
    /// </summary>
    public ProcessEmailTrigger EmailOn { get; init; }

    /// <summary>
    /// Gets a value indicating the timestamp of this configuration's last save
    /// </summary>
    public Instant? LastModified { get; init; }
}
