/*
 * Formats DateTime values as text using either culture-specific patterns or invariant patterns.
 * The pattern helpers join a culture's DateTimeFormat patterns into one format string. The
 * FormatWithSafe methods run that string through ToString and turn a FormatException into a
 * LocalizedException that carries the localized invalid-format message. The Local variants convert
 * to local time before formatting, and LocalTimeString appends the UTC offset in parentheses.
 * ToIso8601 writes the round-trip "O" form under the invariant culture.
 */
using System;
using System.Globalization;

namespace Pelvazo.Time.Formatting
{
    public static class DateTimeFormattingExtensions
    {
        public static string FullDateShortTime(CultureInfo culture)
        {
            return culture.DateTimeFormat.LongDatePattern + " " + culture.DateTimeFormat.ShortTimePattern;
        }

        public static string FullDateShortTimeWithUtcOffset(CultureInfo culture)
        {
            // The parentheses are literal, but zzz is not quoted, so it becomes the offset, as in
            // "(+02:00)".
            return culture.DateTimeFormat.LongDatePattern + " " + culture.DateTimeFormat.ShortTimePattern + " (zzz)";
        }

        public static string ShortInvariantDateTimePatternWithOffset
        {
            // The offset follows the seconds directly, with no space between them.
            get { return ShortInvariantDateTimePattern + "zzz"; }
        }

        public static string ShortDateShortTime(CultureInfo culture)
        {
            return culture.DateTimeFormat.ShortDatePattern + "-" + culture.DateTimeFormat.ShortTimePattern;
        }

        public static string ShortInvariantDateTimePattern
        {
            // The separators are quoted, so they stay '-' and ':' whatever the culture uses, and
            // HH gives a 24-hour clock.
            get { return "yyyy'-'MM'-'dd HH':'mm':'ss"; }
        }

        public static string ShortInvariantTimePattern
        {
            get { return "HH':'mm':'ss"; }
        }

        public static string FormatWithSafeLocal(this DateTime date, CultureInfo culture, string format)
        {
            // ToLocalTime leaves a value of Local kind unchanged and treats a value of Unspecified
            // kind as UTC.
            date = date.ToLocalTime();
            return FormatWithSafe(date, format, culture);
        }

        public static string FormatWithSafe(this DateTime date, string format, CultureInfo culture)
        {
            try
            {
                return date.ToString(format, culture);
            }
            catch (FormatException ex)
            {
                // A bad format string, such as one with an unclosed quote, surfaces as the
                // localized invalid-format error.
                throw new Pelvazo.Exceptions.LocalizedException("User entered an invalid format.", PelvazoTimeText.Error_InvalidDateTimeFormat, PelvazoTimeText.Error_InvalidDateTimeFormat);
            }
        }

        public static string FormatWithSafeInvariant(this DateTime date, string format)
        {
            try
            {
				return date.ToString(format, CultureInfo.InvariantCulture);
            }
            catch (FormatException ex)
            {
                throw new Pelvazo.Exceptions.LocalizedException("User entered an invalid format.", PelvazoTimeText.Error_InvalidDateTimeFormat, PelvazoTimeText.Error_InvalidDateTimeFormat);
            }
        }

        public static string LocalTimeString(this DateTime date, CultureInfo culture)
        {
            // "g" is the culture's short date followed by its short time.
            return LocalTimeString(date, "g", culture);
        }

        public static string LocalTimeString(this DateTime date, string format, CultureInfo culture)
        {
            date = date.ToLocalTime();
            // {1:zzz} formats the same converted value, so the offset shown is the local zone's
            // offset.
            return string.Format("{0} ({1:zzz})", date.ToString(format, culture), date);
        }

		public static string ToIso8601(this DateTime date)
		{
			// "O" keeps the Kind: UTC values end in Z, Local values carry an offset, and
			// Unspecified values carry neither.
			return date.ToString("O", CultureInfo.InvariantCulture);
		}

		public static string ToIso8601(this DateTimeOffset date)
		{
			return date.ToString("O", CultureInfo.InvariantCulture);
		}
	}
}
