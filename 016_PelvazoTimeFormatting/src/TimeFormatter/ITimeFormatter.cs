using System;

namespace Pelvazo.Time.Formatting.TimeFormatter
{
	/// <summary>
	/// A zero span gives "0 seconds" in all three methods. In the short forms a span that starts
	/// with days shows days only, and under one second reads "0 seconds".
	/// </summary>
	public interface ITimeFormatter
	{
		/// <summary>
		/// Provides a string describing a timespan to the user in full natural language.
		///
		/// e.g. "3 hours and 34 minutes"
		/// </summary>
		string GetLongFormattedTime(TimeSpan timeSpan);

		/// <summary>
		/// Provides a string describing a timespan to the user, at most two different types (seconds, minutes, hours, days) per
		/// description are show.
		///
		/// e.g. "3 hours and 34 minutes" => "3 hours and 34 minutes"
		/// "3 hours and 34 seconds" => "3 hours"
		/// "1 hour, 0 minutes and 34 seconds" => "1 hour"
		/// </summary>
		string GetShortFormattedTime(TimeSpan timeSpan);

		/// <summary>
		/// Provides a string describing a timespan to the user, just the larges part.
		///
		/// e.g. "3 hours and 34 minutes" => "3 hours"
		/// "3 days and 34 minutes" => "3 days"
		/// </summary>
		string GetMajorComponentFormattedTime(TimeSpan timeSpan);
	}
}
