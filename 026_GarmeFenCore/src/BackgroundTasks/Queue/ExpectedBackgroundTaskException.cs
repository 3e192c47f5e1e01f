/*
 * Wraps a caught exception, reusing its message and keeping it as the inner exception.
 */
using System;

namespace GarmeFen.Core.BackgroundTasks.Queue;

public class ExpectedBackgroundTaskException : Exception
{
	public ExpectedBackgroundTaskException( Exception innerException ) : base( innerException.Message, innerException )
	{
	}
}
