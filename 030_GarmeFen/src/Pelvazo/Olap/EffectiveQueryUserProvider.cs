/*
 * Decides which user Analysis Services queries run as. An override is used when the connection is
 * set to run queries as the current user and either an explicit override or a signed-in user
 * exists. In that case the preferred user is chosen in order (security-context override, run-as
 * user, signed-in user) and becomes a QueryUser carrying custom-data details. Otherwise the
 * connection's own login user comes from IServerConnectionQueryUserProvider. Two helper properties
 * read a run-as user id from the current user's profile or from the permalink the current user's
 * id points to. It is a single instance whose collaborators are fixed at construction, and every
 * lookup reads the current user afresh.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.ApiIntegration;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;

namespace Pelvazo.Olap
{
    [SingleInstance(As = new[] { typeof(IEffectiveQueryUserProvider) })]
    public partial class EffectiveQueryUserProvider : IEffectiveQueryUserProvider
    {
        private IServerConnectionQueryUserProvider serverConnectionQueryUserProvider;
        private IUserProvider userProvider;
        private ISecurityService securityService;
        private IStaticOrganizationProvider organizationProvider;
        private ISyncDirectoryAccess directoryAccess;
        private IPermalinksRepository permalinks;
        private IApiUserRepository apiUserRepository;
        
        public EffectiveQueryUserProvider(IServerConnectionQueryUserProvider serverConnectionQueryUserProvider,
            IUserProvider userProvider, ISecurityService securityService, IStaticOrganizationProvider organizationProvider,
            ISyncDirectoryAccess directoryAccess, IPermalinksRepository permalinks,
            IApiUserRepository apiUserRepository)
        {
            this.serverConnectionQueryUserProvider = serverConnectionQueryUserProvider;
            this.userProvider = userProvider;
            this.securityService = securityService;
            this.organizationProvider = organizationProvider;
            this.directoryAccess = directoryAccess;
            this.permalinks = permalinks;
            this.apiUserRepository = apiUserRepository;
        }

        public CubeCustomDataUserInfo CubeCustomDataUserInfo(IServerConnectionInfo serverConnectionInfo)
        {
            // Goes through the same override logic as QueryUser, so the custom data describes
            // whichever user is chosen there.
            return QueryUser(serverConnectionInfo).CubeCustomDataUserInfo;
        }

        public bool QueryAsSupport()
        {
            // Reads the preferred user directly, without checking the connection's
            // run-as-current-user setting.
            return PreferredQueryUser.IsSupport;
        }

        public QueryUser QueryUser(IServerConnectionInfo serverConnectionInfo)
        {
            // If the override applies but yields no user, ?? falls back to the connection's login
            // user.
            return UserOverride(serverConnectionInfo) ?? serverConnectionQueryUserProvider.ConnectingUser(serverConnectionInfo);
        }

        private QueryUser UserOverride(IServerConnectionInfo serverConnectionInfo)
        {
            if (!ShouldOverrideConnectingUser(serverConnectionInfo))
            {
                return null;
            }

            return ToQueryUser(PreferredQueryUser);
        }

        public bool ShouldOverrideConnectingUser(IServerConnectionInfo serverConnectionInfo)
        {
            // Both conditions are needed: the connection setting, and either an explicit override
            // or an available signed-in user.
            return serverConnectionInfo.RunQueryAsCurrentUser && OverrideAvailable();
        }

        private QueryUser ToQueryUser(User user)
        {
            if (user == null)
            {
                return null;
            }

            // The QueryUser's user is the API user unwrapped from a linked account. The custom
            // data info, however, takes its id, name, email and SID from the user as passed in.
            return new QueryUser(User.UnwrapLinkedApiUserIfLinked(user, apiUserRepository), new CubeCustomDataUserInfo(
                user.UserId, user.Name, user.Email, User.GetSid(user)));
        }

        private bool OverrideAvailable()
        {
            return (RunQueryAsUserOverride != null) || userProvider.UserAvailable;
        }

        private User PreferredQueryUser
        {
            // An explicit override wins over the run-as user, which wins over the signed-in user.
            get { return RunQueryAsUserOverride ?? RunAsUser ?? CurrentUser; }
        }

        private static User RunQueryAsUserOverride
        {
            get { return SecurityContextHelper.RunQueryAsUserOverride; }
        }

        private string CurrentUserProfileRunAs
        {
            get
            {
                // A run-as id is returned only for a current user who has a profile and may manage
                // the organization's security. The profile's run-as user may itself be absent,
                // giving null.
                if (!CurrentUser.HasProfile || !CurrentUserCanManageSecurity)
                {
                    return null;
                }

                return CurrentUser.Profile.RunAsUser?.UserId;
            }
        }

        private string PermalinkRunAs
        {
            get
            {
                // Only a PermalinkUserId leads to a permalink lookup, and a permalink that is not
                // found also yields null.
                var permalinkUserId = CurrentUser.Id as PermalinkUserId;
                if (permalinkUserId == null)
                {
                    return null;
                }

                var permalink = permalinks.Get(permalinkUserId.LinkId);
                return permalink?.EffectiveRunAs;
            }
        }

        private bool CurrentUserCanManageSecurity
        {
            get { return securityService.CanPerform(organizationProvider.Organization, OrganizationPermissionAction.ManageSecurity, CurrentUser); }
        }

        private User CurrentUser
        {
            get { return userProvider.User; }
        }
    }
}
