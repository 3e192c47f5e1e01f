/*
 * Returns, as a JSON response, the step types the modeller can offer, as built by the injected
 * provider.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.SessionState;
using Pelvazo.Attributes;
using ObmeDor.UI.Models.Step;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;
namespace ObmeDor.UI.Controllers;
[Lock(LockType.Read)]
[SessionState(SessionStateBehavior.Disabled)]
[TypeScriptService]
public class ModellerController(AvailableStepTypeViewModelsProvider availableStepTypeViewModelsProvider)
    : Controller
{
    public JsonNetResult<IReadOnlyList<AvailableStepTypeViewModel>> StepTypes()
    {
        return JsonNetResult.Create(availableStepTypeViewModelsProvider.GetAvailableStepTypeViewModels());
    }
}
