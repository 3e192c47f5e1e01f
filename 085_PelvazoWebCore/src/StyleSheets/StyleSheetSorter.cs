/*
 * Orders style sheets so that their dependencies are respected, starting from a list sorted by Id.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;

namespace Pelvazo.Web.Core.StyleSheets
{
    [SingleInstance(As = new[] { typeof(IStyleSheetSorter) })]
    public partial class StyleSheetSorter
        : IStyleSheetSorter
    {
        public IEnumerable<IStyleSheet> Order(IEnumerable<IStyleSheet> styleSheets)
        {
            // ToDictionary throws if two sheets share an Id.
            var stylesheetsById = styleSheets.ToDictionary(s => s.Id);
            // GetDependencies receives the Id lookup.
            return stylesheetsById.Values.OrderBy(s => s.Id)
                .OrderByDependencies(s => GetDependencies(s, stylesheetsById));
        }
    }
}
