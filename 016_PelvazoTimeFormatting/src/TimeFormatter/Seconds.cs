/*
 * Second unit that supplies the localized singular and plural second templates, which
 * TimeDescriptor fills with the count.
 */
namespace Pelvazo.Time.Formatting.TimeFormatter
{
    public class Seconds : TimeDescriptor
    {
        public Seconds(int timePeriod)
            : base(timePeriod)
        {
        }
        /// <inheritdoc />
        protected override string SingularTemplate => TimeText.Seconds_Singular;
        /// <inheritdoc />
        protected override string PluralTemplate => TimeText.Seconds_Plural;
    }
}
