/*
 * Immutable set of options for one processing run: flags choosing which warehouse, cube, migration
 * and materialization steps run, parallelism limits for materialization, and the pipelines, data
 * scripts and companies selected, each list paired with an all-selected flag.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.UI.Processing;

/// <summary>
/// Record equality compares the array members by reference, so two instances whose arrays hold the
/// same items are still unequal unless they share the same array instances.
/// </summary>
[UsedInTypeScript]
public record ProcessingTaskOptions(
    bool PublishWarehouse,
    bool PublishCube,
    ProcessDataLoadType ProcessDataLoadType,
    bool MigrateSourceData,
    bool MaterializeResult,
    bool ExcludeDependencies,
    bool SkipPreviouslyMigratedPipelines,
    bool ProcessCubeOffline,
    bool BackupCube,
    bool ProcessCube,
    bool ProcessWarehouse,
    int MaxParallelMaterializeResult,
    int MaxParallelMaterializeSource,
    Guid[] SelectedPipelineIds,
    bool AllPipelinesSelected,
    Guid[] SelectedDataScriptIds,
    bool AllDataScriptsSelected,
    string[] SelectedCompanies,
    bool AllCompaniesSelected,
    bool RunWarehouseMaintenance,
    bool ReorganizeData
    );
