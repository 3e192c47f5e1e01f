/*
 * Runs the schema operations on a pipeline under a read-write lock, unlike the read-locked
 * controllers around it. Each action calls the refresher inside
 * validationRunner.RunAndValidateAsync, stores the job progress in a local that the lambda
 * assigns, and returns it as JSON.
 */
using System.Threading.Tasks;
using System.Web.Mvc;
using Pelvazo.Attributes;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Models;
using ObmeDor.UICommon.Validation;

namespace ObmeDor.UI.Controllers
{
    [ResourceController]
    [Lock(LockType.ReadWrite)]
    [TypeScriptService]
    public class RefreshSchemaController : Controller
    {
        public RefreshSchemaController(
            IPipelineSchemasRefresher pipelineSchemasRefresher,
            IValidationRunner validationRunner
        )
        {
            this.pipelineSchemasRefresher = pipelineSchemasRefresher;
            this.validationRunner = validationRunner;
        }

        public async Task<JsonNetResult<FullJobProgressViewModel>> RefreshPipelineSchema()
        {
            // The lambda assigns this local, so if the runner returns without running the
            // delegate, null is what gets serialized.
            FullJobProgressViewModel result = null;
            await validationRunner.RunAndValidateAsync(async () =>
            {
                result = await pipelineSchemasRefresher.RefreshInputSchema();
            });
            return JsonNetResult.Create(result);
        }

        public async Task<JsonNetResult<FullJobProgressViewModel>> MergeDataSupplierSourceSchema()
        {
            FullJobProgressViewModel result = null;
            // Same pattern as RefreshPipelineSchema, but the refresher merges the data supplier's
            // source schema instead of refreshing the input schema.
            await validationRunner.RunAndValidateAsync(async () =>
            {
                result = await pipelineSchemasRefresher.MergeDataSupplierSourceSchema();
            });
            return JsonNetResult.Create(result);
        }

        private readonly IPipelineSchemasRefresher pipelineSchemasRefresher;
        private readonly IValidationRunner validationRunner;
    }
}
