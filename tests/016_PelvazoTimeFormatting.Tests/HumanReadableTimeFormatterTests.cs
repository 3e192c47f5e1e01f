/*
 * Checks what the invariant-culture HumanReadableTimeFormatter writes for long, short and
 * major-component forms of a TimeSpan. It covers spans under a second and the zero span. It also
 * checks that FormatWithSafeInvariant turns an invalid custom date format into a
 * LocalizedException rather than letting the format error out.
 */
using System;
using System.Globalization;
using Pelvazo.Time.Formatting.TimeFormatter;
using Xunit;

namespace Pelvazo.Time.Formatting.Tests
{
    public class HumanReadableTimeFormatterTests
    {
        private readonly ITimeFormatter _formatter = new HumanReadableTimeFormatter(CultureInfo.InvariantCulture);

        [Fact]
        public void A_span_reads_as_natural_language_with_its_units_joined()
        {
            var span = new TimeSpan(1, 2, 3, 0);

            // The long form lists every non-zero unit, joining them with commas and "and" before
            // the last one.
            Assert.Equal("1 day, 2 hours and 3 minutes", _formatter.GetLongFormattedTime(span));
            Assert.Equal("1 day", _formatter.GetShortFormattedTime(span));
            Assert.Equal("1 day", _formatter.GetMajorComponentFormattedTime(span));
        }

        [Fact]
        public void Short_forms_keep_two_neighbouring_units_and_drop_zero_ones()
        {
            // An hour, zero minutes and 34 seconds shortens to "1 hour". The long form instead
            // skips the zero minutes and keeps the seconds.
            Assert.Equal("1 hour", _formatter.GetShortFormattedTime(new TimeSpan(1, 0, 34)));
            Assert.Equal("3 hours and 34 minutes", _formatter.GetShortFormattedTime(new TimeSpan(3, 34, 10)));
            Assert.Equal("1 hour and 34 seconds", _formatter.GetLongFormattedTime(new TimeSpan(1, 0, 34)));
        }

        [Fact]
        public void Spans_under_a_second_and_zero_spans()
        {
            Assert.Equal("0 seconds", _formatter.GetLongFormattedTime(TimeSpan.Zero));
            // 599 ms is cut down to 0.5 seconds rather than rounded up. 20 ms still shows as 0.1
            // seconds instead of 0.
            Assert.Equal("0.5 seconds", _formatter.GetLongFormattedTime(TimeSpan.FromMilliseconds(599)));
            Assert.Equal("0.1 seconds", _formatter.GetLongFormattedTime(TimeSpan.FromMilliseconds(20)));
            // The short form of half a second shows as 0 seconds.
            Assert.Equal("0 seconds", _formatter.GetShortFormattedTime(TimeSpan.FromMilliseconds(500)));
        }

        [Fact]
        public void Invalid_user_formats_become_a_localized_error()
        {
            var date = new DateTime(2024, 5, 6, 7, 8, 9);

            Assert.Equal("2024-05-06", date.FormatWithSafeInvariant("yyyy-MM-dd"));
            // A lone "%" is not a valid custom format in .NET; the resulting error surfaces as a
            // LocalizedException with this advanced message.
            var error = Assert.Throws<Pelvazo.Exceptions.LocalizedException>(() => date.FormatWithSafeInvariant("%"));
            Assert.Equal("Invalid Date/Time format", error.AdvancedErrorMessage);
        }
    }
}
