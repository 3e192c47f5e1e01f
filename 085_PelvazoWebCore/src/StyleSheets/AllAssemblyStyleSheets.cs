/*
 * Exposes, as one shared enumerable, the style sheets that the assembly provider gathers from
 * assemblies through AssemblyStyleSheetsProvider.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using Pelvazo.Reflection.Assemblies;
using Pelvazo.Web.Core.Content;

namespace Pelvazo.Web.Core.StyleSheets
{
    [SingleInstance(As = new[] { typeof(IAllAssemblyStyleSheets) })]
    public class AllAssemblyStyleSheets : IAllAssemblyStyleSheets
    {
        private readonly Lazy<IEnumerable<IStyleSheet>> _stylesheets;

        public AllAssemblyStyleSheets(IPelvazoAssemblyProvider pelvazoAssemblyProvider, AssemblyStyleSheetsProvider contentProvider)
        {
            // The Lazy defers the assembly scan until the first enumeration. After that, every
            // call enumerates the same returned sequence, and the scan is not repeated.
            _stylesheets = new Lazy<IEnumerable<IStyleSheet>>(() => pelvazoAssemblyProvider.GetContent(contentProvider));
        }

        [MustDisposeResource]
        public IEnumerator<IStyleSheet> GetEnumerator()
        {
            return _stylesheets.Value.GetEnumerator();
        }

        [MustDisposeResource]
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
