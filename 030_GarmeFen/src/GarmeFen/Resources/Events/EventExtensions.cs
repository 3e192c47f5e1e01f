/*
 * Tests whether an event time lies after the last processed timestamp and at or before now.
 */
using System;

namespace GarmeFen.Resources.Events
{
	public static class EventExtensions
	{
		public static bool FallsWithin(this DateTime eventTime, DateTime lastProcessedTimestamp, DateTime utcNow)
		{
			return eventTime > lastProcessedTimestamp && eventTime <= utcNow;
		}
	}
}
