/*
 * Builds summary nodes for one model role.
 */
using System.Collections.Generic;
using ObmeDor.Core.Security;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Role
{
    public interface IModelRoleSummaryBuilder
    {
        IEnumerable<ISummaryNode> Build(IModelRole item);
    }
}
