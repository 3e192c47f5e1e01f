/*
 * Decides whether the operation behind the simple pivot view is enabled by combining the
 * statically imported SimplePivotView.Enabled switch with a security check. The constructor stores
 * the security service, organization and user provider, and each IsEnabled read queries them
 * again.
 */
using Autofac;
using GarmeFen.Core.Security;

using Pelvazo.Query;
using static GarmeFen.Portal.Helpers.PortalSwitch;
using Pelvazo.Security;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables
{
    /// <summary>Implements simple pivot view permissions.</summary>
    public class SimplePivotViewPermissions : ISimplePivotViewPermissions
    {
        private ISecurityService              securityService;
        private IOrganization                 organization;
        private IUserProvider                 thisUser;


        /// <summary>Creates an instance.</summary>
        public SimplePivotViewPermissions( ISecurityService securityService, IOrganization organization, IUserProvider user )
        {
            this.securityService     = securityService;
            this.organization        = organization;
            this.thisUser            = user;
        }


        /// <summary>Gets a result that indicates whether the operation represented by the simple view is enabled.</summary>
        public bool  IsEnabled
        {
            get
            {
                // True whenever the switch is on; otherwise true only when CanPerform returns
                // false, so with the switch off and Create permitted the result is false.
                return  SimplePivotView.Enabled || ! securityService.CanPerform( organization, ResourceDesignPermissionAction.Create, thisUser.User );
            }
        }
    }
}
