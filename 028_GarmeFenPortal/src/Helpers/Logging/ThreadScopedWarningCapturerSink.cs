using System;
using System.IO;
using Serilog.Core;
using Serilog.Events;
using GarmeFen.Core.Logging;
using Pelvazo.Exceptions;
using Pelvazo.Utilities;

namespace GarmeFen.Portal.Helpers.Logging
{
    /// <summary>
    /// The thread-bound twin of <see cref="AsyncLocalWarningCapturerSink"/>: writes Warning or higher events into the
    /// string writer set for the current thread by <see cref="CaptureInto"/>; nothing is written on other threads.
    /// </summary>
    public class ThreadScopedWarningCapturerSink : ILogEventSink
    {
        [ThreadStatic]
        private static StringWriter _messageWriter;

        public void Emit(LogEvent logEvent)
        {
            if (_messageWriter == null || logEvent.Level < LogEventLevel.Warning)
                return;

            _messageWriter.Write(logEvent.RenderMessage());
            if (logEvent.Exception != null)
                _messageWriter.Write(Environment.NewLine + logEvent.Exception.GetTextVerbose());
        }

        public static IDisposable CaptureInto(StringWriter writer)
        {
            _messageWriter = writer;
            return Disposable.Create(() => _messageWriter = null);
        }
    }
}
