/*
 * Exposes JSON endpoints that register calculation references and validate resources. Both
 * validation actions build a new ResourceValidationController for the request's StatePocketKey.
 * They pass it a provider that ResourceProvider picks from the same request, so the state key and
 * the resource ids stay paired. The affected-resources action also passes ChangedResourceIds to
 * narrow what gets checked.
 */
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Portal.Controls.UserControls.Resolutions;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports;
using GarmeFen.Resources.Resolutions;
using ObmeDor.UI.ModelServers.Processing;
using Pelvazo.Web.Core.Model;
using Pelvazo.Web.Core.Mvc;

namespace GarmeFen.Portal.Controllers;

[TypeScriptService]
public class ResourceManipulationController : Controller
{
    public ResourceManipulationController(IAddCalculationReferencesToModel addCalculationReferencesToModel)
    { _addCalculationReferencesToModel = addCalculationReferencesToModel; }

    /// <summary>
    /// Hands the ids to the injected service and answers true whenever AddReferences returns; a
    /// failure reaches the caller only as an exception.
    /// </summary>
    public JsonNetResult<bool> AddCalculationReferences([FromJsonNetBody]AddCalculationReferencesRequest request)
    {
        _addCalculationReferencesToModel.AddReferences(request.ResourceIds);
        return JsonNetResult.Create(true);
    }   private IAddCalculationReferencesToModel _addCalculationReferencesToModel;

    public JsonNetResult<ValidateResourceResult> ValidateResources([FromJsonNetBody] ValidateResourcesRequest request)
    {
        var processor = new ResourceValidationController(request.StatePocketKey);
        return JsonNetResult.Create(processor.ValidateResources(ResourceProvider(request), request.SkipNonQueryableConnection));
    }

    public JsonNetResult<ValidateResourceResult> ValidateAffectedResources([FromJsonNetBody]ValidateAffectedResourcesRequest request)
    {
        var processor = new ResourceValidationController(request.StatePocketKey);
        return JsonNetResult.Create(processor.ValidateAffectedResources(ResourceProvider(request), request.ChangedResourceIds, request.SkipNonQueryableConnection));
    }

    private static IResourceValidationProvider ResourceProvider(ValidateResourcesRequest request)
    {
        var ids = request?.ResourceIds;
        // When ResourceIds is present, the ids go straight to a direct provider; otherwise the
        // provider reads the import state stored under StatePocketKey. In both branches
        // OnlyReviewableResources picks the prompt-on-import variant, so the four combinations map
        // to four provider types.
        return ids != null ?
            request.OnlyReviewableResources ? new PromptOnImportDirectResourceProvider(ids) : new DirectValidationResourceProvider(ids) :
            request.OnlyReviewableResources ? new PromptOnImportResourcesFromImportProvider(request.StatePocketKey) :
                         new ValidateImportResourcesProvider(request.StatePocketKey);
    }
}
