/*
 * Sets a property on a step view model through the shared set-property command, running Execute
 * and Revert inside the validation runner.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Models.Step;
using ObmeDor.UICommon.Commands;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public class StepSetPropertyCommand(
    IPelvazoPropertyBinder propertyBinder,
    StepViewModelFactory stepViewModelFactory,
    IPipeline pipeline,
    IReadOnlyModel model,
    IValidationRunner validationRunner)
    : SetPropertyCommand<StepViewModel>(propertyBinder)
{
    public Guid StepId { get; set; }

    /// <summary>
    /// Built afresh from the pipeline, model and StepId on each read, so every access reflects the
    /// current step rather than a cached object.
    /// </summary>
    protected override StepViewModel Target => stepViewModelFactory.CreateModel(pipeline, model, StepId);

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
