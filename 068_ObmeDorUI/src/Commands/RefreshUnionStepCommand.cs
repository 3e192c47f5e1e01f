/*
 * Refreshes a union step of the injected pipeline, found by the client-supplied StepId, through
 * the union step refresher. The lookup and refresh run inside the validation runner, and Revert
 * does nothing.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class RefreshUnionStepCommand(
    IUnionStepRefresher unionStepRefresher,
    IChangeColumnStepCascader changeColumnStepCascader,
    IValidationRunner validationRunner,
    IPipeline pipeline) : ICommand
{
    private readonly IUnionStepRefresher _unionStepRefresher = unionStepRefresher;
    private readonly IValidationRunner _validationRunner = validationRunner;
    private readonly IPipeline _pipeline = pipeline;
    private readonly IChangeColumnStepCascader _changeColumnStepCascader = changeColumnStepCascader;

    public required Guid StepId { get; set; }

    public void Execute() =>
        _validationRunner.RunAndValidate(InnerExecute);

    public void Revert() {}

    private void InnerExecute()
    {
        // Of the thirteen handler slots, the first returns null and only the sixth returns the
        // step itself. A step that does not resolve to the union handler therefore yields null,
        // and the ?? throws.
        var union = _pipeline[StepId].MatchSpecific(
            _ => null,
            null,
            null,
            null,
            null,
            union => union,
            null,
            null,
            null,
            null,
            null,
            null,
            null
        ) ?? throw new InvalidOperationException("Provided step is not a union");

        _unionStepRefresher.RefreshUnion(_pipeline, union);
    }
}
