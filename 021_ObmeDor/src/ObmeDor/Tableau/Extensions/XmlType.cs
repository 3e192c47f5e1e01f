/*
 * Builds XML text by putting a UTF-8 XML declaration in front of the string form of a value's
 * XElement.
 */
using System;
using System.Xml.Linq;

namespace ObmeDor.Tableau.Extensions
{
    public static class XmlType
    {
        /// <summary>
        /// The trailing newline puts the element text on the line after the declaration.
        /// </summary>
        private static readonly string Declaration = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>" + "\n";

        public static string xDeclaration
        {
            get { return Declaration; }
        }

        public static string toXml<T>(T xmlElement)
        {
            return xDeclaration + GetXElement(xmlElement).ToString();
        }

        private static XElement GetXElement<T>(T xmlElement)
        {
            throw new NotSupportedException("Dynamic invocation of get_XElement is not supported");
        }
    }
}
