using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Pelvazo.Text.Xml
{
    /// <summary>Look-ups of child elements by local name, whatever their XML namespace.</summary>
    public static class XElementExtensions
    {
        /// <summary>The first child element with the local name, or null.</summary>
        public static XElement GetElement(this XContainer parent, string localName)
            => parent?.Elements().FirstOrDefault(e => e.Name.LocalName == localName);

        /// <summary>The child elements with the local name; none for a null parent.</summary>
        public static IEnumerable<XElement> GetElements(this XContainer parent, string localName)
            => parent == null ? Enumerable.Empty<XElement>() : parent.Elements().Where(e => e.Name.LocalName == localName);

        /// <summary>The attribute with the local name, or null.</summary>
        public static XAttribute GetAttribute(this XElement element, string localName)
            => element?.Attributes().FirstOrDefault(a => a.Name.LocalName == localName);
    }
}
