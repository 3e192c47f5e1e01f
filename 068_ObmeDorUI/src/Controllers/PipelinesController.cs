/*
 * Exposes two read endpoints over pipeline data. Each one hands its work to an injected factory
 * and wraps the output in a JsonNetResult. One returns pipeline summary view models sorted by
 * name. The other returns warehouse properties keyed by pipeline Guid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Web.Mvc;
using Pelvazo.Attributes;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.Models.Pipeline.Summary;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [Lock(Pelvazo.Web.Core.Controllers.LockType.Write)]
    [ResourceController]
    [TypeScriptService]
    public class PipelinesController : Controller
    {
        private readonly IPipelineSummaryViewModelsFactory _pipelineSummaryViewModelsFactory;
        private readonly AllPipelinesWarehousePropertiesViewModelFactory _allPipelinesWarehousePropertiesViewModelFactory;

        public PipelinesController(
            IPipelineSummaryViewModelsFactory pipelineSummaryViewModelsFactory,
            AllPipelinesWarehousePropertiesViewModelFactory allPipelinesWarehousePropertiesViewModelFactory)
        {
            _pipelineSummaryViewModelsFactory = pipelineSummaryViewModelsFactory;
            _allPipelinesWarehousePropertiesViewModelFactory = allPipelinesWarehousePropertiesViewModelFactory;
        }

        public JsonNetResult<IOrderedEnumerable<PipelineSummaryViewModel>> Pipelines()
        {
            // OrderBy is a stable sort, so summaries with equal Name keep the order the factory
            // gave them. The sort runs only when the result is enumerated.
            return JsonNetResult.Create(_pipelineSummaryViewModelsFactory.Create().OrderBy(p => p.Name));
        }
        
        public JsonNetResult<IDictionary<System.Guid, PipelineWarehousePropertiesViewModel>> PipelineWarehouseProperties()
        {
            // Passing CancellationToken.None means nothing from this action can cancel the factory
            // call once it has started.
            return JsonNetResult.Create(_allPipelinesWarehousePropertiesViewModelFactory.Create(CancellationToken.None));
        }
    }
}
