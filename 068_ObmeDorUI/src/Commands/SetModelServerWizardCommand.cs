/*
 * Records the chosen model server in the model-creation settings by assigning ModelServerId to the
 * view model the factory returns, within the validation runner.
 */
using Pelvazo.Attributes;
using ObmeDor.UI.Models;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class SetModelServerWizardCommand : ICommand {
    private readonly                 IValidationRunner                        _validationRunner;
    private readonly                 IModelCreationSettingsViewModelFactory _modelCreationSettingsViewModelFactory;

    public SetModelServerWizardCommand(IValidationRunner validationRunner, IModelCreationSettingsViewModelFactory modelCreationSettingsViewModelFactory) {
        _validationRunner = validationRunner;
        _modelCreationSettingsViewModelFactory = modelCreationSettingsViewModelFactory;
    }

    /// <summary>
    /// Not required, so if the binder never sets it, null is written to the settings view model.
    /// </summary>
    public string ModelServerId { get; set; }

    public void Execute() {
        _validationRunner.RunAndValidate(SetModelServer);
    }

    private void SetModelServer() {
        // Only the ModelServerId property of that view model is written, and nothing is read back.
        _modelCreationSettingsViewModelFactory.CreateModelCreationSettingsViewModel().ModelServerId = ModelServerId;
    }

    public void Revert() {
    }
}
