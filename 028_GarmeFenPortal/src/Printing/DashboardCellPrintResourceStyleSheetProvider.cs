/*
 * Supplies the style sheets for printing a dashboard. The base dashboard provider's sheets come
 * first, followed by the view's embedded print style sheets. Each cell's view scope is set up with
 * print configuration. A cell's own sheets come from the print provider resolved in that cell's
 * scope.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.StyleSheets;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.ViewStates;
using GarmeFen.Resources.Dashboards;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Printing
{
    public class DashboardCellPrintResourceStyleSheetProvider : DashboardStyleSheetProvider, IPrintResourceStyleSheetProvider
    {
        private readonly IEmbeddedStyleSheetFactory embeddedStyleSheetFactory;

        public DashboardCellPrintResourceStyleSheetProvider(IViewScopeBuilder viewScopeBuilder, DashboardViewState dashboardViewState, IResourceViewInfo resourceViewInfo, IResourceContentIdentifier resourceIdentifier, IResourceContentStyleSheetFactory resourceStyleSheetFactory, IEmbeddedStyleSheetFactory embeddedStyleSheetFactory, IThemeComponentsStyleSheetBuilder themeComponentsStyleSheetBuilder, IUserProvider user)
            : base(viewScopeBuilder, dashboardViewState, resourceViewInfo, resourceIdentifier, resourceStyleSheetFactory, themeComponentsStyleSheetBuilder, user)
        {
            this.embeddedStyleSheetFactory = embeddedStyleSheetFactory;
        }

        public override IEnumerable<IStyleSheet> Styles
        {
            get
            {
                // Sheets are loaded as embedded resources from the assembly of the runtime type,
                // so a subclass declared elsewhere reads its own assembly.
                var printStyleSheets = ViewInfo.PrintStyleSheets
                    .Select(r => embeddedStyleSheetFactory.Get(GetType().Assembly, r));

                // The print sheets are placed after every base sheet.
                return base.Styles.Concat(printStyleSheets);
            }
        }

        protected override IEnumerable<IStyleSheet> ResolveCellStyleSheets(ILifetimeScope cellScope)
        {
            // Resolved from the cell's own lifetime scope rather than the dashboard's, so that
            // scope's registrations decide which provider answers.
            return cellScope.Resolve<IPrintResourceStyleSheetProvider>().Styles;
        }

        protected override IViewScopeBuilderContext ConfigureViewScope(DashboardCell cell)
        {
            // Keeps the base cell setup and adds print configuration on top of it.
            return base.ConfigureViewScope(cell)
                .WithPrintConfiguration();
        }
    }
}
