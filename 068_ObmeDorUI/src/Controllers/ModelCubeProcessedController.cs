/*
 * Exposes the processed state reported by the cube processed judge, under a read lock. The
 * nullable bool is passed through unchanged, so null reaches the client as a third state.
 */
using System.Web.Mvc;
using Pelvazo.Attributes;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;
using ObmeDor.UI.Controllers.Helper;

namespace ObmeDor.UI.Controllers
{
    [TypeScriptService]
    [ResourceController]
    [Lock(LockType.Read)]
    public class ModelCubeProcessedController : Controller
    {
        private readonly IModelCubeProcessedJudge cubeProcessedJudge;

        public ModelCubeProcessedController(IModelCubeProcessedJudge cubeProcessedJudge)
        {
            this.cubeProcessedJudge = cubeProcessedJudge;
        }

        public JsonNetResult<bool?> IsProcessed()
        {
            return JsonNetResult.Create(cubeProcessedJudge.IsProcessed());
        }
    }
}
