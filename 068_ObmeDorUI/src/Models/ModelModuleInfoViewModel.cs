/*
 * Extends the module view model with the dimension-browser and solution-deployment flags, which it
 * reads and writes directly on the wrapped module info.
 */
namespace ObmeDor.UI.Models;

using Resources;

public class ModelModuleInfoViewModel : ModuleViewModel
{
    public ModelModuleInfoViewModel(ModelModuleInfo modelModuleInfo)
        : base(modelModuleInfo)
    {
    }

    public bool DimensionBrowser
    {
        get => ModelModuleInfo.DimensionBrowser;
        set => ModelModuleInfo.DimensionBrowser = value;
    }

    public bool ShowInSolutionDeployment
    {
        get => ModelModuleInfo.ShowInSolutionDeployment;
        set => ModelModuleInfo.ShowInSolutionDeployment = value;
    }
}
