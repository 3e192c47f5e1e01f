/*
 * Same interface as the model module factory, but it produces the base view model without flags.
 */
namespace ObmeDor.UI.Models;

using Resources;

internal class ModuleViewModelFactory : IModelModuleInfoViewModelFactory
{
    public ModuleViewModel Create(ModelModuleInfo modelModuleInfo)
    {
        return new ModuleViewModel(modelModuleInfo);
    }
}
