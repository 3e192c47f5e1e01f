/*
 * Base for property attributes whose Validate checks a proposed new value.
 */
using System;
namespace GarmeFen.Core.Settings
{
    public abstract class PropertyValidationAttribute : Attribute
    {
        public abstract void Validate(Object propertyOwner, String propertyName, Object newValue);
    }
}
