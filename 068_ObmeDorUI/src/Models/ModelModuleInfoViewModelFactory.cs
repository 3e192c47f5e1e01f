/*
 * Produces module view models that include the model-specific flags.
 */
namespace ObmeDor.UI.Models;

using Resources;

public class ModelModuleInfoViewModelFactory : IModelModuleInfoViewModelFactory
{
    public ModuleViewModel Create(ModelModuleInfo modelModuleInfo)
    {
        return new ModelModuleInfoViewModel(modelModuleInfo);
    }
}
