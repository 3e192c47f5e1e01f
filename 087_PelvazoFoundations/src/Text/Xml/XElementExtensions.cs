using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Pelvazo.Text.Xml
{
    /// <summary>Look-ups of child elements by local name (whatever their XML namespace), copying of children, and XML as bytes.</summary>
    public static class XElementExtensions
    {
        /// <summary>The first child element with the local name, or null.</summary>
        public static XElement GetElement(this XContainer parent, string localName)
            => parent?.Elements().FirstOrDefault(e => e.Name.LocalName == localName);

        /// <summary>The child elements with the local name.</summary>
        public static IEnumerable<XElement> GetElements(this XContainer parent, string localName)
        {
            if (parent == null) throw new ArgumentNullException(nameof(parent));
            return parent.Elements().Where(e => e.Name.LocalName == localName);
        }

        /// <summary>Like <see cref="GetElements"/>, but a null parent has no children.</summary>
        public static IEnumerable<XElement> GetElementsSafe(this XContainer parent, string localName)
            => parent == null ? Enumerable.Empty<XElement>() : parent.GetElements(localName);

        /// <summary>Walks down the path: at each step the first child with that name; null once a step finds none.</summary>
        public static XElement Element(this XContainer parent, params XName[] path)
        {
            XContainer current = parent;
            foreach (var name in path)
                current = current?.Element(name);
            return current as XElement;
        }

        /// <summary>The attribute with the local name, or null.</summary>
        public static XAttribute GetAttribute(this XElement element, string localName)
            => element?.Attributes().FirstOrDefault(a => a.Name.LocalName == localName);

        /// <summary>The first element that the XPath expression selects, or null.</summary>
        public static XElement FindElementWithPath(this XNode node, string xpath) => node.XPathSelectElement(xpath);

        /// <summary>Adds a copy of <paramref name="child"/> to the parent; does nothing when the child is null.</summary>
        public static void CloneAndAddChildIfNotNull(this XElement parent, XElement child)
        {
            if (child != null)
                parent.Add(new XElement(child));
        }

        /// <summary>
        /// When <paramref name="selectChild"/> finds a child in <paramref name="source"/>, a copy of it takes the place of
        /// the child it finds in <paramref name="target"/> (or is added when the target has none); otherwise nothing changes.
        /// </summary>
        public static void CloneAndReplaceChildIfNotNull(this XElement target, XElement source, Func<XElement, XElement> selectChild)
        {
            var sourceChild = source == null ? null : selectChild(source);
            if (sourceChild == null) return;
            var copy = new XElement(sourceChild);
            var targetChild = selectChild(target);
            if (targetChild != null)
                targetChild.ReplaceWith(copy);
            else
                target.Add(copy);
        }

        /// <summary>The element written as XML with the given settings.</summary>
        public static byte[] SerializeToBytes(this XElement element, XmlWriterSettings settings)
        {
            if (element == null) throw new ArgumentNullException(nameof(element));
            using (var stream = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(stream, settings ?? new XmlWriterSettings()))
                    element.WriteTo(writer);
                return stream.ToArray();
            }
        }

        /// <summary>The root element of the XML in the bytes.</summary>
        public static XElement DeserializeFromBytes(this byte[] data, XmlReaderSettings settings = null)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            using (var stream = new MemoryStream(data))
            using (var reader = XmlReader.Create(stream, settings ?? new XmlReaderSettings()))
                return XElement.Load(reader);
        }
    }
}
