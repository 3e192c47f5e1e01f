/*
 * Repeated task that, while the web farm is enabled, stores this node's view of every node's
 * status and then broadcasts a heartbeat over the service bus for the health check services to
 * receive. Interval reports ten seconds. The work is done synchronously, and the returned task is
 * already complete.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Settings.New;
using Pelvazo.ServiceBus.Api;
using Pelvazo.Threading;

namespace GarmeFen.Portal.Helpers.WebFarm
{
    [SingleInstance(As = new[] { typeof(IRepeatedTask) })]
    internal class WebFarmNodeHeartbeat : IRepeatedTask
    {
        // Well under the one-minute ActiveThreshold, so a few lost heartbeats do not mark a node
        // Inactive.
        static readonly TimeSpan HeartbeatInterval = TimeSpan.FromSeconds(10.0);
        readonly IServiceBus _serviceBus;
        readonly IServerNameChecker _serverNameChecker;
        readonly IWebFarmHealthCheckService _healthCheckService;
        readonly IWebFarmStatusRepository _statusRepository;
        readonly ILogger _logger;
        readonly UncachedWebFarmEnabled _webFarmEnabled;

        public WebFarmNodeHeartbeat(
            IServiceBus serviceBus,
            IServerNameChecker serverNameChecker,
            IWebFarmHealthCheckService healthCheckService,
            IWebFarmStatusRepository statusRepository,
            ILogger logger,
            UncachedWebFarmEnabled webFarmEnabled)
        {
            _serviceBus = serviceBus;
            _serverNameChecker = serverNameChecker;
            _healthCheckService = healthCheckService;
            _statusRepository = statusRepository;
            _logger = logger;
            _webFarmEnabled = webFarmEnabled;
        }

        public Task Run(CancellationToken cancellationToken)
        {
            // When the web farm is disabled, a run does nothing: no status is stored and no
            // heartbeat is sent.
            if (_webFarmEnabled)
            {
                // A failure to store status is logged only at debug level and does not stop the
                // heartbeat broadcast below.
                try
                {
                    _statusRepository.Update(_serverNameChecker.CurrentMachineName, _healthCheckService.NodeStates.ToList());
                }
                catch (Exception e)
                {
                    _logger.Debug(e, "Error caught when updating web farm nodes status for {MachineName}", _serverNameChecker.CurrentMachineName);
                }
                
                _serviceBus.Broadcast(new HeartbeatEvent(_serverNameChecker.CurrentMachineName));
            }
            
            return Task.CompletedTask;
        }

        public TimeSpan Interval => HeartbeatInterval;
    }
}
