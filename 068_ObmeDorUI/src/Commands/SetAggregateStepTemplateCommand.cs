/*
 * Applies an aggregation template to the pipeline step with StepId by calling the template updater
 * inside the validation runner. Revert throws NotSupportedException, so the change can't be undone
 * through this command.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class SetAggregateStepTemplateCommand(IPipeline pipeline, IValidationRunner validationRunner,
    ISetAggregateStepTemplateUpdater setTemplateUpdater)
    : ICommand
{
    public Guid StepId { get; set; }

    public AggregationTemplate Template { get; set; }

    public void Execute()
    {
        validationRunner.RunAndValidate(() =>
        {
            setTemplateUpdater.SetTemplate(pipeline, StepId, Template);
        });
    }

    public void Revert()
    {
        throw new NotSupportedException();
    }
}
