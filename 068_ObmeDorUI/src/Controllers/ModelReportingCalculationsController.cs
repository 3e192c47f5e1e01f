/*
 * Lists a model's reporting calculations, and the calculations the model could reference, as view
 * models sorted by name. Load merges the model's own calculations with referenced ones, and it
 * adds the referenced ones only while a feature switch is on. ListAvailableCalculations searches
 * the organization's calculated members on the model's database under a second switch. Both build
 * their entries through the same factory, flagging each one as referenced or not.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.Core;
using ObmeDor.UI.Models;
using ObmeDor.UI.Resources;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;

#nullable enable

namespace ObmeDor.UI.Controllers {
    [Lock]
    [ResourceController]
    [TypeScriptService] 
    public class ModelReportingCalculationsController : Controller {
        readonly IModelResource _modelResource;
        readonly IModelSubResourcePropertiesProvider _modelSubResourcePropertiesProvider;
        readonly ModelReportingCalculationViewModelFactory _modelReportingCalculationViewModelFactory;
        readonly IInsecureResourceService _insecureResourceService;

        public ModelReportingCalculationsController(IModelResource modelResource,
            IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider,
            ModelReportingCalculationViewModelFactory modelReportingCalculationViewModelFactory,
            IInsecureResourceService insecureResourceService) {
            _modelResource = modelResource;
            _modelSubResourcePropertiesProvider = modelSubResourcePropertiesProvider;
            _modelReportingCalculationViewModelFactory = modelReportingCalculationViewModelFactory;
            _insecureResourceService = insecureResourceService;
        }

        public JsonNetResult<List<ModelReportingCalculationViewModel>> Load()
        {
            IReadOnlyList<ResourceProperties> modelReporCaluclationsFound =
                _modelSubResourcePropertiesProvider.Calculations;
            // Referenced calculations are resolved by id through the resource service. Ids whose
            // properties come back null are dropped by NotNull, and with the switch off this list
            // is empty.
            List<ResourceProperties> foundSharedReportingCalculations =
                ModellerCoreSwitch.DeployAccountMappingToTabular.Enabled
                    ? _modelResource.ReferencedCalculations
                        .Select(r => _insecureResourceService.GetResourceProperties(r.Id))
                        .NotNull()
                        .ToList()
                    : new List<ResourceProperties>();

            // Own calculations come first in the concatenation and OrderBy is stable, so when an
            // own and a referenced calculation share a name, the own one stays ahead. For example,
            // own Revenue and referenced Margin sort to Margin, Revenue.
            List<ModelReportingCalculationViewModel> viewModels =
                modelReporCaluclationsFound.Select(p => _modelReportingCalculationViewModelFactory.Create(_modelResource.Properties, p, isReferenced: false))
                    .Concat(foundSharedReportingCalculations.Select(p => _modelReportingCalculationViewModelFactory.Create(_modelResource.Properties, p, isReferenced: true)))
                    .OrderBy(m => m.Name)
                    .ToList();
            return JsonNetResult.Create(viewModels);
        }

        public JsonNetResult<List<ModelReportingCalculationViewModel>> ListAvailableCalculations()
        {
            // With the switch off, the client gets an empty list instead of search results.
            if (!ModellerCoreSwitch.AddTabularCalculationReferences.Enabled)
            {
                return JsonNetResult.Create(new List<ModelReportingCalculationViewModel>());
            }
            return JsonNetResult.Create(_insecureResourceService.SearchAllResourceProperties(new OrganizationId(_modelResource.OrganizationId), new CachedResourceTypeFilter<PelvazoCalculatedMember>(), new ConnectionDatabaseFilter(_modelResource.Data.DatabaseName))
                .Select(p => CreateViewModel(p))
                .OrderBy(m => m.Name)
                .ToList());
        }

        /// <summary>
        /// Every search hit is flagged isReferenced: true, the same flag Load gives to referenced
        /// calculations.
        /// </summary>
        ModelReportingCalculationViewModel CreateViewModel(ResourceProperties p) => _modelReportingCalculationViewModelFactory.Create(_modelResource.Properties, p, isReferenced: true);
    }
}
