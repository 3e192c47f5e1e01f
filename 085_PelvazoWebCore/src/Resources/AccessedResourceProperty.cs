/*
 * Exposes a property of a nested object as if it belonged to the outer resource: the outer
 * reflected property supplies the intermediate object and an inner IResourceProperty reads or
 * writes on it. Reads fall back to the inner type's default value when the intermediate object is
 * missing. Writes create the intermediate object first if it is missing.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace Pelvazo.Web.Core.Resources
{
    class AccessedResourceProperty : IResourceProperty
    {
        /// <summary>
        /// Inner property, applied to the object that _member returns rather than to the resource
        /// itself.
        /// </summary>
        private IResourceProperty _property;
        private PropertyInfo _member;

        public AccessedResourceProperty(IResourceProperty property, PropertyInfo member)
        {
            _property = property;
            _member = member;
        }

        public Type Type
        {
            get { return _property.Type; }
        }

        public bool IsIndexOrArray
        {
            get { return _property.IsIndexOrArray; }
        }

        public Type[] IndexParamTypes
        {
            get { return _property.IndexParamTypes; }
        }

        public string Name
        {
            // Dotted path, e.g. outer member "Address" and inner "City" give "Address.City".
            get { return _member.Name + "." + _property.Name; }
        }

        public string Get(object resource, object[] index = null)
        {
            var value = GetSubproperty(resource, index);
            // A missing intermediate object reads as the inner type's default, e.g. "0" for an
            // int, so callers get a string instead of an exception.
            if (value == null)
                return Convert.ToString(GetDefaultValue(_property.Type), CultureInfo.InvariantCulture);

            // The index was already used on the outer member, so the inner property is read
            // without one.
            return _property.Get(value);
        }

        public void Set(object resource, string value, object[] index = null)
        {
            var item = GetOrCreateSubproperty(resource, index);
            _property.Set(item, value);
        }

        public string Get(object resource, CultureInfo culture, object[] index = null)
        {
            var value = GetSubproperty(resource, index);
            if (value == null)
                return Convert.ToString(GetDefaultValue(_property.Type), culture);

            return _property.Get(value, culture);
        }

        public void Set(object resource, string value, CultureInfo culture, object[] index = null)
        {
            var item = GetOrCreateSubproperty(resource, index);
            _property.Set(item, value, culture);
        }

        private object GetSubproperty(object resource, object[] index)
        {
            // A write-only outer member reads as null, which Get treats as a missing object and
            // Set treats as one to create.
            if (!_member.CanRead)
                return null;

            return _member.GetValue(resource, index);
        }

        private object GetOrCreateSubproperty(object resource, object[] index)
        {
            var value = GetSubproperty(resource, index);
            if (value != null)
                return value;

            if (!_member.CanWrite)
                throw new MissingMemberException("Property can't be set");

            // Needs a public parameterless constructor on the outer member's type, otherwise
            // Activator throws.
            value = Activator.CreateInstance(_member.PropertyType);
            _member.SetValue(resource, value, index);

            // Reads the value back so the inner property is set on whatever instance the getter
            // returns after assignment.
            return GetSubproperty(resource, index);
        }

        private object GetDefaultValue(Type t)
        {
            // Mirrors default(T): a zero-filled instance for value types and null for reference
            // types.
            if (t.IsValueType)
                return Activator.CreateInstance(t);

            return null;
        }
    }
}
