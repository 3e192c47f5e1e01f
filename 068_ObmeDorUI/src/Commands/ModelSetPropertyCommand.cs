/*
 * Sets a property on a model view model through the shared set-property command, running both
 * Execute and Revert inside the validation runner.
 */
using ObmeDor.UI.Models;
using ObmeDor.UICommon.Commands;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public class ModelSetPropertyCommand(
    IPelvazoPropertyBinder propertyBinder,
    IValidationRunner validationRunner,
    ModelViewModel modelViewModel)
    : SetPropertyCommand<ModelViewModel>(propertyBinder)
{
    /// <summary>
    /// Fixed at construction, so every Execute and Revert acts on the same instance.
    /// </summary>
    protected override ModelViewModel Target { get; } = modelViewModel;

    public override void Execute()
    {
        validationRunner.RunAndValidate(() =>
        {
            base.Execute();
        });
    }

    public override void Revert()
    {
        validationRunner.RunAndValidate(() =>
        {
            base.Revert();
        });
    }
}
