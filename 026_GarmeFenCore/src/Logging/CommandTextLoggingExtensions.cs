using Serilog;
using Serilog.Events;

namespace GarmeFen.Core.Logging
{
	/// <summary>
	/// Logging of the command text a query sends (030's ADOMD query runner): the text is attached to
	/// the logger's events as the CommandText property only when the logger writes events of the
	/// given level, so long MDX isn't carried where it would be dropped anyway.
	/// </summary>
	public static class CommandTextLoggingExtensions
	{
		public static ILogger WithCommandText(this ILogger logger, string commandText, LogEventLevel commandTextLevel)
		{
			return logger.IsEnabled(commandTextLevel) ? logger.ForContext("CommandText", commandText) : logger;
		}
	}
}
