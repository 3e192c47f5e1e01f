/*
 * Turns a ModelModuleInfo into a ModuleViewModel.
 */
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Models
{
    public interface IModelModuleInfoViewModelFactory
    {
        ModuleViewModel Create(ModelModuleInfo modelModuleInfo);
    }
}
