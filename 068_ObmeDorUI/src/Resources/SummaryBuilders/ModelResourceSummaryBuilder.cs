using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UI.Models.ModelProcess;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using GarmeFen.Core;
using ObmeDor.Core.DomainModel.Validation;
using GarmeFen.Core.Cultures;

namespace ObmeDor.UI.Resources.SummaryBuilders
{
    /// <summary>
    /// A <see cref="ModelSummaryBuilder{TItem}"/> for <see cref="ModelSummaryBuilder{ModelResource}"/>
    /// </summary>
    public class ModelResourceSummaryBuilder : ModelSummaryBuilder<ModelResource>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ModelResourceSummaryBuilder"/> class.
        /// </summary>
        /// <param name="propertiesBuilder">A factory that creates summaries for resource properties.</param>
        /// <param name="resourceBuilder">A factory that builds resource summary nodes.</param>
        /// <param name="processConfigurationBuilder">A factory that creates process configuration summaries.</param>
        /// <param name="parameterProviderBuilder">A factory that creates parameter provider summaries.</param>
        /// <param name="resourceNodeFactory">A factory that creates resource nodes for summaries.</param>
        /// <param name="timeZoneProvider">Provides the default time zone for the node factory to use to display dates in a summary tooltip.</param>
        public ModelResourceSummaryBuilder(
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
        protected sealed override async Task<IResourceNode> BuildAsync(ModelResource item, ISummaryResourceProvider resourceProvider, CancellationToken cancellationToken)
        {
            // Model resources contain collections of resources. These resources are not included in the default
            // resource summary, so we get them here as parameters. This avoids complex parent relationships,
            // circular references that serialisation cannot handle, and the use of a property to get child
            // resources. We also need to access the child resources via an id when navigating the models,
            // so avoiding child properties makes this easier.
            IReadOnlyCollection<PipelineResource> pipelines = resourceProvider.GetSubResources<PipelineResource>(item.Id);
            // Each child collection is looked up by the model's id alone, so a child only shows in
            // the summary if the provider keys it under this model's id.
            IReadOnlyCollection<DataSourceResource> dataSources = resourceProvider.GetSubResources<DataSourceResource>(item.Id);
            IReadOnlyCollection<ProcessScriptResource> processScripts = resourceProvider.GetSubResources<ProcessScriptResource>(item.Id);
            // The five typed lookups are independent of each other; their order here only has to
            // match the parameter order of BuildSummary.
            IReadOnlyCollection<ModelRoleResource> roles = resourceProvider.GetSubResources<ModelRoleResource>(item.Id);
            // Common pipeline definitions are fetched like the other children, so an empty
            // collection simply yields no definitions in the summary.
            IReadOnlyCollection<CommonPipelineDefinitionResource> commonPipelineDefinitions = resourceProvider.GetSubResources<CommonPipelineDefinitionResource>(item.Id);

            // copy both sets of named queries into a single array
            Resource[] namedQueries = resourceProvider.GetSubResources<Pelvazo.Query.QueryParts.PelvazoCalculatedMember>(item.Id).Cast<Resource>().Concat(resourceProvider.GetSubResources<Pelvazo.Query.QueryParts.PelvazoNamedSet>(item.Id)).ToArray();

            // ConfigureAwait(false) lets the continuation run on any thread, so nothing after the
            // await may rely on the UI context.
            return await BuildSummary(item, resourceProvider, pipelines, dataSources, processScripts, roles, commonPipelineDefinitions, namedQueries, cancellationToken).ConfigureAwait(false);
        }
    }
}
