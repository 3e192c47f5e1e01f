/*
 * Holds a fixed configuration that turns publishing on for both warehouse and cube. It turns off
 * processing, migration, materialization, backup and Tableau refresh, and selects no pipelines,
 * data scripts, data sources or companies. Only the two parallelism limits and the compatibility
 * mode text come from the injected model process options.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.UI.Processing
{
    public class PublishRolesProcessConfiguration : IProcessConfiguration
    {
        private readonly ModelProcessOptions _modelProcessOptions;

        public PublishRolesProcessConfiguration(ModelProcessOptions modelProcessOptions)
        {
            _modelProcessOptions = modelProcessOptions;
        }

        public bool PublishWarehouse => true;
        public bool PublishCube => true;
        /// <summary>
        /// Add is returned even though ProcessWarehouse and ProcessCube are both false.
        /// </summary>
        public ProcessDataLoadType ProcessDataLoadType => ProcessDataLoadType.Add;
        public bool MigrateSourceData => false;
        public bool SkipPreviouslyMigratedPipelines => false;
        public bool ExcludeDependencies => false;
        public bool MaterializeResult => false;
        public bool ProcessCubeOffline => false;
        public bool BackupCube => false;
        /// <summary>
        /// PublishCube is true here while ProcessCube is false. The ad hoc configuration, by
        /// contrast, reports PublishCube only when ProcessCube is also set.
        /// </summary>
        public bool ProcessCube => false;
        public bool ProcessWarehouse => false;
        public int MaxParallelMaterializeResult => _modelProcessOptions.MaxParallelMaterializeResult;
        public int MaxParallelMaterializeSource => _modelProcessOptions.MaxParallelMaterializeSource;
        public string CompatibilityMode => _modelProcessOptions.CompatibilityMode.ToString();
        /// <summary>
        /// Each list is a new empty List on every read, and every All flag is false, so no
        /// selection of any kind is made.
        /// </summary>
        public IReadOnlyList<DomainObjectId> SelectedPipelineIds => new List<DomainObjectId>();
        public bool AllPipelinesSelected => false;
        public IReadOnlyList<ProcessScriptId> SelectedDataScriptIds => new List<ProcessScriptId>();
        public bool AllDataScriptsSelected => false;
        public IReadOnlyList<DomainObjectId> SelectedDataSourceIds => new List<DomainObjectId>();
        public bool AllDataSourcesSelected => false;
        public IReadOnlyList<CompanyValue> SelectedCompanies => new List<CompanyValue>();
        public bool AllCompaniesSelected => false;
        public bool RefreshTableauDatasources => false;
    }
}
