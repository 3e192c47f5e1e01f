/*
 * Starts view-state validation in the background and returns at once, without waiting for or
 * returning any result.
 */
using System.Web.Mvc;
using Pelvazo.Attributes;
using ObmeDor.UI.Validation;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;

namespace ObmeDor.UI.Controllers;

[Lock(LockType.Nothing)]
[ResourceController]
[TypeScriptService]
public class ValidationController(IViewStateValidationManager validationManager) : Controller
{
    public void Validate()
    {
        validationManager.ValidateInBackground();
    }
}
