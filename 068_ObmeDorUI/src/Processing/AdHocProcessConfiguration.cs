/*
 * Presents one ad hoc processing run as an IProcessConfiguration, combining three sources. The
 * user's choices come from the options view model. Parallelism limits and the compatibility mode
 * come from the model process options. Extra pipeline ids come from tags. Every property reads its
 * source when accessed, so later edits to the view model show through, and each list property
 * builds a new list each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.UI.Processing
{
    public class AdHocProcessConfiguration : IProcessConfiguration
    {
        private readonly ModelProcessOptions _modelProcessOptions;
        private readonly AdHocProcessOptionsViewModel _adHocProcessOptionsViewModel;
        /// <summary>
        /// Enumerated again on every read of SelectedPipelineIds, so a lazy sequence is re-run on
        /// each read.
        /// </summary>
        private readonly IEnumerable<DomainObjectId> _taggedPipelines;

        public AdHocProcessConfiguration(
            ModelProcessOptions modelProcessOptions,
            AdHocProcessOptionsViewModel adHocProcessOptionsViewModel,
            IEnumerable<DomainObjectId> taggedPipelines)
        {
            _modelProcessOptions = modelProcessOptions;
            _adHocProcessOptionsViewModel = adHocProcessOptionsViewModel;
            _taggedPipelines = taggedPipelines;
        }

        public bool PublishWarehouse => _adHocProcessOptionsViewModel.Publish;
        /// <summary>
        /// Cube publishing needs both flags. For example, Publish true with ProcessCube false gives
        /// PublishWarehouse true but PublishCube false.
        /// </summary>
        public bool PublishCube => _adHocProcessOptionsViewModel.Publish && _adHocProcessOptionsViewModel.ProcessCube;
        public ProcessDataLoadType ProcessDataLoadType => _adHocProcessOptionsViewModel.ProcessDataLoadType;
        public bool MigrateSourceData => _adHocProcessOptionsViewModel.MigrateSourceData;
        public bool SkipPreviouslyMigratedPipelines => _adHocProcessOptionsViewModel.SkipPreviouslyMigratedPipelines;
        public bool ExcludeDependencies => _adHocProcessOptionsViewModel.ExcludeDependencies;
        public bool MaterializeResult => _adHocProcessOptionsViewModel.MaterializeResult;
        public bool ProcessCubeOffline => _adHocProcessOptionsViewModel.ProcessCubeOffline;
        public bool BackupCube => _adHocProcessOptionsViewModel.BackupCube;
        public bool ProcessCube => _adHocProcessOptionsViewModel.ProcessCube;
        public bool ProcessWarehouse => _adHocProcessOptionsViewModel.ProcessWarehouse;
        public int MaxParallelMaterializeResult => _modelProcessOptions.MaxParallelMaterializeResult;
        public int MaxParallelMaterializeSource => _modelProcessOptions.MaxParallelMaterializeSource;
        /// <summary>
        /// Passed on as the enum's name text, not as its numeric value.
        /// </summary>
        public string CompatibilityMode => _modelProcessOptions.CompatibilityMode.ToString();

        /// <summary>
        /// Raw ids from the view model are wrapped as DomainObjectIds and joined with the tagged
        /// pipelines. Duplicates are then removed using DomainObjectId equality. For example, a
        /// selection of a and b with tagged b and c yields a, b and c, once each.
        /// </summary>
        public IReadOnlyList<DomainObjectId> SelectedPipelineIds => _adHocProcessOptionsViewModel.PipelineSelection.SelectedPipelineIds
            .Select(id => new DomainObjectId(id))
            .Concat(_taggedPipelines)
            .Distinct()
            .ToList();

        /// <summary>
        /// Reports only the view model's flag and ignores tagged pipelines.
        /// </summary>
        public bool AllPipelinesSelected => _adHocProcessOptionsViewModel.PipelineSelection.AllSelected;

        public IReadOnlyList<ProcessScriptId> SelectedDataScriptIds =>
            _adHocProcessOptionsViewModel.DataScriptsSelection.SelectedIds
                .Select(id => new ProcessScriptId(id)).ToList();

        public bool AllDataScriptsSelected => _adHocProcessOptionsViewModel.DataScriptsSelection.AllSelected;

        /// <summary>
        /// This view model gives no data source filter. The list is empty, and
        /// AllDataSourcesSelected below always reports true.
        /// </summary>
        public IReadOnlyList<DomainObjectId> SelectedDataSourceIds => Array.Empty<DomainObjectId>();

        public bool AllDataSourcesSelected => true;

        /// <summary>
        /// Each selected company id is wrapped in a CompanyValue, and the order of the view model's
        /// list is kept.
        /// </summary>
        public IReadOnlyList<CompanyValue> SelectedCompanies => _adHocProcessOptionsViewModel.CompanySelection.SelectedCompanies
            .Select(id => new CompanyValue(id))
            .ToList();

        public bool AllCompaniesSelected => _adHocProcessOptionsViewModel.CompanySelection.AllSelected;

        public bool RefreshTableauDatasources => _adHocProcessOptionsViewModel.RefreshTableauDatasources;
    }
}
