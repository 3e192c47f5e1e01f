/*
 * Day unit that supplies the localized singular and plural day templates, which TimeDescriptor
 * fills with the count.
 */
namespace Pelvazo.Time.Formatting.TimeFormatter
{
    public class Days : TimeDescriptor
    {
        public Days(int timePeriod)
            : base(timePeriod)
        {
        }
        /// <inheritdoc />
        protected override string SingularTemplate => TimeText.Days_Singular;
        /// <inheritdoc />
        protected override string PluralTemplate => TimeText.Days_Plural;
    }
}
