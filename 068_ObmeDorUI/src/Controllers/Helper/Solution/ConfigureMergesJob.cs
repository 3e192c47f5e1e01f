/*
 * Background job that runs the merge auto-configuration for one model wizard. The logger and
 * cancellation token are not passed on, so the call cannot be cancelled from here. ErrorBehavior
 * reports Fail to the Job base.
 */
using System.Threading;

using Serilog;

using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public class ConfigureMergesJob : Job
    {
        private AutoWireMergeConfigurations _autoWireMergeConfigurations;
        private ModelWizardResource _modelWizard;

        public ConfigureMergesJob(AutoWireMergeConfigurations autoWireMergeConfigurations,
                                  ModelWizardResource modelWizard)
        {
            _autoWireMergeConfigurations = autoWireMergeConfigurations;
            _modelWizard = modelWizard;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
        {
            _autoWireMergeConfigurations.ConfigureMerges(_modelWizard);
        }
    }
}
