using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Pelvazo.Serialization
{
    /// <summary>
    /// Small XML helpers: attribute values read by name, and the element name XmlSerializer gives a type.
    /// </summary>
    public static class XmlNodeExtensions
    {
        /// <summary>The attribute's value, or null when the element has no such attribute.</summary>
        public static string AttributeValue(this XElement element, XName name)
        {
            return element.Attribute(name)?.Value;
        }

        public static IEnumerable<string> Values(this IEnumerable<XAttribute> attributes)
        {
            return attributes.Select(attribute => attribute.Value);
        }

        /// <summary>
        /// The element name XmlSerializer uses for a type: its name, and for a generic type the name without its
        /// arity followed by "Of" and its arguments' names (List&lt;Folder&gt; gives "ListOfFolder").
        /// </summary>
        public static string XmlElementTypeName(this Type type)
        {
            if (!type.IsGenericType)
            {
                return type.Name;
            }
            var name = type.Name.Substring(0, type.Name.IndexOf('`'));
            return name + "Of" + string.Concat(type.GetGenericArguments().Select(XmlElementTypeName));
        }
    }
}
