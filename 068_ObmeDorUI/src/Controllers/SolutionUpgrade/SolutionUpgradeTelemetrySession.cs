/*
 * Records one solution-upgrade run as a single telemetry event. The state provider is called once
 * at construction and again when the session is disposed. Each call records the runtime type name
 * of the current deployment state. Dispose sends one event on every call. The event lists the
 * start and end states, the ISO 8601 start and end times, the duration in seconds, and a success
 * flag. The session is meant to wrap the upgrade work, for example in a using block, so that
 * disposing it marks the end of the run.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Telemetry;
using Pelvazo.Time.Formatting;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public class SolutionUpgradeTelemetrySession : IDisposable
    {
        private readonly Func<ISolutionUpgradeDeploymentState> _solutionUpgradeDeploymentStateProvider;
        private readonly IApplicationInsightsTelemetryClient _telemetryClient;
        private readonly DateTime _start;
        private readonly string _initialState;

        internal SolutionUpgradeTelemetrySession(Func<ISolutionUpgradeDeploymentState> solutionUpgradeDeploymentStateProvider, IApplicationInsightsTelemetryClient telemetryClient)
        {
            _solutionUpgradeDeploymentStateProvider = solutionUpgradeDeploymentStateProvider;
            _telemetryClient = telemetryClient;
            _start = DateTime.UtcNow;
            // Only the state's type name is stored, not the state object. A later change to that
            // object can't alter the recorded starting state.
            _initialState = solutionUpgradeDeploymentStateProvider().GetType().Name;
        }

        public void Dispose()
        {
            const string sessionEventType = "SolutionUpgrade";

            // The end time is taken once and passed to both builders, so the EndTime property and
            // the duration metric match exactly.
            var end = DateTime.UtcNow;

            var deploymentState = _solutionUpgradeDeploymentStateProvider();

            var sessionProperties = CreateSessionProperties(end, deploymentState.GetType().Name);

            var sessionMetrics = CreateSessionMetrics(end, deploymentState.GetType().Name);

            _telemetryClient.TrackEvent(sessionEventType, sessionProperties, sessionMetrics);
        }

        private IDictionary<string, string> CreateSessionProperties(DateTime endTime, string deploymentStateName)
        {
            return new Dictionary<string, string>
            {
                ["StartingState"] = _initialState,
                ["EndState"] = deploymentStateName,
                ["StartTime"] = _start.ToIso8601(),
                ["EndTime"] = endTime.ToIso8601()
            };
        }

        private IDictionary<string, double> CreateSessionMetrics(DateTime endTime, string deploymentStateName)
        {
            return new Dictionary<string, double>
            {
                ["duration"] = (endTime - _start).TotalSeconds,
                ["Successful"] = deploymentStateName == "Complete" ? 1 : 0
            };
        }
    }
}
