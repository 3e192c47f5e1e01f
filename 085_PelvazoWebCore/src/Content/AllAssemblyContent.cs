/*
 * Extension helpers that collect content from assemblies. One flattens what a provider returns for
 * every assembly into a single list. The other turns each embedded resource with a given file
 * extension into a content item through a factory.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pelvazo.Reflection.Assemblies;

namespace Pelvazo.Web.Core.Content
{
    public static class AllAssemblyContent
    {
        public static IReadOnlyList<T> GetContent<T>(this IPelvazoAssemblyProvider pelvazoAssemblyProvider, IAssemblyContentProvider<T> contentProvider)
        {
            // ToList runs the provider over every assembly during this call, not later.
            return pelvazoAssemblyProvider.Assemblies.SelectMany(contentProvider.GetAllContent).ToList();
        }

        public static IEnumerable<T> GetAssemblyContent<T>(this Assembly assembly, string fileExtension, IAssemblyContentFactory<T> contentFactory)
        {
            // The query is lazy, so the factory runs while the caller enumerates. The match is
            // ordinal and case-sensitive, and the extension is passed without its dot: "svg"
            // matches "X.Images.a.svg".
            return
                assembly.GetManifestResourceNames()
                    .Where(res => res.EndsWith("." + fileExtension, System.StringComparison.Ordinal))
                    .Select(res => contentFactory.Get(assembly, res));
        }
    }
}
