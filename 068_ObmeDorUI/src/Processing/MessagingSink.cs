/*
 * Serilog sink that forwards each rendered log event to a task messenger as a text message. If the
 * event carries an exception, the exception text is sent as a second message.
 */
using Serilog.Core;
using Serilog.Events;
using GarmeFen.Core.BackgroundTasks.Messaging;
using GarmeFen.Core.Logging;
using Pelvazo.Exceptions;

namespace ObmeDor.UI.Processing;

internal class MessagingSink : ILogEventSink
{
    private readonly IMessenger messenger;
    private readonly ITaskLogEventRenderer logEventRenderer;

    public MessagingSink(IMessenger messenger, ITaskLogEventRenderer logEventRenderer)
    {
        this.messenger = messenger;
        this.logEventRenderer = logEventRenderer;
    }

    public void Emit(LogEvent logEvent)
    {
        // Only the presence of the property is checked, not its value, so any event tagged
        // IsSupportOnly is kept out of the messenger stream.
        if (logEvent.Properties.ContainsKey("IsSupportOnly"))
            return;

        messenger.Send(new TextLogMessage(logEventRenderer.Render(logEvent)));

        if (logEvent.Exception != null)
            messenger.Send(new TextLogMessage(logEvent.Exception.GetText()));
    }
}
