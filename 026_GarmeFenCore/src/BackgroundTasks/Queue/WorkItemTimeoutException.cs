/*
 * Signals, with a fixed message, that a running work item timed out.
 */
using System;

namespace GarmeFen.Core.BackgroundTasks.Queue
{
	public class WorkItemTimeoutException : Exception
	{
		public WorkItemTimeoutException() : base( "Work item timed out while running" )
		{
		}
	}
}
