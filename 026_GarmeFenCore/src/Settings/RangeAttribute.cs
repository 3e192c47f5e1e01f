/*
 * Checks that an Int32 property value lies within an inclusive minimum and maximum, and throws a
 * LocalizedException naming the property when it does not.
 */
using System;
using Pelvazo.Exceptions;
using Pelvazo.Reflection;
using Pelvazo.Text;

namespace GarmeFen.Core.Settings
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class RangeAttribute : PropertyValidationAttribute
    {
        public RangeAttribute(Int32 min, Int32 max)
        {
            Min = min;
            Max = max;
        }

        public Int32 Min { get; private set; }
        public Int32 Max { get;  private set; }

        public override void Validate(Object propertyOwner, String propertyName, Object newValue)
        {
            var newVal = (Int32)newValue;

            // Both ends are inclusive: for Range(1, 10), 1 and 10 pass while 0 and 11 throw.
            if (newVal >= Min && newVal <= Max)
                return;

            // The property's display text comes from LocalizableClassUtils and fills both the
            // plain and the localized message.
            var propertyText = LocalizableClassUtils.LocalPropertyText(propertyOwner, propertyName);

            throw new
                LocalizedException(
                String.Format("{0} should be a whole number between {1} and {2}.",
                              propertyText, Min, Max),
                String.Format(CoreSettingsText.Error_ParameterShouldBeWithinRange, propertyText, Min, Max));
        }
    }
}
