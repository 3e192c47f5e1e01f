/*
 * Two ways to build a ProcessScriptJobViewModel from the same IProcessScriptJob<IProcessScript>
 * input, a plain one and a script-prefixed one.
 */
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.UI.Models.Jobs.Processing
{
    public interface IProcessScriptJobViewModelFactory
    {
        ProcessScriptJobViewModel CreateViewModel(IProcessScriptJob<IProcessScript> processScriptJob);
        ProcessScriptJobViewModel CreateScriptPrefixedJobViewModel(IProcessScriptJob<IProcessScript> processScriptJob);
    }
}
