using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Models.ModelProcess;
using ObmeDor.UI.Models.Shared;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using GarmeFen.Core;
using ObmeDor.Core.DomainModel.Validation;
using GarmeFen.Core.Cultures;

namespace ObmeDor.UI.Resources.SummaryBuilders
{
    /// <summary>
    /// A <see cref="ModelSummaryBuilder{TItem}"/> for <see cref="ModelSummaryBuilder{PublishedModelResource}"/>
    /// </summary>
    public class PublishedModelResourceSummaryBuilder : ModelSummaryBuilder<PublishedModelResource>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PublishedModelResourceSummaryBuilder"/> class.
        /// </summary>
        /// <param name="propertiesBuilder">A factory that creates summaries for resource properties.</param>
        /// <param name="resourceBuilder">A factory that builds resource summary nodes.</param>
        /// <param name="processConfigurationBuilder">A factory that builds summaries for processes configurations.</param>
        /// <param name="parameterProviderBuilder">A factory that builds summaries for parameter providers.</param>
        /// <param name="resourceNodeFactory">A factory that creates resource nodes for summaries.</param>
        /// <param name="timeZoneProvider">Provides the default time zone for the node factory to use to display dates in a summary tooltip.</param>
        public PublishedModelResourceSummaryBuilder(
            IResourcePropertiesSummaryBuilder propertiesBuilder,
            IAsyncResourceSummaryBuilder resourceBuilder,
            IProcessConfigurationSummaryBuilder processConfigurationBuilder,
            IUserParameterProviderSummaryBuilder parameterProviderBuilder,
            IResourceNodeFactory resourceNodeFactory,
            ITimeZoneProvider timeZoneProvider,
            ICulturesProvider culturesProvider,
            ICollationFormatter collationFormatter)
            : base(propertiesBuilder, resourceBuilder, processConfigurationBuilder, parameterProviderBuilder, resourceNodeFactory, timeZoneProvider, culturesProvider, collationFormatter)
        {
        }

        /// <summary>
        /// Builds a summary node from the provided base summary information.
        /// </summary>
        /// <param name="item">The item to build a summary node from.</param>
        /// <param name="resourceProvider">Provides resources if referenced in addition to the containing resource.</param>
        /// <param name="cancellationToken">Cancellation token that allows to cancel the operation.</param>
        /// <returns>Returns a new instance of the <see cref="IResourceNode"/> that represents a summary information.</returns>
        protected sealed override async Task<IResourceNode> BuildAsync(PublishedModelResource item, ISummaryResourceProvider resourceProvider, CancellationToken cancellationToken)
        {
            // Model resources contain collections of resources. These resources are not included in the default
            // resource summary, so we get them here as parameters. This avoids complex parent relationships,
            // circular references that serialisation cannot handle, and the use of a property to get child
            // resources. We also need to access the child resources via an id when navigating the models,
            // so avoiding child properties makes this easier.
            IReadOnlyCollection<PublishedPipelineResource> pipelines = resourceProvider.GetSubResources<PublishedPipelineResource>(item.Id);
            // Published models use the published resource types throughout; mixing in unpublished
            // types would return children stored under a different type and miss these.
            IReadOnlyCollection<PublishedDataSourceResource> dataSources = resourceProvider.GetSubResources<PublishedDataSourceResource>(item.Id);
            IReadOnlyCollection<PublishedProcessScriptResource> processScripts = resourceProvider.GetSubResources<PublishedProcessScriptResource>(item.Id);
            // Roles come back as a read-only collection, so an empty result gives an empty role
            // section rather than a null that BuildSummary would need to handle.
            IReadOnlyCollection<PublishedModelRoleResource> roles = resourceProvider.GetSubResources<PublishedModelRoleResource>(item.Id);
            // Each lookup goes through the provider again with the same id, so these five calls
            // cost five separate provider queries.
            IReadOnlyCollection<PublishedCommonPipelineDefinitionResource> commonPipelineDefinitions = resourceProvider.GetSubResources<PublishedCommonPipelineDefinitionResource>(item.Id);

            // no queries for published models.
            IReadOnlyCollection<Resource> namedQueries = Array.Empty<Resource>();

            // The empty named query array keeps the BuildSummary call shape identical to the
            // unpublished builder, so the base class needs no special case.
            return await BuildSummary(item, resourceProvider, pipelines, dataSources, processScripts, roles, commonPipelineDefinitions, namedQueries, cancellationToken).ConfigureAwait(false);
        }
    }
}
