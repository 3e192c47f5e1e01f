/*
 * Connection view state with a settable role-security flag and a getter for the cube connection.
 */
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Resources;

public interface IModelRoleResourceViewState : IHasConnectionsViewState
{
    bool RoleSecurityEnabled { get; set; }

    ICubeConnectionInfo GetConnection();
}
