/*
 * Represents a successful upgrade that started a background process, holding a message and that
 * process's task id, both of which appear in its log entry.
 */
using System;
using GarmeFen.Core.BackgroundTasks;
using Pelvazo.Logging;

namespace ObmeDor.UI.Controllers.SolutionUpgrade;

public class SolutionUpgradeSuccessWithProcessResponse : ISolutionUpgradeResponse
{
    public SolutionUpgradeSuccessWithProcessResponse(string message, TaskId processTaskId)
    {
        Message = message;
        // A null task id is rejected at construction, so GetLogContent can read
        // ProcessTaskId.Value without its own check.
        ProcessTaskId = processTaskId ?? throw new ArgumentNullException(nameof(processTaskId));
    }

    public string Message { get; }

    public TaskId ProcessTaskId { get; }

    public LogContent GetLogContent()
    {
        var logContent = new LogContent("successful result with process");

        logContent.Add("ProcessTaskId", ProcessTaskId.Value);
        logContent.Add("Message", Message);

        return logContent;
    }
}
