using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Pelvazo.Serialization
{
    /// <summary>
    /// In-place edits of XML trees, written from their callers (026 XmlUpgradeLog and
    /// ResourceUpgrader, 030's slicer upgrades).
    /// </summary>
    public static class XElementEditExtensions
    {
        /// <summary>
        /// The element's first child of that name; when it has none, an empty one is added and returned.
        /// </summary>
        public static XElement GetOrCreateElement(this XElement element, XName name)
        {
            var child = element.Element(name);
            if (child == null)
            {
                child = new XElement(name);
                element.Add(child);
            }
            return child;
        }

        /// <summary>
        /// Replaces each element in its tree by what the function makes of it. The sequence is read
        /// to its end first, so the replacements don't disturb it.
        /// </summary>
        public static void ReplaceWith(this IEnumerable<XElement> elements, Func<XElement, XElement> replacement)
        {
            foreach (var element in elements.ToList())
            {
                element.ReplaceWith(replacement(element));
            }
        }
    }
}
