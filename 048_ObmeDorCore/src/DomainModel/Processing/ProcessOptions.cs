/*
 * Carries the flags, load type, parallelism limits and selections of one processing run. It is an
 * immutable record that implements the warehouse processing, cube processing and warehouse
 * maintenance option interfaces at once, so one instance can be handed to each of those consumers.
 * Values enter only through the positional constructor, and properties can't be reassigned
 * afterwards. A `with` expression copies every property into the new instance and shares the same
 * list instances, so derived options reference the lists of their source.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.Core.DomainModel.Processing
{
    /// <summary>
    /// The options of one processing or publishing run: what to publish and process, the load type,
    /// the parallelism and the selected pipelines, data scripts, data sources and companies
    /// (written from its callers: built from a stored process configuration, then adjusted with
    /// `with`).
    /// </summary>
    public record ProcessOptions : IWarehouseProcessOptions, ICubeProcessOptions, IWarehouseMaintenanceOptions
    {
        /// <summary>
        /// Assigns every argument unchanged. Lists are kept by reference, not copied, and each All
        /// flag is stored independently of its list.
        /// </summary>
        public ProcessOptions(
            bool publishWarehouse,
            bool publishCube,
            bool processWarehouse,
            bool migrateSourceData,
            bool skipPreviouslyMigratedPipelines,
            bool materializeResult,
            bool excludeDependencies,
            bool processCube,
            bool processCubeOffline,
            bool backupCube,
            ProcessDataLoadType processDataLoadType,
            int maxParallelMaterializeResult,
            int maxParallelMaterializeSource,
            IReadOnlyList<DomainObjectId> selectedPipelines,
            bool allPipelinesSelected,
            IReadOnlyList<ProcessScriptId> selectedDataScripts,
            bool allDataScriptsSelected,
            IReadOnlyList<DomainObjectId> selectedDataSources,
            bool allDataSourcesSelected,
            IReadOnlyList<CompanyValue> selectedCompanies,
            bool allCompaniesSelected,
            bool runWarehouseMaintenance,
            bool reorganize)
        {
            PublishWarehouse = publishWarehouse;
            PublishCube = publishCube;
            ProcessWarehouse = processWarehouse;
            MigrateSourceData = migrateSourceData;
            SkipPreviouslyMigratedPipelines = skipPreviouslyMigratedPipelines;
            MaterializeResult = materializeResult;
            ExcludeDependencies = excludeDependencies;
            ProcessCube = processCube;
            ProcessCubeOffline = processCubeOffline;
            BackupCube = backupCube;
            ProcessDataLoadType = processDataLoadType;
            MaxParallelMaterializeResult = maxParallelMaterializeResult;
            MaxParallelMaterializeSource = maxParallelMaterializeSource;
            SelectedPipelines = selectedPipelines;
            AllPipelinesSelected = allPipelinesSelected;
            SelectedDataScripts = selectedDataScripts;
            AllDataScriptsSelected = allDataScriptsSelected;
            SelectedDataSources = selectedDataSources;
            AllDataSourcesSelected = allDataSourcesSelected;
            SelectedCompanies = selectedCompanies;
            AllCompaniesSelected = allCompaniesSelected;
            RunWarehouseMaintenance = runWarehouseMaintenance;
            Reorganize = reorganize;
        }

        /// <summary>
        /// Init-only, so a value can be replaced only while a `with` expression or object
        /// initializer builds a new instance.
        /// </summary>
        public bool PublishWarehouse { get; init; }
        public bool PublishCube { get; init; }
        public bool ProcessWarehouse { get; init; }
        public bool MigrateSourceData { get; init; }
        public bool SkipPreviouslyMigratedPipelines { get; init; }
        public bool MaterializeResult { get; init; }
        public bool ExcludeDependencies { get; init; }
        public bool ProcessCube { get; init; }
        public bool ProcessCubeOffline { get; init; }
        public bool BackupCube { get; init; }
        public ProcessDataLoadType ProcessDataLoadType { get; init; }
        /// <summary>
        /// Stored as given; zero or negative limits are not rejected here.
        /// </summary>
        public int MaxParallelMaterializeResult { get; init; }
        public int MaxParallelMaterializeSource { get; init; }
        /// <summary>
        /// Record equality compares these lists with the default comparer, which is reference
        /// equality unless the list type overrides Equals. Two options holding equal contents in
        /// different list instances therefore compare unequal.
        /// </summary>
        public IReadOnlyList<DomainObjectId> SelectedPipelines { get; init; }
        public bool AllPipelinesSelected { get; init; }
        public IReadOnlyList<ProcessScriptId> SelectedDataScripts { get; init; }
        public bool AllDataScriptsSelected { get; init; }
        public IReadOnlyList<DomainObjectId> SelectedDataSources { get; init; }
        public bool AllDataSourcesSelected { get; init; }
        public IReadOnlyList<CompanyValue> SelectedCompanies { get; init; }
        public bool AllCompaniesSelected { get; init; }
        public bool RunWarehouseMaintenance { get; init; }
        public bool Reorganize { get; init; }

        /// <summary>
        /// A run publishes when it publishes the warehouse or the cube.
        /// </summary>
        public bool ShouldPublish => PublishWarehouse || PublishCube;
    }
}
