/*
 * Produces the formatted log lines shown for a background task. When the
 * RenderTaskLogsFromTechnicalProcessLogs switch is on and the task has technical process log
 * records, those records' JSON is joined, read back as Serilog events, stripped of support-only
 * events and rendered. Otherwise the log messages from the message repository are used. Either way
 * each line goes through ILogMessageFormatter, ordered by timestamp.
 */
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Messaging;
using GarmeFen.Core.Logging;
using GarmeFen.Core.Persistence.Sql;
using Pelvazo.Collections;
using Pelvazo.Text;
using Serilog.Events;
using Serilog.Formatting.Compact;
using Serilog.Formatting.Compact.Reader;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Pelvazo.Web.Core.Models.BackgroundTasks
{
    public class TaskLogMessageProvider : ITaskLogMessageProvider
    {
        private readonly IMessageRepository _messageRepository;
        private readonly ILogMessageFormatter _logMessageFormatter;
        private readonly ITechnicalProcessLogRepository _technicalProcessLogRepository;
        private readonly ITaskLogEventRenderer _logEventRenderer;

        public TaskLogMessageProvider(
            IMessageRepository messageRepository,
            ILogMessageFormatter logMessageFormatter,
            ITechnicalProcessLogRepository technicalProcessLogRepository,
            ITaskLogEventRenderer logEventRenderer)
        {
            _messageRepository = messageRepository;
            _logMessageFormatter = logMessageFormatter;
            _technicalProcessLogRepository = technicalProcessLogRepository;
            _logEventRenderer = logEventRenderer;
        }

        public IEnumerable<string> RetrieveLogMessagesForTask(TaskId taskId)
        {
            // This check runs at call time. The chosen branch is an iterator, so its repository
            // reads happen only when the caller enumerates, and the technical log is read again
            // there.
            if (CoreSwitch.RenderTaskLogsFromTechnicalProcessLogs.Enabled
                && _technicalProcessLogRepository.ForTask(taskId).Records.Any())
            {
                return RetrieveLogMessagesFromTechnicalProcessLogRepository(taskId);
            }
            else
            {
                return RetrieveLogMessagesFromMessageRepository(taskId);
            }
        }

        private IEnumerable<string> RetrieveLogMessagesFromMessageRepository(TaskId taskId)
        {
            // Records whose message is not an ILogMessage become null tuples and NotNull drops
            // them, so only log messages remain, which are then sorted by timestamp.
            var allMessagesForParent = _messageRepository.ForTask(taskId).Records
                .Select(record => record.Message is ILogMessage logMessage ? (record.Timestamp, logMessage) : ((DateTime Timestamp, ILogMessage logMessage)?)null)
                .NotNull()
                .OrderBy(record => record.Timestamp);

            foreach (var record in allMessagesForParent)
            {
                yield return _logMessageFormatter.FormatLogMessage(record.Timestamp, record.logMessage);
            }
        }

        private IEnumerable<string> RetrieveLogMessagesFromTechnicalProcessLogRepository(TaskId taskId)
        {
            // Each record holds its events as compact JSON. Records are concatenated in timestamp
            // order with no separator and read back as a single stream.
            var combinedLogJson = string.Join(
                "",
                _technicalProcessLogRepository.ForTask(taskId).Records
                    .OrderBy(record => record.Timestamp)
                    .Select(l => l.LogEventJson));

            foreach (var logEvent in DeserializeLogEvents(combinedLogJson))
            {
                yield return _logMessageFormatter.FormatLogMessage(logEvent.Timestamp, _logEventRenderer.Render(logEvent));

                // An exception attached to the event is emitted as a separate line with the same
                // timestamp, holding its full ToString text.
                if (logEvent.Exception != null)
                {
                    yield return _logMessageFormatter.FormatLogMessage(
                        logEvent.Timestamp,
                        logEvent.Exception.ToString());
                }
            }
        }

        private static IEnumerable<LogEvent> DeserializeLogEvents(string combinedLogJson)
        {
            // Because this is an iterator, the using declaration disposes the reader only when
            // enumeration finishes or the enumerator is disposed.
            using var logEvents = CreateLogEventReader(combinedLogJson);

            while (logEvents.TryRead(out var logEvent))
            {
                // Filter out support-only logs
                if (logEvent.Properties.ContainsKey("IsSupportOnly"))
                {
                    continue;
                }

                yield return logEvent;
            }
        }

        private static LogEventReader CreateLogEventReader(string combinedLogJson)
        {
            var logEvents = new LogEventReader(
                new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(combinedLogJson))));
            return logEvents;
        }
    }
}
