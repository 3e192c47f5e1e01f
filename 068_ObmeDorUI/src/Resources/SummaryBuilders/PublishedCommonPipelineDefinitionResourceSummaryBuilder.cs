/*
 * Pipeline definition summary builder that ImplementationFor binds to
 * PublishedCommonPipelineDefinitionResource. It fills the base class hook by passing the whole
 * published resource to the generic published-properties builder, typed with
 * ICommonPipelineDefinitionState. The base class adds the table and column nodes.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.CommonDataModel;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Resources.SummaryBuilders
{
    [ImplementationFor(typeof(PublishedCommonPipelineDefinitionResource))]
    public class PublishedCommonPipelineDefinitionResourceSummaryBuilder : BaseCommonPipelineDefinitionResourceSummaryBuilder<PublishedCommonPipelineDefinitionResource>
    {
        private readonly IPublishedResourcePropertiesSummaryBuilder propertiesSummaryBuilder;

        public PublishedCommonPipelineDefinitionResourceSummaryBuilder(IPublishedResourcePropertiesSummaryBuilder propertiesSummaryBuilder, IResourceNodeFactory resourceNodeFactory) : base(resourceNodeFactory)
        {
            this.propertiesSummaryBuilder = propertiesSummaryBuilder;
        }

        protected override IEnumerable<ISummaryNode> ResourcePropertiesSummary(PublishedCommonPipelineDefinitionResource resource)
        {
            return propertiesSummaryBuilder.Build<ICommonPipelineDefinitionState>(resource);
        }
    }
}
