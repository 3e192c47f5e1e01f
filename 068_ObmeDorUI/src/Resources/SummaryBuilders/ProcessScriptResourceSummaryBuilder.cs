/*
 * Concrete builder for editable process-script resources. The base class builds the node and the
 * script summary, and this class only supplies the property nodes.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.UI.Models.ProcessScript;
using ObmeDor.UI.Resources.DomainReferences;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Resources.SummaryBuilders
{
    [ImplementationFor(typeof(ProcessScriptResource))]
    public class ProcessScriptResourceSummaryBuilder : BaseProcessScriptResourceSummaryBuilder<ProcessScriptResource>
    {
        
        /// <summary>
        /// Kept here rather than in the base because the published variant needs a different
        /// properties builder type.
        /// </summary>
        IResourcePropertiesSummaryBuilder propertiesBuilder;

        
        public ProcessScriptResourceSummaryBuilder(IResourcePropertiesSummaryBuilder propertiesSummaryBuilder, IResourceIconProvider iconProvider, IProcessScriptSummaryBuilder processScriptSummaryBuilder, IProcessScriptHydrater scriptHydrater, Core.DomainModel.IMutableProcessScriptReferenceFactory processScriptReferenceFactory, Core.DomainModel.IPipelineReferenceFactory pipelineReferenceFactory) : base(iconProvider,processScriptSummaryBuilder,scriptHydrater,processScriptReferenceFactory,pipelineReferenceFactory)
        {
            
            this.propertiesBuilder = propertiesSummaryBuilder;
        }

        protected override IEnumerable<ISummaryNode> ResourcePropertiesSummary(ProcessScriptResource resource)
        {
            // Builds from the Properties object alone. These nodes come first among the node's
            // children, ahead of the script nodes.
            return propertiesBuilder.Build(resource.Properties);
        }


    }
}
