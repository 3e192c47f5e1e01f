/*
 * Outside the cloud, on entry-path requests from an authenticated, non-anonymous user, asks the
 * tenant admin initializer to add that user as an admin if their identity type is not already on
 * the policy. The pipeline always continues afterwards. The work is skipped when the database
 * product version is empty.
 */
using System.Threading.Tasks;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Text;
using Microsoft.Owin;
using System.Security.Claims;
using System;

namespace GarmeFen.Portal.Owin
{
    public class PolicyInitializationMiddleware : IPelvazoOwinMiddleware
    {
        private readonly IOwinPaths _owinPaths;
        private readonly ITenantAdminInitializer _tenantAdminInitializer;
        private readonly IIsInCloudSetting _isInCloud;
        private readonly DatabaseProductVersion _databaseProductVersion;

        public PolicyInitializationMiddleware(IOwinPaths owinPaths, ITenantAdminInitializer tenantAdminInitializer, IIsInCloudSetting isInCloud, 
            DatabaseProductVersion databaseProductVersion)
        {
            _owinPaths = owinPaths;
            _tenantAdminInitializer = tenantAdminInitializer;
            _isInCloud = isInCloud;
            _databaseProductVersion = databaseProductVersion;
        }

        public async Task Invoke(IOwinContext context, Func<Task> next)
        {
            // The cloud flag and user checks come before IsEntryPath, which has to resolve routes.
            if (!_isInCloud.Value && IsAuthenticated(context.Authentication.User) && _owinPaths.IsEntryPath(context))
            {
                Initialize(context);
            }
            
            await next();
        }

        private void Initialize(IOwinContext context)
        {
            if (IsConnectedToDatabase())
            {
                var user = User.UserFromIdentity(context.Authentication.User.Identity);
                _tenantAdminInitializer.AddUserAsAdminIfIdentityTypeNotAlreadyOnPolicy(user);
            }
        }
        
        private bool IsConnectedToDatabase()
        {
            // A non-empty stored database product version counts as connected; an empty one skips
            // initialization without error.
            return _databaseProductVersion.Value.IsNotEmpty();
        }
        
        private static bool IsAuthenticated(ClaimsPrincipal user)
        {
            // An identity that is the internal anonymous user is rejected even when it reports
            // itself authenticated.
            return user != null && user.Identity.IsAuthenticated && user.Identity != InternalUsers.AnonymousUserIdentity;
        }
    }
}
