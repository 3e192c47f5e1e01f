/*
 * Rejects negative values for an Int32 property, throwing a LocalizedException whose localized
 * message names the property.
 */
using System;
using Pelvazo.Exceptions;
using Pelvazo.Reflection;
using Pelvazo.Text;

namespace GarmeFen.Core.Settings
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class UnsignedIntegerAttribute : PropertyValidationAttribute
    {
        public override void Validate(Object propertyOwner, String propertyName, Object newValue)
        {
            // Zero passes and any negative number fails; the cast needs a boxed Int32.
            if ((Int32) newValue >= 0)
                return;

            var propertyText = LocalizableClassUtils.LocalPropertyText(propertyOwner, propertyName);

            throw new
                LocalizedException("Unsigned integers cannot be set to a negative value",
                String.Format(CoreSettingsText.Error_ParameterShouldBeUnsigned,propertyText));
        }
    }
}
