/*
 * Produces the style sheets for a resource view. Each of the view's resource style sheet entries
 * goes to the factory together with this class's assembly, the identifier's CSS class and the
 * theme components sheet.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Web.UI;
using GarmeFen.Portal.Helpers.StyleSheets;
using Pelvazo.Web.Core.Resources;
using Pelvazo.Web.Core.StyleSheets;
using IStyleSheet = Pelvazo.Web.Core.StyleSheets.IStyleSheet;

namespace GarmeFen.Portal.Helpers
{
	public class ResourceStyleSheetProvider : IStyleSheetProvider
	{
		readonly IResourceContentStyleSheetFactory _styleSheetFactory;
        readonly IResourceContentIdentifier _resourceIdentifier;
        readonly IThemeComponentsStyleSheetBuilder _themeComponentsStyleSheetBuilder;

        public ResourceStyleSheetProvider(
            IResourceViewInfo viewInfo, 
            IResourceContentStyleSheetFactory styleSheetFactory, 
            IResourceContentIdentifier resourceIdentifier, 
            IThemeComponentsStyleSheetBuilder themeComponentsStyleSheetBuilder)
        {
            _styleSheetFactory = styleSheetFactory;
            _resourceIdentifier = resourceIdentifier;
            _themeComponentsStyleSheetBuilder = themeComponentsStyleSheetBuilder;
            ViewInfo = viewInfo;
		}

        /// <inheritdoc />
        public virtual IEnumerable<IStyleSheet> Styles
        {
            get
            {
                // The theme sheet is built on every read of Styles. The factory calls are deferred
                // by Select and run again each time the result is enumerated.
                var themeComponents = _themeComponentsStyleSheetBuilder.Build();
                // GetType() returns the runtime type, so a subclass passes its own assembly.
                return ViewInfo.ResourceStyleSheets.Select(r => _styleSheetFactory.Create(GetType().Assembly, r, _resourceIdentifier.Class, themeComponents));
            }
        }

        protected IResourceViewInfo ViewInfo { get; }
	}
}
