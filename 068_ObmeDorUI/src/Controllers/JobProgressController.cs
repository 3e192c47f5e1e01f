/*
 * Forwards a client's request for full job progress to the service bus. RequestFullJobProgress
 * broadcasts a FullJobProgressRequestEvent carrying the dispatch id and returns nothing, so no
 * progress data comes back through this call.
 */
using System.Web.Mvc;

using Pelvazo.Attributes;
using ObmeDor.UI.Helper;
using Pelvazo.ServiceBus.Api;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Controllers;

namespace ObmeDor.UI.Controllers
{
    [TypeScriptService]
    [Lock(LockType.Mutate)]
    public class JobProgressController : Controller
    {
        private readonly IServiceBus serviceBus;

        public JobProgressController(
            IServiceBus serviceBus
        )
        {
            this.serviceBus = serviceBus;
        }

        public void RequestFullJobProgress(
            string dispatchId
        ) => serviceBus.Broadcast(new FullJobProgressRequestEvent
        {
            DispatchId = dispatchId
        });
    }
}
