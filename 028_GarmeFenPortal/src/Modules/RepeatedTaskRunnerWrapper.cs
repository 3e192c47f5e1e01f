/*
 * Runs the registered repeated tasks through one shared runner. The container injects every
 * IRepeatedTask implementation along with a delayer and a logger. The wrapper builds the runner
 * once from them and forwards the start, paused-start, pause and continue calls to it unchanged.
 */
namespace GarmeFen.Portal.Modules
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Autofac.AttributeExtensions;
    using Serilog;
    using Pelvazo.Threading;
    using Pelvazo.Utilities;

    [SingleInstance(As = [typeof(IRepeatedTaskRunner)])]
    public class RepeatedTaskRunnerWrapper : IRepeatedTaskRunner
    {
        private readonly IRepeatedTaskRunner _inner;

        public RepeatedTaskRunnerWrapper(IEnumerable<IRepeatedTask> repeatedTasks, IDelayer delayer, ILogger logger)
        {
            this._inner = new RepeatedTaskRunner(repeatedTasks, delayer, logger);
        }

        public Task Start() => this._inner.Start();

        public Task StartPaused() => this._inner.StartPaused();

        public void Pause() => this._inner.Pause();

        public void Continue() => this._inner.Continue();
    }
}
