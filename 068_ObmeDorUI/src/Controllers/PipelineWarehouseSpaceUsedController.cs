/*
 * Offers one read-locked endpoint that returns the warehouse space used by the injected pipeline,
 * delegating the calculation to the provider.
 */
using ObmeDor.UI.DataSources.ViewModels;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Controllers.Helper;
using System.Web.Mvc;
using Pelvazo.Attributes;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [ResourceController]
    [Lock(LockType.Read)]
    [TypeScriptService]
    public class PipelineWarehouseSpaceUsedController : Controller
    {
        public PipelineWarehouseSpaceUsedController(IPipeline pipeline, PipelineWarehouseSpaceUsedProvider warehouseSpaceUsedProvider)
        {
            this.pipeline = pipeline;
            this.warehouseSpaceUsedProvider = warehouseSpaceUsedProvider;
        }

        public JsonNetResult<PipelineWarehouseSpaceUsedViewModel> Load()
        {
            // The result is serialized through CreateForTypeScript rather than Create, as in the
            // model-level space-used controller.
            return JsonNetResult.CreateForTypeScript(
                warehouseSpaceUsedProvider.GetSpaceUsed(pipeline)
            );
        }

        private readonly IPipeline pipeline;
        private readonly PipelineWarehouseSpaceUsedProvider warehouseSpaceUsedProvider;
    }
}
