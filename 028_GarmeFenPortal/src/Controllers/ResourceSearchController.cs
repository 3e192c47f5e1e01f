/*
 * Holds the services used to search resources and a helper that turns resource properties into
 * folder items for the client. Session state is switched off for the whole controller.
 */
using System.Web.Mvc;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Models;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controllers
{
    /// <summary>
    /// With session state disabled, actions here cannot read or write the session, and ASP.NET does
    /// not serialize these requests behind the session lock.
    /// </summary>
    [SessionState(System.Web.SessionState.SessionStateBehavior.Disabled)]
    public class ResourceSearchController : Controller
    {
        private readonly IFolderItemBuilder itemBuilder;
        private readonly IConsumerViewCompatibility consumerViewCompatibility;
        private readonly IResourceExpressionSearcher expressionSearcher;
        private readonly IResourceVisibilityFilters filters;

        public ResourceSearchController(IFolderItemBuilder itemBuilder, IConsumerViewCompatibility consumerViewCompatibility, IResourceExpressionSearcher expressionSearcher, IResourceVisibilityFilters filters)
        {
            this.itemBuilder = itemBuilder;
            this.consumerViewCompatibility = consumerViewCompatibility;
            this.expressionSearcher = expressionSearcher;
            this.filters = filters;
        }

        /// <summary>
        /// The builder gets the properties along with consumerViewCompatibility.IsSupported, so
        /// supported-view checks are left to the compatibility service.
        /// </summary>
        private FolderItem Item(ResourceProperties p)
        {
            return itemBuilder.BuildItem(p, consumerViewCompatibility.IsSupported);
        }
    }
}
