/*
 * MVC controller that answers client calls about one model resource. The model, its view model and
 * the helper services are all injected, so every action works on the same model for the request.
 * Most actions only read: they wrap a view model, the parameter list or Power BI information in
 * JSON. Two actions change stored data. EnableSolutionEditing clears the solution's read-only
 * flag. ConvertToTabular copies the model, marks the copy as tabular, can rebuild its pipelines,
 * and then saves both the copy and the original. DeleteDataWarehouse hands the model to a deleter
 * service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using ObmeDor.UI.Controllers.TabularConversion;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models;
using ObmeDor.UI.Models.DataSource;
using ObmeDor.UI.Models.Parameters;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using ObmeDor.UI.Resources.Repository;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;
using Resource = GarmeFen.Core.Resources.Resource;

namespace ObmeDor.UI.Controllers
{
    /// <summary>
    /// Read lock applies to every action by default; EnableSolutionEditing overrides it with a
    /// write lock because it changes the solution.
    /// </summary>
    [Lock(LockType.Read)]
    [ResourceController]
    [TypeScriptService]
    public class ModelController : Controller
    {
        private readonly ModelResource _modelResource;
        private readonly IReadOnlyModel _model;
        private readonly IModelViewModel _modelViewModel;
        private readonly ModelLastPublishedSummaryViewModelFactory _modelLastPublishedSummaryViewModelFactory;
        private readonly ModelSolutionViewModelFactory _modelSolutionViewModelFactory;
        private readonly IUserResourceService _resourceService;
        private readonly IReadOnlySolutionAccess _readOnlySolutionAccess;
        private readonly IResourceRepository _resourceRepository;
        private readonly IInsecureResourceService _insecureResourceService;
        private readonly ITabularConversionModelCopier _tabularConversionModelCopier;
        private readonly ITabularPipelineConversion _tabularPipelineConversion;
        private readonly IModelDataWarehouseDeleter _modelDataWarehouseDeleter;
        private readonly IPowerBIInfoProvider _powerBIInfoProvider;

        public ModelController(
            ModelResource modelResource,
            IReadOnlyModel model,
            IModelViewModel modelViewModel,
            ModelLastPublishedSummaryViewModelFactory modelLastPublishedSummaryViewModelFactory,
            ModelSolutionViewModelFactory modelSolutionViewModelFactory,
            IUserResourceService resourceService,
            IReadOnlySolutionAccess readOnlySolutionAccess,
            IResourceRepository resourceRepository,
            IInsecureResourceService insecureResourceService,
            ITabularConversionModelCopier tabularConversionModelCopier,
            ITabularPipelineConversion tabularPipelineConversion,
            IModelDataWarehouseDeleter modelDataWarehouseDeleter,
            IPowerBIInfoProvider powerBIInfoProvider)
        {
            _modelResource = modelResource;
            _model = model;
            _modelViewModel = modelViewModel;
            _modelLastPublishedSummaryViewModelFactory = modelLastPublishedSummaryViewModelFactory;
            _modelSolutionViewModelFactory = modelSolutionViewModelFactory;
            _resourceService = resourceService;
            _readOnlySolutionAccess = readOnlySolutionAccess;
            _resourceRepository = resourceRepository;
            _insecureResourceService = insecureResourceService;
            _tabularConversionModelCopier = tabularConversionModelCopier;
            _tabularPipelineConversion = tabularPipelineConversion;
            _modelDataWarehouseDeleter = modelDataWarehouseDeleter;
            _powerBIInfoProvider = powerBIInfoProvider;
        }

        public JsonNetResult<IModelViewModel> Load()
        {
            return JsonNetResult.Create(_modelViewModel);
        }

        /// <summary>
        /// System parameters come before user parameters in the result. Both Select calls are lazy,
        /// so the view models are built when the result is enumerated, not here.
        /// </summary>
        public JsonNetResult<IEnumerable<IParameterViewModel>> LoadParameters()
        {
            return JsonNetResult.Create(GetSystemParameters().Concat(GetUserParameters()));
        }

        private IEnumerable<IParameterViewModel> GetUserParameters()
        {
            return _model.UserParameters.Select(p => new UserParameterViewModel(p));
        }

        private IEnumerable<IParameterViewModel> GetSystemParameters()
        {
            return _model.SystemParameters.Select(p => new SystemParameterViewModel(p));
        }

        public JsonNetResult<ModelLastPublishedSummaryViewModel> LastPublishedSummary()
        {
            return JsonNetResult.Create(_modelLastPublishedSummaryViewModelFactory.CreateModelLastPublishedSummaryViewModel());
        }

        public async Task<JsonNetResult<ModelSolutionViewModel>> SolutionInfo()
        {
            return JsonNetResult.Create(await _modelSolutionViewModelFactory.Create());
        }

        /// <summary>
        /// The only action here that asks for a write lock.
        /// </summary>
        [Lock(LockType.Write)]
        public async Task<JsonNetResult<ModelSolutionViewModel>> EnableSolutionEditing()
        {
            // The flag is changed before SolutionInfo runs, so the returned view model already
            // shows the solution as editable.
            _readOnlySolutionAccess.ApplyReadOnlyToSolution(_modelResource, false);
            return await SolutionInfo();
        }

        /// <summary>
        /// Returns the copy's id, or null when the copier produced no copy. The id is returned even
        /// when the copy no longer exists, and in that case nothing is saved. With
        /// performFullConversion false, the copy is only marked tabular and its pipelines stay as
        /// they were copied.
        /// </summary>
        public Guid? ConvertToTabular(bool performFullConversion = true)
        {
            Guid? tabularResourceId = _tabularConversionModelCopier.CreateModelCopy(_modelResource.Id);
            
            // Checks existence first, so GetResourceForWrite is only called for a copy that is
            // really there.
            if (tabularResourceId.HasValue && _resourceService.ResourceExists(tabularResourceId.Value))
            {
                var tabularModelResource = _resourceService.GetResourceForWrite(tabularResourceId.Value) as ModelResource;
                // Changes only the copy; the source model keeps its semantic layer type.
                tabularModelResource.Data.SemanticLayerType = SemanticLayerType.Tabular;

                // The provider and repository are scoped to the copy, so pipeline conversion reads
                // from and writes to the new model and never the source.
                var resourceProvider = new ModelResourceProvider(tabularModelResource, _insecureResourceService);
                var tabularRepository = new Repository(_resourceRepository, resourceProvider, _insecureResourceService);

                if(performFullConversion)
                {
                    _tabularPipelineConversion.ConvertPipelines(resourceProvider, tabularRepository);
                }

                // The copy is saved first, then the source model, after the pipeline changes have
                // been made.
                _resourceRepository.SaveOrCreate(tabularModelResource);

                _resourceRepository.SaveOrCreate(_modelResource);
            }

            return tabularResourceId;
        }

        public void DeleteDataWarehouse() =>
            _modelDataWarehouseDeleter.DeleteDataWarehouseAndCube(_modelResource);

        /// <summary>
        /// ConfigureAwait(false) means the JSON result is built without returning to the captured
        /// request context.
        /// </summary>
        public async Task<JsonNetResult<string>> GetPowerBIDataSetUrl(CancellationToken cancellationToken) =>
            new JsonNetResult<string>(await _powerBIInfoProvider.GetDataSetUrl(cancellationToken).ConfigureAwait(false));
    }
}
