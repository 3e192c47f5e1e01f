/*
 * Hour unit that supplies the localized singular and plural hour templates, which TimeDescriptor
 * fills with the count.
 */
namespace Pelvazo.Time.Formatting.TimeFormatter
{
    public class Hours : TimeDescriptor
    {
        public Hours(int timePeriod)
            : base(timePeriod)
        {
        }
        /// <inheritdoc />
        protected override string SingularTemplate => TimeText.Hours_Singular;
        /// <inheritdoc />
        protected override string PluralTemplate => TimeText.Hours_Plural;
    }
}
