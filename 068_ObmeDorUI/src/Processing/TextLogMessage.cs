/*
 * Log message whose text is fixed by the constructor.
 */
using GarmeFen.Core.BackgroundTasks.Messaging;

namespace ObmeDor.UI.Processing;

public class TextLogMessage(string text) : ILogMessage
{
  public string Text { get; private set; } = text;
}
