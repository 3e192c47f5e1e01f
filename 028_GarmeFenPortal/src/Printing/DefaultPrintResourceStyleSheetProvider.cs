/*
 * Adds print-only style sheets to a resource's normal style sheets. The base provider's sheets
 * come first, then each sheet named in the view info's print list. Those sheets are loaded as
 * embedded resources from the assembly that declares this provider's runtime type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.StyleSheets;
using Pelvazo.Web.Core.Resources;
using Pelvazo.Web.Core.StyleSheets;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Printing
{
    public class DefaultPrintResourceStyleSheetProvider : ResourceStyleSheetProvider, IPrintResourceStyleSheetProvider
    {
        private readonly IEmbeddedStyleSheetFactory embeddedStyleSheetFactory;

        public DefaultPrintResourceStyleSheetProvider(IResourceViewInfo viewInfo, IResourceContentStyleSheetFactory contentStyleSheetFactory,
            IEmbeddedStyleSheetFactory embeddedStyleSheetFactory, IResourceContentIdentifier resourceIdentifier,
            IThemeComponentsStyleSheetBuilder themeComponentsStyleSheetBuilder)
            : base(viewInfo, contentStyleSheetFactory, resourceIdentifier, themeComponentsStyleSheetBuilder)
        {
            this.embeddedStyleSheetFactory = embeddedStyleSheetFactory;
        }

        public override IEnumerable<IStyleSheet> Styles
        {
            get
            {
                // Taken once outside the lambda, so every Select step reuses it. A subclass reads
                // its own assembly here.
                Assembly assembly = GetType().Assembly;
                // Select is lazy, so the sheets are fetched each time the result is enumerated,
                // not when the property is read.
                var printStyleSheets = ViewInfo.PrintStyleSheets
                    .Select(r => embeddedStyleSheetFactory.Get(assembly, r));
                return base.Styles.Concat(printStyleSheets);
            }
        }
    }
}
