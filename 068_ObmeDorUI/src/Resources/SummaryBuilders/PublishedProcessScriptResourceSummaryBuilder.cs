/*
 * Concrete builder for published process-script resources. It reuses the process-script base for
 * the node, icon and script summary, and adds property nodes from the published properties
 * builder.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.UI.Models.ProcessScript;
using ObmeDor.UI.Resources.DomainReferences;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Resources.SummaryBuilders
{
    [ImplementationFor(typeof(PublishedProcessScriptResource))]
    public class PublishedProcessScriptResourceSummaryBuilder : BaseProcessScriptResourceSummaryBuilder<PublishedProcessScriptResource>
    {
        
        /// <summary>
        /// Published properties builder, which takes the whole resource rather than only its
        /// Properties.
        /// </summary>
        IPublishedResourcePropertiesSummaryBuilder propertiesBuilder;

        
        public PublishedProcessScriptResourceSummaryBuilder(IPublishedResourcePropertiesSummaryBuilder propertiesSummaryBuilder, IResourceIconProvider iconProvider, IProcessScriptSummaryBuilder processScriptSummaryBuilder, IProcessScriptHydrater scriptHydrater, Core.DomainModel.IMutableProcessScriptReferenceFactory processScriptReferenceFactory, Core.DomainModel.IPipelineReferenceFactory pipelineReferenceFactory) : base(iconProvider,processScriptSummaryBuilder,scriptHydrater,processScriptReferenceFactory,pipelineReferenceFactory)
        {
            
            this.propertiesBuilder = propertiesSummaryBuilder;
        }

        protected override IEnumerable<ISummaryNode> ResourcePropertiesSummary(PublishedProcessScriptResource resource)
        {
            // IMutableProcessScriptState matches the state type fixed by the base class's
            // constraint on T, so every resource this builder accepts fits the call.
            return propertiesBuilder.Build<IMutableProcessScriptState>(resource);
        }


    }
}
