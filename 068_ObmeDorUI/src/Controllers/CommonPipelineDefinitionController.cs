/*
 * Returns, as JSON, a view model built from the CommonPipelineDefinitionResource injected into the
 * controller. Load takes no arguments, so whichever constructor argument the controller receives
 * decides which resource it describes.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Security;
using ObmeDor.UI.Models;
using ObmeDor.UI.Models.CommonPipelineDefinition;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [ResourceController]
    [Lock(LockType.Read)]
    [TypeScriptService]
    public class CommonPipelineDefinitionController : System.Web.Mvc.Controller
    {
        private readonly CommonPipelineDefinitionResource commonPipelineDefinitionResource;

        public CommonPipelineDefinitionController(CommonPipelineDefinitionResource commonPipelineDefinitionResource)
        {
            this.commonPipelineDefinitionResource = commonPipelineDefinitionResource;
        }

        public JsonNetResult<CommonPipelineDefinitionViewModel> Load()
        {
            // A new view model is built from the resource on each call; the controller caches
            // nothing.
            var model = new CommonPipelineDefinitionViewModel(commonPipelineDefinitionResource);
            return JsonNetResult.Create(model);
        }
    }
}
