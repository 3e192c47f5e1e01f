/*
 * Creates ProcessScriptJobViewModel instances that share one injected time formatter. The two
 * methods differ only in the CommonJobCode they pass, which labels the node as a plain or a
 * prefixed script. The attribute registers the factory with Autofac per dependency, so each
 * resolution gets a new instance.
 */
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.UI.Jobs;
using Pelvazo.Time.Formatting.TimeFormatter;
using Autofac.AttributeExtensions;

namespace ObmeDor.UI.Models.Jobs.Processing
{
    [InstancePerDependency(As = [typeof(IProcessScriptJobViewModelFactory)])]
    public class ProcessScriptJobViewModelFactory : IProcessScriptJobViewModelFactory
    {
        private ITimeFormatter _timeFormatter;

        public ProcessScriptJobViewModelFactory(ITimeFormatter timeFormatter)
        {
            _timeFormatter = timeFormatter;
        }

        public ProcessScriptJobViewModel CreateViewModel(IProcessScriptJob<IProcessScript> processScriptJob)
        {
            return new ProcessScriptJobViewModel(processScriptJob, _timeFormatter, CommonJobCode.ProcessScript);
        }

        /// <summary>
        /// ProcessWarehouseJobViewModel uses this variant for the warehouse's script jobs.
        /// </summary>
        public ProcessScriptJobViewModel CreateScriptPrefixedJobViewModel(IProcessScriptJob<IProcessScript> processScriptJob)
        {
            return new ProcessScriptJobViewModel(processScriptJob, _timeFormatter, CommonJobCode.ProcessScriptWithPrefix);
        }
    }
}
