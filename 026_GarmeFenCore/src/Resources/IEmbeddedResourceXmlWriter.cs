using System.Reflection;
using System.Xml.Linq;

namespace GarmeFen.Core.Resources
{
    public interface IEmbeddedResourceXmlWriter
    {
        /// <summary>
        /// Write a EvleVia.Domain.Resource to an embedded resource specified by the Assembly and Name.
        /// </summary>
        /// <param name="assembly">Assembly where resource is stored</param>
        /// <param name="embeddedResourceName">Ex. "EvleVia.Commands.Studio_Prompt.xml"</param>
        /// <param name="resource">Busniess center resource that is being serialized as Xml</param>
        void Write(Assembly assembly, string embeddedResourceName, Resource resource);
        /// <summary>
        /// This overload writes an already-built XML document.
        /// </summary>
        void Write(Assembly assembly, string embeddedResourceName, XDocument data);
    }
}
