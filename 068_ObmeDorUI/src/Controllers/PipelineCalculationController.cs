/*
 * Serves the calculation settings of a pipeline's steps as JSON to TypeScript clients. All
 * flattens the column settings of every step into one list. Get returns the view model for one
 * column of one step. Both build each entry by passing the step and one column setting to the same
 * CalculationSettingViewModelFactory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.Pipeline.Calculations;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [TypeScriptService]
    [ResourceController]
    [Lock]
    public class PipelineCalculationController : Controller   
    {
        private readonly IPipeline pipeline;
        private readonly CalculationSettingViewModelFactory viewModelFactory;

        public PipelineCalculationController(IPipeline pipeline, CalculationSettingViewModelFactory viewModelFactory)
        {
            this.pipeline = pipeline;
            this.viewModelFactory = viewModelFactory;
        }

        public JsonNetResult<IEnumerable<ICalculationSettingViewModel>> All()
        {

            // Steps keep their pipeline order, and each step's settings keep their ColumnSettings
            // order. A step with no column settings adds nothing to the list.
            return JsonNetResult.CreateForTypeScript<IEnumerable<ICalculationSettingViewModel>>(
                pipeline.Steps.SelectMany(GetCalculations));

        }
        
        public JsonNetResult<ICalculationSettingViewModel> Get(Guid stepId, string columnId)
        {
            // The step is found by id through the pipeline's indexer. What an unknown id does
            // depends on IPipeline.
            IStep step = pipeline[stepId];
            
            // The columnId comes in from the request as a plain string and is wrapped in a
            // ColumnId to query the step's settings.
            var columnSettings = step.CalculationTransformSettings.GetColumnSettings(new ColumnId(columnId));
            return JsonNetResult.CreateForTypeScript(viewModelFactory.Create(step, columnSettings));

        }

        private IEnumerable<ICalculationSettingViewModel> GetCalculations(IStep step)
        {
            // The step is passed with each setting so the factory can build the view model from
            // both.
            return step.CalculationTransformSettings.ColumnSettings.Select(setting =>  viewModelFactory.Create(step, setting));
        }
    }
}
