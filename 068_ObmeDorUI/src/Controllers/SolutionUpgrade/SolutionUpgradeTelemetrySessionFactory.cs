/*
 * Starts telemetry sessions for a solution folder. The lambda passed to each session reads the
 * folder's deployment data from the store again on every call. As a result, the session's start
 * and end states are both live reads, not a single cached value.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Telemetry;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    internal class SolutionUpgradeTelemetrySessionFactory : ISolutionUpgradeTelemetrySessionFactory
    {
        private ISolutionDeploymentDataStore _solutionDeploymentDataStore;
        private IApplicationInsightsTelemetryClient _telemetryClient;

        public SolutionUpgradeTelemetrySessionFactory(ISolutionDeploymentDataStore solutionDeploymentDataStore, IApplicationInsightsTelemetryClient telemetryClient)
        {
            _solutionDeploymentDataStore = solutionDeploymentDataStore;
            _telemetryClient = telemetryClient;
        }

        public SolutionUpgradeTelemetrySession StartTracking(Folder solutionFolder)
        {
            return new SolutionUpgradeTelemetrySession(() => _solutionDeploymentDataStore.Get(solutionFolder).State, _telemetryClient);
        }
    }
}
