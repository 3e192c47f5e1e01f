/*
 * Returns summaries of the model servers that the provider reports as visible for the injected
 * organization, under a read lock. Each summary view model is built from one server together with
 * the configured-server factory.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.Security;
using ObmeDor.UI.Helper;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Models.ModelServer;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;
using ModelServersProvider = ObmeDor.UI.Helper.ModelServersProvider;

namespace ObmeDor.UI.Controllers
{
    [TypeScriptService]
    [Lock(LockType.Read)]
    public class ModelServersController : Controller
    {
        private readonly ModelServersProvider modelServersProvider;
        private readonly IConfiguredModelServerFactory modelServerFactory;
        private readonly OrganizationId organization;

        public ModelServersController(
            ModelServersProvider modelServersProvider,
            IConfiguredModelServerFactory modelServerFactory,
            OrganizationId organization)
        {
            this.modelServersProvider = modelServersProvider;
            this.modelServerFactory = modelServerFactory;
            this.organization = organization;
        }

        public JsonNetResult<IEnumerable<ModelServerSummaryViewModel>> ModelServers()
        {
            // Select is deferred, so the view models are created only when the result is
            // enumerated, not within this method.
            var result = this.modelServersProvider.FindAllVisibleModelServers(this.organization).Select(ms => new ModelServerSummaryViewModel(ms, this.modelServerFactory));
            return JsonNetResult.CreateForTypeScript(result);
        }
    }
}
