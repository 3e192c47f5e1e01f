using System;

namespace Pelvazo.Time.Formatting.TimeFormatter
{
	public interface ITimeDescriptor
	{
		/// <summary>
		/// The amount is in the descriptor's own unit and is fractional only for sub-second values.
		/// </summary>
		decimal TimePeriod { get; }

		/// <summary>
		/// Provides a end-user-friendly string describing the {nn} {units}
		/// </summary>
		string ToFormattedString(IFormatProvider formatProvider);
	}
}
