/*
 * Serves the output columns of one pipeline as JSON. The action looks the pipeline up by its Guid
 * through the injected provider and resolves the lookup. It then passes the pipeline to the view
 * model factory and wraps the factory's result in a JsonNetResult.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using System.Web.Mvc;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models.Pipeline;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [ResourceController]
    [Lock(LockType.Read)]
    [TypeScriptService]
    public class AvailablePipelineColumnsController : Controller
    {
        private readonly IPipelineProvider pipelinePipelineProvider;

        private readonly PipelineColumnsViewModelFactory pipelineColumnsViewModelFactory;
        
        public AvailablePipelineColumnsController(IPipelineProvider pipelineProvider, PipelineColumnsViewModelFactory pipelineColumnsViewModelFactory)
        {
            pipelinePipelineProvider = pipelineProvider;
            this.pipelineColumnsViewModelFactory = pipelineColumnsViewModelFactory;
        }

        public JsonNetResult<IEnumerable<PipelineColumnViewModel>> AvailableColumns(Guid pipelineId)
        {
            // The Guid is wrapped in a DomainObjectId for the lookup, and Resolve() turns the
            // provider's result into the pipeline itself.
            var pipeline = pipelinePipelineProvider.FindPipelineById(new DomainObjectId(pipelineId)).Resolve();
            // The explicit IEnumerable type argument fixes the result's declared type to match the
            // action's return type.
            return JsonNetResult.Create<IEnumerable<PipelineColumnViewModel>>(pipelineColumnsViewModelFactory.GetOutputColumnViewModels(pipeline));
        }
    }
}
