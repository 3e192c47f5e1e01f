/*
 * Renders a resource's title as an image for export. Resources that don't implement IHasTitle, or
 * whose title is null, yield null. Otherwise a print-configured view scope is built for a new view
 * state and the given user, and the title generator is resolved from it.
 */
using System.Drawing;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.Printing.Resources.RichTexts;
using GarmeFen.Resources;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
namespace GarmeFen.Portal.Helpers.Attachments
{
    public class ResourceTitleAsImageProvider
    {
        private readonly IViewScopeBuilder viewScopeBuilder;
        private readonly IResourceViewStateFactory viewStateFactory;

        public ResourceTitleAsImageProvider(IViewScopeBuilder viewScopeBuilder,
            IResourceViewStateFactory viewStateFactory)
        {
            this.viewScopeBuilder = viewScopeBuilder;
            this.viewStateFactory = viewStateFactory;
        }

        public Image Get(Resource resource, User user)
        {
            var titledResource = resource as IHasTitle;
            return titledResource?.Title != null ? GetTitleImage(resource, user) : null;
        }
        
        private Image GetTitleImage(Resource resource, User user)
        {
            // The scope is disposed once Generate returns, so the generator is used only inside
            // it.
            using (var scope = BeginPrintScope(resource, user))
            {
                return scope.Resolve<ITitleAsImageGenerator>().Generate();
            }
        }

        private ILifetimeScope BeginPrintScope(Resource resource, User user)
        {
            // Each call creates a new view state with a newly generated key.
            var resourceViewState = viewStateFactory.Create(resource, ViewStateKey.Generate());
            return viewScopeBuilder.ForResourceViewState(resourceViewState, user).WithPrintConfiguration().BeginScope();
        }
    }
}
