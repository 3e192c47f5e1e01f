/*
 * Background action that wires a control's continue and pause commands to a repeated-task runner,
 * then starts that runner paused.
 */
using System.Threading.Tasks;

namespace Pelvazo.Threading;

public class RepeatedTaskBackgroundRunner : IBackgroundAction<RepeatedTaskRunnerControl> {
    
    private readonly IRepeatedTaskRunner _runner;
    public RepeatedTaskBackgroundRunner(IRepeatedTaskRunner runner) {
        _runner = runner;
    }
    
    public Task Run(RepeatedTaskRunnerControl config) {
        // A command already sent to the control is replayed during this Subscribe call, before
        // StartPaused runs.
        config.Subscribe(_runner.Continue, _runner.Pause);
        return _runner.StartPaused();
    }
}
