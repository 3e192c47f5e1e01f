/*
 * Builds process script job view models, either plain or, through the second method, with a script
 * prefix.
 */
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.UI.Models.Jobs
{
    public interface IProcessScriptJobViewModelFactory
    {
        ProcessScriptJobViewModel CreateViewModel(IProcessScriptJob<IProcessScript> processScriptJob);
        ProcessScriptJobViewModel CreateScriptPrefixedJobViewModel(IProcessScriptJob<IProcessScript> processScriptJob);
    }
}
