/*
 * Offers one read-locked endpoint that returns the warehouse space used by the published model, in
 * a form marked for TypeScript clients.
 */
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Processing;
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
    public class ModelWarehouseSpaceUsedController : Controller
    {
        public ModelWarehouseSpaceUsedController(IPublishedModelResourceProvider publishedModelResourceProvider, ModelWarehouseSpaceUsedProvider warehouseSpaceUsedProvider)
        {
            this.publishedModelResourceProvider = publishedModelResourceProvider;
            this.warehouseSpaceUsedProvider = warehouseSpaceUsedProvider;
        }

        public JsonNetResult<ModelWarehouseSpaceUsedViewModel> Load()
        {
            // The provider receives the resource provider itself rather than a resolved resource,
            // so it decides which published model gets measured.
            return JsonNetResult.CreateForTypeScript(
                warehouseSpaceUsedProvider.GetSpaceUsedViewModel(publishedModelResourceProvider)
            );
        }

        private IPublishedModelResourceProvider publishedModelResourceProvider;
        private ModelWarehouseSpaceUsedProvider warehouseSpaceUsedProvider;
    }
}
