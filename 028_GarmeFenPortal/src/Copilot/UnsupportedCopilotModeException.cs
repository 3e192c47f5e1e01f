/*
 * Signals an unhandled copilot mode, with the mode named in the message, e.g. "Copilot mode 'Chat'
 * is not supported by this endpoint."
 */
using GarmeFen.Core.Copilot;

namespace GarmeFen.Portal.Copilot;

public class UnsupportedCopilotModeException : Exception
{
	public UnsupportedCopilotModeException(CopilotMode mode) : base($"Copilot mode '{mode}' is not supported by this endpoint.")
	{
	}
}
