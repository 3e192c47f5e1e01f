using Serilog.Events;

namespace GarmeFen.Core.Logging;

public interface ITaskLogEventRenderer
{
    /// <summary>
    /// Render the log event like a text field, but only the Activity Info from the panel, not all of the stack trace or scrapper information.
    /// This is to create a background task summary for users.
    /// </summary>
    string Render(LogEvent logEvent);
}
