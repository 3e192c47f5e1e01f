/*
 * Supplies an activity-logging process script job factory that adds no logging: it hands back the
 * job it was given, unchanged, for any script type.
 */
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.UI.Modules
{
    public class NullActivityLoggingProcessScriptJobFactory : IActivityLoggingProcessScriptJobFactory
    {
        public IProcessScriptJob<T> CreateProcessScriptJob<T>(IProcessScriptJob<T> processScriptJob) 
            where T : IProcessScript
        {
            return processScriptJob;
        }
    }
}
