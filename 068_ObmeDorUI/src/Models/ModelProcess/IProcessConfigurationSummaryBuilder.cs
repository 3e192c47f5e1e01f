/*
 * Builds one summary node for a process configuration from the model, the pipeline, script and
 * data source JSON resources, and a summary resource provider.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Source;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.ModelProcess
{
    public interface IProcessConfigurationSummaryBuilder
    {
        /// <summary>
        /// Pipelines, scripts and data sources arrive as JsonResource wrappers around their state
        /// interfaces.
        /// </summary>
        ISummaryNode Build(ProcessConfiguration item, IModelResourceBase model, IEnumerable<JsonResource<IPipelineState>> pipelineResources, IEnumerable<JsonResource<IMutableProcessScriptState>> scripts, IEnumerable<JsonResource<IDataSourceState>> dataSources, ISummaryResourceProvider resourceProvider);
    }
}
