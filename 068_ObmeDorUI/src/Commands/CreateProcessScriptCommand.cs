/*
 * Creates a process script resource with the given id through the script creator, inside the
 * validation runner, unless the script UI switch disables it. Revert does nothing.
 */
using System;
using ObmeDor.Core;
using ObmeDor.UI.Helper;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public class CreateProcessScriptCommand : ICommand
{
    readonly IValidationRunner _validationRunner;
    readonly IProcessScriptCreator _processScriptCreator;

    public CreateProcessScriptCommand(
        IValidationRunner validationRunner,
        IProcessScriptCreator processScriptCreator)
    {
        _validationRunner = validationRunner;
        _processScriptCreator = processScriptCreator;
    }

    public Guid ProcessScriptResourceId { get; set; }

    public void Execute()
    {
        // The switch is checked before the validation runner is entered, so a disabled UI throws
        // InvalidOperationException outside it and nothing is created.
        if (ModellerCoreSwitch.DisableScriptUI.Enabled)
            throw new InvalidOperationException("Creating scripts is disabled.");

        _validationRunner.RunAndValidate(() => { _processScriptCreator.Create(ProcessScriptResourceId); });
    }

    public void Revert() { }
}
