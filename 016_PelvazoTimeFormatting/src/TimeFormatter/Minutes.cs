/*
 * Minute unit that supplies the localized singular and plural minute templates, which
 * TimeDescriptor fills with the count.
 */
namespace Pelvazo.Time.Formatting.TimeFormatter
{
    public class Minutes : TimeDescriptor
    {
        public Minutes(int timePeriod)
            : base(timePeriod)
        {
        }
        /// <inheritdoc />
        protected override string SingularTemplate => TimeText.Minutes_Singular;
        /// <inheritdoc />
        protected override string PluralTemplate => TimeText.Minutes_Plural;
    }
}
