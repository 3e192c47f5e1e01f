/*
 * Turns a model-role resource into a summary tree node. The node's children are its property nodes
 * followed by nodes that describe the hydrated model role. The abstract base does the shared work:
 * it builds the node from the item's id, default-culture name and description, a model-role label
 * and an icon looked up from the properties. Subclasses supply only the property part, through
 * ResourcePropertiesSummary. The plain variant summarises the resource's Properties, while the
 * published variant hands the whole resource to a published-properties builder.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.UI.Models.Role;
using ObmeDor.UI.Resources.DomainReferences;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using ObmeDor.UI.Localization;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Security;

namespace ObmeDor.UI.Resources.SummaryBuilders
{
    /// <summary>
    /// T must be both a modeller resource with model-role state and an IModelRoleResource, since
    /// Build reads its Data, Name, Description and Properties and the hydrater receives it as is.
    /// </summary>
    public abstract class BaseModelRoleResourceSummaryBuilder<T> : ResourceSummaryBuilder<T>
        where T : ModellerResource<IModelRoleState>, IModelRoleResource
    {
        private readonly IModelRoleSummaryBuilder _modelRoleSummaryBuilder;
        private readonly IResourceIconProvider _iconProvider;
        private readonly IModelRoleHydrater _hydrater;
        private readonly IPipelineReferenceFactory _pipelineReferenceFactory;

        protected BaseModelRoleResourceSummaryBuilder(
            IModelRoleSummaryBuilder modelRoleSummaryBuilder,
            IResourceIconProvider iconProvider,
            IModelRoleHydrater hydrater,
            IPipelineReferenceFactory pipelineReferenceFactory)
        {
            _modelRoleSummaryBuilder = modelRoleSummaryBuilder;
            _iconProvider = iconProvider;
            _hydrater = hydrater;
            _pipelineReferenceFactory = pipelineReferenceFactory;
        }

        protected override IResourceNode Build(T item, ISummaryResourceProvider resourceProvider)
        {
            // The icon is picked from the resource properties alone, not from the model-role data.
            var iconUrl = _iconProvider.GetIconUrl(item.Properties);
            // Name and description take only the default-culture value, so other translations do
            // not appear in the node.
            return new ResourceNode(item.Data.Id, item.Name.DefaultCultureValue,
                item.Description.DefaultCultureValue, ModelText.ModelRole, iconUrl, ResourceSummary(item));
        }

        private IEnumerable<ISummaryNode> ResourceSummary(T item)
        {
            // Property nodes come before the model-role nodes. The role is first hydrated with the
            // pipeline reference factory, and the model-role summary builder receives that
            // hydrated result rather than the raw item.
            return ResourcePropertiesSummary(item)
                   .Concat(_modelRoleSummaryBuilder.Build(_hydrater.Hydrate(item, _pipelineReferenceFactory)));
        }

        /// <summary>
        /// Hook for the resource-level property nodes that open the summary; the base places its
        /// result ahead of the model-role nodes.
        /// </summary>
        protected abstract IEnumerable<ISummaryNode> ResourcePropertiesSummary(T resource);
    }

    public class ModelRoleResourceSummaryBuilder : BaseModelRoleResourceSummaryBuilder<ModelRoleResource>
    {
        private readonly IResourcePropertiesSummaryBuilder _propertiesSummaryBuilder;

        public ModelRoleResourceSummaryBuilder(IResourcePropertiesSummaryBuilder propertiesSummaryBuilder,
            IModelRoleSummaryBuilder modelRoleSummaryBuilder,
            IResourceIconProvider iconProvider,
            IModelRoleHydrater hydrater,
            IPipelineReferenceFactory pipelineReferenceFactory)
            : base(modelRoleSummaryBuilder, iconProvider, hydrater, pipelineReferenceFactory)
        {
            _propertiesSummaryBuilder = propertiesSummaryBuilder;
        }

        protected override IEnumerable<ISummaryNode> ResourcePropertiesSummary(ModelRoleResource resource)
        {
            return _propertiesSummaryBuilder.Build(resource.Properties);
        }
    }

    public class PublishedModelRoleResourceSummaryBuilder : BaseModelRoleResourceSummaryBuilder<PublishedModelRoleResource>
    {
        private readonly IPublishedResourcePropertiesSummaryBuilder _publishedResourcePropertiesSummaryBuilder;

        public PublishedModelRoleResourceSummaryBuilder(IPublishedResourcePropertiesSummaryBuilder resourceSummaryBuilder,
            IModelRoleSummaryBuilder modelRoleSummaryBuilder,
            IResourceIconProvider iconProvider,
            IModelRoleHydrater hydrater,
            IPipelineReferenceFactory pipelineReferenceFactory)
            : base(modelRoleSummaryBuilder, iconProvider, hydrater, pipelineReferenceFactory)
        {
            _publishedResourcePropertiesSummaryBuilder = resourceSummaryBuilder;
        }

        protected override IEnumerable<ISummaryNode> ResourcePropertiesSummary(PublishedModelRoleResource resource)
        {
            // Unlike the plain builder, this passes the whole published resource rather than only
            // its Properties.
            return _publishedResourcePropertiesSummaryBuilder.Build(resource);
        }
    }
}
