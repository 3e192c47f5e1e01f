/*
 * Builds property rows that describe database options from a pipeline state.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Pipeline
{
    public interface IPipelineDatabaseOptionSummaryBuilder
    {
        IEnumerable<PropertyRowNode> Build(IPipelineState state);
    }
}
