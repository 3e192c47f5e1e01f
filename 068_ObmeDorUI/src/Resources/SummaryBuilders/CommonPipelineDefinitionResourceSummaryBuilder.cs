/*
 * Pipeline definition summary builder that ImplementationFor binds to
 * CommonPipelineDefinitionResource. It fills the base class hook by passing the resource's
 * Properties to the injected properties summary builder. The base class then appends the table and
 * column nodes.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.CommonDataModel;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Resources.SummaryBuilders
{
    [ImplementationFor(typeof(CommonPipelineDefinitionResource))]
    public class CommonPipelineDefinitionResourceSummaryBuilder : BaseCommonPipelineDefinitionResourceSummaryBuilder<CommonPipelineDefinitionResource>
    {
        private readonly IResourcePropertiesSummaryBuilder propertiesSummaryBuilder;

        public CommonPipelineDefinitionResourceSummaryBuilder(IResourcePropertiesSummaryBuilder propertiesSummaryBuilder, IResourceNodeFactory resourceNodeFactory) : base(resourceNodeFactory)
        {
            this.propertiesSummaryBuilder = propertiesSummaryBuilder;
        }

        protected override IEnumerable<ISummaryNode> ResourcePropertiesSummary(CommonPipelineDefinitionResource resource)
        {
            return propertiesSummaryBuilder.Build(resource.Properties);
        }
    }
}
