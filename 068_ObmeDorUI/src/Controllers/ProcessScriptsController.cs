/*
 * Serves process script summaries as JSON, either all of them or one by resource id, and both are
 * produced entirely by the injected factory. The class is marked with a write lock and uses
 * JsonNetResult.Create rather than the TypeScript variant.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using Pelvazo.Attributes;
using ObmeDor.UI.Models.ProcessScript;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [ResourceController]
    [Lock(LockType.Write)]
    public class ProcessScriptsController : Controller
    {
        private readonly IProcessScriptSummaryViewModelFactory processScriptSummaryViewModelFactory;

        public ProcessScriptsController(
            IProcessScriptSummaryViewModelFactory processScriptSummaryViewModelFactory)
        {
            this.processScriptSummaryViewModelFactory = processScriptSummaryViewModelFactory;
        }

        public JsonNetResult<IEnumerable<ProcessScriptSummaryViewModel>> AllProcessScripts()
        {
            return JsonNetResult.Create(
                this.processScriptSummaryViewModelFactory.CreateAllProcessScriptSummaryViewModels());
        }

        /// <summary>
        /// The id is passed through unchanged; what happens with an unknown id depends on the
        /// factory.
        /// </summary>
        public JsonNetResult<ProcessScriptSummaryViewModel> ProcessScript(Guid processScriptResourceId)
        {
            return JsonNetResult.Create(
                this.processScriptSummaryViewModelFactory.CreateProcessScriptSummaryViewModel(
                    processScriptResourceId));
        }
    }
}
