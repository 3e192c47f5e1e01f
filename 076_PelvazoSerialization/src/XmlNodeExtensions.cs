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

        public static IEnumerable<string> Values(this IEnumerable<XElement> elements)
        {
            return elements.Select(element => element.Value);
        }

        /// <summary>The child element's value, or null when the element has no such child (030's upgraders).</summary>
        public static string ElementValue(this XElement element, XName name)
        {
            return element.Element(name)?.Value;
        }

        /// <summary>
        /// Every element at the end of the path: at each step all children with that name of every element the
        /// step before found (030's upgraders walk stored resource XML so; a single name is XContainer.Elements).
        /// </summary>
        public static IEnumerable<XElement> Elements(this XContainer parent, XName first, params XName[] rest)
        {
            return new[] { parent }.Elements(first, rest);
        }

        /// <summary>The same path walk from each of several elements.</summary>
        public static IEnumerable<XElement> Elements<T>(this IEnumerable<T> source, XName first, params XName[] rest) where T : XContainer
        {
            var current = source.Elements(first);
            foreach (var name in rest)
                current = current.Elements(name);
            return current;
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
