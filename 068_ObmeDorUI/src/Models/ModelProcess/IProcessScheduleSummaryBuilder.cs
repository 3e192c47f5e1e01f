/*
 * Turns one process configuration into a sequence of summary nodes for display.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.ModelProcess
{
    public interface IProcessScheduleSummaryBuilder
    {
        IEnumerable<ISummaryNode> Build(ProcessConfiguration item);
    }
}
