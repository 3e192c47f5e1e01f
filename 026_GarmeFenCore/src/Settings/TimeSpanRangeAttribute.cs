/*
 * Checks that a TimeSpan property value lies within inclusive bounds given as strings, and throws
 * a LocalizedException naming the property when it falls outside them.
 */
using System;
using System.Globalization;
using Pelvazo.Exceptions;
using Pelvazo.Reflection;
using Pelvazo.Text;

namespace GarmeFen.Core.Settings
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class TimeSpanRangeAttribute : PropertyValidationAttribute
    {
        private readonly TimeSpan _max;
        private readonly TimeSpan _min;

        /// <summary>
        /// The bounds are parsed with the invariant culture when the attribute instance is created,
        /// so a malformed string throws FormatException at that point; "00:05:00" and "01:00:00"
        /// allow five minutes up to one hour.
        /// </summary>
        public TimeSpanRangeAttribute(String min, String max)
        {
            _min = TimeSpan.Parse(min, CultureInfo.InvariantCulture);
            _max = TimeSpan.Parse(max, CultureInfo.InvariantCulture);
        }

        public override void Validate(Object propertyOwner, String propertyName, Object newValue)
        {
            var newVal = (TimeSpan)newValue;

            if (newVal >= _min && newVal <= _max)
                return;

            var propertyText = LocalizableClassUtils.LocalPropertyText(propertyOwner, propertyName);

            throw new
                LocalizedException(
                String.Format("{0} should be an time interval between {1} and {2}",
                              propertyText, _min, _max),
                String.Format(CoreSettingsText.Error_TimeSpanParameterShouldBeWithinRange,
                              propertyText, _min, _max));
        }
    }
}
