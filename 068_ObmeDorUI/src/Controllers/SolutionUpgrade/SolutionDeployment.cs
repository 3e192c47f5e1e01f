/*
 * Serializes solution deployments: the single shared instance holds a semaphore of size one, so
 * only one deploy callback runs at a time. Callers that cannot get in within the timeout get the
 * result of the timedOut callback instead. While a deployment runs, its identity is published
 * through RunningDeploymentId and a telemetry session stays open.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    [SingleInstance(As = new[] { typeof(ISolutionDeployment) })]
    public class SolutionDeployment : ISolutionDeployment, IDisposable
    {
        private readonly ISolutionUpgradeTelemetrySessionFactory _telemetrySessionFactory;

        private readonly SemaphoreSlim _deploymentSemaphore;

        public SolutionDeployment(ISolutionUpgradeTelemetrySessionFactory telemetrySessionFactory)
        {
            _telemetrySessionFactory = telemetrySessionFactory;

            _deploymentSemaphore = new SemaphoreSlim(1, 1);
        }

        public async Task<T> EnterDeployment<T>(Folder solutionFolder,
                                                Func<Task<T>> deploy,
                                                Func<Task<T>> timedOut,
                                                TimeSpan timeout)
        {
            // On timeout, neither RunningDeploymentId nor telemetry is touched.
            if (!await _deploymentSemaphore.WaitAsync(timeout))
            {
                return await timedOut().ConfigureAwait(false);
            }

            RunningDeploymentId = new SolutionDeploymentId(solutionFolder);

            using (_telemetrySessionFactory.StartTracking(solutionFolder))
            {
                try
                {
                    return await deploy().ConfigureAwait(false);
                }
                finally
                {
                    // Runs whether deploy returns or throws. Because it sits inside the using
                    // block, the id is cleared and the semaphore released before the telemetry
                    // session is disposed.
                    RunningDeploymentId = Maybe.None<SolutionDeploymentId>();
                    _deploymentSemaphore.Release();
                }
            }
        }

        public Maybe<SolutionDeploymentId> RunningDeploymentId { get; private set; }

        public void Dispose()
        {
            _deploymentSemaphore?.Dispose();
        }
    }
}
