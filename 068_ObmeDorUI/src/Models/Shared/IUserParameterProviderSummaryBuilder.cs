/*
 * Builds summary nodes for a user parameter provider.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Parameters;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Shared
{
    public interface IUserParameterProviderSummaryBuilder
    {
        IEnumerable<ISummaryNode> Build(IUserParameterProvider item);
    }
}
