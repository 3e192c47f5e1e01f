/*
 * Exposes read-only JSON endpoints for the steps of the injected pipeline, each wrapping one
 * factory result. The step-level actions take a step id and pass it unchecked to the factories,
 * which build the view models from the pipeline and, where needed, the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.UI.Models.Step;
using ObmeDor.UI.Models.Step.Filter;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers;

[Lock(LockType.Write)]
[ResourceController]
[TypeScriptService]
public class StepController(
    IPipeline pipeline,
    IReadOnlyModel model,
    StepViewModelFactory stepViewModelFactory,
    StepFilterViewModelFactory stepFilterViewModelFactory,
    StepSchemaViewModelFactory stepSchemaViewModelFactory)
    : Controller
{
    /// <summary>
    /// Builds one view model per step, in the order the pipeline lists them, by passing each step's
    /// id back to the factory rather than the step object. Select is lazy, so the factory runs only
    /// when the sequence is enumerated.
    /// </summary>
    public JsonNetResult<IEnumerable<StepViewModel>> Steps()
    {
        return JsonNetResult.Create(
            pipeline.Steps.Select(s => stepViewModelFactory.CreateModel(pipeline, model, s.Id)));
    }

    public JsonNetResult<StepViewModel> Step(Guid stepId)
    {
        return JsonNetResult.Create(stepViewModelFactory.CreateModel(pipeline, model, stepId));
    }

    public JsonNetResult<SchemaModel> Schema(Guid stepId)
    {
        return JsonNetResult.Create(stepSchemaViewModelFactory.CreateSchema(pipeline, stepId));
    }

    /// <summary>
    /// Unlike the other actions, the filter factory gets only the step id, not the pipeline or the
    /// model.
    /// </summary>
    public JsonNetResult<FilterViewModel> Filter(Guid stepId)
    {
        return JsonNetResult.Create(stepFilterViewModelFactory.Build(stepId));
    }
}
