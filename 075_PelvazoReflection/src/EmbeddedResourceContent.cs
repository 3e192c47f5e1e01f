using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Pelvazo.Reflection
{
    /// <summary>
    /// An assembly's embedded resources as bytes or XML, by full manifest resource name, and its
    /// subclasses of a type. Written from the callers (026 resource types, system resources and
    /// languages; 028 system images and branding).
    /// </summary>
    public static class EmbeddedResourceContent
    {
        /// <summary>
        /// The resource's bytes; throws when the assembly has no resource of that name.
        /// </summary>
        public static byte[] GetEmbeddedResourceBytes(this Assembly assembly, string resourceName)
        {
            using var stream = assembly.GetManifestResourceStream(resourceName)
                               ?? throw new InvalidOperationException($"Embedded resource '{resourceName}' not found in {assembly.GetName().Name}");
            using var memory = new MemoryStream();
            stream.CopyTo(memory);
            return memory.ToArray();
        }

        /// <summary>
        /// The resource parsed as an XML document; throws when the assembly has no resource of that name.
        /// </summary>
        public static XDocument LoadEmbeddedXml(this Assembly assembly, string resourceName)
        {
            using var stream = assembly.GetManifestResourceStream(resourceName)
                               ?? throw new InvalidOperationException($"Embedded resource '{resourceName}' not found in {assembly.GetName().Name}");
            return XDocument.Load(stream);
        }

        /// <summary>
        /// The assembly's types (that load) deriving from T at any depth, abstract ones included.
        /// </summary>
        public static IEnumerable<Type> GetAllTypesSubClassing<T>(this Assembly assembly)
            => assembly.GetTypesSafe().Where(type => type.IsSubclassOf(typeof(T)));
    }
}
