/*
 * Builds summary nodes from a mutable process script.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.ProcessScript
{
    public interface IProcessScriptSummaryBuilder
    {
        IEnumerable<ISummaryNode> Build(IMutableProcessScript item);
    }
}
