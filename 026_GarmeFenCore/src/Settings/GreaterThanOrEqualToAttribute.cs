/*
 * Checks that an Int32 property value is at least a fixed bound, and throws a LocalizedException
 * with a plain and a localized message when it is lower.
 */
using System;
using Pelvazo.Exceptions;
using Pelvazo.Reflection;
using Pelvazo.Text;

namespace GarmeFen.Core.Settings
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class GreaterThanOrEqualToAttribute : PropertyValidationAttribute
    {
        public GreaterThanOrEqualToAttribute(Int32 value)
        {
            Value = value;
        }

        public Int32 Value { get; private set; }

        public override void Validate(Object propertyOwner, String propertyName, Object newValue)
        {
            // The unboxing cast needs newValue to be a boxed Int32; any other type throws
            // InvalidCastException.
            var newVal = (Int32)newValue;

            // Equal values pass: with Value 5, a new value of 5 returns and 4 throws.
            if (newVal >= Value)
                return;

            var propertyText = LocalizableClassUtils.LocalPropertyText(propertyOwner, propertyName);

            throw new LocalizedException(
                String.Format("Value should be a number greater than or equal to {0}",
                              Value),
                String.Format(CoreSettingsText.Error_ParameterShouldBeGreaterThanOrEqualTo, propertyText, Value));
        }
    }
}
