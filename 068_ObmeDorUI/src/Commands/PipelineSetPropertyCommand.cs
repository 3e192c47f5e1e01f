/*
 * Sets a property on the pipeline view model given at construction through the inherited
 * set-property logic, and runs both execute and revert inside the validation runner.
 */
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UICommon.Commands;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public class PipelineSetPropertyCommand : SetPropertyCommand<PipelineViewModel>
{
    private readonly IValidationRunner _validationRunner;

    public PipelineSetPropertyCommand(IPelvazoPropertyBinder propertyBinder, IValidationRunner validationRunner, PipelineViewModel pipelineViewModel) : base(propertyBinder)
    {
        _validationRunner = validationRunner;
        // Target is get-only, so every execute and revert acts on this one view model.
        Target = pipelineViewModel;
    }

    protected override PipelineViewModel Target { get; }

    public override void Execute()
    {
        _validationRunner.RunAndValidate(() => base.Execute());
    }

    public override void Revert()
    {
        _validationRunner.RunAndValidate(() => base.Revert());
    }
}
