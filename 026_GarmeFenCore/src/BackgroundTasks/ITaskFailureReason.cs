using GarmeFen.Core.Cultures;
using Serilog;

namespace GarmeFen.Core.BackgroundTasks
{
    /// <summary>
    /// Why a background task failed, as shown to the user: its category, the help topic it links to
    /// and the message in the user's cultures; it may add its own properties to the task's log.
    /// </summary>
    public interface ITaskFailureReason
    {
        string Category { get; }

        string HelpCode { get; }

        string GetMessage(CultureSet cultures);

        ILogger EnrichLogContext(ILogger logger);
    }

    /// <summary>
    /// Turns a failed task's recorded context into its failure reason (null when it knows none).
    /// </summary>
    public interface ITaskFailureReasonBuilder
    {
        ITaskFailureReason? Build(ITaskFailureContext? context);
    }
}
