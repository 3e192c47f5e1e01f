/*
 * Returns the analytics dependents of pipelines as view models. They are fetched from a dependents
 * provider and mapped one by one through a view-model factory.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Models.Pipeline;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [Lock(LockType.ReadOnly)]
    [ResourceController]
    [TypeScriptService]
    public class PipelineAnalyticsController : Controller
    {
        private readonly PipelineAnalyticsDependentsProvider _pipelineAnalyticsDependentsProvider;
        private readonly PipelineAnalyticsDependentViewModelFactory _pipelineAnalyticsDependentViewModelFactory;

        public PipelineAnalyticsController(
            PipelineAnalyticsDependentsProvider pipelineAnalyticsDependentsProvider,
            PipelineAnalyticsDependentViewModelFactory pipelineAnalyticsDependentViewModelFactory)
        {
            _pipelineAnalyticsDependentsProvider = pipelineAnalyticsDependentsProvider;
            _pipelineAnalyticsDependentViewModelFactory = pipelineAnalyticsDependentViewModelFactory;
        }

        public async Task<JsonNetResult<IEnumerable<PipelineAnalyticsDependentViewModel>>> AnalyticsDependents()
        {
            // Uses CancellationToken.None, so the fetch runs to completion even if the request is
            // aborted. ConfigureAwait(false) resumes without the captured request context.
            var analyticsDependents = await _pipelineAnalyticsDependentsProvider
                .AnalyticsDependents(CancellationToken.None)
                .ConfigureAwait(false);
            // Select is lazy, so the factory runs when the result is enumerated, not here.
            return JsonNetResult.Create(analyticsDependents.Select(_pipelineAnalyticsDependentViewModelFactory.Create));
        }
    }
}
