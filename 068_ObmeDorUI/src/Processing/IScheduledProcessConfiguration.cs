/*
 * Read-only settings for a scheduled process: a load type, boolean switches for the processing
 * stages, two parallelism limits, and a selected list paired with an all-selected flag for each of
 * pipelines, data scripts, data sources and companies.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.UI.Processing;

public interface IScheduledProcessConfiguration
{
    ProcessDataLoadType ProcessDataLoadType { get; }

    bool MigrateSourceData { get; }

    bool ExcludeDependencies { get; }

    bool MaterializeResult { get; }

    bool ProcessCubeOffline { get; }

    bool BackupCube { get; }

    bool ProcessCube { get; }

    bool ProcessWarehouse { get; }

    int MaxParallelMaterializeResult { get; }

    int MaxParallelMaterializeSource { get; }

    bool InheritParallelSettingsFromModel { get; }

    /// <summary>
    /// Each selection list has a matching All...Selected flag; they are separate properties, so the
    /// interface does not tie the list's contents to the flag.
    /// </summary>
    IReadOnlyList<DomainObjectId> SelectedPipelineIds { get; }

    bool AllPipelinesSelected { get; }

    IReadOnlyList<ProcessScriptId> SelectedDataScriptIds { get; }

    bool AllDataScriptsSelected { get; }

    IReadOnlyList<DomainObjectId> SelectedDataSourceIds { get; }

    bool AllDataSourcesSelected { get; }

    IReadOnlyList<CompanyValue> SelectedCompanies { get; }

    bool AllCompaniesSelected { get; }  
}
