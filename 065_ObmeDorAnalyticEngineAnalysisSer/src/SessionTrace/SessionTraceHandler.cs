/*
 * Follows an Analysis Services session trace on a background thread and routes the events it keeps
 * to the Serilog logger and the job's cube message logger. Start opens a server connection for the
 * session id and hands it to a SessionTraceWorker on a new thread. The worker calls OnSessionTrace
 * for each event, then OnSessionTraceStopped, which clears the thread field. Each event is
 * filtered, turned into text, optionally tagged with a friendly name, and typed as error, warning
 * or information.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.AnalysisServices;
using Serilog;
using Pelvazo.Exceptions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Ssas.Common;
using ObmeDor.Core.Jobs;
using Pelvazo.Text;

namespace ObmeDor.AnalyticEngine.AnalysisServices.SessionTrace
{
    internal class SessionTraceHandler : ISessionTraceHandler
    {
        private readonly IAnalysisServicesServerConnectionInfo _serverConnection;
        private readonly AnalysisServicesSessionInfo _sessionInfo;
        private readonly ILogger _logger;
        private readonly ModellerTraceEventHandler _onSessionTraceEvent;
        private readonly ModellerTraceStoppedEventHandler _onSessionTraceStopped;
        private readonly ICubeObjectFriendlyNameProvider _cubeObjectFriendlyNameProvider;
        private readonly IAmoServerConnectionFactory _connectionFactory;
        private Thread _traceThread;

        /// <summary>
        /// Prefixes matched with ordinal StartsWith against ObjectName and ObjectType.Name in
        /// ShouldIgnore. For example, ObjectName "Partition 3" is ignored.
        /// </summary>
        private static readonly HashSet<string> IgnoreNotifications = new HashSet<string>
        {
            "DimensionAttribute", "Hierarchy", "Partition", "Add", "Command", "DimensionPermission", "DatabasePermission", "DataSourcePermission", "CubePermission",
            "MdxScript", "AggregationDesign"
        };

        public SessionTraceHandler(IAnalysisServicesServerConnectionInfo serverConnection, AnalysisServicesSessionInfo sessionInfo,
            ICubeObjectFriendlyNameProvider friendlyNameProvider, ILogger logger, ICubeMessageLogger cubeLogger, IAmoServerConnectionFactory connectionFactory)
        {
            _serverConnection = serverConnection;
            _sessionInfo = sessionInfo;
            _logger = logger;
            _connectionFactory = connectionFactory;
            // The lambda captures both loggers so the worker's one-argument callback can reach
            // them.
            _onSessionTraceEvent = args => OnSessionTrace(args, logger, cubeLogger);
            _onSessionTraceStopped = OnSessionTraceStopped;
            _cubeObjectFriendlyNameProvider = friendlyNameProvider;
        }

        public void Start()
        {
            _logger.Debug("Initializing session trace");
            Microsoft.AnalysisServices.Server traceServer = null;
            try
            {
                traceServer = _connectionFactory.Create(_serverConnection, _sessionInfo.SessionId);
            }
            catch (Exception e)
            {
                // traceServer is assigned only when Create returns, so after Create throws it is
                // still null: the warning is logged and no thread starts.
                if (traceServer == null || !traceServer.Connected)
                {
                    _logger.Warning(e, "Session trace initialization failed: " + e.Message);
                    return;
                }
                
            }

            // _traceThread stays non-null until the worker reports that the trace stopped.
            _traceThread = new Thread(() => TraceSession(traceServer)) { Name = "AMO Session Trace [Pelvazo]" };
            _traceThread.Start();
        }

        private void TraceSession(Microsoft.AnalysisServices.Server traceServer)
        {
            var traceWorker = new SessionTraceWorker(traceServer, _onSessionTraceEvent, _onSessionTraceStopped, _logger);
            traceWorker.TraceSession();
        }

        /// <summary>
        /// Does not join the thread. While a trace is still running it sleeps a fixed 3000 ms and
        /// returns, whether or not the trace has ended; after OnSessionTraceStopped it returns at
        /// once.
        /// </summary>
        public void WaitForTraceToComplete()
        {
            if (_traceThread != null)
            {
                Thread.Sleep(3000);
            }
        }

        /// <summary>
        /// Runs on the trace thread once the worker stops reading, including after a read error.
        /// </summary>
        private void OnSessionTraceStopped()
        {
            _logger.Debug("Session trace finished");
            _traceThread = null;
        }

        /// <summary>
        /// After filtering, every event is written at Debug, with a PipelineName property when the
        /// provider resolves the object path. A job message is added only when TextData is
        /// non-empty, tagged through TaggedLogMessageHelper when a friendly name exists.
        /// </summary>
        private void OnSessionTrace(TraceEventArgs eventArgs, ILogger logger, ICubeMessageLogger cubeLogger)
        {
            if (ShouldIgnore(eventArgs))
            {
                return;
            }

            var messageText = GetMessageText(eventArgs);

            var friendlyName = _cubeObjectFriendlyNameProvider.GetFriendlyNameFromObjectPath(eventArgs.ObjectPath);
            if (friendlyName == null)
            {
                logger.Debug(messageText);
            }
            else
            {
                logger.ForContext("PipelineName", friendlyName).Debug(messageText);
            }

            if (ShouldLogJobMessage(eventArgs))
            {
                var messageType = MessageTypeForEvent(eventArgs);

                if (friendlyName == null)
                {
                    cubeLogger.AddMessage(messageText, messageType);
                }
                else
                {
                    cubeLogger.AddMessage(
                        TaggedLogMessageHelper.GenerateFormattedTaggedMessage(friendlyName, messageText),
                        messageType);
                }
            }
        }

        /// <summary>
        /// ProgressReportError is an Error unless its text starts with the cancellation message, in
        /// which case it is a Warning. A failed ProgressReportEnd is also a Warning; everything
        /// else is Information.
        /// </summary>
        private static JobMessageType MessageTypeForEvent(TraceEventArgs eventArgs)
        {
            if (eventArgs.EventClass == TraceEventClass.ProgressReportError && !eventArgs.TextData.StartsWith(ServerCancellationMessage, StringComparison.Ordinal))
            {
                return JobMessageType.Error;
            }
            if (eventArgs.EventClass == TraceEventClass.ProgressReportError || (eventArgs.EventClass == TraceEventClass.ProgressReportEnd && eventArgs.Success == TraceEventSuccess.Fail))
            {
                return JobMessageType.Warning;
            }
            return JobMessageType.Information;
        }

        /// <summary>
        /// Compared as an ordinal prefix of the event text.
        /// </summary>
        private const string ServerCancellationMessage = "Server: The current operation was cancelled because another operation in the transaction failed.";

        /// <summary>
        /// Keeps TextData unless it is empty or should be summarised. In that case it builds type
        /// name (or object name when there is no type), object name, class and subclass. Example:
        /// type Dimension, name Customer, class ProgressReportEnd, subclass Process give
        /// "Dimension: Customer, ProgressReportEnd, Process".
        /// </summary>
        private static string GetMessageText(TraceEventArgs eventArgs)
        {
            var message = eventArgs.TextData;
            if (message.IsNullOrEmpty() || ShouldSummariseMessage(eventArgs, message))
            {
                message = eventArgs.ObjectType == null ? eventArgs.ObjectName : eventArgs.ObjectType.Name;
                message += message.IsNullOrEmpty() ? "" : ": ";
                message += eventArgs.ObjectName + (eventArgs.ObjectName.IsNullOrEmpty() ? "" : ", ") + eventArgs.EventClass + ", " + eventArgs.EventSubclass;
            }
            return message;
        }


        /// <summary>
        /// Error text is never summarised, so its detail is kept; other text longer than 100
        /// characters is.
        /// </summary>
        private static bool ShouldSummariseMessage(TraceEventArgs eventArgs, string message)
        {
            if (eventArgs.EventClass == TraceEventClass.ProgressReportError)
            {
                return false;
            }
            return message.Length > 100;
        }

        /// <summary>
        /// Always keeps ProgressReportError and drops any class not listed. The listed classes, and
        /// class 0, are kept unless the subclass is one of those listed or the object name or type
        /// name starts with an IgnoreNotifications prefix.
        /// </summary>
        private static bool ShouldIgnore(TraceEventArgs e)
        {
            switch (e.EventClass)
            {
                case TraceEventClass.ProgressReportError:
                    return false;
                case 0:
                case TraceEventClass.ProgressReportBegin:
                case TraceEventClass.ProgressReportEnd:
                case TraceEventClass.Error:
                case TraceEventClass.AuditAdminOperationsEvent:
                case TraceEventClass.Notification:
                case TraceEventClass.Deadlock:
                case TraceEventClass.LockTimeout:
                case TraceEventClass.LockWaiting:
                    switch (e.EventSubclass)
                    {
                        case TraceEventSubclass.WriteDecode:
                        case TraceEventSubclass.BuildDMDecode:
                        case TraceEventSubclass.MergeAggsOnDisk:
                        case TraceEventSubclass.WriteAggsAndIndexes:
                        case (TraceEventSubclass)126:
                        case (TraceEventSubclass)134:
                        case (TraceEventSubclass)135:
                        case (TraceEventSubclass)136:
                        case (TraceEventSubclass)137:
                            return true;
                        default:
                            return e.ObjectName != null && IgnoreNotifications.Any(n => e.ObjectName.StartsWith(n, StringComparison.Ordinal)) ||
                                    e.ObjectType != null && IgnoreNotifications.Any(n => e.ObjectType.Name.StartsWith(n, StringComparison.Ordinal));
                    }
                default:
                    return true;
            }
        }

        /// <summary>
        /// Events without text still reach the debug log but add no job message.
        /// </summary>
        private static bool ShouldLogJobMessage(TraceEventArgs eventArgs)
        {
            return eventArgs.TextData.IsNotEmpty();
        }
    }
}
