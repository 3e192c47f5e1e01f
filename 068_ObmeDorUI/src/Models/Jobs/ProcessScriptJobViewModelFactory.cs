/*
 * Creates script job view models that share one injected time formatter. The two methods build the
 * same view model and differ only in the job code they pass: ProcessScript or
 * ProcessScriptWithPrefix.
 */
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.UI.Jobs;
using ITimeFormatter = Pelvazo.Time.Formatting.TimeFormatter.ITimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    public class ProcessScriptJobViewModelFactory : IProcessScriptJobViewModelFactory
    {
        private readonly ITimeFormatter _timeFormatter;

        public ProcessScriptJobViewModelFactory(ITimeFormatter timeFormatter)
        {
            _timeFormatter = timeFormatter;
        }

        public ProcessScriptJobViewModel CreateViewModel(
            IProcessScriptJob<IProcessScript> processScriptJob) =>
            new ProcessScriptJobViewModel(processScriptJob, _timeFormatter,
                CommonJobCode.ProcessScript);

        public ProcessScriptJobViewModel CreateScriptPrefixedJobViewModel(
            IProcessScriptJob<IProcessScript> processScriptJob) =>
            new ProcessScriptJobViewModel(processScriptJob, _timeFormatter,
                CommonJobCode.ProcessScriptWithPrefix);
    }
}
