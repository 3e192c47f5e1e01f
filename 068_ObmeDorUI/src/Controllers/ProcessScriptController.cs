/*
 * Offers one read-locked endpoint that returns the process script view model exactly as it was
 * injected, already built.
 */
using System.Web.Mvc;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;
using ObmeDor.UI.Models.ProcessScript;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Controllers
{
    [ResourceController]
    [Lock(LockType.Read)]
    [TypeScriptService]
    public class ProcessScriptController : Controller
    {
        public ProcessScriptController(ProcessScriptViewModel processScriptViewModel)
        {
            this.processScriptViewModel = processScriptViewModel;
        }

        public JsonNetResult<ProcessScriptViewModel> Load()
        {
            return JsonNetResult.Create(processScriptViewModel);
        }

        private readonly ProcessScriptViewModel processScriptViewModel;
    }
}
