/*
 * Sets a property on the resource given at construction through the inherited set-property logic,
 * and runs both execute and revert inside the validation runner.
 */
using ObmeDor.UICommon.Commands;
using ObmeDor.UICommon.Validation;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public class ResourceSetPropertyCommand : SetPropertyCommand<Resource>
{
    private readonly IValidationRunner _validationRunner;

    public ResourceSetPropertyCommand(IPelvazoPropertyBinder propertyBinder, Resource resource, IValidationRunner validationRunner) : base(propertyBinder)
    {
        _validationRunner = validationRunner;
        Target = resource;
    }

    protected override Resource Target { get; }

    public override void Execute()
    {
        // The lambda calls base.Execute, so the inherited logic runs in the runner; calling
        // Execute there would recurse.
        _validationRunner.RunAndValidate(() => base.Execute());
    }

    public override void Revert()
    {
        _validationRunner.RunAndValidate(() => base.Revert());
    }
}
