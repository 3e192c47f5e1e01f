/*
 * Turns a process-script resource into one summary node. The node's id, default-culture name and
 * description, and icon label it. Its children are the subclass's property nodes followed by nodes
 * built from the hydrated script. The injected services are set once in the constructor and reused
 * on every call.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Models.ProcessScript;
using ObmeDor.UI.Resources.DomainReferences;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Resources.SummaryBuilders
{
    public abstract class BaseProcessScriptResourceSummaryBuilder<T> : ResourceSummaryBuilder<T> where T : ModellerResource<IMutableProcessScriptState>
    {
        IResourceIconProvider iconProvider;
        IProcessScriptSummaryBuilder processScriptSummaryBuilder;
        IProcessScriptHydrater scriptHydrater;
        Core.DomainModel.IMutableProcessScriptReferenceFactory processScriptReferenceFactory;
        Core.DomainModel.IPipelineReferenceFactory pipelineReferenceFactory;

        /// <summary>
        /// Subclass hook. Whatever it returns is placed before the script nodes in the node's
        /// children.
        /// </summary>
        protected abstract IEnumerable<ISummaryNode> ResourcePropertiesSummary(T resource);

        protected BaseProcessScriptResourceSummaryBuilder(IResourceIconProvider iconProvider, IProcessScriptSummaryBuilder processScriptSummaryBuilder, IProcessScriptHydrater scriptHydrater, Core.DomainModel.IMutableProcessScriptReferenceFactory processScriptReferenceFactory, Core.DomainModel.IPipelineReferenceFactory pipelineReferenceFactory)
        {
            this.iconProvider = iconProvider;
            this.processScriptSummaryBuilder = processScriptSummaryBuilder;
            this.scriptHydrater = scriptHydrater;
            this.processScriptReferenceFactory = processScriptReferenceFactory;
            this.pipelineReferenceFactory = pipelineReferenceFactory;
        }

        protected override IResourceNode Build(T item, ISummaryResourceProvider resourceProvider)
        {
            var iconUrl = iconProvider.GetIconUrl(item.Properties);
            // The id comes from the script data's ProcessScriptId, not the resource name. The type
            // label is always ProcessScriptText.ProcessScript.
            return new ResourceNode(item.Data.ProcessScriptId, item.Name.DefaultCultureValue, item.Description.DefaultCultureValue, ProcessScriptText.ProcessScript,iconUrl, ResourceSummary(item));
        }

        private IEnumerable<ISummaryNode> ResourceSummary(T item)
        {
            // Hydrate and the script Build run as soon as this method is called, because they are
            // arguments to Concat. Only the joining of the two sequences waits until the children
            // are enumerated.
            return ResourcePropertiesSummary(item).Concat<ISummaryNode>(processScriptSummaryBuilder.Build(scriptHydrater.Hydrate(item.Data,processScriptReferenceFactory,pipelineReferenceFactory)));
        }
    }

}
