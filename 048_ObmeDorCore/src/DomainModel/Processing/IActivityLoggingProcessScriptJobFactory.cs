/*
 * Generic over the script type T, so the returned process script job keeps the exact script type
 * of its argument.
 */
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Processing
{
    public interface IActivityLoggingProcessScriptJobFactory
    {
        IProcessScriptJob<T> CreateProcessScriptJob<T>(IProcessScriptJob<T> processScriptJob)
            where T : IProcessScript;
    }
}
