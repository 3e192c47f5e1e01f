/*
 * Creates the model creation settings view model without any inputs.
 */
namespace ObmeDor.UI.Models
{
    public interface IModelCreationSettingsViewModelFactory
    {
        ModelCreationSettingsViewModel CreateModelCreationSettingsViewModel();
    }
}
