/*
 * Seconds descriptor for sub-second spans that shows tenths of a second using the second
 * templates.
 */
namespace Pelvazo.Time.Formatting.TimeFormatter
{
    public class SubSeconds : TimeDescriptor
    {
        public SubSeconds(int milliseconds)
            : base(CalculateSecondsTimePeriodForSubSecondTimespan(milliseconds))
        {
        }

        private static decimal CalculateSecondsTimePeriodForSubSecondTimespan(int milliseconds)
        {
            // Values under 100 ms are raised to 0.1, so the text never reads zero.
            if (milliseconds < 100)
            {
                return new decimal(0.1);
            }

            // Integer division truncates to whole tenths: 250 ms gives 2, which becomes 0.2.
            return ((decimal)(milliseconds / 100)) / new decimal(10.0);
        }

        /// <inheritdoc />
        protected override string SingularTemplate => TimeText.Seconds_Singular;
        /// <inheritdoc />
        protected override string PluralTemplate => TimeText.Seconds_Plural;
    }
}
