/*
 * Declares saving a task's final process log, given an attempt count and a Serilog logger.
 */
using Serilog;
using ObmeDor.UI.Processing;

namespace ObmeDor.UI.Helper;

public interface ISimpleProgressLogRecorder {
    void SaveFinalProcessLog(ResourceProcessingTask progressTask, int attempts, ILogger logger);
}
