/*
 * Signals startup failure with a fixed message pointing to server event logs.
 */
using System;

namespace GarmeFen.Portal
{
	public class ApplicationStartupFailedException : Exception
	{
		public ApplicationStartupFailedException()
			: base("Application failed to start. Check server event logs for more information")
		{
		}
	}
}
