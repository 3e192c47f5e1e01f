/*
 * A repeated background task that evaluates all event actions on each run, but only on the node
 * that owns events and only when the evaluation interval setting is positive. Outside a web farm
 * every machine qualifies. Inside one, only the machine whose name matches the master node setting
 * does. The interval it reports follows the same setting, and it falls back to a fixed 30-second
 * period while evaluation is turned off.
 */
using System;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Settings.New;
using GarmeFen.Resources.Events;
using Pelvazo.Threading;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = new [] { typeof(IRepeatedTask) })]
    class EventEngine : IRepeatedTask
    {
        private WebFarmEnabled _webFarmEnabled;
        private MasterNode _masterNode;
        private EventEvaluationInterval _eventEvaluationInterval;
        private IEventEvaluator _eventEvaluator;
        private IServerNameChecker _serverNameChecker;

        public EventEngine(
                WebFarmEnabled webFarmEnabled,
                MasterNode masterNode,
                EventEvaluationInterval eventEvaluationInterval,
                IEventEvaluator eventEvaluator,
                IServerNameChecker serverNameChecker
            )
        {
            _webFarmEnabled = webFarmEnabled;
            _masterNode = masterNode;
            _eventEvaluationInterval = eventEvaluationInterval;
            _eventEvaluator = eventEvaluator;
            _serverNameChecker = serverNameChecker;
        }

        public Task Run(System.Threading.CancellationToken cancellationToken)
        {
            if (ThisMachineIsTheEventNode() && EngineActive)
            {
                // Runs synchronously on the calling thread and never consults the cancellation
                // token, then returns an already completed task.
                _eventEvaluator.EvaluateAllActions();
            }
            return Task.CompletedTask;
        }

        public TimeSpan Interval
        {
            // For example, a setting of 10 gives a 10-second interval, while 0 or a negative value
            // gives 30 seconds.
            get { return TimeSpan.FromSeconds(EngineActive ? _eventEvaluationInterval.Value : 30); }
        }

        private bool EngineActive
        {
            get { return _eventEvaluationInterval.Value > 0; }
        }

        private bool ThisMachineIsTheEventNode()
        {
            return !_webFarmEnabled.Value || _serverNameChecker.MatchesThisMachine(_masterNode.Value);
        }
    }
}
