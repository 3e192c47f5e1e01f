/*
 * Lists a pipeline's user-defined indexes as JSON for TypeScript clients. Each entry of
 * IPipeline.UserIndexes is wrapped in a UserPipelineIndexViewModel.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Models;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [Lock]
    [ResourceController]
    [TypeScriptService]
    public class PipelineIndexesController: Controller
    {
        private readonly IPipeline pipeline;

        public PipelineIndexesController(IPipeline pipeline)
        {
            this.pipeline = pipeline;
        }

        public JsonNetResult<IEnumerable<IPipelineIndexViewModel>> Indexes()
        {
            
                // The result is typed as the IPipelineIndexViewModel interface, but only
                // UserPipelineIndexViewModel instances are built here.
                return JsonNetResult.CreateForTypeScript<IEnumerable<IPipelineIndexViewModel>> (pipeline.UserIndexes.Select(i => new UserPipelineIndexViewModel(i)));
        }
        
    }
}
