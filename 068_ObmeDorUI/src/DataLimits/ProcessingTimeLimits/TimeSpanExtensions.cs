/*
 * Adds a Sum over TimeSpan values that folds from TimeSpan.Zero, so an empty sequence gives zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.UI.DataLimits.ProcessingTimeLimits
{
	public static class TimeSpanExtensions
	{
		public static TimeSpan Sum<T>(this IEnumerable<T> source, Func<T, TimeSpan> getTimespan)
		{
			return source.Aggregate(TimeSpan.Zero, (total, next) => total + getTimespan(next));
		}
	}
}
