/*
 * Adds a parameter with the given ParameterId to a mutable parameter provider. The updater call
 * runs inside the validation runner.
 */
using System;
using ObmeDor.UICommon.Validation;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Updaters;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public class AddParameterCommand : ICommand
{
    private IValidationRunner _validationRunner;
    private IAddParameterUpdater _addParameterUpdater;
    private IMutableParameterProvider _parameterProvider;

    public AddParameterCommand(IValidationRunner validationRunner, IAddParameterUpdater addParameterUpdater, IMutableParameterProvider hasParameters)
    {
        _validationRunner = validationRunner;
        _addParameterUpdater = addParameterUpdater;
        // The constructor argument named hasParameters is stored as the provider that AddParameter
        // later passes to the updater.
        _parameterProvider = hasParameters;
    }

    public Guid ParameterId { get; set; }

    public void Execute()
    {
        _validationRunner.RunAndValidate(AddParameter);
    }

    private void AddParameter()
    {
        _addParameterUpdater.AddParameter(_parameterProvider, ParameterId);
    }

    /// <summary>
    /// Revert does no work, so a parameter added by Execute remains.
    /// </summary>
    public void Revert()
    {
    }
}
