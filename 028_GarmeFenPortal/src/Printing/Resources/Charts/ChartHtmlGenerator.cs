/*
 * Renders one chart cell set to a complete printable HTML page of a given size. It creates a view
 * state for the resource with a new key and opens a print-configured lifetime scope for the
 * current user. In that scope the chart snapshot provider is CachedChartSnapshotProvider. It
 * resolves the chart fragment factory and the page factory there, prints the fragment and wraps it
 * in a page at the given width.
 */
using GarmeFen.Core.Security;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using Pelvazo.DependencyInjection;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.Charts
{
    public class ChartHtmlGenerator : IChartHtmlGenerator
    {
        private IViewScopeBuilder _viewScopeBuilder;
        private IResourceViewStateFactory _viewStateFactory;
        private IUserProvider _userProvider;

        public ChartHtmlGenerator(
            IViewScopeBuilder viewScopeBuilder,
            IResourceViewStateFactory viewStateFactory,
            IUserProvider userProvider)
        {
            _viewScopeBuilder = viewScopeBuilder;
            _viewStateFactory = viewStateFactory;
            _userProvider = userProvider;
        }

        public string GenerateHtml(CellSetResource cellSetResource, GarmeFen.Resources.Printing.Size<Pixels> size)
        {
            // A new key on each call keeps each generated page's view state separate.
            var viewState = _viewStateFactory.Create(cellSetResource, ViewStateKey.Generate());

            // The scope is disposed when the method returns, after the page string has been built.
            using var scope = BeginResourcePrintScope(viewState);

            var fragmentFactory = scope.Resolve<IChartFragmentFactory>();
            var printPageFactory = scope.Resolve<IPrintPageFactory>();

            var fragment = fragmentFactory.Print(new GarmeFen.Resources.Printing.Size<Pixels>(size.Width, size.Height));

            return printPageFactory.Create(new PrintableHtmlDocument(fragment), size.Width);
        }

        /// <summary>
        /// The extra registration makes any IChartSnapshotProvider resolved in this scope a
        /// CachedChartSnapshotProvider.
        /// </summary>
        private ILifetimeScope BeginResourcePrintScope(IResourceViewState viewState) =>
            _viewScopeBuilder
                .ForResourceViewState(viewState, _userProvider.User)
                .WithPrintConfiguration()
                .WithConfiguration(b => b.RegisterType<CachedChartSnapshotProvider>().As<IChartSnapshotProvider>())
                .BeginScope();
    }
}
