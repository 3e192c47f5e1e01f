/*
 * Holds the settings for one processing run as an immutable record that implements
 * IProcessConfiguration. Callers pass all 23 values to the constructor, which stores each one
 * unchanged in an init-only property. Deconstruct returns them in the same order, so a positional
 * tuple pattern gets back exactly what the constructor received. No state is shared beyond these
 * properties, and nothing here checks them for consistency or range.
 */
using System.Collections.Generic;

using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.DataSource.Schema;
using ObmeDor.UI.Processing;

namespace ObmeDor.UI.Api.ModelApi
{
    /// <summary>
    /// Because this is a record, the compiler generates equality, hashing and ToString over every
    /// property. The lists are compared with their own Equals, so two configurations built from
    /// separate but equal lists are equal only if the list type overrides Equals.
    /// </summary>
    internal record ApiProcessConfiguration : IProcessConfiguration
    {
        /// <summary>
        /// Each parameter has the same name as its property, so the body needs `this.` to tell them
        /// apart. There are no null, range or consistency checks: null lists, empty lists and zero
        /// or negative parallel limits are all stored as given.
        /// </summary>
        public ApiProcessConfiguration(
            string CompatibilityMode,
            IReadOnlyList<DomainObjectId> SelectedPipelineIds,
            IReadOnlyList<ProcessScriptId> SelectedDataScriptIds,
            IReadOnlyList<DomainObjectId> SelectedDataSourceIds,
            IReadOnlyList<CompanyValue> SelectedCompanies,
            ProcessDataLoadType ProcessDataLoadType,
            bool PublishCube,
            bool ProcessCubeOffline,
            bool BackupCube,
            bool ProcessCube,
            bool PublishWarehouse,
            bool MigrateSourceData,
            bool SkipPreviouslyMigratedPipelines,
            bool ExcludeDependencies,
            bool MaterializeResult,
            bool ProcessWarehouse,
            int MaxParallelMaterializeResult,
            int MaxParallelMaterializeSource,
            bool RefreshTableauDatasources,
            bool AllPipelinesSelected,
            bool AllDataScriptsSelected,
            bool AllDataSourcesSelected,
            bool AllCompaniesSelected)
        {
            this.CompatibilityMode = CompatibilityMode;
            // The lists are stored by reference, not copied. If the caller later changes the
            // underlying collection through a mutable view, this configuration sees the change,
            // even though the property is read-only.
            this.SelectedPipelineIds = SelectedPipelineIds;
            this.SelectedDataScriptIds = SelectedDataScriptIds;
            this.SelectedDataSourceIds = SelectedDataSourceIds;
            this.SelectedCompanies = SelectedCompanies;
            this.ProcessDataLoadType = ProcessDataLoadType;
            this.PublishCube = PublishCube;
            this.ProcessCubeOffline = ProcessCubeOffline;
            this.BackupCube = BackupCube;
            this.ProcessCube = ProcessCube;
            this.PublishWarehouse = PublishWarehouse;
            this.MigrateSourceData = MigrateSourceData;
            this.SkipPreviouslyMigratedPipelines = SkipPreviouslyMigratedPipelines;
            this.ExcludeDependencies = ExcludeDependencies;
            this.MaterializeResult = MaterializeResult;
            this.ProcessWarehouse = ProcessWarehouse;
            // The two parallelism limits are plain integers. Any limit or default that applies to
            // them is up to the consumers of IProcessConfiguration.
            this.MaxParallelMaterializeResult = MaxParallelMaterializeResult;
            this.MaxParallelMaterializeSource = MaxParallelMaterializeSource;
            this.RefreshTableauDatasources = RefreshTableauDatasources;
            this.AllPipelinesSelected = AllPipelinesSelected;
            this.AllDataScriptsSelected = AllDataScriptsSelected;
            this.AllDataSourcesSelected = AllDataSourcesSelected;
            this.AllCompaniesSelected = AllCompaniesSelected;
        }

        /// <summary>
        /// Init-only setters let a `with` expression make a changed copy, for example `config with
        /// { PublishCube = false }`. The original stays unchanged, and every other property,
        /// including the list references, is carried over.
        /// </summary>
        public string CompatibilityMode { get; init; }

        public IReadOnlyList<DomainObjectId> SelectedPipelineIds { get; init; }

        public IReadOnlyList<ProcessScriptId> SelectedDataScriptIds { get; init; }

        public IReadOnlyList<DomainObjectId> SelectedDataSourceIds { get; init; }

        public IReadOnlyList<CompanyValue> SelectedCompanies { get; init; }

        public ProcessDataLoadType ProcessDataLoadType { get; init; }

        public bool PublishCube { get; init; }

        public bool ProcessCubeOffline { get; init; }

        public bool BackupCube { get; init; }

        public bool ProcessCube { get; init; }

        public bool PublishWarehouse { get; init; }

        public bool MigrateSourceData { get; init; }

        public bool SkipPreviouslyMigratedPipelines { get; init; }

        public bool ExcludeDependencies { get; init; }

        public bool MaterializeResult { get; init; }

        public bool ProcessWarehouse { get; init; }

        public int MaxParallelMaterializeResult { get; init; }

        public int MaxParallelMaterializeSource { get; init; }

        public bool RefreshTableauDatasources { get; init; }

        /// <summary>
        /// Each All*Selected flag is stored independently of its matching Selected* list.
        /// AllPipelinesSelected = true with an empty SelectedPipelineIds is accepted, and this
        /// record does not say which of the two a consumer should honour.
        /// </summary>
        public bool AllPipelinesSelected { get; init; }

        public bool AllDataScriptsSelected { get; init; }

        public bool AllDataSourcesSelected { get; init; }

        public bool AllCompaniesSelected { get; init; }

        /// <summary>
        /// Written by hand, so its out parameters must stay in the same order and have the same
        /// types as the constructor parameters. Then `var (mode, pipelines, ...) = config;`
        /// followed by a constructor call rebuilds an equal instance. Adding a property means
        /// updating the constructor, the property list and this method together.
        /// </summary>
        public void Deconstruct(
            out string CompatibilityMode,
            out IReadOnlyList<DomainObjectId> SelectedPipelineIds,
            out IReadOnlyList<ProcessScriptId> SelectedDataScriptIds,
            out IReadOnlyList<DomainObjectId> SelectedDataSourceIds,
            out IReadOnlyList<CompanyValue> SelectedCompanies,
            out ProcessDataLoadType ProcessDataLoadType,
            out bool PublishCube,
            out bool ProcessCubeOffline,
            out bool BackupCube,
            out bool ProcessCube,
            out bool PublishWarehouse,
            out bool MigrateSourceData,
            out bool SkipPreviouslyMigratedPipelines,
            out bool ExcludeDependencies,
            out bool MaterializeResult,
            out bool ProcessWarehouse,
            out int MaxParallelMaterializeResult,
            out int MaxParallelMaterializeSource,
            out bool RefreshTableauDatasources,
            out bool AllPipelinesSelected,
            out bool AllDataScriptsSelected,
            out bool AllDataSourcesSelected,
            out bool AllCompaniesSelected)
        {
            // Each out value is the stored property itself, so deconstructed lists are the same
            // instances the configuration holds.
            CompatibilityMode = this.CompatibilityMode;
            SelectedPipelineIds = this.SelectedPipelineIds;
            SelectedDataScriptIds = this.SelectedDataScriptIds;
            SelectedDataSourceIds = this.SelectedDataSourceIds;
            SelectedCompanies = this.SelectedCompanies;
            ProcessDataLoadType = this.ProcessDataLoadType;
            PublishCube = this.PublishCube;
            ProcessCubeOffline = this.ProcessCubeOffline;
            BackupCube = this.BackupCube;
            ProcessCube = this.ProcessCube;
            PublishWarehouse = this.PublishWarehouse;
            MigrateSourceData = this.MigrateSourceData;
            SkipPreviouslyMigratedPipelines = this.SkipPreviouslyMigratedPipelines;
            ExcludeDependencies = this.ExcludeDependencies;
            MaterializeResult = this.MaterializeResult;
            ProcessWarehouse = this.ProcessWarehouse;
            MaxParallelMaterializeResult = this.MaxParallelMaterializeResult;
            MaxParallelMaterializeSource = this.MaxParallelMaterializeSource;
            RefreshTableauDatasources = this.RefreshTableauDatasources;
            AllPipelinesSelected = this.AllPipelinesSelected;
            AllDataScriptsSelected = this.AllDataScriptsSelected;
            AllDataSourcesSelected = this.AllDataSourcesSelected;
            AllCompaniesSelected = this.AllCompaniesSelected;
        }
    }
}
