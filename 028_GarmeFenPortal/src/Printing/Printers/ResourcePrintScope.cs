/*
 * Opens a dependency lifetime scope for printing one resource. It creates a view state for the
 * resource under a fixed print key, then builds a view scope for that state and the current user
 * with print configuration applied. Callers own the returned scope and dispose it, as
 * PrintScopedPrinter does with its using block.
 */
using Serilog;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Modules;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Printing.Printers
{
    public class ResourcePrintScope : IPrintScope<Resource>
    {
        private IResourceViewStateFactory _viewStateFactory;
        private IViewScopeBuilder _viewScopeBuilder;
        private IUserProvider _userProvider;

        public ResourcePrintScope(IResourceViewStateFactory viewStateFactory, IViewScopeBuilder viewScopeBuilder, IUserProvider userProvider)
        {
            _viewStateFactory = viewStateFactory;
            _viewScopeBuilder = viewScopeBuilder;
            _userProvider = userProvider;
        }

        #region Implementation of IPrintScope<Resource>

        public ILifetimeScope BeginScope(Resource value)
        {
            // Every print uses the same view state key, "PrintViewState".
            var resourceViewState = _viewStateFactory.Create(value, new ViewStateKey("PrintViewState"));
            Log.Debug("Start printing resource {Resource}", value.Name);
            return _viewScopeBuilder
                    .ForResourceViewState(resourceViewState, _userProvider.User)
                    .WithPrintConfiguration()
                    .BeginScope();
        }

        #endregion
    }
}
