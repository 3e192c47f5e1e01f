/*
 * Base for unit descriptors: it stores a decimal amount and formats it into the subclass's
 * singular or plural template.
 */
using System;

namespace Pelvazo.Time.Formatting.TimeFormatter
{
    public abstract class TimeDescriptor : ITimeDescriptor
    {
        private readonly decimal _timePeriod;

        protected TimeDescriptor(decimal timePeriod)
        {
            _timePeriod = timePeriod;
        }

		public decimal TimePeriod => _timePeriod;

		public string ToFormattedString(IFormatProvider formatProvider)
        {
            // Only exactly 1 is singular, so 0, 0.5 and 2 all use the plural template.
            var spec = _timePeriod == decimal.One ? SingularTemplate : PluralTemplate;
            return string.Format(formatProvider, spec, _timePeriod);
        }

        protected abstract string SingularTemplate { get; }

        protected abstract string PluralTemplate { get; }
    }
}
