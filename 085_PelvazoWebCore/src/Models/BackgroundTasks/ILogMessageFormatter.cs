/*
 * Formats a timestamped log line from either a log message object or plain text.
 */
using System;
using GarmeFen.Core.BackgroundTasks.Messaging;

namespace Pelvazo.Web.Core.Models.BackgroundTasks 
{
    public interface ILogMessageFormatter 
    {
        string FormatLogMessage(DateTimeOffset timestamp, ILogMessage message);
        string FormatLogMessage(DateTimeOffset timestamp, string text);
    }
}
