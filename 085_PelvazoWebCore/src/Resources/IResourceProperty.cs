using System;
using System.Globalization;

namespace Pelvazo.Web.Core.Resources
{
    /// <summary>
    /// Reads and writes a named or indexed property of a model as a string.
    /// </summary>
    internal interface IResourceProperty
    {
        /// <summary>
        /// Return the type of the target property
        /// </summary>
        Type Type { get; }

        /// <summary>
        /// Return the name of the target property.
        /// </summary>
        /// <remarks>
        /// May return null.
        /// If it returns null,use IsIndexOrArray to determine which kind
        /// </remarks>
        string Name { get; }

        /// <summary>
        /// Return true if the target property is indexed,probably because it's an array
        /// </summary>
        bool IsIndexOrArray { get; }

        /// <summary>
        /// Return a list of the arity and type of the object's index accessor
        /// </summary>
        /// <remarks>
        /// This makes no sense if the property doesn't have an index accessor.
        /// May return null.
        /// </remarks>
        Type[] IndexParamTypes { get; }

        /// <summary>
        /// The index is used only for indexed properties and otherwise stays null.
        /// </summary>
        string Get(object resource, object[] index = null);
        void Set(object resource, string value, object[] index = null);

        /// <summary>
        /// These overloads format and parse the value with the given culture instead of a default
        /// one.
        /// </summary>
        string Get(object resource, CultureInfo culture, object[] index = null);
        void Set(object resource, string value, CultureInfo culture, object[] index = null);
    }
}
