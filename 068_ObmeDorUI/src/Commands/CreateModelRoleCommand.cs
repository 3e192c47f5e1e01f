/*
 * Creates a model role for the given resource id by delegating to the role creator inside the
 * validation runner. Revert does nothing.
 */
using System;
using ObmeDor.UI.Helper.Security;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public class CreateModelRoleCommand : ICommand
{
    readonly IModelRoleCreator _modelRoleCreator;
    readonly IValidationRunner _validationRunner;

    public CreateModelRoleCommand(
        IModelRoleCreator modelRoleCreator,
        IValidationRunner validationRunner)
    {
        _modelRoleCreator = modelRoleCreator;
        _validationRunner = validationRunner;
    }

    public Guid RoleResourceId { get; set; }

    public void Execute()
    {
        // Errors from the creator surface through the validation runner rather than directly from
        // Execute.
        _validationRunner.RunAndValidate(() => { _modelRoleCreator.Create(RoleResourceId); });
    }

    public void Revert() { }
}
