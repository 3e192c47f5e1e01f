/*
 * Writes XML back into the source file that an assembly's embedded resource was built from. A
 * Resource is serialized to an element, wrapped in a document and passed to the XDocument
 * overload. That overload asks a Pelvazo reflection helper for the source path and overwrites the
 * file there with the document's text.
 */
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Reflection;
using Pelvazo.Text;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Autofac registers one shared instance, exposed only as IEmbeddedResourceXmlWriter.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IEmbeddedResourceXmlWriter) })]
    public class EmbeddedResourceXmlWriter : IEmbeddedResourceXmlWriter
    {
        public void Write(Assembly assembly, string embeddedResourceName, Resource resource)
        {
            var element = resource.Serialize();
            var document = new XDocument(element);
            Write(assembly, embeddedResourceName, document);
        }

        public void Write(Assembly assembly, string embeddedResourceName, XDocument data)
        {
            // File.WriteAllText replaces any existing content. XDocument.ToString writes the
            // markup without an XML declaration.
            File.WriteAllText(EmbeddedResourceFilePath(assembly, embeddedResourceName), data.ToString());
        }

        private static string EmbeddedResourceFilePath(Assembly assembly, string resourceName)
        {
            var sourceFile = assembly.GetEmbeddedResourceSourceFileName(resourceName);

            // A missing path stops here with an explanation rather than reaching the file write
            // with an unusable path.
            if (sourceFile.IsNullOrEmpty())
            {
                throw new System.InvalidOperationException(
                    $"Couldn't find source file for {resourceName}. "
                    + "Make sure that the assembly contains a copy of Pelvazo.SourceCodeLocationReader "
                    + "and that folder names don't contain any special characters.");
            }

            return sourceFile;
        }
    }
}
