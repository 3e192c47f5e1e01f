/*
 * Optional start and end times of an activity; either may be null.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ObmeDor.UI.ActivityLogging {
	public interface IActivityTimeProvider {
		DateTime? StartTime { get; }
		DateTime? EndTime { get; }
	}
}
