/*
 * Base view model over a module info: a read-only name and an editable description.
 */
namespace ObmeDor.UI.Models;

using Resources;

public class ModuleViewModel
{
    /// <summary>
    /// Changes made through this view model or its subclasses land on this shared object.
    /// </summary>
    protected readonly ModelModuleInfo ModelModuleInfo;

    public ModuleViewModel(ModelModuleInfo modelModuleInfo)
    {
        ModelModuleInfo = modelModuleInfo;
    }

    public string Name => ModelModuleInfo.Name;

    public string Description
    {
        get => ModelModuleInfo.Description;
        set => ModelModuleInfo.Description = value;
    }
}
