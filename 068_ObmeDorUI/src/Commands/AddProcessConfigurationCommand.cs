/*
 * Creates a process configuration under a caller-supplied ConfigurationId and adds it to the
 * model. Its scheduled options are built from the model's process options, and cube processing is
 * switched off for models judged warehouse-only. Execute and Revert both run their work through
 * the validation runner. Revert deletes the configuration by the same ConfigurationId, so that id
 * must not change between the two calls.
 */
using ProcessConfigurationFactory = ObmeDor.Core.DomainModel.ProcessConfigurationFactory;
using ObmeDor.UI.Processing;
using System;
using ObmeDor.UI.Localization;
using ObmeDor.UICommon.Validation;
using ObmeDor.Core.DomainModel;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class AddProcessConfigurationCommand : ICommand
{
    private ObmeDor.Core.DomainModel.IModel _model;
    private IValidationRunner _validationRunner;
    private ProcessConfigurationFactory _processConfigurationFactory;
    private IWarehouseOnlyModelJudge _warehouseOnlyModelJudge;

    public AddProcessConfigurationCommand(ObmeDor.Core.DomainModel.IModel model,
        IValidationRunner validationRunner,
        ProcessConfigurationFactory processConfigurationFactory,
        IWarehouseOnlyModelJudge warehouseOnlyModelJudge)
    {
        _model = model;
        _validationRunner = validationRunner;
        _processConfigurationFactory = processConfigurationFactory;
        _warehouseOnlyModelJudge = warehouseOnlyModelJudge;
    }

    public Guid ConfigurationId { get; set; }

    public void Execute()
    {
        _validationRunner.RunAndValidate(InnerExecute);
    }

    private void InnerExecute()
    {
        // ProcessCube is the negation of the judge: a warehouse-only model gets false, and any
        // other model gets true.
        var scheduledOptions = new ScheduledProcessOptions(_model.ModelProcessOptions)
        {
            ProcessCube = !_warehouseOnlyModelJudge.IsWarehouseOnly()
        };

        // Every new configuration starts with the localized default name.
        var configuration = _processConfigurationFactory.Create(ConfigurationId, ModelText.ProcessConfiguration_DefaultName, scheduledOptions);
        _model.AddProcessConfiguration(configuration);
    }

    public void Revert()
    {
        _validationRunner.RunAndValidate(() => { _model.DeleteProcessConfiguration(ConfigurationId); });
    }
}
