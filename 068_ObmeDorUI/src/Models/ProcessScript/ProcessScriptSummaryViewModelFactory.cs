/*
 * Creates summary view models for the process scripts held by the sub-resource properties
 * provider, either for all of them or for a single one chosen by resource id.
 */
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Models.ProcessScript;

public class ProcessScriptSummaryViewModelFactory(IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider)
    : IProcessScriptSummaryViewModelFactory
{
    public IEnumerable<ProcessScriptSummaryViewModel> CreateAllProcessScriptSummaryViewModels()
    {
        return modelSubResourcePropertiesProvider.ProcessScripts.Select(s =>
            new ProcessScriptSummaryViewModel(s));
    }

    public ProcessScriptSummaryViewModel CreateProcessScriptSummaryViewModel(Guid processScriptResourceId)
    {
        // First throws InvalidOperationException when no script has the given id.
        return new ProcessScriptSummaryViewModel(modelSubResourcePropertiesProvider.ProcessScripts.First(p => p.Id == processScriptResourceId));
    }
}
