/*
 * Enumerates every style sheet: first the ones found in assemblies, then one built by each
 * injected style sheet builder.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.StyleSheets
{
    public class AllStyleSheets : IEnumerable<IStyleSheet>
    {
        private readonly IAllAssemblyStyleSheets _assemblyStyleSheets;
        private readonly IEnumerable<IStyleSheetBuilder> _styleSheetBuilders;

        public AllStyleSheets(IAllAssemblyStyleSheets assemblyStyleSheets, IEnumerable<IStyleSheetBuilder> styleSheetBuilders)
        {
            _assemblyStyleSheets = assemblyStyleSheets;
            _styleSheetBuilders = styleSheetBuilders;
        }

        [MustDisposeResource]
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        [MustDisposeResource]
        public IEnumerator<IStyleSheet> GetEnumerator()
        {
            // The builders run lazily inside the enumeration, so each enumeration calls Build
            // again and yields fresh sheets after the assembly ones.
            return _assemblyStyleSheets.Concat(_styleSheetBuilders.Select(b => b.Build()))
                .GetEnumerator();
        }
    }
}
