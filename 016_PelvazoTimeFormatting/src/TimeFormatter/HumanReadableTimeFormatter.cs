/*
 * Describes a TimeSpan in localized words. It splits the span into day, hour, minute and second
 * descriptors, drops the zero parts, and joins the rest with CommonDelimiter, putting
 * FinalDelimiter before the last part. The long form keeps every non-zero part. The short form
 * keeps a window that starts at the largest non-zero unit, and the major form keeps only the first
 * part of that window. A zero span gives the zero-seconds text, and the constructor's provider
 * formats every number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Text;

namespace Pelvazo.Time.Formatting.TimeFormatter
{
	public class HumanReadableTimeFormatter : ITimeFormatter
	{
		/// <summary>
		/// The window length is indexed by the largest non-zero unit. Days keeps only days, so 3d
		/// 34m gives "3 days". Hours keeps hours and minutes, so 1h 0m 34s gives "1 hour".
		/// </summary>
		private static readonly int[] MaxConsecutivePeriodNumbersForShortTime = { 1, 2, 2, 2 };

		public HumanReadableTimeFormatter(IFormatProvider formatProvider)
		{
			_formatProvider = formatProvider;
		}

		public string GetLongFormattedTime(TimeSpan timeSpan)
		{
			if (timeSpan == TimeSpan.Zero)
			{
				return FormattedAllZeroTime;
			}

			var fullNonZeroTimeDescriptors = GetFullNonZeroTimeDescriptors(timeSpan);
			return FormattedNonZeroPeriods(fullNonZeroTimeDescriptors);
		}

		public string GetShortFormattedTime(TimeSpan timeSpan)
		{
			if (timeSpan == TimeSpan.Zero)
			{
				return FormattedAllZeroTime;
			}

			var shortNonZeroTimeDescriptors = GetShortNonZeroTimeDescriptors(timeSpan);

			return FormattedNonZeroPeriods(shortNonZeroTimeDescriptors);
		}

		public string GetMajorComponentFormattedTime(TimeSpan timeSpan)
		{
			if (timeSpan == TimeSpan.Zero)
			{
				return FormattedAllZeroTime;
			}

			var shortNonZeroTimeDescriptors = GetShortNonZeroTimeDescriptors(timeSpan);
			// This list is never empty, because the sub-second case returns a zero-seconds
			// descriptor.
			var majorComponent = shortNonZeroTimeDescriptors.First();
			return FormattedNonZeroPeriods(new[] {majorComponent});
		}

		private static ITimeDescriptor[] GetAllTimeDescriptors(TimeSpan timeSpan)
		{
			// These are component values, so Days holds whole days and the others are remainders.
			// Milliseconds are left out here.
			return new ITimeDescriptor[]
			       {
				       new Days(timeSpan.Days),
				       new Hours(timeSpan.Hours),
				       new Minutes(timeSpan.Minutes),
				       new Seconds(timeSpan.Seconds)
			       };
		}

		private readonly IFormatProvider _formatProvider;

		private static bool IsNonZero(ITimeDescriptor period)
		{
			return !IsZero(period);
		}

		private static bool IsZero(ITimeDescriptor period)
		{
			return period.TimePeriod == decimal.Zero;
		}

		private string GetTimeStringFromMultipleTimeDescriptors(IReadOnlyCollection<ITimeDescriptor> nonZeroTimeDescriptors)
		{
			// For three parts, the first two are joined by CommonDelimiter, then FinalDelimiter,
			// then the last part, giving "A, B and C" style text.
			return nonZeroTimeDescriptors.Take(nonZeroTimeDescriptors.Count - 1).Join(TimeText.CommonDelimiter, t => t.ToFormattedString(_formatProvider))
				+ TimeText.FinalDelimiter
				+ nonZeroTimeDescriptors.Last().ToFormattedString(_formatProvider);
		}

		private static IReadOnlyCollection<ITimeDescriptor> GetFullNonZeroTimeDescriptors(TimeSpan timeSpan)
		{
			var nonZeroTimeDescriptors = GetAllTimeDescriptors(timeSpan).Where(IsNonZero).ToList();
			// This is reached only when milliseconds alone are non-zero, because a zero span
			// returns earlier.
			return nonZeroTimeDescriptors.Any()
				? nonZeroTimeDescriptors
				: new List<ITimeDescriptor>
				  {
					  new SubSeconds(timeSpan.Milliseconds)
				  };
		}

		private static IReadOnlyCollection<ITimeDescriptor> GetShortNonZeroTimeDescriptors(TimeSpan timeSpan)
		{
			var allDescriptors = GetAllTimeDescriptors(timeSpan);
			var firstNonZeroIndex = Array.FindIndex(allDescriptors, IsNonZero);

			if (firstNonZeroIndex == -1)
			{
				// This is the sub-second case, so the short and major forms show zero seconds.
				return new[] { new Seconds(0) };
			}

			var maxConsecutiveNumbers = MaxConsecutivePeriodNumbersForShortTime[firstNonZeroIndex];

			// After Take, the Where drops zero units inside the window.
			var nonZeroTimeDescriptors = allDescriptors.SkipWhile(IsZero).Take(maxConsecutiveNumbers).Where(IsNonZero).ToArray();
			return nonZeroTimeDescriptors;
		}

		private string FormattedAllZeroTime
		{
			get { return new Seconds(0).ToFormattedString(_formatProvider); }
		}

		private string FormattedNonZeroPeriods(IReadOnlyCollection<ITimeDescriptor> nonZeroTimeDescriptors)
		{
			return nonZeroTimeDescriptors.Count == 1
				? nonZeroTimeDescriptors.Single().ToFormattedString(_formatProvider)
				: GetTimeStringFromMultipleTimeDescriptors(nonZeroTimeDescriptors);
		}
	}
}
