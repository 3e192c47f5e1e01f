/*
 * Builds summary nodes for a model role's model permissions.
 */
using System.Collections.Generic;
using ObmeDor.Core.Security;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Role
{
    public interface IModelRoleModelPermissionsSummaryBuilder
    {
        IEnumerable<ISummaryNode> Build(IModelRoleModelPermissions item);
    }
}
