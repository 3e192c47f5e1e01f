/*
 * Immutable settings for one model processing run: which publish, warehouse, migration,
 * materialization and cube steps to run, the load type, two parallelism limits, and pipeline, data
 * script, data source and company selections, each list paired with its own all-selected flag.
 * PublishModel combines the two publish flags.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.UI.Processing;

/// <summary>
/// The parallelism limits are plain ints with no range check in this record.
/// </summary>
public record ModelProcessConfiguration(
    bool PublishWarehouse,
    bool PublishCube,
    bool ProcessWarehouse,
    bool MigrateSourceData,
    bool SkipPreviouslyMigratedPipelines,
    bool MaterializeResult,
    bool ExcludeDependencies,
    bool ProcessCube,
    bool ProcessCubeOffline,
    bool BackupCube,
    ProcessDataLoadType ProcessDataLoadType,
    int MaxParallelMaterializeResult,
    int MaxParallelMaterializeSource,
    IReadOnlyList<DomainObjectId> SelectedPipelineIds,
    bool AllPipelinesSelected,
    IReadOnlyList<ProcessScriptId> SelectedDataScriptIds,
    bool AllDataScriptsSelected,
    IReadOnlyList<DomainObjectId> SelectedDataSourceIds,
    bool AllDataSourcesSelected,
    IReadOnlyList<CompanyValue> SelectedCompanies,
    bool AllCompaniesSelected,
    bool RunWarehouseMaintenance,
    bool Reorganize)
{
    /// <summary>Whether the run publishes the model (its warehouse, and with it the cube).</summary>
    public bool PublishModel() => PublishWarehouse || PublishCube;
}
